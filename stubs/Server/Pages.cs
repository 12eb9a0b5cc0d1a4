// Stand-in for the anglerhub site's pages (app. and www.) that the app shows in its web views: plain HTML
// rendered from the server's state, with the app:// links that Vangsten/src/Bases/WebViewClient.cs handles.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Http;

namespace Vangsten.Server
{
    public class Pages
    {
        const string Cookie = "vangsten";
        readonly Store _s;

        public Pages(Store store)
        {
            _s = store;
        }

        // The native menu of the main page (nativemenu=1): text, app:// link, shown when (null = always, true = logged in, false = logged out).
        // A line added here shows up on every main page.
        static readonly object[][] MenuItems =
        {
            new object[] { "Inloggen", "app://login", false },
            new object[] { "Aanmelden", "app://signup", false },
            new object[] { "Nieuwe vangst", "app://nieuw", true },
            new object[] { "Battle", "app://battle", true },
            new object[] { "Mijn profiel", "app://profile#{id}", true },
            new object[] { "Profiel bewerken", "app://editprofile", true },
            new object[] { "Berichten", "app://messages", true },
            new object[] { "Battles", "app://battles", true },
            new object[] { "Vismaten", "app://buddies", true },
            new object[] { "Notificaties", "app://notifications", null },
            new object[] { "Nieuws", "app://news", null },
            new object[] { "Account", "app://account", true },
            new object[] { "Supporter", "app://url#Supporter!{base}/supporter", null },
            new object[] { "Nieuw in deze versie", "app://update", null },
            new object[] { "Feedback", "app://feedback", null },
            new object[] { "Info", "app://info", null },
        };

        static string H(object s) { return WebUtility.HtmlEncode(Convert.ToString(s) ?? ""); }
        static string A(string href, string text) { return "<a href=\"" + H(href) + "\">" + H(text) + "</a>"; }

        static IResult Page(string title, string body, string script = "")
        {
            return Results.Content("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>" + H(title) + "</title>" + script + "</head>\n<body>\n<h1>" + H(title)
                + "</h1>\n" + body + "\n</body></html>", "text/html; charset=utf-8");
        }

        public static User SessionUser(Req r)
        {
            int id;
            var sid = r.Http.Request.Cookies[Cookie];
            return sid != null && r.Store.WebSessions.TryGetValue(sid, out id) ? r.Store.UserById(id) : null;
        }

        /// <summary>The viewer: a credential POST (username=&amp;md5pw=&amp;riid=&amp;token=&amp;key= or token=&amp;key=&amp;device=a)
        /// logs the page session in or out and sets the cookie; later GETs (link clicks) use the cookie.</summary>
        User Viewer(Req r)
        {
            if (!HttpMethods.IsPost(r.Http.Request.Method) || !(r.F.ContainsKey("username") || r.F.ContainsKey("key"))) return SessionUser(r);
            var u = r.User ?? _s.Login(r.F.ContainsKey("username") ? r.F["username"] : "", r.F.ContainsKey("md5pw") ? r.F["md5pw"] : "");
            if (u == null)
            {
                r.Http.Response.Cookies.Delete(Cookie);
                return null;
            }
            var sid = Guid.NewGuid().ToString("N");
            _s.WebSessions[sid] = u.Id;
            r.Http.Response.Cookies.Append(Cookie, sid, new CookieOptions { HttpOnly = true, Path = "/" });
            u.LastSeen = DateTime.Now;
            return u;
        }

        static string LoggedOut()
        {
            return "<p>Je bent niet ingelogd.</p>\n<p>" + A("app://login", "Inloggen") + " | " + A("app://signup", "Aanmelden") + "</p>";
        }

        string CatchLine(Catch c, User viewer, bool own)
        {
            var owner = _s.UserById(c.UserId);
            var size = (c["Length"] != "" && c["Length"] != "0" ? c["Length"] + " cm " : "") + c["Weight"];
            var photo = Enumerable.Range(1, 5).FirstOrDefault(i => c.Photo[i] != null && c.Done[i] && (!c.Private[i] || _s.MaySee(viewer, c.UserId, true)));
            var sb = new StringBuilder("<li>");
            if (photo > 0) sb.Append("<img src=\"/foto/sized?id=" + c.Id + "&amp;index=" + photo + "&amp;w=300\" width=\"150\"> ");
            sb.Append(A("app://details#" + c.Id, (c["Fish"] + " " + size).Trim()));
            sb.Append(" " + H(owner == null ? "" : owner.FullName) + ", " + c.Date.ToString("d MMMM yyyy", Store.Nl));
            if (own) sb.Append(" " + A("app://edit#" + c.Id, "Bewerken") + " " + A("app://setfoto#" + c.Id, "Foto"));
            return sb.Append("</li>").ToString();
        }

        string CatchList(IEnumerable<Catch> catches, User viewer, bool own, string empty)
        {
            var lines = catches.Take(30).Select(c => CatchLine(c, viewer, own)).ToList();
            return lines.Count == 0 ? "<p>" + H(empty) + "</p>" : "<ul>\n" + string.Join("\n", lines) + "\n</ul>";
        }

        string Menu(User u, Req r)
        {
            var links = MenuItems.Where(m => m[2] == null || (bool)m[2] == (u != null))
                .Select(m => A(((string)m[1]).Replace("{id}", u == null ? "" : u.Id.ToString()).Replace("{base}", r.Base), (string)m[0]));
            return "<p class=\"menu\">" + string.Join(" | ", links) + "</p>";
        }

        List<string[]> Notifications(User u)
        {
            var list = new List<Tuple<DateTime, string>>();
            foreach (var b in _s.Battles.Select(_s.Refresh).Where(q => q.ChallengerId == u.Id || q.OpponentId == u.Id))
            {
                var other = _s.UserById(b.ChallengerId == u.Id ? b.OpponentId : b.ChallengerId);
                var text = b.Status == "invited" && b.OpponentId == u.Id ? other.FullName + " daagt je uit voor een battle op " + b.Species
                    : b.Status == "accepted" ? "Je battle tegen " + other.FullName + " is bezig"
                    : b.Status == "finished" ? "Je battle tegen " + other.FullName + " is afgelopen: " + (b.WinnerId == 0 ? "gelijkspel" : b.WinnerId == u.Id ? "gewonnen" : "verloren")
                    : b.Status == "canceled" ? "De battle met " + other.FullName + " is geannuleerd" : "Je hebt " + other.FullName + " uitgedaagd";
                list.Add(Tuple.Create(b.Created, A("app://battle", text)));
            }
            foreach (var b in _s.Buddies.Where(q => q.BuddyUserId == u.Id))
                list.Add(Tuple.Create(b.Created, A("app://profile#" + b.UserId, _s.UserById(b.UserId).FullName + " heeft je als vismaat toegevoegd")));
            foreach (var m in _s.Messages.Where(q => q.ToUserId == u.Id && !q.Read))
                list.Add(Tuple.Create(m.Date, A("app://showmsg#" + m.Id, "Nieuw bericht van " + _s.UserById(m.FromUserId).FullName + ": " + m.Subject)));
            return list.OrderByDescending(q => q.Item1).Select(q => new[] { q.Item1.ToString("d MMMM HH:mm", Store.Nl), q.Item2 }).ToList();
        }

        /// <summary>The main page: /app/?a=android&amp;scope=mooiste|actueel|mijn|vismaten|notificaties&amp;nativemenu=1</summary>
        public IResult Main(Req r)
        {
            var u = Viewer(r);
            var scope = r.Get("scope").ToLower();
            var body = new StringBuilder();
            if (r.Get("nativemenu") == "1") body.Append(Menu(u, r) + "\n");
            var titles = new Dictionary<string, string> { { "mooiste", "Mooiste vangsten" }, { "actueel", "Actueel" }, { "mijn", "Mijn vangsten" }, { "vismaten", "Vismaten" }, { "notificaties", "Notificaties" } };
            if (!titles.ContainsKey(scope)) scope = "mooiste";
            if (scope == "mooiste")
            {
                body.Append(CatchList(_s.Catches.Where(c => Enumerable.Range(1, 5).Any(i => c.Photo[i] != null && c.Done[i] && !c.Private[i]))
                    .OrderByDescending(c => Store.Int(c["Length"])).ThenByDescending(c => c.Id), u, false, "Er zijn nog geen vangsten met een foto."));
            }
            else if (scope == "actueel")
            {
                body.Append(CatchList(_s.Catches.OrderByDescending(c => c.Moment).ThenByDescending(c => c.Id), u, false, "Er zijn nog geen vangsten."));
            }
            else if (u == null)
            {
                body.Append(LoggedOut());
            }
            else if (scope == "mijn")
            {
                body.Append("<p>" + A("app://nieuw", "Nieuwe vangst") + "</p>\n");
                body.Append(CatchList(_s.Catches.Where(c => c.UserId == u.Id).OrderByDescending(c => c.Moment).ThenByDescending(c => c.Id), u, true, "Je hebt nog geen vangsten."));
            }
            else if (scope == "vismaten")
            {
                var buddies = _s.Buddies.Where(b => b.UserId == u.Id).Select(b => b.BuddyUserId).ToList();
                body.Append(CatchList(_s.Catches.Where(c => buddies.Contains(c.UserId)).OrderByDescending(c => c.Moment).ThenByDescending(c => c.Id), u, false,
                    buddies.Count == 0 ? "Je hebt nog geen vismaten." : "Je vismaten hebben nog geen vangsten."));
            }
            else
            {
                var items = Notifications(u);
                body.Append(items.Count == 0 ? "<p>Geen notificaties.</p>" : "<ul>\n" + string.Join("\n", items.Select(q => "<li>" + H(q[0]) + ": " + q[1] + "</li>")) + "\n</ul>");
            }
            var script = "<script>\nvar poll=setInterval(function(){pollScope(false);},60000);\n"
                + "function setscope(s){location.href='/app/?a=android&nativemenu=" + H(r.Get("nativemenu")) + "&scope='+s;}\n"
                + "function pollScope(force){if(force||document.visibilityState=='visible'){location.reload();}}\n"
                + "function stopPoll(){if(poll){clearInterval(poll);poll=null;}}\n</script>";
            return Page(titles[scope], body.ToString(), script);
        }

        public IResult Profile(Req r)
        {
            var viewer = Viewer(r);
            var u = _s.UserById(r.Int("id"));
            if (u == null) return Page("Profiel", "<p>Deze visser bestaat niet.</p>");
            var catches = _s.Catches.Where(c => c.UserId == u.Id).OrderByDescending(c => c.Moment).ToList();
            var sb = new StringBuilder();
            if (u.Avatar != null) sb.Append("<p><img src=\"/foto/userpic?id=" + u.Id + "\" width=\"100\"></p>\n");
            sb.Append("<p>" + H(string.Join(", ", new[] { u.City, u.State }.Where(q => !string.IsNullOrEmpty(q)))) + "</p>\n");
            if (u.Bio != "") sb.Append("<p>" + H(u.Bio) + "</p>\n");
            if (u.Equipment != "") sb.Append("<p>Uitrusting: " + H(u.Equipment) + "</p>\n");
            sb.Append("<p>" + catches.Count + (catches.Count == 1 ? " vangst" : " vangsten") + ", ranglijst: " + _s.Ranking(u) + (u.IsSupporter ? ", supporter" : "") + "</p>\n");
            if (viewer != null && viewer.Id == u.Id) sb.Append("<p>" + A("app://editprofile", "Profiel bewerken") + "</p>\n");
            else if (viewer != null) sb.Append("<p>" + A("app://newmsg#" + u.Id, "Stuur een bericht") + "</p>\n");
            sb.Append(CatchList(catches, viewer, viewer != null && viewer.Id == u.Id, "Nog geen vangsten."));
            return Page(u.FullName, sb.ToString());
        }

        public IResult Details(Req r)
        {
            var viewer = Viewer(r);
            var c = _s.Catches.FirstOrDefault(q => q.Id == r.Int("id"));
            if (c == null) return Page("Vangst", "<p>Deze vangst bestaat niet.</p>");
            var owner = _s.UserById(c.UserId);
            var sb = new StringBuilder();
            for (int i = 1; i <= 5; i++)
                if (c.Photo[i] != null && c.Done[i] && (!c.Private[i] || _s.MaySee(viewer, c.UserId, true)))
                    sb.Append("<p><img src=\"/foto/sized?id=" + c.Id + "&amp;index=" + i + "&amp;w=600\" width=\"300\"></p>\n");
            var bait = new[] { c["BaitBrand"].Replace(".", "").ToLower() == "nvt" ? "" : c["BaitBrand"], c["BaitName"], c["BaitColour"], c["BaitType"] };
            var rows = new[]
            {
                new[] { "Gevangen door", A("app://profile#" + c.UserId, owner.FullName) },
                new[] { "Datum", H(c.Date.ToString("d MMMM yyyy", Store.Nl) + " " + c["Time"]) },
                new[] { "Aantal", H(c["Count"]) },
                new[] { "Lengte", c["Length"] != "" && c["Length"] != "0" ? H(c["Length"] + " cm") : "" },
                new[] { "Gewicht", H(c["Weight"]) },
                new[] { "Aas", H(string.Join(" ", bait.Where(q => q != ""))) },
                new[] { "Water", H(c["WaterType"]) },
                new[] { "Methode", H(string.Join(", ", new[] { c["Method"], c["Technique"] }.Where(q => q != ""))) },
                new[] { "Weer", H(string.Join(", ", new[] { c["Temperature"] == "" ? "" : c["Temperature"] + " °C", (c["WindDirection"] + " " + c["WindForce"]).Trim(),
                    c["Pressure"] == "" ? "" : c["Pressure"] + " hPa" }.Where(q => q != ""))) },
                new[] { "Stek", _s.MaySee(viewer, c.UserId, false) ? H(c["LatLong"]) : "" },
                new[] { "Met", H(c["WithBuddy"]) },
                new[] { "Opmerkingen", H(c["Comments"]) },
            };
            sb.Append("<table>\n" + string.Concat(rows.Where(q => q[1] != "").Select(q => "<tr><td>" + q[0] + "</td><td>" + q[1] + "</td></tr>\n")) + "</table>\n");
            sb.Append("<p>" + (c.Likes.Count == 1 ? "1 visser vindt" : c.Likes.Count + " vissers vinden") + " dit mooi");
            if (viewer != null && !c.Likes.Contains(viewer.Id)) sb.Append(" " + A("/foto/like?id=" + c.Id, "Vind ik mooi"));
            sb.Append("</p>\n" + string.Concat(c.Comments.Select(q => "<p>" + A("app://profile#" + q.FromUserId, _s.UserById(q.FromUserId).FullName) + ": " + H(q.Text) + "</p>\n")));
            if (viewer != null) sb.Append("<p>" + A("/foto/reageer?id=" + c.Id + "&tekst=Mooie vangst!", "Mooie vangst!") + " | " + A("/foto/reageer?id=" + c.Id + "&tekst=Gefeliciteerd!", "Gefeliciteerd!")
                + "</p>\n<form action=\"/foto/reageer\"><input type=\"hidden\" name=\"id\" value=\"" + c.Id + "\"><input type=\"text\" name=\"tekst\"><input type=\"submit\" value=\"Reageren\"></form>\n");
            if (viewer != null && viewer.Id == c.UserId) sb.Append("<p>" + A("app://edit#" + c.Id, "Bewerken") + " | " + A("app://setfoto#" + c.Id, "Foto toevoegen") + "</p>\n");
            return Page((c["Fish"] + " " + (c["Length"] != "" && c["Length"] != "0" ? c["Length"] + " cm" : c["Weight"])).Trim(), sb.ToString());
        }

        // a like or a comment (link or form, GET with the page session): the owner gets a notification
        public IResult Like(Req r)
        {
            var u = SessionUser(r);
            var c = _s.Catches.FirstOrDefault(q => q.Id == r.Int("id"));
            if (u == null || c == null) return Details(r);
            if (r.Path == "foto/like" && !c.Likes.Contains(u.Id))
            {
                c.Likes.Add(u.Id);
                _s.Notify(c.UserId, u, "photolike", c.Id, u.FullName + " vindt je " + c["Fish"] + " mooi");
            }
            else if (r.Path == "foto/reageer")
            {
                var text = r.Get("tekst").Replace('+', ' ').Trim();
                if (text == "") return Page("Reageren", "<p>Schrijf eerst een reactie.</p>\n<p>" + A("/foto/pub?id=" + c.Id, "Terug") + "</p>");
                c.Comments.Add(new Message { FromUserId = u.Id, Text = text, Date = DateTime.Now });
                _s.Notify(c.UserId, u, "photocom", c.Id, u.FullName + " reageerde op je " + c["Fish"] + ": " + text);
            }
            return Results.Redirect("/foto/pub?id=" + c.Id);
        }

        public IResult Messages(Req r)
        {
            var u = Viewer(r);
            if (u == null) return Page("Berichten", LoggedOut());
            Func<Message, bool, string> line = (m, inbox) => "<li>" + H(m.Date.ToString("d MMMM HH:mm", Store.Nl)) + " " + (inbox ? "van " : "aan ")
                + H(_s.UserById(inbox ? m.FromUserId : m.ToUserId).FullName) + ": " + A("app://showmsg#" + m.Id, m.Subject == "" ? "(geen onderwerp)" : m.Subject)
                + (inbox && !m.Read ? " (nieuw)" : "") + "</li>";
            var inboxList = _s.Messages.Where(m => m.ToUserId == u.Id).OrderByDescending(m => m.Id).Select(m => line(m, true)).ToList();
            var sentList = _s.Messages.Where(m => m.FromUserId == u.Id).OrderByDescending(m => m.Id).Select(m => line(m, false)).ToList();
            return Page("Berichten", "<h2>Ontvangen</h2>\n" + (inboxList.Count == 0 ? "<p>Geen berichten.</p>" : "<ul>\n" + string.Join("\n", inboxList) + "\n</ul>")
                + "\n<h2>Verstuurd</h2>\n" + (sentList.Count == 0 ? "<p>Geen berichten.</p>" : "<ul>\n" + string.Join("\n", sentList) + "\n</ul>"));
        }

        // a browser form field (URL-decoded with the body)
        static string Field(Req r, string name)
        {
            string v;
            return r.F.TryGetValue(name, out v) ? v.Trim() : "";
        }

        public IResult Write(Req r)
        {
            var u = Viewer(r);
            if (u == null) return Page("Nieuw bericht", LoggedOut());
            var to = _s.UserById(r.Int("ontvanger"));
            if (to == null) return Page("Nieuw bericht", "<p>Deze visser bestaat niet.</p>");
            if (r.F.ContainsKey("tekst"))
            {
                if (Field(r, "tekst") == "") return Page("Nieuw bericht", "<p>Schrijf eerst een bericht.</p>\n<p>" + A("/app/berichten/schrijf?ontvanger=" + to.Id, "Terug") + "</p>");
                var m = new Message { Id = _s.NewId("message"), FromUserId = u.Id, ToUserId = to.Id, Subject = Field(r, "onderwerp"), Text = Field(r, "tekst"), Date = DateTime.Now };
                _s.Messages.Add(m);
                _s.Notify(to.Id, u, "message", m.Id, "Nieuw bericht van " + u.FullName + (m.Subject == "" ? "" : ": " + m.Subject));
                return Page("Nieuw bericht", "<p>Je bericht aan " + H(to.FullName) + " is verstuurd.</p>\n<p>" + A("app://OK", "Sluiten") + "</p>");
            }
            return Page("Nieuw bericht", "<p>Aan: " + H(to.FullName) + "</p>\n<form method=\"post\" action=\"/app/berichten/schrijf?ontvanger=" + to.Id + "\">\n"
                + "<p>Onderwerp: <input type=\"text\" name=\"onderwerp\"></p>\n<p><textarea name=\"tekst\"></textarea></p>\n<p><input type=\"submit\" value=\"Versturen\"></p>\n</form>");
        }

        public IResult Read(Req r)
        {
            var u = Viewer(r);
            if (u == null) return Page("Bericht", LoggedOut());
            var m = _s.Messages.FirstOrDefault(q => q.Id == r.Int("id") && (q.ToUserId == u.Id || q.FromUserId == u.Id));
            if (m == null) return Page("Bericht", "<p>Dit bericht bestaat niet.</p>");
            if (m.ToUserId == u.Id) m.Read = true;
            var other = m.ToUserId == u.Id ? m.FromUserId : m.ToUserId;
            return Page(m.Subject == "" ? "Bericht" : m.Subject, "<p>" + (m.ToUserId == u.Id ? "Van: " : "Aan: ") + A("app://profile#" + other, _s.UserById(other).FullName)
                + ", " + H(m.Date.ToString("d MMMM yyyy HH:mm", Store.Nl)) + "</p>\n<p>" + H(m.Text).Replace("\n", "<br>") + "</p>\n<p>"
                + A("app://newmsg#" + other, m.ToUserId == u.Id ? "Beantwoorden" : "Nog een bericht") + " | " + A("app://OK", "Sluiten") + "</p>");
        }

        /// <summary>Update notes: /app/content/item?path=update&amp;platform=Android&amp;firstname=</summary>
        public IResult Content(Req r)
        {
            Viewer(r);
            if (r.Get("path").ToLower() != "update") return Page("Vangsten", "<p>Deze pagina bestaat niet.</p>");
            var name = r.Get("firstname").Trim();
            return Page("Nieuw in Vangsten", "<p>Hallo" + (name == "" ? "" : " " + H(name)) + ",</p>\n<p>In deze versie van Vangsten voor " + H(r.Get("platform"))
                + " zijn vangsten, sessies, battles en vismaten bijgewerkt.</p>\n<p>" + A("app://OK", "Verder") + "</p>");
        }

        public IResult Account(Req r)
        {
            var u = Viewer(r);
            if (u == null) return Page("Account", LoggedOut());
            return Page("Account", "<table>\n<tr><td>Naam</td><td>" + H(u.FullName) + "</td></tr>\n<tr><td>E-mail</td><td>" + H(u.Email) + "</td></tr>\n<tr><td>Woonplaats</td><td>"
                + H(u.City) + "</td></tr>\n<tr><td>Vangsten</td><td>" + _s.Catches.Count(c => c.UserId == u.Id) + "</td></tr>\n<tr><td>Supporter</td><td>"
                + (u.IsSupporter ? "ja" : "nee") + "</td></tr>\n</table>\n<p>" + A("/supporter", "Supporter worden") + " | " + A("app://editprofile", "Profiel bewerken") + "</p>");
        }

        public IResult Supporter(Req r)
        {
            var u = Viewer(r);
            if (u == null) return Page("Supporter", "<p>Met een supporteraccount steun je de Vangsten app.</p>\n" + LoggedOut());
            // billing stand-in: paying can't be had here, so nobody becomes a supporter through this page
            return Page("Supporter", u.IsSupporter ? "<p>Je bent supporter. Bedankt voor je steun!</p>"
                : "<p>Met een supporteraccount steun je de Vangsten app.</p>\n<p>Supporter worden kan (nog) niet via deze site.</p>");
        }

        // the pages opened in the external browser: licence, roadmap, feedback, barometer
        public IResult Text(Req r)
        {
            switch (r.Path)
            {
                case "avw":
                    return Page("Algemene voorwaarden", "<p>Je vangsten blijven van jou. Privé-foto's en stekken zie alleen jij en de vismaten die je dat toestaat.</p>");
                case "roadmap":
                    return Page("Vangsten voor " + r.Get("platform"), "<p>Vangsten houdt je vangsten, sessies, battles en vismaten bij.</p>");
                case "contact/feedback":
                    return Page("Feedback", "<p>Stuur je feedback over de app naar de makers van Vangsten (" + H(r.Get("userkey")) + ").</p>");
                default:
                    return Page("Barometer", "<p>De barometer is hier niet beschikbaar.</p>");
            }
        }
    }
}
