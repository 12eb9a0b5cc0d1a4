// Stands in for Android.Content of Mono.Android: Context/ContextWrapper (services, resources, starting
// activities), Intent, dialog interfaces, shared preferences (a JSON file per name in the device's data
// folder) and the ContentResolver of the media store that the device's gallery fills (`pick FILE`).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.Content.PM;
using Android.Content.Res;
using Android.Database;
using Android.Locations;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";
        public const string LocationService = "location";
        public const string NotificationService = "notification";

        public virtual Context ApplicationContext => Host.App;
        public virtual ContentResolver ContentResolver => new ContentResolver();
        public virtual PackageManager PackageManager => new PackageManager();
        public virtual string PackageName => AppRes.Package;
        public virtual Resources Resources => Resources.Instance;
        public virtual Resources.Theme Theme => new Resources.Theme();
        public virtual Java.IO.File FilesDir => new Java.IO.File(Path.Combine(Host.DataDir, "Documents"));
        public virtual Java.IO.File CacheDir => new Java.IO.File(Path.Combine(Host.DataDir, "cache"));

        public string GetString(int resId) => Resources.GetString(resId);

        public virtual Permission CheckSelfPermission(string permission) => Host.Granted.Contains(permission) ? Permission.Granted : Permission.Denied;

        /// <summary>
        /// Only these three names give a service, a new one on each call; any other name gives
        /// null, even for services Android provides.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name) => name == ConnectivityService ? new Android.Net.ConnectivityManager()
            : name == LocationService ? new LocationManager() : name == NotificationService ? new Android.App.NotificationManager() : (Java.Lang.Object)null;

        /// <summary>
        /// The mode is ignored, and preferences live in a JSON file under shared_prefs, where
        /// Android keeps an XML file.
        /// </summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Get(name);

        public virtual void StartActivity(Intent intent) => Host.Start(this, intent, -1);

        public virtual void StartActivity(Type type) => StartActivity(new Intent(this, type));
    }

    public class ContextWrapper : Context { }

    public enum FileCreationMode { Private = 0 }

    [Flags]
    public enum ActivityFlags { ClearTop = 67108864 }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ExtraStream = "android.intent.extra.STREAM";

        internal Type Component;
        internal string Action, MimeType;
        internal ActivityFlags Flags;
        internal readonly Bundle Bundle = new Bundle();

        public Intent() { }
        public Intent(Context packageContext, Type type) { Component = type; }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }

        public Android.Net.Uri Data { get; private set; }
        public Bundle Extras => Bundle.Map.Count > 0 ? Bundle : null;

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public static Intent CreateChooser(Intent target, string title) => new Intent("android.intent.action.CHOOSER").PutExtra("android.intent.extra.INTENT", target).PutExtra("android.intent.extra.TITLE", title);
        public string GetStringExtra(string name) => Bundle.GetString(name);
        public bool GetBooleanExtra(string name, bool defaultValue) => Bundle.Map.TryGetValue(name, out var v) && v is bool b ? b : defaultValue;
        public bool HasExtra(string name) => Bundle.ContainsKey(name);
        public Intent PutExtra(string name, string value) { Bundle.Map[name] = value; return this; }
        public Intent PutExtra(string name, bool value) { Bundle.Map[name] = value; return this; }
        public Intent PutExtra(string name, IParcelable value) { Bundle.Map[name] = value; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetType(string type) { MimeType = type; Data = null; return this; }

        /// <summary>
        /// The text differs from Android's Intent.toString format: it gives the non-null action,
        /// data, type and class name, then each extra as key=value.
        /// </summary>
        public override string ToString() => string.Join(" ", new[] { Action, Data?.ToString(), MimeType, Component?.Name }.Where(s => s != null))
            + string.Concat(Bundle.Map.Select(kv => $" {kv.Key}={kv.Value}"));
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public interface IDialogInterface { }

    public interface IDialogInterfaceOnDismissListener
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public interface ISharedPreferences
    {
        ISharedPreferencesEditor Edit();
        bool GetBoolean(string key, bool defValue);
        int GetInt(string key, int defValue);
        string GetString(string key, string defValue);
    }

    public interface ISharedPreferencesEditor
    {
        bool Commit();
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
    }

    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        internal static readonly Dictionary<string, SharedPreferences> All = new Dictionary<string, SharedPreferences>();
        readonly Dictionary<string, object> _map = new Dictionary<string, object>();
        readonly string _path;

        internal static SharedPreferences Get(string name)
        {
            var path = Path.Combine(Host.DataDir, "shared_prefs", name + ".json");
            lock (All) return All.TryGetValue(path, out var p) ? p : All[path] = new SharedPreferences(path);
        }

        SharedPreferences(string path)
        {
            _path = path;
            if (!File.Exists(path)) return;
            // A number is read as an Int32, and every other kind becomes a bool that is true only
            // for JSON true, so the float, long and string-set values Android keeps do not survive
            // a reload.
            foreach (var p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject())
                _map[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32()
                    : (object)(p.Value.ValueKind == JsonValueKind.True);
        }

        T Read<T>(string key, T defValue)
        {
            lock (_map)
            {
                if (!_map.TryGetValue(key, out var v)) return defValue;
                if (v is T t) return t;
                // Android throws Java's ClassCastException; here it is a
                // System.InvalidCastException that carries that name in its message.
                throw new InvalidCastException($"java.lang.ClassCastException: {key} is {v.GetType().Name}, not {typeof(T).Name}");
            }
        }

        internal bool Contains(string key) { lock (_map) return _map.ContainsKey(key); }

        public bool GetBoolean(string key, bool defValue) => Read(key, defValue);
        public int GetInt(string key, int defValue) => Read(key, defValue);
        public string GetString(string key, string defValue) => Read(key, defValue);
        public ISharedPreferencesEditor Edit() => new Editor(this);

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences _prefs;
            readonly Dictionary<string, object> _changes = new Dictionary<string, object>();

            internal Editor(SharedPreferences prefs) { _prefs = prefs; }

            public ISharedPreferencesEditor PutBoolean(string key, bool value) { _changes[key] = value; return this; }
            public ISharedPreferencesEditor PutInt(string key, int value) { _changes[key] = value; return this; }
            public ISharedPreferencesEditor PutString(string key, string value) { _changes[key] = value; return this; }
            public ISharedPreferencesEditor Remove(string key) { _changes[key] = null; return this; }

            public bool Commit()
            {
                var map = _prefs._map;
                lock (map)
                {
                    foreach (var c in _changes) { if (c.Value == null) map.Remove(c.Key); else map[c.Key] = c.Value; }
                    Directory.CreateDirectory(Path.GetDirectoryName(_prefs._path));
                    File.WriteAllText(_prefs._path, JsonSerializer.Serialize(map));
                }
                return true;
            }
        }
    }

    public class ContentResolver : Java.Lang.Object
    {
        /// <summary>
        /// The mode is ignored, and only a URI the device has a path for opens.
        /// </summary>
        public AssetFileDescriptor OpenAssetFileDescriptor(Android.Net.Uri uri, string mode)
        {
            var path = Host.MediaPath(uri.ToString());
            if (path == null || !File.Exists(path)) throw new FileNotFoundException("java.io.FileNotFoundException: " + uri);
            return new AssetFileDescriptor { FileDescriptor = new Java.IO.FileDescriptor { Path = path } };
        }

        // the media store: one row per picked file (document_id "image:N", _id N, _data its path)
        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            var s = uri.ToString();
            var media = Android.Provider.MediaStore.Images.Media.ExternalContentUri.ToString();
            // Selection and sortOrder are ignored; for the media URI itself the first selection
            // argument is taken as the id, and for any other URI the last path segment is.
            var id = s == media ? selectionArgs?.FirstOrDefault() : s.Substring(s.LastIndexOf('/') + 1);
            var path = Host.MediaPath(media + "/" + id);
            if (path == null) return null;
            var columns = projection ?? new[] { "document_id", "_id", "_data" };
            return new Cursor(columns, columns.Select(c => c == "_data" ? path : c == "_id" ? id : c == "document_id" ? "image:" + id : null).ToArray());
        }
    }
}
