// Stands in for Android.OS of Mono.Android: Bundle (a typed map, as intents and meta-data use it) and Build.VERSION.
using System.Collections.Generic;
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
            /// <summary>
            /// The level comes from Host.Sdk (28 unless the device sets another), not from the
            /// running OS as in Mono.Android.
            /// </summary>
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)Host.Sdk;
        }
    }
}
