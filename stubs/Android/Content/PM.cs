// Stands in for Android.Content.PM and Android.Content.Res of Mono.Android: the package manager's meta-data (the app's
// manifest plus the device's overrides) and resources (strings, drawables, display metrics).
using System;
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
        /// <summary>
        /// The package name is ignored, so any name gets the app's own info, whereas Android throws
        /// NameNotFoundException for a package that is not installed.
        /// </summary>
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
        public void Close() { }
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
