/*
 * Asks the server to share a link with a title and text on the user's connected social accounts.
 * Nothing is sent unless ProfileManager reports a Facebook or Twitter connection. The request uses
 * a 3-second timeout, its result is ignored, and any error is swallowed.
 */
using System;
using System.Threading.Tasks;
using VangstenApp.Domain.Api;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Urls;

namespace VangstenApp.Domain.Managers
{
    public class SocialManager : ApiBase
    {
        /// <summary>
        /// No SQL wrapper is passed to the base, because this manager keeps no local data.
        /// </summary>
        public SocialManager(IVangstenAppEnvironmentProvider provider) : base(provider, null) { }

        public async Task PostUrlAsync(string url, string title, string text)
        {
            try
            {
                var mgr = new ProfileManager(EnvironmentProvider);
                var requester = new Requester();
                
                if (mgr.IsFacebookConnected || mgr.IsTwitterConnected)
                {
                    string url2 = Urls.Urls.SocialPostUrl(url, title, text, AuthQuerystring);
                    await requester.GetResultAsync(url2, 3000);
                }
            }
            catch
            {
            }
        }
    }
}
