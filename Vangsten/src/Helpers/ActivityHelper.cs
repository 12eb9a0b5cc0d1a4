/*
 * Builds server URLs and request bodies for the app. URLs pass through UrlParser with the
 * "devmode" manifest flag, and credentials come from ProfileManager plus the stored "riid" install
 * id. The query-string and POST forms carry the same username, md5pw and riid fields, escaped with
 * Uri.EscapeDataString. The auth body carries only the profile's AuthQuerystring plus a device
 * marker. The remaining members forward to the wrapped ContextHelper.
 */
using System;
using Android.Content;
using Global.Android.Helpers;
using Android.Webkit;
using VangstenApp.Domain.Managers;
using VangstenApp.Domain.Urls;
using Vangsten.Providers;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Settings;

namespace Vangsten.Helpers
{
    public class ActivityHelper
    {
        private readonly ContextHelper _contextHelper;

        public ActivityHelper(ContextHelper contextHelper)
        {
            _contextHelper = contextHelper;
        }

        public string PointUrl(string url, bool addCredentials = false)
        {
            // Dev mode is on only when the metadata integer is exactly 1.
            var parser = new UrlParser(url, _contextHelper.GetMetadataInt("devmode") == 1);
            if (!addCredentials) return parser.Url;
            return UrlWithCredentials(parser.Url);
        }

        public string UrlWithCredentials(string url)
        {
            // Appending "?1=1" makes sure a query string exists, so each parameter below can start
            // with "&". For example, "x/page" becomes "x/page?1=1&username=...".
            if (!url.Contains("?")) url = $"{url}?1=1"; // safeguard

            var profile = new ProfileManager(new EnvironmentProvider(_contextHelper.Context));
            // riid falls back to "0" when no install id is stored.
            return url + "&username=" + Uri.EscapeDataString(profile.UserName) + "&md5pw=" + Uri.EscapeDataString(profile.UserPass) + "&riid=" + Uri.EscapeDataString(_contextHelper.GetString("riid", "0"));
        }

        public byte[] GetPostCredentials()
        {
            var profile = new ProfileManager(new EnvironmentProvider(_contextHelper.Context));
            var userName = profile.UserName;
            var md5Pw = profile.UserPass;

            // AuthQuerystring is appended unescaped after the escaped fields, so it must already
            // be in query-string form.
            var credentials = $"username={Uri.EscapeDataString(userName)}&md5pw={Uri.EscapeDataString(md5Pw)}&riid={Uri.EscapeDataString(_contextHelper.GetString("riid", "0"))}&{profile.AuthQuerystring}";
            // The same fields as UrlWithCredentials plus the auth part, returned as UTF-8 bytes.
            return new System.Text.UTF8Encoding().GetBytes(credentials);
        }

        public byte[] GetAuthCredentials()
        {
            var profile = new ProfileManager(new EnvironmentProvider(_contextHelper.Context));
            var authCredentials = $"{profile.AuthQuerystring}&device=a";
            return new System.Text.UTF8Encoding().GetBytes(authCredentials);
        }

        public int GetDevicePixels(int px) => _contextHelper.GetDevicePixels(px);
        public int GetPixels(int dp) => _contextHelper.GetPixels(dp);

        public string GetMetadataString(string name) => _contextHelper.GetMetadataString(name);

        public int ScreenWidthPx() => _contextHelper.ScreenWidthPx();

        public string GetString(string name) => _contextHelper.GetString(name);
    }
}
