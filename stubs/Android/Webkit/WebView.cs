// Stands in for Android.Webkit of Mono.Android: a WebView that fetches its pages over HTTP with an HttpClient
// (cookies kept, through HttpClient.DefaultProxy like the app's own traffic), keeps the HTML and its links;
// following a link asks the WebViewClient's ShouldOverrideUrlLoading, as a tap in a browser does.
// JavaScript does not run: javascript: URLs are only recorded. file:///android_asset/ reads the app's Assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    public enum ClientError { HostLookup = -2, Connect = -6, Timeout = -8, UnsupportedScheme = -10, TooManyRequests = -15 }

    public interface IWebResourceRequest
    {
        Android.Net.Uri Url { get; }
        bool IsForMainFrame { get; }
    }

    public abstract class WebResourceError : Java.Lang.Object
    {
        public abstract ClientError ErrorCode { get; }
        public string Description { get; internal set; }
    }

    public class SslErrorHandler : Java.Lang.Object
    {
        /// <summary>
        /// Does nothing in this stub, where Android's handler cancels the load that met the SSL
        /// error.
        /// </summary>
        public void Cancel() { }
    }

    public abstract class CookieManager : Java.Lang.Object
    {
        public static CookieManager Instance { get; } = new Manager();
        public abstract void SetAcceptCookie(bool accept);

        sealed class Manager : CookieManager
        {
            /// <summary>
            /// The flag is ignored here: the stub's HttpClient keeps cookies in its CookieContainer
            /// either way, unlike Android, where false stops the WebView taking cookies.
            /// </summary>
            public override void SetAcceptCookie(bool accept) { }
        }
    }

    public class WebSettings : Java.Lang.Object
    {
        internal WebSettings() { }
        public bool AllowFileAccess { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool JavaScriptEnabled { get; set; }
        /// <summary>
        /// These app cache calls store nothing in this stub.
        /// </summary>
        public void SetAppCacheEnabled(bool flag) { }
        public void SetAppCacheMaxSize(long size) { }
        public void SetAppCachePath(string path) { }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => false;
        public virtual void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error) { }
        public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, Android.Net.Http.SslError error) => handler.Cancel();
    }

    public class WebView : ViewGroup
    {
        static HttpClient _http;
        static CookieContainer _cookies;
        WebViewClient _client;
        int _load;

        internal string Url, Html = "";
        internal List<(string href, string text)> Links = new List<(string, string)>();
        internal readonly List<string> Scripts = new List<string>();

        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public WebView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        public WebView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }

        public WebSettings Settings { get; } = new WebSettings();

        public void SetWebViewClient(WebViewClient client) => _client = client;

        public void LoadUrl(string url) => Load(url, null);

        public void PostUrl(string url, byte[] postData) => Load(url, postData);

        /// <summary>
        /// mimeType and encoding are ignored, so data is kept as given; Android would decode it
        /// first when encoding is "base64".
        /// </summary>
        public void LoadData(string data, string mimeType, string encoding)
        {
            _load++;
            Show(null, data);
        }

        internal static void Reset(CookieContainer cookies) { _cookies = cookies; _http = null; }

        // a tap on link n: the client may take it over; if not, the page goes there
        internal void Follow(int n) => Follow(Links[n].href);

        void Load(string url, byte[] post)
        {
            var load = ++_load;
            if (url.StartsWith("javascript:")) { Scripts.Add(url); _load--; return; }
            if (url.StartsWith("file:///android_asset/"))
            {
                Show(url, File.ReadAllText(Runtime.AppRes.File(Path.Combine("Assets", url.Substring(22)))));
                return;
            }
            if (!url.StartsWith("http://") && !url.StartsWith("https://"))
            {
                Error(url, ClientError.UnsupportedScheme, "net::ERR_UNKNOWN_URL_SCHEME");
                return;
            }
            if (_http == null) _http = new HttpClient(new HttpClientHandler { CookieContainer = _cookies ?? (_cookies = new CookieContainer()), AllowAutoRedirect = false });
            Task.Run(async () =>
            {
                try
                {
                    var req = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, url);
                    if (post != null) req.Content = new ByteArrayContent(post) { Headers = { { "Content-Type", "application/x-www-form-urlencoded" } } };
                    using (var res = await _http.SendAsync(req))
                    {
                        var html = await res.Content.ReadAsStringAsync();
                        var to = res.Headers.Location == null ? null : res.Headers.Location.IsAbsoluteUri ? res.Headers.Location.OriginalString
                            : new System.Uri(new System.Uri(url), res.Headers.Location).AbsoluteUri;
                        Host.Post(() =>
                        {
                            if (load != _load) return;
                            if ((int)res.StatusCode / 100 == 3 && to != null) Follow(to);
                            else Show(url, html);
                        });
                    }
                }
                catch (Exception e)
                {
                    // A certificate failure also ends up here, as Connect through OnReceivedError;
                    // the stub never calls OnReceivedSslError, which Android calls for such a
                    // failure.
                    var code = e is TaskCanceledException ? ClientError.Timeout : e.InnerException is System.Net.Sockets.SocketException s
                        && s.SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound ? ClientError.HostLookup : ClientError.Connect;
                    Host.Post(() => { if (load == _load) Error(url, code, e.Message); });
                }
            });
        }

        void Follow(string url)
        {
            if (_client == null || !_client.ShouldOverrideUrlLoading(this, new Request(url))) LoadUrl(url);
        }

        void Error(string url, ClientError code, string description)
        {
            Show(url, $"<html><body>Web page not available: {url} ({description})</body></html>");
            _client?.OnReceivedError(this, new Request(url), new ResourceError(code) { Description = description });
        }

        void Show(string url, string html)
        {
            Url = url;
            Html = html ?? "";
            var base_ = url != null && url.StartsWith("http") ? new System.Uri(url) : null;
            Links = Regex.Matches(Html, "<a\\s[^>]*?href\\s*=\\s*[\"']([^\"']*)[\"'][^>]*>(.*?)(</a>|(?=<a\\s)|$)", RegexOptions.Singleline | RegexOptions.IgnoreCase)
                .Select(m => (Resolve(base_, WebUtility.HtmlDecode(m.Groups[1].Value)), Plain(m.Groups[2].Value))).ToList();
        }

        static string Resolve(System.Uri base_, string href) =>
            base_ != null && !Regex.IsMatch(href, "^[a-zA-Z][a-zA-Z0-9+.-]*:") && System.Uri.TryCreate(base_, href, out var u) ? u.AbsoluteUri : href;

        internal static string Plain(string html) => WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(Regex.Replace(html,
            "<(script|style)[^>]*>.*?</\\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase), "<[^>]+>", " "), "\\s+", " ")).Trim();

        sealed class Request : Java.Lang.Object, IWebResourceRequest
        {
            internal Request(string url) { Url = Android.Net.Uri.Parse(url); }
            public Android.Net.Uri Url { get; }
            public bool IsForMainFrame => true; // the page itself: no subresources are fetched
        }

        sealed class ResourceError : WebResourceError
        {
            readonly ClientError _code;
            internal ResourceError(ClientError code) { _code = code; }
            public override ClientError ErrorCode => _code;
        }
    }
}

namespace Android.Net.Http
{
    public class SslError : Java.Lang.Object { }
}
