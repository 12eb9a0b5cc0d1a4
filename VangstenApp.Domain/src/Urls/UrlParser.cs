using System;

namespace VangstenApp.Domain.Urls
{
    public class UrlParser
    {
        private readonly string _url;
        private readonly bool _devmode;

        public UrlParser(string url, bool devmode=false)
        {
            _url = url;
            _devmode = devmode;
        }

        public bool IsFriendly
        {
            get { return !string.IsNullOrEmpty(_url) && HostPart.EndsWith(".anglerhub.example"); }
        }

        public bool IsSecure
        {
            get { return !string.IsNullOrEmpty(_url) && _url.ToLower().StartsWith("https"); }
        }

        public string Url
        {
            get
            {
                if (!IsFriendly)
                    return _url;

                if (!_devmode)
                    return _url;

                var host = HostPart;
                var hostIndex = _url.ToLower().IndexOf(host);
                return _url.Substring(0, hostIndex) + host.Replace("app.", "dev.").Replace("www.", "dev.") + _url.Substring(hostIndex + host.Length);
            }
        }

        private string HostPart
        {
            get
            {
                var noprot = _url.ToLower().Replace("http://","").Replace("https://","");
                var idx = noprot.IndexOf('/');
                // When there is no path slash, the whole remainder is treated as the host.
                if (idx <= 0) return noprot;
                return noprot.Substring(0, idx);
            }
        }
    }
}
