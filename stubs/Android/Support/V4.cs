// Stands in for the Android Support v4 library: permissions are asked of the device, notifications built for it.
using Android.App;
using Android.Content;
using Android.Runtime;

namespace Android.Support.V4.App
{
    public class ActivityCompat : Java.Lang.Object
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => Host.RequestPermissions(activity, permissions, requestCode);
    }

    public class NotificationCompat : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            readonly Notification _n = new Notification();

            public Builder(Context context, string channelId) { }
            public Notification Build() => _n;
            public Builder SetAutoCancel(bool autoCancel) { _n.AutoCancel = autoCancel; return this; }
            public Builder SetContentIntent(PendingIntent intent) { _n.ContentIntent = intent; return this; }
            public Builder SetContentText(string text) { _n.Text = text; return this; }
            public Builder SetContentTitle(string title) { _n.Title = title; return this; }
            /// <summary>
            /// The icon is dropped. Android refuses to post a notification without one.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetSound(Android.Net.Uri sound) => this;
        }
    }
}

namespace Android.Support.V4.Content
{
    // the app imports the namespace without using anything from it
    internal static class Placeholder { }
}
