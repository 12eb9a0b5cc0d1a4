/*
 * Turns the type, title and message fields of a Firebase data message into a local notification. A
 * missing key leaves null, type falls back to an empty string, and any exception is swallowed.
 */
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
                message.Data.TryGetValue("type", out var type);
                message.Data.TryGetValue("title", out var title);
                message.Data.TryGetValue("message", out var text);

                PushHandlerService.CreateNotification(this, title, text, type ?? "");
            }
            catch
            {
            }
        }
    }
}
