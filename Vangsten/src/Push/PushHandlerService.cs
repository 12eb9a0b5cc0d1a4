/*
 * Turns an incoming push into a system notification whose tap target depends on the push type.
 * Catch pushes open the main screen with a custom sound and set App.Metainfo. Message and battle
 * pushes reuse IntentHelper's intents, and any other type opens the main screen. The IntentHelper
 * is disposed as soon as the intent is chosen, and every notification is posted with the same id.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Vangsten.Helpers;

namespace Vangsten.Push
{
    public class PushHandlerService
    {
        public static void CreateNotification(Context context, string title, string desc, string type)
        {
            // If the notification service is missing or not a NotificationManager, nothing is
            // shown.
            if (!(context.GetSystemService(Context.NotificationService) is NotificationManager notificationManager)) return;

            Intent intent = null;
            Android.Net.Uri soundUri = null;

            var app = (App)context.ApplicationContext;

            using (var intentHelper = new IntentHelper(context))
            {
                switch (type)
                {
                    case "catch":
                        intent = new Intent(context, typeof(Vangsten));
                        soundUri = Android.Net.Uri.Parse($"android.resource://nl.wartel.vangsten/{Resource.Raw.call}");
                        // App.Metainfo is set when the notification is created, not when it is
                        // tapped.
                        app.Metainfo = "vismaten";
                        break;
                    case "message":
                        // Building these intents through IntentHelper also writes their log
                        // events; no login check is made.
                        intent = intentHelper.MessagesIntent();
                        break;
                    case "battle":
                        intent = intentHelper.BattleIntent();
                        break;
                    default:
                        intent = new Intent(context, typeof(Vangsten));
                        break;
                }
            }

            // With request code 0 and no flags, Android returns any existing pending intent for an
            // equal intent instead of creating a new one.
            NotificationCompat.Builder notificationBuilder =
                new NotificationCompat.Builder(context, FirebaseIIDService.CHANNEL_ID)
                .SetSmallIcon(Resource.Drawable.logo64)
                .SetContentTitle(title)
                .SetContentText(desc)
                .SetAutoCancel(true)
                .SetContentIntent(PendingIntent.GetActivity(context, 0, intent, 0));

            // Only catch pushes set a custom sound.
            if (soundUri != null) notificationBuilder.SetSound(soundUri);

            // A fixed id makes each new notification replace the previous one instead of adding
            // another.
            var id = 1;
            notificationManager.Notify(id, notificationBuilder.Build());
        }
    }
}
