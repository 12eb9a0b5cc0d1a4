/*
 * Receives Firebase instance id token refreshes, stores the new token as "pushid" and tries to
 * register it with the server. PushHelper also calls EnablePush. It sends a registration request
 * only when push is enabled in settings, the user is authenticated and a push id is stored;
 * otherwise it returns without doing anything.
 */
using Android.App;
using Android.Content;
using Android.Util;
using Firebase.Iid;
using Global.Android.Helpers;
using VangstenApp.Domain.Settings;
using VangstenApp.Domain.Urls;

namespace Vangsten.Push
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class FirebaseIIDService : FirebaseInstanceIdService
    {
        public static readonly string TAG = "FirebaseIIDService";
        // The notification channel id that PushHandlerService also uses when it builds
        // notifications.
        public static readonly string CHANNEL_ID = "svr_notification_channel";

        public override void OnTokenRefresh()
        {
            var refreshedToken = FirebaseInstanceId.Instance.Token;
            Log.Debug(TAG, "Refreshed token: " + refreshedToken);

            var contextHelper = new ContextHelper(this);
            // Saved before EnablePush runs, because EnablePush reads the id back from settings
            // instead of taking it as an argument.
            contextHelper.SaveString("pushid", refreshedToken);
            EnablePush(this);
        }

        public static void EnablePush(Context context)
        {
            var contextHelper = new ContextHelper(context);
            var pushEnabled = contextHelper.GetBool(SettingNames.AppsettingsPushEnabled);
            if (!pushEnabled) return;

            var environment = new Providers.EnvironmentProvider(context);
            if (!environment.Authenticated) return;

            var pushId = contextHelper.GetString("pushid", "");
            if (string.IsNullOrWhiteSpace(pushId)) return;

            var helper = new Helpers.ActivityHelper(contextHelper);
            // UrlWithCredentials first adds the username, md5pw and riid parameters, then PointUrl
            // applies the dev-mode setting.
            var url = helper.PointUrl(helper.UrlWithCredentials(Urls.PushRegisterUnregister("android", pushId)));

            // The request is started without being awaited, so EnablePush returns before the
            // server answers.
            new Requester().GetResultAsync(url, 3000);
        }
    }
}
