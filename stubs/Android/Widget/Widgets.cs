// Stands in for the widgets of Android.Widget in Mono.Android: they keep their state (text, hint, checked,
// image, date, tabs) for the device to print, and raise TextChanged/Click/TabChanged as the phone would.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0 }

    public class TextView : View
    {
        string _text = "";

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal bool Bold;
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public string Hint { get; set; }
        public GravityFlags Gravity { get; set; }
        public float TextSize { get; set; }

        public string Text
        {
            get => _text;
            set
            {
                var before = _text.Length;
                _text = value ?? "";
                TextChanged?.Invoke(this, new TextChangedEventArgs(_text, 0, before, _text.Length));
            }
        }

        public void SetText(string text, BufferType type) => Text = text;
        public void SetText(Java.Lang.ICharSequence text, BufferType type) => Text = text?.ToString();
        /// <summary>
        /// Colour is ignored; only text, size, hint and bold are kept.
        /// </summary>
        public void SetTextColor(Color color) { }
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;
        /// <summary>
        /// Only a Bold style is recorded, so BoldItalic counts as not bold and the typeface itself
        /// is dropped.
        /// </summary>
        public void SetTypeface(Typeface tf, TypefaceStyle style) => Bold = style == TypefaceStyle.Bold;

        public enum BufferType { Normal = 0, Spannable = 1 }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public abstract class CompoundButton : Button
    {
        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public bool Checked { get; set; }

        internal override void Tap()
        {
            Checked = !Checked;
            base.Tap();
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ToggleButton : CompoundButton
    {
        public ToggleButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        internal string Image;

        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// Records only a size description of the bitmap for printing, not its pixels.
        /// </summary>
        public void SetImageBitmap(Bitmap bm) => Image = bm == null ? null : $"bitmap {bm.Width}x{bm.Height}";
        public void SetImageResource(int resId) => Image = "@drawable/" + Runtime.AppRes.Name("Drawable", resId);
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context c) : base(c) { }
        public ProgressBar(Context c, IAttributeSet attrs) : base(c, attrs) { }
        public bool Indeterminate { get; set; }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context c) : base(c) { }
        public LinearLayout(Context c, IAttributeSet attrs) : base(c, attrs) { }

        public Orientation Orientation { get; set; }
        /// <summary>
        /// Ignored: no layout is computed here.
        /// </summary>
        public void SetGravity(GravityFlags gravity) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context c) : base(c) { }
        public FrameLayout(Context c, IAttributeSet attrs) : base(c, attrs) { }
        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context c, IAttributeSet attrs) : base(c, attrs) { }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context c, IAttributeSet attrs) : base(c, attrs) { }
    }

    public class DatePicker : FrameLayout
    {
        public DatePicker(Context c, IAttributeSet attrs) : base(c, attrs) { }
        public DateTime DateTime { get; set; } = DateTime.Today;
    }

    public class TabWidget : LinearLayout
    {
        public TabWidget(Context c, IAttributeSet attrs) : base(c, attrs) { }
        public View GetChildTabViewAt(int index) => GetChildAt(index);
    }

    public class TabHost : FrameLayout
    {
        internal readonly List<TabSpec> Tabs = new List<TabSpec>();
        int _current = -1;

        public TabHost(Context context) : base(context) { }
        public TabHost(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected TabHost(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<TabChangeEventArgs> TabChanged;

        public int CurrentTab { get => _current; set => SetCurrentTab(value); }
        public string CurrentTabTag => _current >= 0 ? Tabs[_current].Tag : null;

        public TabSpec NewTabSpec(string tag) => new TabSpec(tag);

        // the indicator is a small layout with the label in @android:id/title, as the phone makes it
        public void AddTab(TabSpec tabSpec)
        {
            var indicator = new LinearLayout(Context);
            indicator.AddView(new ImageView(Context) { Id = Android.Resource.Id.Icon, Image = tabSpec.Icon });
            indicator.AddView(new TextView(Context) { Id = Android.Resource.Id.Title, Text = tabSpec.Label });
            (FindViewById<TabWidget>(Android.Resource.Id.Tabs) ?? throw new InvalidOperationException("TabHost without @android:id/tabs")).AddView(indicator);
            Tabs.Add(tabSpec);
            if (_current == -1) SetCurrentTab(0);
        }

        // what a tap on a tab does; the phone skips the tab that is already current
        public virtual void SetCurrentTab(int index)
        {
            if (index < 0 || index >= Tabs.Count || index == _current) return;
            _current = index;
            TabChanged?.Invoke(this, new TabChangeEventArgs(CurrentTabTag));
        }

        public void SetCurrentTabByTag(string tag) => SetCurrentTab(Tabs.FindIndex(t => t.Tag == tag));

        public sealed class TabSpec : Java.Lang.Object
        {
            internal readonly string Tag;
            internal string Label, Icon;

            internal TabSpec(string tag) { Tag = tag; }
            /// <summary>
            /// The view id is ignored, so switching tabs shows or hides no content view, as TabHost
            /// does on Android.
            /// </summary>
            public TabSpec SetContent(int viewId) => this;
            public TabSpec SetIndicator(string label) { Label = label; return this; }
            /// <summary>
            /// Only the drawable's Name is kept as the tab icon.
            /// </summary>
            public TabSpec SetIndicator(string label, Android.Graphics.Drawables.Drawable icon) { Label = label; Icon = icon?.Name; return this; }
        }

        public class TabChangeEventArgs : EventArgs
        {
            public TabChangeEventArgs(string tabId) { TabId = tabId; }
            public string TabId { get; }
        }
    }
}
