// Stands in for Android.Preferences of Mono.Android: the preference screen read from the app's Resources/xml file,
// check boxes backed by the default shared preferences (as on the phone), clicks raised by the device (`tap KEY`).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;

namespace Android.Preferences
{
    public class Preference : Java.Lang.Object
    {
        internal PreferenceGroup Group;

        public Preference(Context context) { }

        public string Key { get; set; }
        public string Title { get; set; }
        public string Summary { get; set; }
        public bool Enabled { get; set; } = true;
        public event EventHandler<PreferenceClickEventArgs> PreferenceClick;

        internal bool IsEnabled => Enabled && (Group?.IsEnabled ?? true);

        internal virtual void Click() => PreferenceClick?.Invoke(this, new PreferenceClickEventArgs(true, this));

        public class PreferenceClickEventArgs : EventArgs
        {
            public PreferenceClickEventArgs(bool handled, Preference preference) { Handled = handled; Preference = preference; }
            public bool Handled { get; set; }
            public Preference Preference { get; }
        }
    }

    public abstract class TwoStatePreference : Preference
    {
        protected TwoStatePreference(Context context) : base(context) { }

        public bool Checked
        {
            // Android keeps the checked state in the preference; here the default shared
            // preferences are its only store, read on every get and committed to disk on every
            // set.
            get => PreferenceManager.GetDefaultSharedPreferences(null).GetBoolean(Key, false);
            set => PreferenceManager.GetDefaultSharedPreferences(null).Edit().PutBoolean(Key, value).Commit();
        }

        internal override void Click()
        {
            Checked = !Checked;
            base.Click();
        }
    }

    public class CheckBoxPreference : TwoStatePreference
    {
        public CheckBoxPreference(Context context) : base(context) { }
    }

    public abstract class PreferenceGroup : Preference
    {
        internal readonly List<Preference> Items = new List<Preference>();

        protected PreferenceGroup(Context context) : base(context) { }

        public bool AddPreference(Preference preference)
        {
            preference.Group = this;
            Items.Add(preference);
            return true;
        }

        internal Preference Find(string key) => Items.Select(p => p.Key == key ? p : (p as PreferenceGroup)?.Find(key)).FirstOrDefault(p => p != null);
    }

    public class PreferenceCategory : PreferenceGroup
    {
        public PreferenceCategory(Context context) : base(context) { }
    }

    public class PreferenceScreen : PreferenceGroup
    {
        internal PreferenceScreen(Context context) : base(context) { }
    }

    public class PreferenceActivity : Activity
    {
        internal PreferenceScreen Screen;

        public void AddPreferencesFromResource(int preferencesResId)
        {
            Screen = Screen ?? new PreferenceScreen(this);
            foreach (var e in AppRes.Xml("Xml", "xml", preferencesResId).Elements()) Screen.AddPreference(Build(e));
        }

        public Preference FindPreference(string key) => Screen?.Find(key);

        Preference Build(XElement e)
        {
            var kind = e.Name.LocalName.Substring(e.Name.LocalName.LastIndexOf('.') + 1);
            // A nested PreferenceScreen becomes a category, a SwitchPreference becomes a check
            // box, and every other kind, such as ListPreference, becomes a plain Preference;
            // Android builds each element's own type.
            var p = kind == "PreferenceCategory" || kind == "PreferenceScreen" ? new PreferenceCategory(this)
                : kind == "CheckBoxPreference" || kind == "SwitchPreference" ? new CheckBoxPreference(this) : new Preference(this);
            p.Key = AppRes.Attr(e, "key");
            p.Title = AppRes.Text(AppRes.Attr(e, "title"));
            p.Summary = AppRes.Text(AppRes.Attr(e, "summary"));
            p.Enabled = AppRes.Attr(e, "enabled") != "false";
            var prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            if (p is CheckBoxPreference && AppRes.Attr(e, "defaultValue") is string d && p.Key != null && !((SharedPreferences)prefs).Contains(p.Key))
                prefs.Edit().PutBoolean(p.Key, d == "true").Commit();
            if (p is PreferenceGroup g) foreach (var c in e.Elements()) g.AddPreference(Build(c));
            return p;
        }
    }

    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context) => SharedPreferences.Get(AppRes.Package + "_preferences");
    }
}
