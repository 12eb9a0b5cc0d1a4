/*
 * Central navigation for the app: each public method records a log event in the background, then
 * starts an activity, builds an intent for the caller, or opens an external URL. Most destinations
 * require a logged-in profile and otherwise send the user to the login screen, returning early
 * without opening the requested screen. Web destinations share one pattern: a single "param" extra
 * holding a label, a "!" and a URL from ActivityHelper.PointUrl. Some methods also change the
 * shared App state, Metainfo and RefreshWebView. Dispose drops the context reference, so the
 * helper must not be used afterwards.
 */
using Android.Content;
using Global.Android.Helpers;
using Global.Data;
using Android.App;
using VangstenApp.Domain.Managers;
using LogType = VangstenApp.Domain.Managers.LogManager.EventType;
using VangstenApp.Domain;
using Vangsten.Data;
using VangstenApp.Domain.Data.Models;
using System;
using VangstenApp.Domain.Urls;
using System.Linq;
using System.Threading.Tasks;

namespace Vangsten.Helpers
{
    public class IntentHelper : IDisposable
    {
        /// <summary>
        /// The activity context that starts every intent; Dispose sets it to null.
        /// </summary>
        private Context _context;

        public IntentHelper(Context activityContext)
        {
            _context = activityContext;
        }

        /// <summary>
        /// Logging runs as a thread-pool task and any exception is discarded, so a failed log write
        /// never delays or breaks navigation. Each call opens and disposes its own LogManager.
        /// </summary>
        private void Log(LogType eventType, string info = null)
        {
            Task.Run(() =>
            {
                try
                {
                    using (var logManager = new LogManager(new AndroidSqlWrapperProvider(), App.Environment))
                    {
                        logManager.AddEvent(eventType, info);
                    }
                }
                catch { }
            });
        }


        public void Logon()
        {
            Log(LogType.Login);

            var intent = new Intent(_context, typeof(Login));
            // ClearTop makes Android reuse an existing Login activity in the task and finish the
            // activities above it, instead of stacking another copy.
            intent.AddFlags(ActivityFlags.ClearTop);
            _context.StartActivity(intent);
        }

        public void Signup()
        {
            Log(LogType.Signup);

            var intent = new Intent(_context, typeof(Signup));
            intent.AddFlags(ActivityFlags.ClearTop);
            _context.StartActivity(intent);
        }

        public void Logoff()
        {
            Log(LogType.Logoff);

            // After sign-out the shared App state goes back to the values App.Init assigns: the
            // web view is marked for refresh and Metainfo returns to "start".
            new ProfileManager(App.Environment).Logoff();
            ((App)_context.ApplicationContext).RefreshWebView = true;
            ((App)_context.ApplicationContext).Metainfo = "start";
        }

        public void EditProfile()
        {
            Log(LogType.EditProfile);

            var editProfile = new Intent(_context, typeof(EditProfile));
            _context.StartActivity(editProfile);
        }

        /// <summary>
        /// This method logs nothing; it only checks the login before opening the web page.
        /// </summary>
        public void OnlineAccount()
        {
            var profile = new ProfileManager(App.Environment);
            if (!profile.IsLoggedOn)
            {
                Logon();
                return;
            }

            var intent = new Intent(_context, typeof(Webpage));

            var url = new ActivityHelper(new ContextHelper(_context)).PointUrl(Urls.OnlineAccount);
            // The label and the URL are joined by "!" into the one extra that the web page screen
            // receives.
            intent.PutExtra("param", $"Account instellen!{url}");

            _context.StartActivity(intent);
        }

        public void ShowSupporter(string title = null)
        {
            Log(LogType.Supporter);

            var supporter = new Intent(_context, typeof(Supporter));
            supporter.PutExtra("title", title);
            _context.StartActivity(supporter);
        }

        public void Messages()
        {
            Log(LogType.Messages);

            var profile = new ProfileManager(App.Environment);
            if (!profile.IsLoggedOn)
            {
                Logon();
                return;
            }

            // MessagesIntent also records its own Messages event.
            var intent = MessagesIntent();
            _context.StartActivity(intent);
        }

        public void NewMessage(string userid)
        {
            Log(LogType.NewMessage);

            var profile = new ProfileManager(App.Environment);
            if (!profile.IsLoggedOn)
            {
                Logon();
                return;
            }

            var intent = new Intent(_context, typeof(Webpage));

            var url = new ActivityHelper(new ContextHelper(_context)).PointUrl(Urls.NewMessage(userid));
            intent.PutExtra("param", $"Nieuw bericht!{url}");

            _context.StartActivity(intent);
        }

        /// <summary>
        /// Builds the messages intent without a login check and without starting it, so
        /// PushHandlerService can attach it to a notification.
        /// </summary>
        public Intent MessagesIntent()
        {
            Log(LogType.Messages);

            var intent = new Intent(_context, typeof(Webpage));

            var url = new ActivityHelper(new ContextHelper(_context)).PointUrl(Urls.Messages);
            intent.PutExtra("param", $"Berichten!{url}");

            return intent;
        }

        public void ShowMessage(string id)
        {
            Log(LogType.ShowMessage);

            var profile = new ProfileManager(App.Environment);
            if (!profile.IsLoggedOn)
            {
                Logon();
                return;
            }

            var intent = new Intent(_context, typeof(Webpage));

            var url = new ActivityHelper(new ContextHelper(_context)).PointUrl(Urls.Message(id));
            intent.PutExtra("param", $"Bericht!{url}");

            _context.StartActivity(intent);
        }

        /// <summary>
        /// Returns false when the user was sent to the login screen and true once the editor has
        /// started, so callers can tell whether the catch screen opened.
        /// </summary>
        public bool NewCatch(string metainfo = null)
        {
            Log(LogType.CatchNew);

            var profile = new ProfileManager(App.Environment);
            if (!profile.IsLoggedOn)
            {
                Logon();
                return false;
            }

            // A null or empty metainfo leaves the current App.Metainfo in place instead of
            // overwriting it.
            if (!string.IsNullOrEmpty(metainfo))
            {
                ((App)_context.ApplicationContext).Metainfo = metainfo;
            }

            var editCatch = new Intent(_context, typeof(EditCatch));
            // A new catch is marked by the "actie" and "foto" extras, while EditCatch passes only
            // an "id" extra.
            editCatch.PutExtra("actie", "nieuwevangst");
            editCatch.PutExtra("foto", "0");
            _context.StartActivity(editCatch);
            return true;
        }

        public bool EditCatch(string id, string metainfo = null)
        {
            Log(LogType.CatchEdit, id);

            var profile = new ProfileManager(App.Environment);
            if (!profile.IsLoggedOn)
            {
                Logon();
                return false;
            }

            if (!string.IsNullOrEmpty(metainfo))
            {
                ((App)_context.ApplicationContext).Metainfo = metainfo;
            }

            var editCatch = new Intent(_context, typeof(EditCatch));
            editCatch.PutExtra("id", id);
            _context.StartActivity(editCatch);
            return true;
        }

        public void Session()
        {
            Log(LogType.Session);

            var profile = new ProfileManager(App.Environment);
            if (!profile.IsLoggedOn)
            {
                Logon();
                return;
            }

            var editSession = new Intent(_context, typeof(EditSession));
            _context.StartActivity(editSession);
        }

        /// <summary>
        /// Returns the battle editor intent with no login check, for use as a notification target.
        /// </summary>
        public Intent BattleIntent() {
            Log(LogType.BattleNew);
            return new Intent(_context, typeof(EditBattle));
        }

        public void Battle(string id = null)
        {
            Log(LogType.Battle, id);

            var profile = new ProfileManager(App.Environment);
            if (!profile.IsLoggedOn)
            {
                Logon();
                return;
            }

            var editBattle = new Intent(_context, typeof(EditBattle));
            // A null, empty or whitespace id is left out, so the editor opens without an "id"
            // extra.
            if(!string.IsNullOrWhiteSpace(id))
            editBattle.PutExtra("id", id);
            _context.StartActivity(editBattle);
        }

        public void Battles()
        {
            Log(LogType.Battles);

            var profile = new ProfileManager(App.Environment);
            if (!profile.IsLoggedOn)
            {
                Logon();
                return;
            }

            var intent = new Intent(_context, typeof(GenericListView));
            intent.PutExtra("listtype", "battle");
            intent.PutExtra("title", "Gespeelde Battles");
            _context.StartActivity(intent);
        }

        public void Buddies()
        {
            Log(LogType.Buddies);

            var profile = new ProfileManager(App.Environment);
            if (!profile.IsLoggedOn)
            {
                Logon();
                return;
            }

            var intent = new Intent(_context, typeof(BuddyListView));
            intent.PutExtra("action", "list");
            _context.StartActivity(intent);
        }

        /// <summary>
        /// Notifications and News open without any login check.
        /// </summary>
        public void Notifications()
        {
            Log(LogType.NotificationsList);
            
            var intent = new Intent(_context, typeof(GenericListView));
            intent.PutExtra("listtype", "notifications");
            intent.PutExtra("title", "Notificaties");
            intent.PutExtra("checkall", true);
            _context.StartActivity(intent);
        }

        public void News()
        {
            Log(LogType.News);
            
            var intent = new Intent(_context, typeof(NewsListView));
            _context.StartActivity(intent);
        }

        /// <summary>
        /// Dispatch is by notification type: "photolike" and "photocom" open catch details,
        /// "message", "url" and "battle" open their own screens, and any other type does nothing.
        /// The first check compares case-sensitively, while the others lower-case the type first,
        /// so "PhotoLike" matches nothing but "Message" opens the message.
        /// </summary>
        public void Notification(NotificationModel item)
        {
            Log(LogType.Notification, item.Text);

            if (new[] { "photolike", "photocom" }.Contains(item.Type)) CatchDetails(item.LinkId.ToString());
            if (item.Type.ToLower() == "message") ShowMessage(item.LinkId.ToString());
            if (item.Type.ToLower() == "url") External(item.Url);
            // Battle is called without an id, so the editor opens without an "id" extra.
            if (item.Type.ToLower() == "battle") Battle();
        }

        public void CatchDetails(string id)
        {
            Log(LogType.CatchDetails, id);

            var profile = new ProfileManager(App.Environment);
            if (!profile.IsLoggedOn)
            {
                Logon();
                return;
            }

            var catchDetails = new Intent(_context, typeof(Details));
            catchDetails.PutExtra("id", id);
            _context.StartActivity(catchDetails);
        }

        public void Profile(long id)
        {
            Log(LogType.Profile, id.ToString());

            var intent = new Intent(_context, typeof(Webpage));

            var url = new ActivityHelper(new ContextHelper(_context)).PointUrl(Urls.Profile(id));
            intent.PutExtra("param", $"Profiel!{url}");

            _context.StartActivity(intent);
        }

        public void Buddy(long id)
        {
            Log(LogType.Buddy, id.ToString());

            var intent = new Intent(_context, typeof(EditBuddy));
            intent.PutExtra("buddyuserid", id.ToString());

            _context.StartActivity(intent);
        }

        public void UpdateScreen()
        {
            Log(LogType.UpdateScreen);
            
            var intent = new Intent(_context, typeof(Webpage));

            // The URL is built from the platform name, which this app's EnvironmentProvider gives
            // as "Android", and the profile's first name.
            var url = new ActivityHelper(new ContextHelper(_context)).PointUrl(Urls.ContentUpdate(App.Environment.AppPlatform, new ProfileManager(App.Environment).UserFirstName));
            intent.PutExtra("param", $"In deze versie!{url}");
            // Unlike the other web pages, this one also sets "showtitle" and "showclose" to "1".
            intent.PutExtra("showtitle", "1");
            intent.PutExtra("showclose", "1");

            _context.StartActivity(intent);
        }

        public void Feedback()
        {
            var profileManager = new ProfileManager(App.Environment);
            // Logged-in users get a feedback URL carrying their id and a hash; everyone else falls
            // back to an email link.
            if(profileManager.IsLoggedOn)
            {
                var userId = profileManager.UserId;
                // For example, user 42 gives "42-" followed by Helper.GetMd5Hash("hashed-42").
                var hashedValue = $"{userId}-{Helper.GetMd5Hash($"hashed-{userId}")}";
                External(Urls.Feedback(hashedValue));
                return;
            }

            External("mailto:app@fishlog.example");
        }

        public void Url(string parameter)
        {
            Log(LogType.Url, parameter);

            var intent = new Intent(_context, typeof(Webpage));
            intent.PutExtra("param", parameter);
            _context.StartActivity(intent);
        }

        public void External(string parameter)
        {
            try
            {
                Log(LogType.External, parameter);

                var intent = new Intent(Intent.ActionView);
                // The tracking parameter is added only when the URL has none yet, joined with "&"
                // if a query string exists and "?" otherwise. For example, "x/a" becomes
                // "x/a?utm_source=vangstenapp", and "x/a?b=1" becomes
                // "x/a?b=1&utm_source=vangstenapp".
                var url = parameter.Contains("utm_source") ? parameter : $"{parameter}{(parameter.Contains("?") ? "&" : "?")}utm_source=vangstenapp";
                intent.SetData(Android.Net.Uri.Parse(url));
                _context.StartActivity(intent);
            }
            catch (Exception ex)
            {
                // Any exception while building or starting the intent is shown as a long toast
                // with the exception text instead of propagating.
                new ToastHelper(_context).Long(ex.ToString()).Show();
            }
        }

        public void Dispose()
        {
            _context = null;
        }
    }
}
