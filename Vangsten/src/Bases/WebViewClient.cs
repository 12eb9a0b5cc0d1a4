using System;
using Android.App;
using Android.Content;
using Android.Net.Http;
using Android.Webkit;
using Android.Widget;
using Global.Android.Helpers;
using Vangsten.Helpers;
using VangstenApp.Domain;
using VangstenApp.Domain.Urls;
using Urls = VangstenApp.Domain.Urls.Urls;

namespace Vangsten.Bases
{
    public class WebViewClient : Android.Webkit.WebViewClient
    {
        private readonly IntentHelper _intentHelper;

        public WebViewClient(Context context)
        {
            _intentHelper = new IntentHelper(context);
        }

        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            string url = request.Url.ToString();
            if (url.Contains("app://"))
            {
                string action = url.Replace("app://", "");
                string id = "";

                if (action.Contains("#"))
                {
                    id = action.Substring(action.IndexOf("#") + 1);
                    // Replace removes every occurrence of #id, not only the one at the end.
                    action = action.Replace("#" + id, "");
                }

                // Actions are matched case-sensitively; an unknown action does nothing but still
                // counts as handled.
                switch (action)
                {
                    case "nieuw":
                        _intentHelper.NewCatch();
                        break;
                    case "edit":
                        _intentHelper.EditCatch(id);
                        break;
                    case "sessionupdate":
                        SessionInfo session = SessionInfo.FromString(id);
                        // A session that cannot be parsed is neither saved nor cleared, but the
                        // activity is still finished below.
                        if (session != null)
                        {
                            var sessionHelper = new SessionHelper(view.Context);
                            // A stopped session clears the stored one; any other status is saved.
                            if (session.Status == "stopped")
                            {
                                sessionHelper.Clear();
                            }
                            else
                            {
                                sessionHelper.Save(session);
                            }
                        }
                        // Close activity and return to previous view
                        ((Activity)view.Context).Finish();
                        break;
                    case "login":
                        // This signals the previous Viewpage to refresh content on resume:
                        ((App)view.Context.ApplicationContext).Metainfo = "refreshmijn";
                        _intentHelper.Logon();
                        break;
                    case "signup":
                        // This signals the previous Viewpage to refresh content on resume:
                        ((App)view.Context.ApplicationContext).Metainfo = "refreshmijn";
                        _intentHelper.Signup();
                        break;
                    case "foto":
                        _intentHelper.CatchDetails(id);
                        break;
                    case "details":
                        _intentHelper.CatchDetails(id);
                        break;
                    case "profile":
                        // The id must be a whole number; int.Parse throws a FormatException
                        // otherwise.
                        string profileUrl = Urls.Profile(int.Parse(id));
                        _intentHelper.Url($"Profiel!{profileUrl}");
                        break;
                    case "editprofile":
                        _intentHelper.EditProfile();
                        break;
                    case "battle":
                        _intentHelper.Battle(id);
                        break;
                    case "setfoto":
                        _intentHelper.EditCatch(id);
                        break;
                    case "info":
                        _intentHelper.External(Urls.About("android"));
                        break;
                    case "ext":
                        _intentHelper.External(id);
                        break;
                    case "url":
                        _intentHelper.Url(id);
                        break;
                    case "msg":
                        // Only %20 is decoded; other escapes in the text appear as written.
                        new ToastHelper(view.Context).Long(id.Replace("%20", " ")).Center().Show().Dispose();
                        break;
                    case "showmsg":
                        _intentHelper.ShowMessage(id);
                        break;
                    case "newmsg":
                        _intentHelper.NewMessage(id);
                        break;
                    case "scroll":
                        App.MainScreen.Scrolled(id);
                        break;
                    case "refreshscopes":
                        App.MainScreen.SignalScopes(id);
                        break;
                    case "OK":
                        ((Activity)view.Context).Finish();
                        break;
                    case "goonline":
                        App.MainScreen.GoOnline();
                        break;
                    case "battles":
                        _intentHelper.Battles();
                        break;
                    case "buddies":
                        _intentHelper.Buddies();
                        break;
                    case "notifications":
                        _intentHelper.Notifications();
                        break;
                    case "news":
                        _intentHelper.News();
                        break;
                    case "messages":
                        _intentHelper.Messages();
                        break;
                    case "account":
                        _intentHelper.OnlineAccount();
                        break;
                    case "update":
                        _intentHelper.UpdateScreen();
                        break;
                    case "feedback":
                        _intentHelper.Feedback();
                        break;
                }
            }
            else if (url.ToLower().Contains("doubleclick.net"))
            {
                _intentHelper.External(url);
            }
            else
            {
                // Plain links are loaded explicitly because returning true below cancels the
                // WebView's own navigation.
                view.LoadUrl(url);
            }
            return true;
        }

        public override void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
        {
            ClientError errorCode = error.ErrorCode;
            // Only main-frame lookup, connection, timeout and rate-limit failures replace the
            // page; failures of embedded resources are only logged.
            if (request.IsForMainFrame && (errorCode == ClientError.HostLookup || errorCode == ClientError.Connect || errorCode == ClientError.Timeout ||
                errorCode == ClientError.TooManyRequests))
            {
                // The retry link points at the failed URL, so clicking it reloads that URL through
                // the plain-link branch of ShouldOverrideUrlLoading; the status link uses the ext
                // action to open outside the app.
                string html = "<html><body>" +
                              "<p><br/><br/><br/></p>" +
                              "<p>Er is een fout opgetreden. Controleer of je toestel verbonden is met het internet " +
                              "en controleer de online <a href=\"app://ext#http://status.example\">status</a> van de Vangsten app.</p>" +
                              "<p><a href='" + request.Url + "'>Probeer opnieuw</p>" +
                              "</body></html>";
                view.LoadData(html, "text/html", "utf-8");
            }

            // Every error reaches the base handler and the log, whether or not the page was
            // replaced.
            base.OnReceivedError(view, request, error);
            Android.Util.Log.Error("Webview", $"code:{errorCode}, description: {error.Description}, url: {request.Url}");
        }

        public override void OnReceivedSslError(WebView view, SslErrorHandler handler, SslError error)
        {
            // Cancelling stops the load for any certificate problem; no path lets it proceed.
            handler.Cancel();
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                base.Dispose(disposing);
                // The helper is disposed after the base, and any exception from either is
                // swallowed.
                _intentHelper?.Dispose();
            }
            catch
            {
            }
        }
    }
}
