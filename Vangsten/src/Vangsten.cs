/*
 * Runs the app's main tabbed screen: a row of tabs over one WebView whose page is switched by
 * scope name, with header buttons for profile, session, catch, battle and settings. OnCreate
 * builds the controller and tabs and sets Metainfo to "start", which OnResume reads to post
 * credentials to the start URL. Later tab selections either reload the page by POST or ask the
 * loaded page to change scope through JavaScript. The IsOffline setter moves the screen between a
 * bundled offline page and the online page, and pushes queued changes when going back online.
 * Session and catch buttons pass through a location consent and permission flow whose result
 * callback resumes the chosen action.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Timers;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Webkit;
using Android.Widget;
using Global;
using Global.Android.Helpers;
using Global.Android.UI;
using Global.Contracts;
using Vangsten.Bases;
using Vangsten.Data;
using Vangsten.Helpers;
using Vangsten.Push;
using VangstenApp.Domain.Managers;
using VangstenApp.Domain.Managers.Contracts;
using VangstenApp.Domain.Settings;
using VangstenApp.Domain.UI;
using VangstenApp.Domain.UI.Contracts;
using VangstenApp.Domain.UI.Controllers;
using VangstenApp.Domain.Urls;
using Urls = VangstenApp.Domain.Urls.Urls;

namespace Vangsten
{
    [Activity()]
    public class Vangsten : SuperTabActivity, IMainUI
    {
        internal static readonly int NOTIFICATION_ID = 100;
        public String Currentscope = "";
        /// <summary>
        /// Created in OnCreate and disposed in OnDestroy; between those it serves resume handling
        /// and the posting of offline changes.
        /// </summary>
        private MainController _controller;
        private IntentHelper _intentHelper;
        private ProfileManager _profileManager;

        /// <summary>
        /// Requested together when fine location is not yet granted; OnRequestPermissionsResult
        /// only inspects the first result, which belongs to the coarse entry.
        /// </summary>
        private readonly String[] PermissionsLocation = new[]
{
            Manifest.Permission.AccessCoarseLocation,
            Manifest.Permission.AccessFineLocation
        };

        private WebView _webview;
        /// <summary>
        /// Passed as the request code so OnRequestPermissionsResult knows whether to resume
        /// NewCatch or Session once the user has answered.
        /// </summary>
        private const int RequestCatchLocationId = 0;
        private const int RequestSessionLocationId = 1;

        /// <summary>
        /// UI-side copy of the offline state that the IsOffline setter compares against, so only
        /// real transitions load pages or log events.
        /// </summary>
        private bool _isOffline = false;

        protected override void OnDestroy()
        {
            // References are cleared after disposing the controller so nothing keeps it reachable
            // through this activity.
            base.OnDestroy();

            _controller.Dispose();
            _controller = null;
            _intentHelper = null;
            _profileManager = null;

            Dispose();
            System.GC.Collect();
        }

        private TextView SubTitle => FindViewById<TextView>(Resource.Id.tvSubtitle);

        private ImageButton CatchBtn => FindViewById<ImageButton>(Resource.Id.btnFangst);

        public ImageButton SessionBtn => FindViewById<ImageButton>(Resource.Id.btnSessie);

        public ImageButton BattleBtn => FindViewById<ImageButton>(Resource.Id.btnBattle);

        public ImageView ProfilePicBtn => FindViewById<ImageView>(Resource.Id.ivProfielImg);

        private ImageButton SettingsBtn => FindViewById<ImageButton>(Resource.Id.btnSettings);

        private ViewGroup HeaderSection => FindViewById<ViewGroup>(Resource.Id.HeaderSection);

        /// <summary>
        /// Lazily found and configured on first access, so it must not be read before
        /// SetContentView has inflated the layout; later reads return the same configured instance.
        /// </summary>
        private WebView WebView
        {
            get
            {
                if (this._webview == null)
                {
                    this._webview = FindViewById<WebView>(Resource.Id.wvRefresh);
                    var client = new Bases.WebViewClient(this);
                    Helper.SetWebviewSettings(this._webview, client);
                }

                return this._webview;
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);

                // LollipopMr1 is API 22; older devices keep the default status bar styling.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.LollipopMr1)
                {
                    Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                    Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                    Window.SetStatusBarColor(Color.ParseColor("#f7f7f7"));
                    Window.DecorView.SystemUiVisibility = (StatusBarVisibility) SystemUiFlags.LightStatusBar;
                }

                // Registers this activity as the shared main UI and main screen, so other code can
                // reach it after creation.
                MainUI.UI = this;
                _intentHelper = new IntentHelper(this);
                _profileManager = new ProfileManager(App.Environment);

                _controller = new MainController(new AndroidSqlWrapperProvider(), App.Environment, this,
                    new PictureUploader(this.ApplicationContext));
                App.MainScreen = this;

                // Tab colours are set before SetTabs, which ends by applying the tab style.
                TabActiveBgColor = "#FFFFFF";
                TabActiveTxtColor = "#0C5DA7";
                TabInactiveBgColor = "#FFFFFF";
                TabInactiveTxtColor = "#CCCCCC";

                // SetContentView has to come before SetTabs and any WebView access, because both
                // look up views in this layout.
                SetContentView(Resource.Layout.VangstenTabbed);
                SetTabs();

                ((App) Application).Metainfo = "start";

                CookieManager.Instance.SetAcceptCookie(true);

                IsPlayServicesAvailable();

                CreateNotificationChannel();
            }
            catch (Exception e)
            {
                // Any startup failure is shown as a long toast with the full exception text
                // instead of being rethrown.
                new ToastHelper(this).Long(e.ToString()).Center().Show().Dispose();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Paired with UnhookUiEvents in OnPause, so each resume attaches the click handlers
            // exactly once.
            HookUiEvents();

            using (var push = new PushHelper(this))
            {
                push.CheckForPush();
            }

            // Metainfo selects one action for this resume: reload the mijn scope, open the
            // vismaten tab, or for a fresh launch refresh the profile picture and load the mooiste
            // scope.
            if (AppInstance.Metainfo == "refreshmijn")
                ReloadMijn();
            else if (AppInstance.Metainfo == "vismaten")
                TabHost.SetCurrentTabByTag("tab_vismaten");
            else if (AppInstance.Metainfo == "start")
            {
                UpdateProfileInfo();
                TryStart("mooiste");
            }

            // Runs off the UI thread after a 500 ms delay; both callbacks handed to the controller
            // marshal their work back through RunOnUiThread.
            Task.Run(async () =>
            {
                await Task.Delay(500);

                await _controller.MainUIResume(UpdateProfileInfo, RefreshMyCatches);
            });

            // Cleared so that the action chosen above is not repeated on the next resume.
            AppInstance.Metainfo = "";
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Tells the loaded page to stop polling while the screen is not visible; RefreshScopes
            // starts a poll again through the page.
            WebView.LoadUrl("javascript:stopPoll();");

            UnhookUiEvents();
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
        }

        private void BattleBtnOnClick(object sender, EventArgs eventArgs)
        {
            if (App.Environment.IsOffline)
            {
                ShowToastDialog("Je kunt geen battles spelen in offline modus.");
                return;
            }

            _intentHelper.Battle();
        }

        /// <summary>
        /// Only acts while offline; confirming sets IsOffline to false, which restarts the online
        /// page and posts changes made while offline.
        /// </summary>
        public void GoOnline()
        {
            var offline = App.Environment.IsOffline;
            if (!offline) return;

            new AlertDialog.Builder(this)
                .SetTitle("Online gaan?")
                .SetMessage("Ingevoerde sessies, vangsten en foto's worden verzonden.")
                .SetPositiveButton("Ja", delegate(object sender, DialogClickEventArgs args)
                {
                    ((AlertDialog) sender).Dismiss();
                    IsOffline = !offline;
                })
                .SetNegativeButton("Annuleren", delegate(object sender, DialogClickEventArgs args)
                {
                    ((AlertDialog) sender).Dismiss();
                })
                .Create().Show();
        }

        private void ProfilePicBtn_Click(object sender, EventArgs e)
        {
            // Logged-out users are sent to logon instead of a profile, because a profile needs the
            // stored user id.
            if (!_profileManager.IsLoggedOn)
            {
                _intentHelper.Logon();
                return;
            }

            _intentHelper.Profile(_profileManager.UserId);
        }


        private void SessionBtnOnClick(object sender, EventArgs eventArgs)
        {
            // Only logged-in users go through the location consent and permission flow; others
            // start the session straight away.
            if (_profileManager.IsLoggedOn)
                UseLocation(Session, RequestSessionLocationId);
            else Session();
        }

        private void CatchBtnOnClick(object sender, EventArgs eventArgs)
        {
            // Same branching as the session button, but resumes NewCatch with the catch request
            // code.
            if (_profileManager.IsLoggedOn)
                UseLocation(NewCatch, RequestCatchLocationId);
            else NewCatch();
        }

        private void Session()
        {
            _intentHelper.Session();
        }

        private void NewCatch()
        {
            _intentHelper.NewCatch("");
        }

        private void settingsBtn_Click(object sender, EventArgs e)
        {
            var intent = new Intent(ApplicationContext, typeof(Preferences));
            StartActivity(intent);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Item ids 1 and 2 are the values matched in OnOptionsItemSelected.
            menu.Add(0, 1, 1, Resource.String.menunieuwevangst);
            menu.Add(0, 2, 2, Resource.String.menuover);
            return true;
        }


        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case 1:
                    // The menu path calls NewCatch with no argument, unlike the catch button,
                    // which passes an empty string.
                    _intentHelper.NewCatch();
                    return true;
                case 2:
                    _intentHelper.External(Urls.About("android"));
                    return true;
                default:
                    return false;
            }
        }

        private void HookUiEvents()
        {
            ProfilePicBtn.Click += ProfilePicBtn_Click;
            SessionBtn.Click += SessionBtnOnClick;
            CatchBtn.Click += CatchBtnOnClick;
            BattleBtn.Click += BattleBtnOnClick;
            SettingsBtn.Click += settingsBtn_Click;
        }

        private void UnhookUiEvents()
        {
            // The view properties look the buttons up on every access, but they return the same
            // views, so these removals match the handlers added in HookUiEvents.
            ProfilePicBtn.Click -= ProfilePicBtn_Click;
            SessionBtn.Click -= SessionBtnOnClick;
            CatchBtn.Click -= CatchBtnOnClick;
            BattleBtn.Click -= BattleBtnOnClick;
            SettingsBtn.Click -= settingsBtn_Click;
        }

        /// <summary>
        /// Decodes the locally stored profile-{UserId}.jpg and shows it with rounded corners; a
        /// logged-out user gets the question mark image, while a logged-in user without a local
        /// picture keeps whatever image is already shown. Any failure leaves the picture unchanged.
        /// </summary>
        private void UpdateProfileInfo()
        {
            RunOnUiThread(() =>
            {
                try
                {
                    if (_profileManager.IsLoggedOn)
                    {
                        if (_profileManager.HasLocalProfilePic)
                            using (var stream =
                                App.Environment.GetFileStream(
                                    $"{App.Environment.UserPersonalPath($"profile-{_profileManager.UserId}.jpg")}"))
                                if (stream != null && stream.Length > 0)
                                {
                                    var b = BitmapFactory.DecodeStream(stream);
                                    if (b != null)
                                    {
                                        var profilePic = BitmapHelper.getRoundedCornerBitmap(b, 200);
                                        ProfilePicBtn.SetImageBitmap(profilePic);
                                    }
                                }
                    }
                    else ProfilePicBtn.SetImageResource(Resource.Drawable.question_mark);
                }
                catch
                {
                    // ignored
                }
            });
        }

        private void SetTabs()
        {
            TabHost.AddTab(Tab("Mooiste"));
            TabHost.AddTab(Tab("Actueel", "NU"));
            TabHost.AddTab(Tab("Mijn", "Ik"));
            TabHost.AddTab(Tab("Vismaten"));
            TabHost.AddTab(Tab("Notificaties", "Meldingen"));

            // Moving to the second tab and back forces a change into the first tab; the
            // TabSelected handler is attached only after this, so these switches do not load any
            // data through it.
            TabHost.CurrentTab = 1;
            TabHost.CurrentTab = 0;

            if (Currentscope != "") TabHost.SetCurrentTabByTag("tab_" + Currentscope);

            ((ReclickableTabHost) TabHost).TabSelected += ClickableTabhostOnTabSelected;

            SetTabStyle();
        }

        private void ClickableTabhostOnTabSelected(object o, TabHost.TabChangeEventArgs tabChangeEventArgs)
        {
            SetTabStyle();

            // The scope is the tab tag without its prefix, for example "tab_vismaten" becomes
            // "vismaten", matching the names that Tab builds.
            var scope = TabHost.CurrentTabTag.Replace("tab_", "");
            LoadData(scope);
            ClearBadge(scope);
            SetText("", false);
        }

        /// <summary>
        /// If the user was never asked, or has opted in to location, fine location permission is
        /// checked: when granted the action runs now, otherwise the system dialog is shown and
        /// OnRequestPermissionsResult resumes the action. If the user was asked and opted out, the
        /// action runs without any check. Example: askedforlocation true and the location setting
        /// false lead straight to action().
        /// </summary>
        public void UseLocation(Action action, int requestcode)
        {
            try
            {
                if (action == null) return;

                var asked = _superActivityHelper.GetBool("askedforlocation");
                var setLocation = _superActivityHelper.GetBool(SettingNames.AppsettingsSetLocation);

                if (!asked || setLocation)
                {
                    if (CheckSelfPermission(Manifest.Permission.AccessFineLocation) == Permission.Granted)
                        action();
                    else ActivityCompat.RequestPermissions(this, PermissionsLocation, requestcode);
                    return;
                }

                action();
                return;
            }
            catch (Exception e)
            {
                using (var exceptionManager = new ExceptionManager(App.Environment))
                    exceptionManager.LogExceptionAsync(e, nameof(UseLocation));
            }

            // Reached only when the block above throws, after the exception has been logged.
            askPermission(action);
        }

        /// <summary>
        /// Asks once for consent to record location; either answer stores the choice and still runs
        /// the action, so the user always continues to the session or catch screen.
        /// </summary>
        private void askPermission(Action action)
        {
            try
            {
                var asked = _superActivityHelper.GetBool("askedforlocation");
                if (asked)
                {
                    action();
                    return;
                }

                // Saved before the dialog is shown, so a dismissed dialog still counts as asked.
                _superActivityHelper.SaveBool("askedforlocation", true);

                new AlertDialog.Builder(this)
                    .SetTitle("Locatiegegevens")
                    .SetMessage(
                        "Wil je stekinformatie en je exacte GPS-locatie registreren? Deze gegevens blijven privé, andere vissers krijgen het niet te zien.")
                    .SetPositiveButton("Ja", delegate(object sender, DialogClickEventArgs args)
                    {
                        ((AlertDialog) sender).Dismiss();
                        _superActivityHelper.SaveBool(SettingNames.AppsettingsSetLocation, true);
                        action?.Invoke();
                    })
                    .SetNegativeButton("Nee", delegate(object sender, DialogClickEventArgs args)
                    {
                        ((AlertDialog) sender).Dismiss();
                        _superActivityHelper.SaveBool(SettingNames.AppsettingsSetLocation, false);
                        action?.Invoke();
                    })
                    .Create().Show();
            }
            catch (Exception e)
            {
                using (var exceptionManager = new ExceptionManager(App.Environment))
                    exceptionManager.LogExceptionAsync(e, nameof(askPermission));

                // On failure the action still runs, so the user is not blocked by the consent
                // prompt.
                action.Invoke();
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions,
            [GeneratedEnum] Permission[] grantResults)
        {
            // The permission result overwrites the stored location choice: granted sets it to
            // true, and denied or empty results set it to false.
            if (grantResults != null && grantResults.Length > 0 && grantResults[0] == Permission.Granted)
                _superActivityHelper.SaveBool(SettingNames.AppsettingsSetLocation, true);
            else _superActivityHelper.SaveBool(SettingNames.AppsettingsSetLocation, false);

            // The action resumes regardless of whether permission was granted; request codes other
            // than the two known ones do nothing.
            if (requestCode == RequestSessionLocationId)
                Session();
            else if (requestCode == RequestCatchLocationId)
                NewCatch();
        }

        /// <summary>
        /// Builds a tab whose tag and drawable name are both "tab_" plus the lowercased title, for
        /// example "Notificaties" gives "tab_notificaties", and whose label is the caption when one
        /// is given, here "Meldingen".
        /// </summary>
        private TabHost.TabSpec Tab(string title, string caption = null)
        {
            var tab = TabHost.NewTabSpec("tab_" + title.ToLower());
            var iconId = Resources.GetIdentifier("tab_" + title.ToLower(), "drawable", "nl.wartel.vangsten");
            tab.SetIndicator(caption ?? title, Resources.GetDrawable(iconId, Application.Theme));
            tab.SetContent(Android.Resource.Id.TabContent);
            RegisterTitle(title);

            return tab;
        }

        private void LoadData(string scope)
        {
            // Offline mode loads nothing and leaves Currentscope unchanged.
            if (App.Environment.IsOffline) return;

            // A full POST reload is done only when RefreshWebView is set; otherwise the page
            // already loaded is asked to switch scope through JavaScript.
            if (AppInstance.RefreshWebView)
                ReloadScope(scope);
            else WebView.LoadUrl("javascript:setscope('" + scope + "');");

            Currentscope = scope;
        }

        private void ReloadMijn()
        {
            // When mijn is already current, the data is reloaded directly; otherwise the code only
            // switches to the mijn tab and leaves loading to the tab selection handling.
            if (Currentscope == "mijn")
                LoadData("mijn");
            else TabHost.SetCurrentTabByTag("tab_mijn");
        }

        /// <summary>
        /// An offline environment or a missing connection both end in offline mode; the
        /// no-connection dialog cannot be cancelled, so the user must confirm before the offline
        /// page appears.
        /// </summary>
        void TryStart(string scope)
        {
            if (App.Environment.IsOffline)
            {
                IsOffline = true;
                return;
            }

            if (!App.Environment.IsConnected)
            {
                new AlertDialog.Builder(this)
                    .SetTitle("Geen verbinding gevonden")
                    .SetMessage("Je werkt offline")
                    .SetPositiveButton("Ok", delegate(object sender, DialogClickEventArgs args)
                    {
                        ((AlertDialog) sender).Dismiss();
                        IsOffline = true;
                    })
                    .SetCancelable(false)
                    .Create().Show();
                return;
            }

            ReloadScope(scope);
        }

        private void ReloadScope(string scope)
        {
            // The version metadata has its "v" removed before it goes into the URL, so "v2.5"
            // becomes "2.5"; a missing value gives "0".
            var url = _activityHelper.PointUrl(Urls.Appurl("android",
                GetMetadataString("versionnumber", "0").Replace("v", ""), scope));

            // Posting the credentials with the request lets the page open with the user's session;
            // afterwards RefreshWebView is cleared so later tab changes use setscope instead of
            // reloading.
            WebView.PostUrl(url, _activityHelper.GetPostCredentials());
            AppInstance.RefreshWebView = false;
        }

        private void LoadOfflinePage()
        {
            WebView.LoadUrl("file:///android_asset/offline.html");
        }

        /// <summary>
        /// A "down" scroll fades the header and tabs out and an "up" scroll fades them in; the
        /// alpha checks skip the fade when the header is already fully hidden or fully shown. Other
        /// directions are ignored.
        /// </summary>
        public void Scrolled(string direction)
        {
            RunOnUiThread(() =>
            {
                try
                {
                    if (direction == "down")
                    {
                        if (HeaderSection.Alpha == 0) return;
                        Fade(HeaderSection, false);
                        Fade(TabWidget, false);
                    }
                    else if (direction == "up")
                    {
                        if (HeaderSection.Alpha == 1) return;
                        Fade(HeaderSection, true);
                        Fade(TabWidget, true);
                    }
                }
                catch
                {
                }
            });
        }

        public void SignalScopes(string scopes)
        {
            RunOnUiThread(() =>
            {
                try
                {
                    // Takes a comma-separated list such as "mijn,vismaten" and shows a badge for
                    // each entry; null input does nothing.
                    var list = scopes?.Split(',');
                    if (list != null)
                        foreach (var scope in list)
                            ShowBadge(scope);
                }
                catch
                {
                }
            });
        }

        public void RefreshScopes()
        {
            RunOnUiThread(() =>
            {
                try
                {
                    // Asks the page to poll its scopes again, the counterpart of the stopPoll call
                    // made in OnPause.
                    WebView.LoadUrl("javascript:pollScope(true);");
                }
                catch
                {
                }
            });
        }

        private void Fade(View element, bool show, long durationMs = 400)
        {
            var toAlpha = show ? 1 : 0;

            // AlphaAnimation only changes how the view is drawn, and with FillAfter false the
            // drawing would snap back when it ends, so the end handler writes the target alpha
            // onto the view to keep it.
            var animation = new AlphaAnimation(element.Alpha, toAlpha)
            {
                Interpolator = new LinearInterpolator(),
                Duration = durationMs,
                FillAfter = false
            };

            animation.AnimationEnd += delegate { element.Alpha = toAlpha; };

            element.StartAnimation(animation);
        }

        private void Log(LogManager.EventType eventType, string info = null)
        {
            // A new LogManager is created for every event.
            new LogManager(new AndroidSqlWrapperProvider(), App.Environment).AddEvent(eventType, info);
        }

        public void RefreshMyCatches()
        {
            RunOnUiThread(() => { ReloadMijn(); });
        }

        public void RequestImageShare(string localImagePath)
        {
            var setting = "requestimageshare";
            // A stored value of 1, the default, means the user still wants to be asked; choosing
            // "Nooit" stores 0 and stops all later prompts.
            var wantsShare = _superActivityHelper.GetInt(setting, 1) == 1;
            if (!wantsShare) return;

            new AlertDialog.Builder(this)
                .SetTitle("Delen")
                .SetMessage("Deze foto nu delen via andere apps?")
                .SetPositiveButton("Ja", delegate(object sender, DialogClickEventArgs args)
                {
                    ((AlertDialog) sender).Dismiss();
                    // Shares the image through the system chooser, with a URI parsed from the
                    // given local path.
                    var i = new Intent(Intent.ActionSend);
                    i.SetType("image/*");
                    var uri = Android.Net.Uri.Parse(localImagePath);
                    i.PutExtra(Intent.ExtraStream, uri);
                    StartActivity(Intent.CreateChooser(i, "Delen met"));
                })
                .SetNeutralButton("Nee", delegate(object sender, DialogClickEventArgs args)
                {
                    ((AlertDialog) sender).Dismiss();
                })
                .SetNegativeButton("Nooit", delegate(object sender, DialogClickEventArgs args)
                {
                    _superActivityHelper.SaveInt(setting, 0);
                    ((AlertDialog) sender).Dismiss();
                })
                .Create().Show();
        }

        public void SetText(string text, bool completed = false)
        {
            RunOnUiThread(() =>
            {
                // Empty or null text leaves the subtitle unchanged, so a call with "" and false
                // has no visible effect.
                if (!string.IsNullOrEmpty(text))
                    SubTitle.Text = text;
            });

            // When completed, the subtitle is cleared two seconds later, whatever text it shows at
            // that moment.
            if (completed)
                Task.Run(async () =>
                {
                    await Task.Delay(2000);
                    RunOnUiThread(() => { SubTitle.Text = ""; });
                });
        }

        /// <summary>
        /// Shows each non-empty entry two seconds after the previous one, then clears the subtitle
        /// three seconds after the last; for example ["a", "", "b"] shows a at 2 s and b at 4 s,
        /// and clears at 7 s.
        /// </summary>
        public void SetText(string[] text)
        {
            Task.Run(async () =>
            {
                foreach (var t in text)
                    if (!string.IsNullOrEmpty(t))
                    {
                        await Task.Delay(2000);
                        RunOnUiThread(() => { SubTitle.Text = t; });
                    }

                await Task.Delay(3000);
                RunOnUiThread(() => { SubTitle.Text = ""; });
            });
        }

        /// <summary>
        /// Write-only flag that swaps the session button icon on the UI thread.
        /// </summary>
        public bool ActiveSession
        {
            set
            {
                RunOnUiThread(() =>
                {
                    if (value)
                        SessionBtn.SetImageResource(Resource.Drawable.activesession);
                    else SessionBtn.SetImageResource(Resource.Drawable.logsession);
                });
            }
        }

        /// <summary>
        /// Write-only flag that swaps the battle button icon on the UI thread.
        /// </summary>
        public bool ActiveBattle
        {
            set
            {
                RunOnUiThread(() =>
                {
                    if (value)
                        BattleBtn.SetImageResource(Resource.Drawable.activebattle);
                    else BattleBtn.SetImageResource(Resource.Drawable.battle);
                });
            }
        }


        public bool IsOffline
        {
            set
            {
                // The environment flag changes at once, while page loads and logging wait for the
                // UI thread.
                App.Environment.IsOffline = value;
                RunOnUiThread(() =>
                {
                    if (value)
                    {
                        // Going offline loads the bundled offline page only when not already
                        // offline, so repeated calls do not reload it.
                        if (!_isOffline)
                        {
                            LoadOfflinePage();
                            Log(LogManager.EventType.BrowseOffline);
                        }
                    }
                    else if (_isOffline)
                    {
                        // TryStart sees the environment flag already set to false above, so it
                        // goes on to check the connection and load the mooiste scope.
                        TryStart("mooiste");
                        _controller.PostChanges();
                        Log(LogManager.EventType.BrowseOnline);
                    }

                    _isOffline = value;
                });
            }
        }

        public bool IsPlayServicesAvailable()
        {
            try
            {
                var googleApiAvailability = GoogleApiAvailability.Instance;
                var resultCode = googleApiAvailability.IsGooglePlayServicesAvailable(this);
                // Any other status, or an exception from the check, gives false.
                return resultCode == ConnectionResult.Success;
            }
            catch
            {
            }

            return false;
        }

        private void CreateNotificationChannel()
        {
            try
            {
                // Notification channels exist from API 26 (O); older versions need none.
                if (Build.VERSION.SdkInt < BuildVersionCodes.O)
                    return;

                var alarmAttributes = new AudioAttributes.Builder()
                    .SetUsage(AudioUsageKind.Notification)
                    .Build();

                // The sound comes from a raw resource bundled with the app and is attached with
                // notification usage.
                var alarmSound =
                    Android.Net.Uri.Parse("android.resource://nl.wartel.vangsten/" + Resource.Raw.mannetjes);

                // Uses the channel id from FirebaseIIDService, so notifications posted with that
                // id use this sound. Recreating a channel that already exists does not change its
                // sound.
                var channel = new NotificationChannel(FirebaseIIDService.CHANNEL_ID, "FCM Notifications",
                    NotificationImportance.Default)
                {
                    Description = "Firebase Cloud Messages appear in this channel"
                };

                channel.SetSound(alarmSound, alarmAttributes);

                var notificationManager = (Android.App.NotificationManager) GetSystemService(NotificationService);
                notificationManager.CreateNotificationChannel(channel);
            }
            catch
            {
            }
        }
    }
}
