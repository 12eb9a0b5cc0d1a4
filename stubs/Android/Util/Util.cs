// Stands in for Android.Util of Mono.Android: display metrics of a 1080 px wide phone, the attribute set, logging to Trace.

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
