// Stands in for Android.App's activities of Mono.Android: Activity (lifecycle driven by the device's
// activity stack, layouts inflated from the app's .axml, results, permissions, options menu), TabActivity,
// Application, Service and the [Activity]/[Application]/[Service]/[IntentFilter] attributes.
using System;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1 }

    public class Activity : ContextWrapper
    {
        internal Entry Entry;
        internal bool Finishing;
        internal View Content;

        public Intent Intent { get; set; }
        public Application Application => Host.App;
        public Window Window { get; } = new Window();

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        public virtual void OnConfigurationChanged(Configuration newConfig) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual bool OnTouchEvent(MotionEvent e) => false;

        /// <summary>
        /// OnCreate always gets a null bundle here, where Android passes the saved state when it
        /// recreates an activity.
        /// </summary>
        internal void CallCreate() => OnCreate(null);
        internal void CallResume() => OnResume();
        internal void CallPause() => OnPause();
        internal void CallDestroy() => OnDestroy();
        internal void CallResult(int code, Result result, Intent data) => OnActivityResult(code, result, data);

        public virtual void SetContentView(int layoutResID) { Content = AppRes.Inflate(this, layoutResID); }

        public virtual View FindViewById(int id) => Content?.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public void RunOnUiThread(Action action) => Host.RunOnUi(action);

        public virtual void Finish() => Host.Finish(this);

        public void SetResult(Result resultCode, Intent data)
        {
            if (Entry == null) return;
            Entry.Result = resultCode;
            Entry.Data = data;
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode) => Host.Start(this, intent, requestCode);

        /// <summary>
        /// Unlike Android's ManagedQuery, the cursor is not tied to the activity's lifecycle; this
        /// only forwards the query to the resolver.
        /// </summary>
        public ICursor ManagedQuery(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) =>
            ContentResolver.Query(uri, projection, selection, selectionArgs, sortOrder);
    }

    public class ActivityGroup : Activity { }

    public class TabActivity : ActivityGroup
    {
        public TabHost TabHost => FindViewById<TabHost>(Android.Resource.Id.TabHost);
        public TabWidget TabWidget => FindViewById<TabWidget>(Android.Resource.Id.Tabs);
    }

    public class Application : ContextWrapper
    {
        internal Application() { Host.App = this; }

        /// <summary>
        /// Both arguments are ignored; in Mono.Android this constructor wraps an existing Java
        /// object.
        /// </summary>
        public Application(IntPtr javaReference, JniHandleOwnership transfer) { Host.App = this; }

        public static Context Context => Host.App;
    }

    public class Service : ContextWrapper { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public ConfigChanges ConfigurationChanges { get; set; }
        public string Icon { get; set; }
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public string Theme { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        /// <summary>
        /// The actions are dropped, where Mono.Android keeps them in an Actions property for the
        /// manifest.
        /// </summary>
        public IntentFilterAttribute(string[] actions) { }
    }
}
