/*
 * Converts a session record to and from one line of five '!'-separated fields: id, start, end,
 * status and a comma-separated key=value parameter string. FromString and ToString use the same
 * ddMMyyyyHHmm date layout, so a record written by one can be read back by the other.
 */
using System;
using System.Linq;

namespace VangstenApp.Domain
{
    public class SessionInfo
    {
        public DateTime DateStart { get; set; }

        public DateTime DateEnd { get; set; }

        public int Id { get; set; }

        public string Status { get; set; }

        public string Params { get; set; }

        /// <summary>
        /// Looks up "gpsinterval" among the parameters, e.g. "gpsinterval=30,x=1" gives 30. Returns
        /// 0 when the key is missing. A null Params or a non-integer value throws.
        /// </summary>
        public int LocationInterval
        {
            get
            {
                return int.Parse((from item in Params.Split(',').Select(q => q.Split('='))
                                  where item.Length == 2 && item[0] == "gpsinterval"
                                  select item[1]).FirstOrDefault() ?? "0");
            }
        }

        /// <summary>
        /// Returns null unless there are exactly five parts, the id is an integer and both dates
        /// parse.
        /// </summary>
        public static SessionInfo FromString(string session)
        {
            var parts = session.Split('!');
            if (parts.Length == 5)
            {
                int id;
                var dtstart = DtFromString(parts[1]);
                var dtend = DtFromString(parts[2]);

                if (int.TryParse(parts[0], out id) && dtstart != null && dtend != null)
                {
                    return new SessionInfo { Id = id, DateStart = dtstart.Value, DateEnd = dtend.Value, Status = parts[3], Params = parts[4] };
                }
            }
            return null;
        }

        /// <summary>
        /// Takes 12 digits as ddMMyyyyHHmm, e.g. "251220231430" gives 25 December 2023 14:30 with
        /// seconds set to 1. Any other length or non-numeric text gives null. Digits that form an
        /// impossible date, such as month 13, make the DateTime constructor throw.
        /// </summary>
        private static DateTime? DtFromString(string dt)
        {
            long dlong;
            if (dt.Length != 12 || !long.TryParse(dt, out dlong)) return null;
            return new DateTime(int.Parse(dt.Substring(4, 4)), int.Parse(dt.Substring(2, 2)), int.Parse(dt.Substring(0, 2)),
                              int.Parse(dt.Substring(8, 2)), int.Parse(dt.Substring(10, 2)), 1);
        }

        /// <summary>
        /// Seconds are dropped by the format, so a parsed-then-written record keeps minute
        /// precision only.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}!{1}!{2}!{3}!{4}", Id, DateStart.ToString("ddMMyyyyHHmm"), DateEnd.ToString("ddMMyyyyHHmm"), Status, Params);
        }
    }
}
