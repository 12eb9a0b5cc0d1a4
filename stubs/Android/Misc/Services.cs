// Stands in for Google Play services (Android.Gms.Common), the Android Support v4 library
// (Android.Support.V4.App/Content) and Firebase (Firebase.Iid, Firebase.Messaging): play services are there,
// permissions are asked of the device, the instance token is the one the device set and a push message is
// what the device delivers (`push TYPE TITLE TEXT`) to the app's FirebaseMessagingService subclass.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();
        public virtual int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;
    }
}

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
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetSound(Android.Net.Uri sound) => this;
        }
    }
}

namespace Android.Support.V4.Content
{
    // 003 imports the namespace without using anything from it
    internal static class Placeholder { }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();
        public string Token => Host.Token;
    }

    public class FirebaseInstanceIdService : Service
    {
        public virtual void OnTokenRefresh() { }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Service
    {
        public virtual void OnMessageReceived(RemoteMessage message) { }
    }

    public class RemoteMessage : Java.Lang.Object
    {
        readonly Notification _notification;

        internal RemoteMessage(IDictionary<string, string> data, string title, string body)
        {
            Data = data;
            _notification = new Notification { Title = title, Body = body };
        }

        public IDictionary<string, string> Data { get; }
        public Notification GetNotification() => _notification;

        public class Notification : Java.Lang.Object
        {
            public string Title { get; internal set; }
            public string Body { get; internal set; }
        }
    }
}
