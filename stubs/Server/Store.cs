// Stand-in for the anglerhub site's database: the server's state, kept in memory, seeded from data.json
// (fishes, baits, text values, weather stations). Ids grow per table; the sync lists page on them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Vangsten.Server
{
    public class User
    {
        public int Id;
        public string Email, Md5, FirstName, LastName, State = "", City = "", Gender = "", Bio = "", Equipment = "";
        public bool IsSupporter;
        public byte[] Avatar;
        public DateTime LastSeen;
        public string FullName { get { return (FirstName + " " + LastName).Trim(); } }
    }

    public class Catch
    {
        public int Id, UserId;
        public DateTime Date, Created;
        public Dictionary<string, string> F = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[][] Photo = new byte[6][];
        public bool[] Done = new bool[6], Private = new bool[6];
        public readonly List<int> Likes = new List<int>();
        public readonly List<Message> Comments = new List<Message>();

        public string this[string name] { get { string v; return F.TryGetValue(name, out v) ? v ?? "" : ""; } }

        // the Picture value the app expects: the catch id in each uploaded slot, e.g. "12;12;;;"
        public string Picture { get { return string.Join(";", Enumerable.Range(1, 5).Select(i => Photo[i] != null && Done[i] ? Id.ToString() : "")); } }

        public DateTime Moment
        {
            get { TimeSpan t; return TimeSpan.TryParse(this["Time"], out t) ? Date.Date + t : Date; }
        }
    }

    public class Session
    {
        public int Id, UserId, Rods;
        public DateTime Date;
        public DateTime? DateEnd;
        public string TimeStart, TimeEnd, Species, Comments, LatLong, Status;
    }

    public class Buddy
    {
        public int Id, UserId, BuddyUserId;
        public bool CanSeeLocations, CanSeePrivateData;
        public DateTime Created;
    }

    public class Battle
    {
        public int Id, ChallengerId, OpponentId, WinnerId;
        public string Opponents, Description, EndTime, Species, Type, Status;
        public DateTime Date, EndDate, Created, AcceptedAt;

        public DateTime End { get { TimeSpan t; return EndDate.Date + (TimeSpan.TryParse(EndTime, out t) ? t : new TimeSpan(23, 59, 0)); } }
    }

    public class Message
    {
        public int Id, FromUserId, ToUserId;
        public string Subject, Text;
        public DateTime Date;
        public bool Read;
    }

    // a notification for UserId (api lists/notifications): a like, a comment, a message or a battle invite
    public class Notice
    {
        public int Id, UserId, FromUserId, LinkId;
        public string Type, Text;
        public DateTime Date;
    }

    public class Store
    {
        public static readonly CultureInfo Nl = new CultureInfo("nl-NL");

        public readonly List<Dictionary<string, string>> Fishes, Baits, News, TextValues = new List<Dictionary<string, string>>();
        public readonly Dictionary<string, double[]> Stations;
        public readonly List<User> Users = new List<User>();
        public readonly Dictionary<string, int> Keys = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, int> WebSessions = new Dictionary<string, int>();
        public readonly List<Catch> Catches = new List<Catch>();
        public readonly List<Dictionary<string, string>> MyBaits = new List<Dictionary<string, string>>();
        public readonly List<Buddy> Buddies = new List<Buddy>();
        public readonly List<Session> Sessions = new List<Session>();
        public readonly List<Battle> Battles = new List<Battle>();
        public readonly List<Message> Messages = new List<Message>();
        public readonly List<Notice> Notices = new List<Notice>();
        public readonly List<string[]> PushRegistrations = new List<string[]>();
        public readonly List<Dictionary<string, string>> LogEvents = new List<Dictionary<string, string>>(), Exceptions = new List<Dictionary<string, string>>();
        readonly Dictionary<string, int> _ids = new Dictionary<string, int>();

        class Seed
        {
            public List<Dictionary<string, string>> Fishes { get; set; }
            public List<Dictionary<string, string>> Baits { get; set; }
            public List<Dictionary<string, string>> News { get; set; }
            public Dictionary<string, string[]> TextValues { get; set; }
            public Dictionary<string, double[]> Stations { get; set; }
        }

        public Store()
        {
            using (var s = typeof(Store).Assembly.GetManifestResourceStream("data.json"))
            using (var r = new StreamReader(s))
            {
                var seed = JsonSerializer.Deserialize<Seed>(r.ReadToEnd());
                Fishes = seed.Fishes;
                Baits = seed.Baits;
                Stations = seed.Stations;
                News = seed.News;
                foreach (var f in Fishes) f["Id"] = NewId("fish").ToString();
                foreach (var b in Baits) b["Id"] = NewId("bait").ToString();
                foreach (var n in News) n["Id"] = NewId("news").ToString();
                foreach (var t in seed.TextValues)
                    foreach (var v in t.Value)
                        TextValues.Add(new Dictionary<string, string> { { "Id", NewId("textvalue").ToString() }, { "Type", t.Key }, { "Value", v } });
            }
        }

        public int NewId(string table)
        {
            int id;
            _ids.TryGetValue(table, out id);
            _ids[table] = ++id;
            return id;
        }

        public void Notify(int userId, User from, string type, int linkId, string text)
        {
            if (userId != from.Id) Notices.Add(new Notice { Id = NewId("notice"), UserId = userId, FromUserId = from.Id, LinkId = linkId, Type = type, Text = text, Date = DateTime.Now });
        }

        public User UserById(int id) { return Users.FirstOrDefault(q => q.Id == id); }
        public User UserByEmail(string email) { return Users.FirstOrDefault(q => string.Equals(q.Email, (email ?? "").Trim(), StringComparison.OrdinalIgnoreCase)); }

        public User UserByKey(string key)
        {
            int id;
            return !string.IsNullOrEmpty(key) && Keys.TryGetValue(key, out id) ? UserById(id) : null;
        }

        public User Login(string email, string md5)
        {
            var u = UserByEmail(email);
            return u != null && !string.IsNullOrEmpty(md5) && string.Equals(u.Md5, md5.Trim(), StringComparison.OrdinalIgnoreCase) ? u : null;
        }

        public static string Md5(string text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                return string.Concat(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("X2")));
            }
        }

        // rank 1 = most catches
        public int Ranking(User u)
        {
            var mine = Catches.Count(q => q.UserId == u.Id);
            return 1 + Users.Count(o => Catches.Count(q => q.UserId == o.Id) > mine);
        }

        public bool IsBuddy(int ownerId, int buddyUserId) { return Buddies.Any(q => q.UserId == ownerId && q.BuddyUserId == buddyUserId); }

        // may viewer see the owner's spots (locations) or private photos?
        public bool MaySee(User viewer, int ownerId, bool privateData)
        {
            if (viewer == null) return false;
            if (viewer.Id == ownerId) return true;
            return Buddies.Any(q => q.UserId == ownerId && q.BuddyUserId == viewer.Id && (privateData ? q.CanSeePrivateData : q.CanSeeLocations));
        }

        // an invite that was not accepted in time is canceled; an accepted battle finishes at its end
        public Battle Refresh(Battle b)
        {
            if (b == null || ServerHost.Now < b.End) return b;
            if (b.Status == "invited") b.Status = "canceled";
            if (b.Status == "accepted")
            {
                b.Status = "finished";
                b.WinnerId = Leader(b);
            }
            return b;
        }

        public bool InBattle(int userId)
        {
            return Battles.Select(Refresh).Any(q => (q.ChallengerId == userId || q.OpponentId == userId) && (q.Status == "invited" || q.Status == "accepted"));
        }

        // the catches of one player that count in the battle: its species, sent after acceptance and made before the end
        // (the app dates a catch of "now" a few minutes back, so its moment cannot mark the start)
        public List<Catch> BattleCatches(Battle b, int userId)
        {
            if (b.AcceptedAt == DateTime.MinValue) return new List<Catch>();
            return Catches.Where(q => q.UserId == userId && q.Created >= b.AcceptedAt && q.Moment <= b.End
                && (string.Equals(q["Fish"], b.Species, StringComparison.OrdinalIgnoreCase) || string.Equals(q["Species"], b.Species, StringComparison.OrdinalIgnoreCase))).ToList();
        }

        public static int Grams(string weight)
        {
            var p = (weight ?? "").Trim().Split(' ');
            decimal n;
            if (!decimal.TryParse(p[0].Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out n)) return 0;
            var unit = p.Length > 1 ? p[1].ToLower() : "gram";
            return (int)(n * (unit.StartsWith("kilo") || unit == "kg" ? 1000 : unit.StartsWith("pond") ? 500 : 1));
        }

        public static int Int(string s) { int i; return int.TryParse(s, out i) ? i : 0; }

        public int Score(Battle b, int userId)
        {
            var list = BattleCatches(b, userId);
            if (b.Type == "count") return list.Sum(q => Math.Max(1, Int(q["Count"])));
            if (b.Type == "weight") return list.Select(q => Grams(q["Weight"])).DefaultIfEmpty(0).Max();
            return list.Select(q => Int(q["Length"])).DefaultIfEmpty(0).Max();
        }

        public string ScoreText(Battle b, int userId)
        {
            var list = BattleCatches(b, userId);
            if (list.Count == 0) return "";
            var score = Score(b, userId);
            if (b.Type == "count") return score == 1 ? "1 vis" : score + " vissen";
            if (b.Type == "weight") return list.OrderByDescending(q => Grams(q["Weight"])).First()["Weight"];
            return score + " cm";
        }

        public int Leader(Battle b)
        {
            int c = Score(b, b.ChallengerId), o = Score(b, b.OpponentId);
            return c > o ? b.ChallengerId : o > c ? b.OpponentId : 0;
        }

        public static DateTime ParseDate(string s)
        {
            DateTime d;
            if (string.IsNullOrWhiteSpace(s)) return DateTime.MinValue;
            if (s.Contains("/") && DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            if (DateTime.TryParse(s, Nl, DateTimeStyles.None, out d)) return d;
            return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : DateTime.MinValue;
        }

        public static string Iso(DateTime d) { return d.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture); }
    }
}
