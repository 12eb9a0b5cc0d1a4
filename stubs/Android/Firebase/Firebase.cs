// Stands in for Firebase (Firebase.Iid, Firebase.Messaging): the instance token is the one the device set, and a push
// message is what the device delivers (`push TYPE TITLE TEXT`) to the app's FirebaseMessagingService subclass.
using System.Collections.Generic;
using Android.App;
using Android.Runtime;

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
