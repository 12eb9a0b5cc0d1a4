/*
 * Keeps the active session as a serialized string in one app setting. Reading returns null when
 * nothing is stored or the session has ended, and an ended session is cleared during that read.
 * Save overwrites the setting and Clear stores an empty string.
 */
using Android.Content;
using Global.Android.Helpers;
using VangstenApp.Domain;
using VangstenApp.Domain.Settings;
using System;

namespace Vangsten.Helpers
{
    public class SessionHelper
    {
        private readonly ContextHelper _contextHelper;

        public SessionHelper(Context context)
        {
            _contextHelper = new ContextHelper(context);
        }

        public SessionInfo GetActiveSession()
        {
            var json = _contextHelper.GetString(SettingNames.AppsettingsActiveSession);

            if (!string.IsNullOrEmpty(json))
            {
                var sessionInfo = SessionInfo.FromString(json);

                // A session whose DateEnd is already past is removed, so the next read finds an
                // empty value and returns null at once.
                if (sessionInfo.DateEnd < DateTime.Now)
                {
                    Clear();
                }
                else
                {
                    return sessionInfo;
                }
            }

            return null;
        }

        public void Save(SessionInfo session)
        {
            _contextHelper.SaveString(SettingNames.AppsettingsActiveSession, session.ToString());
        }

        public void Clear()
        {
            // GetActiveSession treats an empty string, not a removed key, as no session.
            _contextHelper.SaveString(SettingNames.AppsettingsActiveSession, "");
        }
    }
}
