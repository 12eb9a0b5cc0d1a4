// Stands in for Android.Net of Mono.Android: Uri (keeps its string) and the connectivity that the device sets (`net on|off`).
using System;
using Android.Runtime;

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
