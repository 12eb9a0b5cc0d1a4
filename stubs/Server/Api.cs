// Stand-in for the anglerhub API (api.anglerhub.example) and the app's native calls to app./www.:
// each answer is worked out from what the app sends and the server's state (see shared/reference/server_api.md).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using Microsoft.AspNetCore.Http;

namespace Vangsten.Server
{
    public class Api
    {
        const string Xml = "text/xml; charset=utf-8";

        // the CatchModel fields stored as sent and given back in mycatches
        static readonly string[] CatchFields = ("Time Count Fish Species Length LengthClass Weight Method Technique BaitCode BaitName BaitBrand BaitType BaitColour "
            + "BaitLength WaterType LatLong Comments WaterDepth CatchDepth PictureIsPrivate Type Temperature Pressure WindDirection WindForce WithBuddy").Split(' ');

        readonly Store _s;

        public Api(Store store)
        {
            _s = store;
        }

        static IResult Text(object value) { return Results.Text(value.ToString(), "text/plain; charset=utf-8"); }
        static IResult Denied() { return Results.Text("", "text/plain", null, 401); }
        static IResult NotFound() { return Results.Text("", "text/plain", null, 404); }

        /// <summary>A Resultset page as ModelSyncer reads it: items with Id > offset, ascending, at most take, a newline between them.</summary>
        public static IResult Resultset(Req r, IEnumerable<XElement> items)
        {
            var take = r.Int("take") > 0 ? r.Int("take") : 100;
            var page = items.Where(q => Store.Int((string)q.Attribute("Id")) > r.Int("offset")).OrderBy(q => Store.Int((string)q.Attribute("Id"))).Take(take);
            return Results.Text("<Resultset>\n" + string.Concat(page.Select(q => q.ToString(SaveOptions.DisableFormatting) + "\n")) + "</Resultset>", Xml);
        }

        static XElement Item(string name, IEnumerable<KeyValuePair<string, string>> attributes)
        {
            return new XElement(name, attributes.Select(a => new XAttribute(a.Key, a.Value ?? "")));
        }

        static XElement Item(string name, params object[] nameValues)
        {
            var e = new XElement(name);
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
                if (nameValues[i + 1] != null) e.SetAttributeValue((string)nameValues[i], nameValues[i + 1]);
            return e;
        }

        public IResult List(Req r, List<Dictionary<string, string>> rows)
        {
            return Resultset(r, rows.Select(q => Item("I", q)));
        }

        // ---- users and profile

        public IResult Signup(Req r)
        {
            var email = r.Get("email").Trim();
            if (email.IndexOf('@') < 1 || email.IndexOf('.') < 0) return Text("Voer een geldig emailadres in");
            if (r.Get("voornaam").Trim() == "") return Text("Voer je voornaam in");
            if (_s.UserByEmail(email) != null) return Text("Dit emailadres is al in gebruik.");
            var u = new User { Id = _s.NewId("user"), Email = email, FirstName = r.Get("voornaam").Trim(), LastName = r.Get("achternaam").Trim() };
            _s.Users.Add(u);
            NewPassword(u);
            return Text("OK");
        }

        void NewPassword(User u)
        {
            const string chars = "abcdefghjkmnpqrstuvwxyz23456789";
            var pw = new string(Enumerable.Range(0, 8).Select(i => chars[RandomNumberGenerator.GetInt32(chars.Length)]).ToArray());
            u.Md5 = Store.Md5(pw);
            ServerHost.Issue(u.Email, pw);
        }

        public IResult Reset(Req r)
        {
            var u = _s.UserByEmail(r.Get("email"));
            if (u == null) return Text("Dit emailadres is niet bekend.");
            NewPassword(u);
            return Text("OK");
        }

        public IResult Login(Req r)
        {
            return Text(_s.Login(r.Get("email"), r.Get("md5pw")) != null ? "OK" : "Onjuist emailadres of wachtwoord.");
        }

        public IResult Authenticate(Req r)
        {
            var u = _s.Login(r.Get("username"), r.Get("md5password"));
            if (u == null) return Results.Text("<Authentication><Error>Onjuist emailadres of wachtwoord.</Error></Authentication>", Xml);
            var key = Guid.NewGuid().ToString("N");
            _s.Keys[key] = u.Id;
            return Results.Text(new XElement("Authentication", new XElement("AuthenticationKey", key), new XElement("UserId", u.Id)).ToString(), Xml);
        }

        public IResult SavePushId(Req r)
        {
            var u = _s.Login(r.Get("username"), r.Get("md5pw"));
            if (u == null) return Text("Onjuist emailadres of wachtwoord.");
            _s.PushRegistrations.RemoveAll(q => q[2] == r.Get("pushId"));
            _s.PushRegistrations.Add(new[] { u.Id.ToString(), r.Get("devicePlatform"), r.Get("pushId"), r.Get("riid") });
            return Text("OK");
        }

        public IResult GetProfile(Req r)
        {
            var u = r.User;
            if (u == null) return Denied();
            return Results.Text(new XElement("Profile",
                new XElement("FirstName", u.FirstName), new XElement("LastName", u.LastName), new XElement("State", u.State), new XElement("City", u.City),
                new XElement("Gender", u.Gender), new XElement("Bio", u.Bio), new XElement("Equipment", u.Equipment),
                new XElement("IsSupporter", u.IsSupporter ? "true" : "false"), new XElement("IsFacebookConnected", "false"), new XElement("IsTwitterConnected", "false"),
                new XElement("HasProfilePicture", u.Avatar != null ? "true" : "false"), new XElement("Ranking", _s.Ranking(u))).ToString(), Xml);
        }

        public IResult UpdateProfile(Req r)
        {
            var u = r.User;
            if (u == null) return Text("false");
            u.FirstName = r.F.ContainsKey("firstname") ? r.F["firstname"] : u.FirstName;
            u.LastName = r.F.ContainsKey("lastname") ? r.F["lastname"] : u.LastName;
            u.State = r.F.ContainsKey("state") ? r.F["state"] : u.State;
            u.City = r.F.ContainsKey("city") ? r.F["city"] : u.City;
            u.Bio = r.F.ContainsKey("bio") ? r.F["bio"] : u.Bio;
            u.Equipment = r.F.ContainsKey("equipment") ? r.F["equipment"] : u.Equipment;
            return Text("true");
        }

        public IResult SaveProfilePicture(Req r)
        {
            if (r.User == null || r.Body.Length == 0) return Text("false");
            r.User.Avatar = r.Body;
            return Text("true");
        }

        public static IResult Image(byte[] bytes)
        {
            var png = bytes.Length > 3 && bytes[0] == 0x89 && bytes[1] == (byte)'P';
            return Results.Bytes(bytes, png ? "image/png" : "image/jpeg");
        }

        public IResult UserPic(Req r)
        {
            var u = _s.UserById(r.Int("id"));
            return u == null || u.Avatar == null ? NotFound() : Image(u.Avatar);
        }

        // ---- catches and photos

        public IResult UpdateCatch(Req r)
        {
            if (r.User == null) return Denied();
            var remoteId = Store.Int(r.F.ContainsKey("RemoteId") ? r.F["RemoteId"] : "");
            var c = remoteId > 0 ? _s.Catches.FirstOrDefault(q => q.Id == remoteId) : null;
            if (remoteId > 0 && (c == null || c.UserId != r.User.Id)) return Text("0");
            if (c == null)
            {
                c = new Catch { Id = _s.NewId("catch"), UserId = r.User.Id, Created = DateTime.Now };
                _s.Catches.Add(c);
            }
            foreach (var f in CatchFields)
                if (r.F.ContainsKey(f)) c.F[f] = r.F[f];
            var bait = (r.F.ContainsKey("BaitString") ? r.F["BaitString"] : "").Split('$');
            if (bait.Length >= 6)
            {
                c.F["BaitName"] = bait[0];
                c.F["BaitBrand"] = bait[1];
                c.F["BaitColour"] = bait[2];
                c.F["BaitLength"] = Store.Int(bait[3]).ToString();
                c.F["BaitCode"] = bait[4];
                c.F["BaitType"] = bait[5];
            }
            var date = Store.ParseDate(r.F.ContainsKey("Date") ? r.F["Date"] : "");
            c.Date = date == DateTime.MinValue ? DateTime.Now : date;
            return Text(c.Id);
        }

        Catch MyCatch(Req r)
        {
            var c = _s.Catches.FirstOrDefault(q => q.Id == r.Int("catchId"));
            var i = r.Int("index");
            return c != null && r.User != null && c.UserId == r.User.Id && i >= 1 && i <= 5 ? c : null;
        }

        public IResult UploadPhoto(Req r)
        {
            var c = MyCatch(r);
            if (c == null || r.Body.Length == 0) return Text("Foto niet opgeslagen.");
            var i = r.Int("index");
            c.Photo[i] = r.Body;
            c.Private[i] = r.Flag("isprivate");
            c.Done[i] = r.Get("separatecomplete") != "1";
            return Text("OK");
        }

        public IResult UploadPhotoComplete(Req r)
        {
            var c = MyCatch(r);
            if (c == null || c.Photo[r.Int("index")] == null) return Text("Foto niet gevonden.");
            c.Done[r.Int("index")] = true;
            c.Private[r.Int("index")] = r.Flag("isprivate");
            return Text("OK");
        }

        public IResult ClearPhoto(Req r)
        {
            var c = MyCatch(r);
            if (c == null) return Text("Foto niet gevonden.");
            c.Photo[r.Int("index")] = null;
            c.Done[r.Int("index")] = false;
            return Text("OK");
        }

        // The app's own screens fetch photos without credentials (CatchDetailController, POST without body),
        // so a private photo is refused only to a viewer known to be someone else (a page session of another user).
        public IResult Photo(Req r)
        {
            var c = _s.Catches.FirstOrDefault(q => q.Id == r.Int("id"));
            var i = r.Int("index") == 0 ? 1 : r.Int("index");
            if (c == null || i < 1 || i > 5 || c.Photo[i] == null || !c.Done[i]) return NotFound();
            var viewer = r.User ?? Pages.SessionUser(r);
            if (c.Private[i] && viewer != null && !_s.MaySee(viewer, c.UserId, true)) return NotFound();
            return Image(c.Photo[i]);
        }

        public XElement CatchItem(Catch c)
        {
            var e = Item("C", "Id", c.Id, "UserId", c.UserId, "Date", Store.Iso(c.Date));
            foreach (var f in CatchFields) e.SetAttributeValue(f, c[f]);
            e.SetAttributeValue("Picture", c.Picture);
            return e;
        }

        public IResult MyCatches(Req r)
        {
            var id = r.User == null ? -1 : r.User.Id;
            return Resultset(r, _s.Catches.Where(q => q.UserId == id).Select(CatchItem));
        }

        // ---- my baits

        public IResult AddMyBait(Req r)
        {
            if (r.User == null) return Denied();
            var bait = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var f in new[] { "Name", "Brand", "Colour", "Size", "Code", "Type", "Category" })
                bait[f] = r.F.ContainsKey(f) ? r.F[f] : "";
            bait["Id"] = _s.NewId("mybait").ToString();
            bait["UserId"] = r.User.Id.ToString();
            _s.MyBaits.Add(bait);
            return Text(bait["Id"]);
        }

        public IResult RemoveMyBait(Req r)
        {
            if (r.User == null) return Denied();
            _s.MyBaits.RemoveAll(q => q["Id"] == r.Int("id").ToString() && q["UserId"] == r.User.Id.ToString());
            return Text(r.Int("id") > 0 ? r.Int("id") : 1);
        }

        // ---- buddies

        public string OnlineStatus(User u)
        {
            if (_s.InBattle(u.Id)) return "In een battle";
            return DateTime.Now.Subtract(u.LastSeen).TotalMinutes < 15 ? "Online" : "";
        }

        public IResult MyBuddies(Req r)
        {
            var id = r.User == null ? -1 : r.User.Id;
            return Resultset(r, _s.Buddies.Where(q => q.UserId == id).Select(b =>
            {
                var u = _s.UserById(b.BuddyUserId);
                return Item("B", "Id", b.Id, "UserId", b.UserId, "BuddyUserId", b.BuddyUserId, "FirstName", u.FirstName, "LastName", u.LastName,
                    "CanSeeLocations", b.CanSeeLocations ? "1" : "0", "CanSeePrivateData", b.CanSeePrivateData ? "1" : "0", "OnlineStatus", OnlineStatus(u), "Active", 1);
            }));
        }

        public IResult BuddyStatuses(Req r)
        {
            var id = r.User == null ? -1 : r.User.Id;
            return Resultset(r, _s.Buddies.Where(q => q.UserId == id).Select(b =>
                Item("B", "Id", b.Id, "BuddyUserId", b.BuddyUserId, "OnlineStatus", OnlineStatus(_s.UserById(b.BuddyUserId)))));
        }

        public IResult SearchBuddies(Req r)
        {
            var text = r.Get("text").Trim().ToLower();
            var root = new XElement("Users");
            if (r.User != null && text.Length >= 3)
                foreach (var u in _s.Users.Where(q => q.Id != r.User.Id && !_s.IsBuddy(r.User.Id, q.Id)
                    && (q.FullName.ToLower().Contains(text) || q.City.ToLower().Contains(text))).Take(50))
                    root.Add(Item("U", "Id", u.Id, "Name", u.FullName, "Info", u.City));
            return Results.Text(root.ToString(), Xml);
        }

        public IResult AddBuddy(Req r)
        {
            var other = _s.UserById(r.Int("userid"));
            if (r.User == null || other == null || other.Id == r.User.Id) return Text("0");
            var b = _s.Buddies.FirstOrDefault(q => q.UserId == r.User.Id && q.BuddyUserId == other.Id);
            if (b == null)
            {
                b = new Buddy { Id = _s.NewId("buddy"), UserId = r.User.Id, BuddyUserId = other.Id, Created = DateTime.Now };
                _s.Buddies.Add(b);
            }
            b.CanSeeLocations = r.Flag("locations");
            b.CanSeePrivateData = r.Flag("privatedata");
            return Text(b.Id);
        }

        public IResult RemoveBuddy(Req r)
        {
            if (r.User == null) return Text("0");
            var b = _s.Buddies.FirstOrDefault(q => q.UserId == r.User.Id && q.BuddyUserId == r.Int("userid"));
            if (b == null) return Text(1);
            _s.Buddies.Remove(b);
            return Text(b.Id);
        }

        // ---- sessions

        public IResult UpdateSession(Req r)
        {
            if (r.User == null) return Denied();
            var remoteId = Store.Int(r.F.ContainsKey("RemoteId") ? r.F["RemoteId"] : "");
            var s = remoteId > 0 ? _s.Sessions.FirstOrDefault(q => q.Id == remoteId && q.UserId == r.User.Id) : null;
            if (remoteId > 0 && s == null) return Text("0");
            if (s == null)
            {
                s = new Session { Id = _s.NewId("session"), UserId = r.User.Id };
                _s.Sessions.Add(s);
            }
            Func<string, string> f = k => r.F.ContainsKey(k) ? r.F[k] : "";
            s.Date = Store.ParseDate(f("Date")).Date;
            var end = Store.ParseDate(f("DateEnd"));
            s.DateEnd = end == DateTime.MinValue ? (DateTime?)null : end.Date;
            s.TimeStart = f("TimeStart");
            s.TimeEnd = f("TimeEnd");
            s.Rods = Store.Int(f("Rods"));
            s.Species = f("Species");
            s.Comments = f("Comments");
            s.LatLong = f("LatLong");
            s.Status = f("Status") == "start" ? "active" : f("Status") == "stop" ? "stopped" : f("Status");
            return Text(s.Id);
        }

        public IResult MySessions(Req r)
        {
            var id = r.User == null ? -1 : r.User.Id;
            return Resultset(r, _s.Sessions.Where(q => q.UserId == id).Select(s => Item("S", "Id", s.Id, "UserId", s.UserId, "Date", Store.Iso(s.Date),
                "DateEnd", s.DateEnd.HasValue ? Store.Iso(s.DateEnd.Value) : null, "TimeStart", s.TimeStart, "TimeEnd", s.TimeEnd, "Rods", s.Rods,
                "Species", s.Species, "Comments", s.Comments, "LatLong", s.LatLong, "Status", s.Status)));
        }

        // ---- battles: invited -> accepted (by the opponent) -> finished after the end, or canceled

        public IResult UpdateBattle(Req r)
        {
            if (r.User == null) return Denied();
            Func<string, string> f = k => r.F.ContainsKey(k) ? r.F[k] : "";
            var remoteId = Store.Int(f("RemoteId"));
            var status = f("Status");
            if (remoteId == 0)
            {
                var opponent = _s.UserById(Store.Int(f("OpponentId")));
                if (opponent == null || opponent.Id == r.User.Id || f("Species") == "") return Text("0");
                var b = new Battle
                {
                    Id = _s.NewId("battle"), ChallengerId = r.User.Id, OpponentId = opponent.Id, Opponents = f("Opponents"), Description = f("Description"),
                    Date = Store.ParseDate(f("Date")), EndDate = Store.ParseDate(f("EndDate")), EndTime = f("EndTime"), Species = f("Species"),
                    Type = f("Type"), Status = "invited", Created = DateTime.Now
                };
                if (b.Date == DateTime.MinValue) b.Date = DateTime.Now.Date;
                if (b.EndDate == DateTime.MinValue) b.EndDate = b.Date;
                _s.Battles.Add(b);
                _s.Notify(opponent.Id, r.User, "battle", b.Id, r.User.FullName + " daagt je uit voor een battle op " + b.Species);
                return Text(b.Id);
            }
            var battle = _s.Refresh(_s.Battles.FirstOrDefault(q => q.Id == remoteId));
            if (battle == null || (battle.ChallengerId != r.User.Id && battle.OpponentId != r.User.Id)) return Text("0");
            if (status == "accepted" && battle.Status == "invited" && battle.OpponentId == r.User.Id)
            {
                battle.Status = "accepted";
                battle.AcceptedAt = DateTime.Now;
            }
            else if (status == "canceled" && (battle.Status == "invited" || battle.Status == "accepted"))
            {
                battle.Status = "canceled";
            }
            else if (status != battle.Status)
            {
                return Text("0");
            }
            return Text(battle.Id);
        }

        public IResult GetInvite(Req r)
        {
            var id = r.User == null ? -1 : r.User.Id;
            var b = _s.Battles.Select(_s.Refresh).Where(q => q.OpponentId == id && q.Status == "invited").OrderBy(q => q.Id).FirstOrDefault();
            if (b == null) return Results.Text("<Battle/>", Xml);
            return Results.Text(Item("Battle", "RemoteId", b.Id, "Status", b.Status, "Opponents", b.Opponents, "ChallengerId", b.ChallengerId, "OpponentId", b.OpponentId,
                "Date", Store.Iso(b.Date), "EndDate", Store.Iso(b.EndDate), "EndTime", b.EndTime, "Species", b.Species ?? "", "Type", b.Type,
                "Description", b.Description, "WinnerId", b.WinnerId).ToString(), Xml);
        }

        public IResult GetBattleStatus(Req r)
        {
            var id = r.User == null ? -1 : r.User.Id;
            var b = _s.Refresh(_s.Battles.FirstOrDefault(q => q.Id == r.Int("id") && (q.ChallengerId == id || q.OpponentId == id)));
            if (b == null) return Results.Text(Item("BattleStatus", "Id", r.Int("id"), "Status", "canceled").ToString(), Xml);
            var left = b.Status == "accepted" || b.Status == "invited" ? b.End - ServerHost.Now : TimeSpan.Zero;
            if (left < TimeSpan.Zero) left = TimeSpan.Zero;
            var winner = b.Status == "accepted" ? _s.Leader(b) : b.Status == "finished" ? b.WinnerId : 0;
            return Results.Text(Item("BattleStatus", "Id", b.Id, "Status", b.Status, "Date", Store.Iso(b.Date), "TimeEnd", b.EndTime, "Description", b.Description,
                "HoursRemaining", (int)left.TotalHours, "MinutesRemaining", left.Minutes, "ChallengerScore", _s.ScoreText(b, b.ChallengerId),
                "OpponentScore", _s.ScoreText(b, b.OpponentId), "ChallengerId", b.ChallengerId, "OpponentId", b.OpponentId, "WinnerUserId", winner).ToString(), Xml);
        }

        public IResult Notifications(Req r)
        {
            var id = r.User == null ? -1 : r.User.Id;
            return Resultset(r, _s.Notices.Where(q => q.UserId == id).Select(n => Item("N", "Id", n.Id, "UserId", n.UserId, "FromUserId", n.FromUserId,
                "LinkId", n.LinkId, "Type", n.Type, "Text", n.Text, "Date", Store.Iso(n.Date), "Notify", 1)));
        }

        // ---- logging

        public IResult LogException(Req r)
        {
            _s.Exceptions.Add(r.F);
            return Text("OK");
        }

        public IResult LogEvent(Req r)
        {
            try
            {
                foreach (var e in XDocument.Parse(System.Text.Encoding.UTF8.GetString(r.Body).TrimStart('\uFEFF')).Root.Elements())
                {
                    var ev = e.Attributes().ToDictionary(a => a.Name.LocalName, a => a.Value);
                    ev["UserId"] = r.User == null ? "0" : r.User.Id.ToString();
                    _s.LogEvents.Add(ev);
                }
            }
            catch
            {
            }
            return Text("OK");
        }
    }
}
