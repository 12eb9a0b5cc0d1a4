using System.Collections.Generic;
using Android.App;
using Firebase.Messaging;

namespace Vangsten.Push
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class PushMessagingService : FirebaseMessagingService
    {
        public override void OnMessageReceived(RemoteMessage message)
        {
            try
            {
                var data = message.Data ?? new Dictionary<string, string>();
                data.TryGetValue("type", out var type);
                data.TryGetValue("title", out var title);
                data.TryGetValue("message", out var text);

                PushHandlerService.CreateNotification(this, title ?? message.GetNotification()?.Title, text ?? message.GetNotification()?.Body, type ?? "");
            }
            catch
            {
            }
        }
    }
}
