/*
 * Asks a logged-in user, once per stored settings, whether to enable push notifications. The
 * "askedforpush" flag is saved before the dialog appears, so the question is not repeated even if
 * the dialog is dismissed without an answer. "Ja" stores the push setting as on and registers the
 * stored push id through FirebaseIIDService.EnablePush. "Nee" stores the setting as off and clears
 * the push id.
 */
using System;
using Android.App;
using Android.Content;
using Global.Android.Helpers;
using Vangsten.Push;
using VangstenApp.Domain.Settings;

namespace Vangsten.Helpers
{
    public class PushHelper : IDisposable
    {
        private Context _context;
        private readonly ContextHelper _contextHelper;

        public PushHelper(Context context)
        {
            _context = context;
            _contextHelper = new ContextHelper(_context);
        }

        public void CheckForPush()
        {
            var userName = _contextHelper.GetString("username", "");
            var askedForPush = _contextHelper.GetBool("askedforpush");

            // A stored username counts as logged in; users without one are not asked yet.
            if (!string.IsNullOrEmpty(userName) && !askedForPush)
            {
                _contextHelper.SaveBool("askedforpush", true);

                var ad = new AlertDialog.Builder(_context)
                    .SetTitle("Push notificaties")
                    .SetMessage("Wil je reacties, berichten en vismaat vangsten automatisch ontvangen via push?")
                    .SetPositiveButton("Ja", (sender, args) =>
                    {
                        _contextHelper.SaveBool(SettingNames.AppsettingsPushEnabled, true);
                        ((AlertDialog)sender).Dismiss();
                        // EnablePush runs after the setting is saved, because it returns early
                        // unless that setting is true.
                        FirebaseIIDService.EnablePush(_context);
                    })
                    .SetNegativeButton("Nee", (sender, args) =>
                    {
                        _contextHelper.SaveBool(SettingNames.AppsettingsPushEnabled, false);
                        ((AlertDialog)sender).Dismiss();
                        // With "pushid" cleared, EnablePush returns early until a new token is
                        // saved.
                        _contextHelper.SaveString("pushid", "");
                    })
                    .Create();
                ad.Show();
            }
        }

        public void Dispose()
        {
            _context = null;
        }
    }
}
