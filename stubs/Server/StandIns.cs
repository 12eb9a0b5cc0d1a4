// PLAIN STAND-IN: the site's weather service (weather/localweather) and species recognition (catch/specrec) cannot be had here.
// Weather answers from the request: the nearest station of data.json's small table, values derived from the date and the station.
// Species recognition answers a species from the fish list, chosen from a hash of the image bytes.
using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using System.Xml.Linq;
using Microsoft.AspNetCore.Http;

namespace Vangsten.Server
{
    public class StandIns
    {
        static readonly string[] Directions = { "N", "NO", "O", "ZO", "Z", "ZW", "W", "NW" };
        static readonly string[] Forces = { "Windstil", "1", "2", "3", "4", "5", "6", "7", "8", "8+" };
        static readonly string[] Clouds = { "Onbewolkt", "Licht bewolkt", "Half bewolkt", "Zwaar bewolkt", "Geheel bewolkt" };
        // average day temperature per month in De Bilt
        static readonly int[] Temperatures = { 3, 4, 7, 10, 14, 16, 18, 18, 15, 11, 7, 4 };
        // property names as SpecRecResult has them
        static readonly JsonSerializerOptions AsIs = new JsonSerializerOptions();
        readonly Store _s;

        public StandIns(Store store)
        {
            _s = store;
        }

        /// <summary>weather/localweather/?date=yyyy-MM-dd&amp;latlong=52.1,5.1</summary>
        public IResult Weather(Req r)
        {
            DateTime date;
            if (!DateTime.TryParseExact(r.Get("date"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date)) date = DateTime.Now.Date;
            var p = r.Get("latlong").Split(',');
            double lat, lng;
            if (p.Length != 2 || !double.TryParse(p[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
                || !double.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lng))
            {
                lat = 52.1;
                lng = 5.18;
            }
            var station = _s.Stations.OrderBy(q => Math.Pow(q.Value[0] - lat, 2) + Math.Pow((q.Value[1] - lng) * 0.6, 2)).First().Key;
            var h = Hash(System.Text.Encoding.UTF8.GetBytes(station + date.ToString("yyyyMMdd")));
            return Results.Text(new XElement("Weer", new XAttribute("StationNaam", station), new XAttribute("Windrichting", Directions[h[0] % 8]),
                new XAttribute("Windkracht", Forces[h[1] % 7]), new XAttribute("Temperatuur", Temperatures[date.Month - 1] + h[2] % 7 - 3),
                new XAttribute("Luchtdruk", 995 + h[3] % 40), new XAttribute("Bewolking", Clouds[h[4] % Clouds.Length])).ToString(), "text/xml; charset=utf-8");
        }

        static byte[] Hash(byte[] bytes)
        {
            using (var sha = SHA256.Create()) return sha.ComputeHash(bytes);
        }

        /// <summary>catch/specrec/: the photo as raw bytes; answers JSON for SpecRecResult with three species from the fish list.</summary>
        public IResult SpecRec(Req r)
        {
            if (r.Body.Length == 0) return Results.Json(new { Status = "Geen foto ontvangen.", Guid = Guid.Empty, Species = new string[0], Scores = new string[0] }, AsIs);
            var h = Hash(r.Body);
            var names = _s.Fishes.Select(f => f["Name"]).ToList();
            var species = Enumerable.Range(0, 3).Select(i => names[(h[0] + i * (1 + h[1] % (names.Count - 1))) % names.Count]).Distinct().ToArray();
            var first = 60 + h[2] % 35;
            var scores = species.Select((s, i) => (i == 0 ? first : (first / (2 * i + 1))).ToString()).ToArray();
            var guid = new Guid(h.Take(16).ToArray());
            return Results.Json(new { Status = "OK", Guid = guid, Species = species.Select(s => char.ToUpper(s[0]) + s.Substring(1)).ToArray(), Scores = scores }, AsIs);
        }
    }
}
