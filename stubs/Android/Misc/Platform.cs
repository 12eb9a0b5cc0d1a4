// Stands in for the small platform parts of Mono.Android: Android.OS (Bundle, Build), Android.Net (Uri,
// connectivity as the device sets it), Android.Locations (the fix the device sets with `gps`), Android.Media
// (audio attributes, ExifInterface reading a JPEG's orientation), Android.Provider.MediaStore, Android.Text.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Runtime;

namespace Android.OS
{
    public interface IParcelable { }

    public class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Map = new Dictionary<string, object>();

        public bool ContainsKey(string key) => Map.ContainsKey(key);
        public Java.Lang.Object Get(string key) => Map.TryGetValue(key, out var v) ? Java.Lang.Object.Box(v) : null;
        public int GetInt(string key) => Map.TryGetValue(key, out var v) && v is int i ? i : 0;
        public string GetString(string key) => Map.TryGetValue(key, out var v) ? v as string : null;
    }

    public enum BuildVersionCodes { LollipopMr1 = 22, O = 26 }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)Host.Sdk;
        }
    }
}

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        public static Uri Parse(string uriString) => new StringUri { Value = uriString ?? throw new NullReferenceException("uriString") };

        sealed class StringUri : Uri { }
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo => Host.Online ? new NetworkInfo() : null;
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnectedOrConnecting => Host.Online;
    }
}

namespace Android.Locations
{
    public enum Accuracy { Fine = 1 }

    public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }

    public class Criteria : Java.Lang.Object
    {
        public Accuracy Accuracy { get; set; }
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Android.OS.Bundle extras);
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider) { }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class LocationManager : Java.Lang.Object
    {
        public IList<string> GetProviders(Criteria criteria, bool enabledOnly) => new List<string> { "gps" };

        // a running GPS reports its fix again shortly after a listener asks
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            lock (Host.Listeners) Host.Listeners.Add(listener);
            var fix = Host.Fix;
            if (fix != null) Host.Post(() => { if (Host.Listeners.Contains(listener)) listener.OnLocationChanged(fix); });
        }

        public void RemoveUpdates(ILocationListener listener) { lock (Host.Listeners) Host.Listeners.Remove(listener); }
    }
}

namespace Android.Media
{
    public enum AudioUsageKind { Notification = 5 }

    public sealed class AudioAttributes : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            public AudioAttributes Build() => new AudioAttributes();
            public Builder SetUsage(AudioUsageKind usage) => this;
        }
    }

    public class ExifInterface : Java.Lang.Object
    {
        readonly int _orientation;

        // the Orientation tag (0x0112) of the JPEG's Exif IFD0
        public ExifInterface(string filename)
        {
            var b = File.ReadAllBytes(filename);
            for (var i = 2; i + 4 < b.Length && b[i] == 0xff; i += 2 + Graphics.BitmapFactory.Int(b, i + 2, 2))
            {
                if (b[i + 1] != 0xe1 || b[i + 4] != 'E' || b[i + 5] != 'x') continue;
                var t = i + 10;
                var le = b[t] == 'I';
                int Read(int at, int n) { var v = 0; for (var k = 0; k < n; k++) v |= b[at + k] << (8 * (le ? k : n - 1 - k)); return v; }
                var ifd = t + Read(t + 4, 4);
                for (var e = 0; e < Read(ifd, 2); e++)
                    if (Read(ifd + 2 + e * 12, 2) == 0x0112) _orientation = Read(ifd + 2 + e * 12 + 8, 2);
                break;
            }
        }

        public int GetAttributeInt(string tag, int defaultValue) => tag == "Orientation" && _orientation > 0 ? _orientation : defaultValue;
    }
}

namespace Android.Provider
{
    public sealed class MediaStore : Java.Lang.Object
    {
        public sealed class Images : Java.Lang.Object
        {
            public sealed class Media : Java.Lang.Object
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/images/media");

                public static class InterfaceConsts
                {
                    public const string Data = "_data";
                }
            }
        }
    }
}

namespace Android.Text
{
    public interface ISpanned : Java.Lang.ICharSequence { }

    public static class Html
    {
        public static ISpanned FromHtml(string source) => new Spanned { Value = Android.Webkit.WebView.Plain(source) };

        sealed class Spanned : Java.Lang.Object, ISpanned { }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }
}
