// Stand-in for the anglerhub site and its API (api., app., www., dev. hosts and anglerlink): hosting and routing.
// Routes by path whatever the host name, with or without the /api prefix, case-insensitively; listens on 127.0.0.1.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Vangsten.Server
{
    public class ServerHost
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        // email -> the password that signup or reset issued last (a person reads it from the console)
        static readonly ConcurrentDictionary<string, string> _issued = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        // test-only: how far the server's clock runs ahead, so that a battle's end passes without waiting for it
        public static TimeSpan ClockAhead;

        internal static DateTime Now => DateTime.Now + ClockAhead;

        public static string IssuedPassword(string email)
        {
            string pw;
            return _issued.TryGetValue(email ?? "", out pw) ? pw : null;
        }

        internal static void Issue(string email, string password)
        {
            _issued[email] = password;
            Console.WriteLine("Vangsten-server: wachtwoord voor {0}: {1}", email, password);
        }

        /// <summary>The state of the server started last: tests look at what reached it (under lock).</summary>
        public static Store State { get; private set; }

        public static void Main(string[] args)
        {
            var url = DefaultUrl;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--urls" && i + 1 < args.Length) url = args[i + 1];
                else if (args[i].StartsWith("--urls=")) url = args[i].Substring(7);
            }
            Start(url).WaitForShutdown();
        }

        /// <summary>Starts the server on url (e.g. http://127.0.0.1:0 for a free port); app.Urls tells the bound address.</summary>
        public static WebApplication Start(string url)
        {
            // loopback only, whatever host the url names; port 0 picks a free one
            url = "http://127.0.0.1:" + new Uri(url.Replace("://*", "://0.0.0.0").Replace("://+", "://0.0.0.0")).Port;
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls(url);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            var store = State = new Store();
            var routes = Routes(store);
            app.Map("/{**path}", async ctx =>
            {
                var req = await Req.Read(ctx, store);
                Func<Req, IResult> handler;
                IResult result;
                if (!routes.TryGetValue(req.Path, out handler))
                {
                    result = Results.Text("Pagina niet gevonden", "text/plain; charset=utf-8", null, 404);
                }
                else
                {
                    lock (store)
                    {
                        if (req.User != null) req.User.LastSeen = DateTime.Now;
                        result = handler(req);
                    }
                }
                await result.ExecuteAsync(ctx);
            });
            app.StartAsync().GetAwaiter().GetResult();
            Console.WriteLine("Vangsten-server luistert op {0}", string.Join(", ", app.Urls));
            return app;
        }

        static Dictionary<string, Func<Req, IResult>> Routes(Store s)
        {
            var api = new Api(s);
            var pages = new Pages(s);
            var standIns = new StandIns(s);
            return new Dictionary<string, Func<Req, IResult>>(StringComparer.OrdinalIgnoreCase)
            {
                // api.
                { "authentication/authenticate", api.Authenticate },
                { "profile/getprofile", api.GetProfile },
                { "profile/updateprofile", api.UpdateProfile },
                { "profile/saveprofilepicture", api.SaveProfilePicture },
                { "catch/updatecatch", api.UpdateCatch },
                { "catch/uploadphoto", api.UploadPhoto },
                { "catch/uploadphotocomplete", api.UploadPhotoComplete },
                { "catch/clearphoto", api.ClearPhoto },
                { "catch/mycatches", api.MyCatches },
                { "catch/specrec", standIns.SpecRec },
                { "lists/fishes", r => api.List(r, s.Fishes) },
                { "baits/baits", r => api.List(r, s.Baits) },
                { "lists/alltextvalues", r => api.List(r, s.TextValues) },
                { "lists/mysessions", api.MySessions },
                { "lists/news", r => api.List(r, s.News) },
                { "lists/notifications", api.Notifications },
                { "baits/addmybait", api.AddMyBait },
                { "baits/removemybait", api.RemoveMyBait },
                { "buddies/mybuddies", api.MyBuddies },
                { "buddies/search", api.SearchBuddies },
                { "buddies/add", api.AddBuddy },
                { "buddies/remove", api.RemoveBuddy },
                { "buddies/mybuddystatuses", api.BuddyStatuses },
                { "session/updatesession", api.UpdateSession },
                { "battle/updatebattle", api.UpdateBattle },
                { "battle/getinvite", api.GetInvite },
                { "battle/getbattlestatus", api.GetBattleStatus },
                { "weather/localweather", standIns.Weather },
                { "log/exception", api.LogException },
                { "log/event", api.LogEvent },
                { "social/posturl", r => Results.Text("OK") },
                // app. (native calls)
                { "app/connect/login", api.Login },
                { "app/connect/signup", api.Signup },
                { "app/connect/reset", api.Reset },
                { "app/connect/savepushidforuserdevice", api.SavePushId },
                { "app/connect/savepushcatchsound", r => Results.Text("OK") },
                // www. (images)
                { "foto/userpic", api.UserPic },
                { "foto/sized", api.Photo },
                // pages
                { "app", pages.Main },
                { "app/vissers/profiel", pages.Profile },
                { "app/berichten/indexn", pages.Messages },
                { "app/berichten/schrijf", pages.Write },
                { "app/berichten/lees", pages.Read },
                { "app/content/item", pages.Content },
                { "foto/pub", pages.Details },
                { "foto/like", pages.Like },
                { "foto/reageer", pages.Like },
                { "p", pages.Details },
                { "account", pages.Account },
                { "supporter", pages.Supporter },
                { "avw", pages.Text },
                { "roadmap", pages.Text },
                { "contact/feedback", pages.Text },
                { "barometer", pages.Text },
            };
        }
    }

    /// <summary>One request: its path (lowercase, without /api and slashes around it), query and body parsed leniently.</summary>
    public class Req
    {
        public HttpContext Http;
        public string Path;
        public Dictionary<string, string> Q, F;
        public byte[] Body;
        public User User;
        public Store Store;

        public static async Task<Req> Read(HttpContext ctx, Store store)
        {
            var r = new Req { Http = ctx, Store = store };
            var path = (ctx.Request.Path.Value ?? "").Trim('/').ToLowerInvariant();
            if (path == "api" || path.StartsWith("api/")) path = path.Substring(3).TrimStart('/');
            // anglerlink.example/p/{id}: the id is the last segment
            if (path.StartsWith("p/")) { r.Q0 = path.Substring(2); path = "p"; }
            r.Path = path;
            var ms = new MemoryStream();
            await ctx.Request.Body.CopyToAsync(ms);
            r.Body = ms.ToArray();
            r.Q = Parse((ctx.Request.QueryString.Value ?? "").TrimStart('?'), true);
            if (r.Q0 != null) r.Q["id"] = r.Q0;
            r.F = Parse(Encoding.UTF8.GetString(r.Body), true);
            lock (store)
            {
                r.User = store.UserByKey(r.Get("key"));
            }
            return r;
        }

        string Q0;

        /// <summary>k=v&amp; pairs: split on '&amp;', then on the first '='; values URL-decoded as ASP.NET does ('+' is a space).</summary>
        public static Dictionary<string, string> Parse(string s, bool unescape)
        {
            var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in (s ?? "").Split('&'))
            {
                if (pair.Length == 0) continue;
                var i = pair.IndexOf('=');
                // Keys are not URL-decoded here, unlike ASP.NET's query parsing, which decodes
                // names as well as values.
                var k = i < 0 ? pair : pair.Substring(0, i);
                var v = i < 0 ? "" : pair.Substring(i + 1);
                if (unescape)
                {
                    try { v = Uri.UnescapeDataString(v.Replace('+', ' ')); } catch { }
                }
                // A key given twice keeps only its first value, unlike ASP.NET, which keeps every
                // value of a repeated key.
                if (!d.ContainsKey(k)) d[k] = v;
            }
            return d;
        }

        /// <summary>A value from the query, else from the form body.</summary>
        public string Get(string name)
        {
            string v;
            return Q.TryGetValue(name, out v) || F.TryGetValue(name, out v) ? v : "";
        }

        public int Int(string name) { return Store.Int(Get(name)); }

        public bool Flag(string name) { var v = Get(name).ToLower(); return v == "1" || v == "true"; }

        public string Base { get { return Http.Request.Scheme + "://" + Http.Request.Host.Value; } }
    }
}
