/*
 * App-specific environment built on the shared Android provider under the "VangstenApp" settings
 * name. It works out the install date from stored settings and reports authentication from the
 * stored app token and user key. It caches network connectivity for five seconds and keeps a
 * separate offline flag for each user. Debug output is switched off on this platform.
 */
using System;
using Android.Content;
using Global.Android.Providers;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Settings;

namespace Vangsten.Providers
{
    public class EnvironmentProvider : Global.Android.Providers.EnvironmentProvider, IVangstenAppEnvironmentProvider, IDisposable
    {
        public EnvironmentProvider(Context context) : base(context, "VangstenApp") { }

        /// <summary>
        /// The cached result of the last connectivity check and the time it was taken. The MinValue
        /// start forces a real check on the first read.
        /// </summary>
        private bool _isConnected;
        private DateTime _lastConnectionCheck = DateTime.MinValue;

        public DateTime GetAppInstallDate()
        {
            // A stored install date is returned first; otherwise the date is recovered from the
            // install id.
            var date = GetUserValueString("app-install-date");
            if (!string.IsNullOrEmpty(date)) return DateTime.Parse(date);

            var riid = GetUserValueString("riid");
            if (!string.IsNullOrEmpty(riid))
            {
                // The install id begins with an eight-digit year, month and day prefix before the
                // first dash, as App.SetRandomInstallId writes it. Characters 0 to 3 give the
                // year, 4 to 5 the month and 6 to 7 the day.
                var n = riid.IndexOf('-');
                if (n > 0)
                {
                    var start = riid.Substring(0, n);
                    var installDate = new DateTime(int.Parse(start.Substring(0, 4)), int.Parse(start.Substring(4, 2)), int.Parse(start.Substring(6, 2)));
                    // Saving the recovered date makes later calls take the first branch and skip
                    // parsing. It is written with DateTime.ToString and read back with
                    // DateTime.Parse, both using the current culture.
                    SaveUserValueString("app-install-date", installDate.ToString());
                    return installDate;
                }
            }

            // MinValue means neither the install date nor the install id is available.
            return DateTime.MinValue;
        }

        public void Debug(string info, params object[] parameters)
        {
            // Not logging on Android
        }

        [System.Diagnostics.Conditional("DEBUG")]
        private void DebugInDebugMode(string info, params object[] parameters)
        {
            Console.WriteLine(info, parameters);
        }

        public string AppToken => GetGlobalValueString("api_apptoken");
        public string UserKey => GetUserValueString("api_key");
        public int UserId => GetUserValueInt("user_id");

        public bool Authenticated
        {
            get
            {
                // Both the app token and the user key must be non-empty; if either is missing, the
                // user is not authenticated.
                var isAuthenticated = !string.IsNullOrEmpty(AppToken) && !string.IsNullOrEmpty(UserKey);
                Debug("User is {0} authenticated", isAuthenticated ? "currently" : "not");
                return isAuthenticated;
            }
        }

        public bool IsConnected
        {
            get
            {
                try
                {
                    // Within five seconds of the last check the cached value is returned without
                    // asking the system. For example, reads at 0 s and 3 s share one query, and a
                    // read at 7 s queries again.
                    if (DateTime.Now.Subtract(_lastConnectionCheck).TotalSeconds <= 5)
                    {
                        return _isConnected;
                    }

                    var connectivityManager = (Android.Net.ConnectivityManager)_context.GetSystemService(Context.ConnectivityService);
                    var activeConnection = connectivityManager.ActiveNetworkInfo;

                    // A network that is still connecting counts as connected.
                    _isConnected = activeConnection != null && activeConnection.IsConnectedOrConnecting;

                    _lastConnectionCheck = DateTime.Now;
                    return _isConnected;
                }
                catch
                {
                }

                // Any failure while querying the connectivity service reports not connected and
                // leaves the cache time unchanged, so the next read queries again.
                return false;
            }
        }

        public bool IsOffline
        {
            get
            {
                // The key includes the current UserId, so each user has a separate flag; for
                // example, user 42 uses "42_offline".
                var key = $"{UserId}_offline";
                return GetUserValueInt(key) == 1;
            }
            set
            {
                var key = $"{UserId}_offline";
                SaveUserValueInt(key, value ? 1 : 0);
            }
        }

        /// <summary>
        /// Reads the same location setting as GpsHelper.UseLocation.
        /// </summary>
        public bool UsePosition => _contextHelper.GetBool(SettingNames.AppsettingsSetLocation);

        public string AppPlatform => "Android";
    }
}
