/*
 * Builds every server URL the app uses and passes each through SetDomain. While TestMode is on,
 * SetDomain rewrites known hosts to the "www-acc." host over http. Several methods return
 * templates whose {0}, {1} and {2} placeholders are filled by callers with string.Format, often
 * for lastupdate, offset and take. Callers append extra query parts, such as the auth string, with
 * "&".
 */
using System;

namespace VangstenApp.Domain.Urls
{
    public static class Urls
    {
        public static string License { get { return SetDomain("https://www.anglerhub.example/avw"); } }

        /// <summary>
        /// A static global read on each call, so switching it affects every URL built afterwards.
        /// </summary>
        public static bool TestMode { get; set; }

        private static string SetDomain(this string url)
        {
            if (!TestMode || string.IsNullOrWhiteSpace(url)) return url;

            if (url.Contains("api"))
            {
                return url.Replace("api.", "www-acc.").Replace(".example/", ".example/api/").Replace("https", "http");
            }
            if (url.Contains("app."))
            {
                return url.Replace("app.", "www-acc.").Replace("https", "http");
            }
            if (url.Contains("www."))
            {
                return url.Replace("www.", "www-acc.").Replace("https", "http");
            }

            return url;
        } 

        public static string Appurl(string platform, string version, string scope)
        {
            // The format arguments are placed out of order: {0} is platform, {1} is version and
            // {2} is scope. The current local time in round-trip "O" format is appended unescaped
            // as d.
            return SetDomain(string.Format("https://app.anglerhub.example/app/?a={0}&scope={2}&nativemenu=1&v={1}&d=" + DateTime.Now.ToString("O"), platform, version, scope));
        }

        public static string ContentUpdate(string platform, string firstname)
        {
            // Only firstname is escaped; a null firstname makes Uri.EscapeDataString throw.
            return SetDomain(string.Format("https://app.anglerhub.example/app/content/item?path=update&platform={0}&firstname={1}", platform,Uri.EscapeDataString(firstname)));
        }

        public static string About(string platform)
        {
            return SetDomain(string.Format("https://www.anglerhub.example/roadmap?platform={0}", platform));
        }

        public static string ShareCatch(string id)
        {
            return SetDomain(string.Format("http://anglerlink.example/p/{0}", id));
        }

        public static string Feedback(string userkey)
        {
            return SetDomain(string.Format("https://www.anglerhub.example/contact/feedback?userkey={0}", userkey));
        }

        public static string Details(int id)
        {
            return SetDomain(string.Format("https://www.anglerhub.example/foto/pub?id={0}", id));
        }

        public static string Barometer
        {
            get { return SetDomain("https://app.anglerhub.example/connect/barometer"); }
        }

        public static string BarometerPage
        {
            get { return SetDomain("https://www.anglerhub.example/barometer"); }
        }

        public static string OnlineAccount
        {
            get { return SetDomain("https://www.anglerhub.example/account"); }
        }

        public static string Profile(long id)
        {
            return SetDomain(string.Format("https://app.anglerhub.example/app/vissers/profiel?id={0}", id));
        }

        public static string Supporter()
        {
            return SetDomain("https://www.anglerhub.example/supporter");
        }

        public static string Loginurl
        {
            get { return SetDomain("https://app.anglerhub.example/app/connect/login/"); }
        }

        public static string Signup
        {
            get { return SetDomain("https://app.anglerhub.example/app/connect/signup/"); }
        }

        public static string Reset
        {
            // Returns a template; the caller fills {0} with the email address.
            get { return SetDomain("https://app.anglerhub.example/app/connect/reset/?email={0}"); }
        }

        public static string Messages
        {
            get { return SetDomain("https://app.anglerhub.example/app/berichten/indexn"); }
        }

        public static string NewMessage(string userid)
        {
            return SetDomain(string.Format("https://app.anglerhub.example/app/berichten/schrijf?ontvanger={0}",userid));
        }

        public static string Message(string id)
        {
            return SetDomain(string.Format("https://app.anglerhub.example/app/berichten/lees?id={0}",id));
        }

        public static string UserPicUrl(int id)
        {
            return SetDomain(string.Format("https://www.anglerhub.example/foto/userpic?id={0}", id));
        }

        public static string PushRegisterUnregister(string platform, string pushId)
        {
            return SetDomain(string.Format("https://app.anglerhub.example/app/connect/SavePushIdForUserDevice?devicePlatform={0}&pushId={1}", platform, pushId));
        }

        public static string PushCatchSound(string platform, string sound)
        {
            return SetDomain(string.Format("https://app.anglerhub.example/app/connect/SavePushCatchSound?devicePlatform={0}&sound={1}", platform, sound));
        }
		
        public static string PublicPhoto(string platform, string id)
        {
            return SetDomain(string.Format("http://anglerlink.example/p/{0}?utm_source={1}", id, platform));
        }

        public static string PictureUrl(int id, int index, int width)
        {
            return SetDomain(string.Format("https://www.anglerhub.example/foto/sized?id={0}&index={1}&w={2}", id, index, width));
        }

        public static string LogException()
        {
            return SetDomain("https://api.anglerhub.example/log/exception/");
        }

        public static string LogEvent()
        {
            return SetDomain("https://api.anglerhub.example/log/event/");
        }

        public static string Authenticate()
        {
            return SetDomain("https://api.anglerhub.example/authentication/authenticate/");
        }

        public static string FishList()
        {
            // Returns a template for lastupdate, offset and take; the same holds for the other
            // list URLs below.
            return SetDomain("https://api.anglerhub.example/lists/fishes/?lastupdate={0}&offset={1}&take={2}");
        }

        public static string TextValuesList()
        {
            return SetDomain("https://api.anglerhub.example/lists/alltextvalues/?lastupdate={0}&offset={1}&take={2}");
        }

        public static string BaitsList()
        {
            return SetDomain("https://api.anglerhub.example/baits/baits/?lastupdate={0}&offset={1}&take={2}");
        }

        public static string MyBaitDelete(long id)
        {
            return SetDomain(string.Format("https://api.anglerhub.example/baits/removemybait/?id={0}", id));
        }

        public static string MyBaitAdd()
        {
            return SetDomain("https://api.anglerhub.example/baits/addmybait/");
        }

        public static string MyCatchesList()
        {
            return SetDomain("https://api.anglerhub.example/catch/mycatches/?lastupdate={0}&offset={1}&take={2}");
        }

        public static string BuddiesList()
        {
            return SetDomain("https://api.anglerhub.example/buddies/mybuddies/?lastupdate={0}&offset={1}&take={2}");
        }

        public static string SearchBuddiesList()
        {
            // Ends with "&" so callers can append further parameters directly.
            return SetDomain("https://api.anglerhub.example/buddies/search?text={0}&");
        }

        public static string BuddyAdd(int userid, bool locations, bool privateData)
        {
            // The two flags are sent as 1 or 0.
            return SetDomain(string.Format("https://api.anglerhub.example/buddies/add/?userid={0}&locations={1}&privatedata={2}", userid, locations ? 1 : 0, privateData ? 1 : 0));
        }

        public static string BuddyDelete(int userid)
        {
            return SetDomain(string.Format("https://api.anglerhub.example/buddies/remove/?userid={0}", userid));
        }

        public static string BuddyStatuses()
        {
            return SetDomain("https://api.anglerhub.example/buddies/mybuddystatuses/");
        }

        public static string MySessionsList()
        {
            return SetDomain("https://api.anglerhub.example/lists/mysessions/?lastupdate={0}&offset={1}&take={2}");
        }

        public static string NewsList()
        {
            return SetDomain("https://api.anglerhub.example/lists/news/?lastupdate={0}&offset={1}&take={2}");
        }

        public static string NotificationsList()
        {
            return SetDomain("https://api.anglerhub.example/lists/notifications/?lastupdate={0}&offset={1}&take={2}");
        }

        public static string SpecRec()
        {
            return SetDomain("https://api.anglerhub.example/catch/specrec/");
        }

        public static string UpdateCatch()
        {
            return SetDomain("https://api.anglerhub.example/catch/UpdateCatch/");
        }

        public static string Uploadphoto(int id, int index, bool isPrivate)
        {
            // separatecomplete=1 makes upload a two-step exchange: DataPoster calls this URL, then
            // UploadphotoComplete with the same id and index.
            return SetDomain(string.Format("https://api.anglerhub.example/catch/uploadphoto/?separatecomplete=1&catchId={0}&index={1}&isprivate={2}", id, index, isPrivate ? 1 : 0));
        }
        public static string UploadphotoComplete(int id, int index, bool isPrivate)
        {
            return SetDomain(string.Format("https://api.anglerhub.example/catch/uploadphotocomplete/?catchId={0}&index={1}&isprivate={2}", id, index, isPrivate ? 1 : 0));
        }

        public static string Clearphoto(int id, int index)
        {
            return SetDomain(string.Format("https://api.anglerhub.example/catch/clearphoto/?catchId={0}&index={1}", id, index));
        }
        
        public static string GetProfile()
        {
            return SetDomain("https://api.anglerhub.example/profile/getprofile/");
        }

        public static string UpdateProfile()
        {
            return SetDomain("https://api.anglerhub.example/profile/UpdateProfile/");
        }

        public static string UpdateProfilePic()
        {
            return SetDomain("https://api.anglerhub.example/profile/SaveProfilePicture/");
        }

        public static string UpdateBattle()
        {
            return SetDomain("https://api.anglerhub.example/battle/UpdateBattle/");
        }

        public static string GetBattle(int id)
        {
            return SetDomain(string.Format("https://api.anglerhub.example/battle/GetBattleStatus/?id={0}", id));
        }

        public static string GetBattleInvite()
        {
            return SetDomain("https://api.anglerhub.example/battle/GetInvite/");
        }

        public static string UpdateSession()
        {
            return SetDomain("https://api.anglerhub.example/session/UpdateSession/");
        }

        public static string SocialPostUrl(string url, string title, string text, string auth)
        {
            // The url, title and text are inserted unescaped, and auth is appended as a raw query
            // fragment, so callers must pass values that are already encoded.
            return SetDomain(string.Format("https://api.anglerhub.example/social/posturl/?url={0}&title={1}&text={2}&{3}", url, title, text, auth));
        }

        public static string WeatherUrl(DateTime date, string latlong)
        {
            // The date is sent as yyyy-MM-dd, and latlong is inserted as given.
            return SetDomain(string.Format("https://api.anglerhub.example/weather/localweather/?date={0}&latlong={1}", date.ToString("yyyy-MM-dd"), latlong));
        }


    }

   


    

}
