/*
 * Exposes the signed-in user's credentials and cached profile as keyed values of the environment
 * provider, and refreshes them from the remote API. Profile keys are prefixed with the numeric
 * user id, while username, password hash and api key use fixed keys. SaveAccount stores
 * credentials and calls Authenticate. On a returned key, Authenticate stores api_key and user_id
 * and then UpdateProfileInfo fetches the profile XML and an optional picture. The flag and rank
 * properties read false or 0 unless IsLoggedOn holds, which needs both a username and a non-empty
 * api key.
 */
using System;
using System.Threading.Tasks;
using Global.Data.Xml;
using VangstenApp.Domain.Api;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Urls;

namespace VangstenApp.Domain.Managers
{
    public class ProfileManager : ApiBase
    {
        public int UserId { get { return EnvironmentProvider.UserId; } }
        /// <summary>
        /// Profile keys combine the current UserId with a suffix, so for user 42 this reads
        /// "42_profile_firstname". After a user switch they point at that user's values.
        /// </summary>
        public string UserFirstName { get { return EnvironmentProvider.GetUserValueString(UserId + "_profile_firstname", ""); } }
        public string UserLastName { get { return EnvironmentProvider.GetUserValueString(UserId + "_profile_lastname", ""); } }
        public string UserState { get { return EnvironmentProvider.GetUserValueString(UserId + "_profile_state", ""); } }
        public string UserCity { get { return EnvironmentProvider.GetUserValueString(UserId + "_profile_city", ""); } }
        public string UserBio { get { return EnvironmentProvider.GetUserValueString(UserId + "_profile_bio", ""); } }
        public string UserEquipment { get { return EnvironmentProvider.GetUserValueString(UserId + "_profile_equipment", ""); } }
        public string UserName
        {
            get { return EnvironmentProvider.GetUserValueString("username", ""); }
        }
        public string UserPass
        {
            get { return EnvironmentProvider.GetUserValueString("md5pw", ""); }
        }
        public string UserAuthKey
        {
            get { return EnvironmentProvider.GetUserValueString("api_key", ""); }
        }
        public string AppAuthToken
        {
            get { return EnvironmentProvider.GetGlobalValueString("api_apptoken", ""); }
        }
        public bool IsApiAuthenticated
        {
            // Any non-empty key counts, including the "-" that Logoff writes.
            get { return !string.IsNullOrEmpty(UserAuthKey); }
        }

        public bool IsLoggedOn
        {
            get
            {
                return !string.IsNullOrEmpty(UserName) && IsApiAuthenticated;
            }
        }

        public bool IsSupporter
        {
            get
            {
                // Every flag below returns its default while logged off, even if stale values for
                // this UserId are still stored.
                if (!IsLoggedOn)
                    return false;
                return EnvironmentProvider.GetUserValueInt(UserId + "_profile_supporter", 0) == 1;
            }
        }
        public int Rank
        {
            get
            {
                if (!IsLoggedOn)
                    return default(int);
                return EnvironmentProvider.GetUserValueInt(UserId + "_profile_rank", 0);
            }
        }

        public bool IsTwitterConnected
        {
            get
            {
                if (!IsLoggedOn)
                    return false;
                return EnvironmentProvider.GetUserValueInt(UserId + "_profile_twitter_connected", 0) == 1;
            }
        }

        public bool IsFacebookConnected
        {
            get
            {
                if (!IsLoggedOn)
                    return false;
                return EnvironmentProvider.GetUserValueInt(UserId + "_profile_facebook_connected", 0) == 1;
            }
        }

        public bool HasLocalProfilePic
        {
            get
            {
                if (!IsLoggedOn)
                    return false;
                return EnvironmentProvider.GetUserValueInt(UserId + "_profile_haspic", 0) == 1;
            }
        }

        ///<summary>
        ///Constructor
        ///</summary>
        ///<param name="environment"></param>
        public ProfileManager(IVangstenAppEnvironmentProvider environment)
            : base(environment, null)
        {
        }

        public async Task UpdateProfileInfo()
        {
            // A logged-off user skips the request, leaving cached profile values untouched.
            if (!IsLoggedOn)
                return;
            
            var requestor = new Requester(EnvironmentProvider);
            var url = Urls.Urls.GetProfile();
            var r = await requestor.PostResultAsync(url, AuthQuerystring);
            EnvironmentProvider.Debug("UpdateProfile {0} result: {1}", url, r);
            if (!string.IsNullOrEmpty(r))
            {
                var p = new XmlParser(r);
                var issup = p.ElementValue("IsSupporter").ToLower() == "true";
                // Prefixing "0" makes a missing or empty Ranking parse as 0, and "12" becomes
                // "012", which is 12. A non-numeric value throws out of this method.
                var rank = int.Parse("0" + p.ElementValue("Ranking"));
                var fb = p.ElementValue("IsFacebookConnected").ToLower() == "true";
                var tw = p.ElementValue("IsTwitterConnected").ToLower() == "true";
                var pic = p.ElementValue("HasProfilePicture").ToLower() == "true";
                EnvironmentProvider.SaveUserValueInt(UserId + "_profile_facebook_connected", fb ? 1 : 0);
                EnvironmentProvider.SaveUserValueInt(UserId + "_profile_twitter_connected", tw ? 1 : 0);
                EnvironmentProvider.SaveUserValueInt(UserId + "_profile_rank", rank);
                EnvironmentProvider.SaveUserValueInt(UserId + "_profile_supporter", issup ? 1 : 0);
                EnvironmentProvider.SaveUserValueString(UserId + "_profile_firstname", p.ElementValue("FirstName"));
                EnvironmentProvider.SaveUserValueString(UserId + "_profile_lastname", p.ElementValue("LastName"));
                EnvironmentProvider.SaveUserValueString(UserId + "_profile_state", p.ElementValue("State"));
                EnvironmentProvider.SaveUserValueString(UserId + "_profile_city", p.ElementValue("City"));
                EnvironmentProvider.SaveUserValueString(UserId + "_profile_gender", p.ElementValue("Gender"));
                EnvironmentProvider.SaveUserValueString(UserId + "_profile_bio", p.ElementValue("Bio"));
                EnvironmentProvider.SaveUserValueString(UserId + "_profile_equipment", p.ElementValue("Equipment"));
                // The picture is fetched only when the server reports one, using a 3000 timeout
                // and the POST method. If the stream comes back empty, the earlier haspic value
                // stays as it was.
                if (pic)
                {
                    using (var stream = await requestor.GetStreamResultAsync(Urls.Urls.UserPicUrl(EnvironmentProvider.UserId), 3000, "POST"))
                    {
                        if (stream != null && stream.Length > 0)
                        {
                            // The picture is stored as "profile-{id}.jpg" in the user's personal
                            // path, so each user id keeps its own file.
                            EnvironmentProvider.SaveFileStream(EnvironmentProvider.UserPersonalPath(string.Format("profile-{0}.jpg", EnvironmentProvider.UserId)), stream);
                            EnvironmentProvider.SaveUserValueInt(UserId + "_profile_haspic", 1);
                        }
                    }
                }
                else
                {
                    EnvironmentProvider.SaveUserValueInt(UserId + "_profile_haspic", 0);
                }
            }
        }
        public void Logoff()
        {
            EnvironmentProvider.SaveUserValueString("username", "");
            EnvironmentProvider.SaveUserValueString("md5pw", "");
            // The key is set to "-" rather than emptied, so IsApiAuthenticated stays true while
            // IsLoggedOn turns false through the emptied username.
            EnvironmentProvider.SaveUserValueString("api_key", "-");
            EnvironmentProvider.SaveUserValueInt("user_id", 0);
        }

        public async Task SaveAccount(string username, string pwHash)
        {
            EnvironmentProvider.SaveUserValueString("username", username);
            EnvironmentProvider.SaveUserValueString("md5pw", pwHash);
            // Emptying the key makes IsApiAuthenticated false until Authenticate stores a fresh
            // one. A failed authentication therefore leaves VerifyCredentials to try again.
            EnvironmentProvider.SaveUserValueString("api_key", "");
            EnvironmentProvider.SaveUserValueInt("user_id", 0);
            await Authenticate();
        }

        public async Task VerifyCredentials()
        {
            // Authenticates only when a username is stored but no key is, for example after
            // SaveAccount could not reach the server.
            if (!IsApiAuthenticated && !string.IsNullOrWhiteSpace(UserName))
                await Authenticate();
        }

        private async Task<bool> Authenticate()
        {
            var requestor = new Requester(EnvironmentProvider);
            // Only the username is URL-escaped; the token and the password hash are placed in the
            // query as stored. The request uses a 15000 timeout.
            var url = Urls.Urls.Authenticate() + string.Format("?token={0}&username={1}&md5password={2}", AppAuthToken, Uri.EscapeDataString(UserName), UserPass);
            var s = await requestor.GetResultAsync(url, 15000);
            // An empty reply short-circuits to false without parsing.
            return !string.IsNullOrEmpty(s) && await Authenticated(s);
        }
        private async Task<bool> Authenticated(string result)
        {
            try
            {
                var p = new XmlParser(result);
                var k = p.ElementValue("AuthenticationKey");
                var i = p.ElementValue("UserId");
                // Without an AuthenticationKey nothing is saved. A missing UserId becomes 0
                // through the "0" prefix.
                if (!string.IsNullOrEmpty(k))
                {
                    EnvironmentProvider.SaveUserValueString("api_key", k);
                    EnvironmentProvider.SaveUserValueInt("user_id", int.Parse("0"+i));
                    // The profile refresh runs after api_key is saved, because UpdateProfileInfo
                    // needs IsLoggedOn. An exception in it is caught below and returns false, even
                    // though the key stays stored.
                    await UpdateProfileInfo();
                    return true;
                }
            }
            catch { }
            return false;
        }

    }
}
