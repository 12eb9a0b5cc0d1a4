// Stands in for Android.Content.PM, Android.Content.Res, Android.Database and Android.Util of Mono.Android:
// the package manager's meta-data (the app's manifest plus the device's overrides), resources (strings,
// drawables, display metrics of a 1080 px wide phone), the media store's cursor, and logging.
using System;
using System.Linq;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Content.PM
{
    public class ApplicationInfo : Java.Lang.Object
    {
        public Bundle MetaData { get; internal set; }
    }

    [Flags]
    public enum ConfigChanges { Keyboard = 16, KeyboardHidden = 32, Orientation = 128, ScreenLayout = 256, ScreenSize = 1024 }

    [Flags]
    public enum PackageInfoFlags { MetaData = 128 }

    public class PackageManager : Java.Lang.Object
    {
        public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags) =>
            new ApplicationInfo { MetaData = (flags & PackageInfoFlags.MetaData) != 0 ? AppRes.MetaData() : null };
    }

    public enum Permission { Denied = -1, Granted = 0 }

    public enum ScreenOrientation { Portrait = 1 }
}

namespace Android.Content.Res
{
    public class AssetFileDescriptor : Java.Lang.Object
    {
        public Java.IO.FileDescriptor FileDescriptor { get; internal set; }
    }

    public class Configuration : Java.Lang.Object { }

    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        public Drawable GetDrawable(int id, Theme theme) => new Drawable { Name = "@drawable/" + (AppRes.Name("Drawable", id) ?? throw NotFound("drawable", id)) };

        public int GetIdentifier(string name, string defType, string defPackage) => AppRes.Get(char.ToUpperInvariant(defType[0]) + defType.Substring(1), name);

        internal string GetString(int id) => AppRes.String(AppRes.Name("String", id) ?? "") ?? throw NotFound("string", id);

        static Exception NotFound(string kind, int id) => new InvalidOperationException($"Resources$NotFoundException: {kind} 0x{id:x}");

        public class Theme : Java.Lang.Object { }
    }
}

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        int GetColumnIndexOrThrow(string columnName);
        string GetString(int columnIndex);
        bool MoveToFirst();
    }

    internal sealed class Cursor : Java.Lang.Object, ICursor
    {
        readonly string[] _columns, _row;

        internal Cursor(string[] columns, string[] row) { _columns = columns; _row = row; }

        public int GetColumnIndexOrThrow(string columnName) =>
            Array.IndexOf(_columns, columnName) is var i && i >= 0 ? i : throw new ArgumentException($"column '{columnName}' does not exist");
        public string GetString(int columnIndex) => _row[columnIndex];
        public bool MoveToFirst() => true;
    }
}

namespace Android.Util
{
    public enum ComplexUnitType { Dip = 1 }

    public interface IAttributeSet { }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; } = 3f;
        public int WidthPixels { get; } = 1080;
    }

    public static class Log
    {
        public static int Debug(string tag, string msg) { System.Diagnostics.Trace.WriteLine(msg, tag); return 0; }
        public static int Error(string tag, string msg) { System.Diagnostics.Trace.WriteLine(msg, tag); return 0; }
    }
}
