/*
 * Syncable session record that also serves as ISessionViewmodel, adding a time check and a Dutch
 * summary line. Loading from XML sets RemoteId from the element's Id attribute and marks the
 * session active.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using Global.Data;
using Global.Data.Contracts;
using Global.Mapper;
using VangstenApp.Domain.Data.Contracts;

namespace VangstenApp.Domain.Data.Models
{
    public class SessionModel : SyncableModel, ISyncableModel<SessionModel>, ISessionViewmodel
    {
        [Indexed]
        public int UserId { get; set; }

        [Indexed]
        public DateTime Date { get; set; }
        public DateTime? DateEnd { get; set; }
        public string TimeStart { get; set; }
        public string TimeEnd { get; set; }
        public byte Rods { get; set; }
        public string Species { get; set; }
        public string Comments { get; set; }
        public string LatLong { get; set; }

        /// <summary>
        /// given a time, determine status (IsCurrent)
        /// </summary>
        /// <param name="thisTime"></param>
        public bool InCurrentTimeframe(TimeSpan thisTime)
        {
            // A DateEnd after today counts as current at any time. Otherwise the session must
            // start or end today, and its end time ("00:00" if unset) must be later than thisTime.
            // For example, a session starting today with TimeEnd "18:00" gives true at 17:30 and
            // false at 18:00. Date == today only matches a midnight value.
            var today = DateTime.Now.Date;
            if (DateEnd.HasValue && DateEnd.Value > today)
                return true;
            return (Date == today || DateEnd == today) && TimeSpan.Parse(TimeEnd ?? "00:00") > thisTime;
        }


        public bool IsValid()
        {
            return true;
        }

        public override void SetPropertiesFromXml(XElement element, XmlPropertyProvider provider, CultureInfo culture)
        {
            base.SetPropertiesFromXml(element, provider, culture);

            // A missing Id attribute throws here, as does a non-numeric one.
            RemoteId = int.Parse(element.Attribute("Id").Value);
            Active = 1;
        }

        public string CurrentSessionString
        {
            get
            {
                if (string.IsNullOrEmpty(Species))
                    return string.Empty;
                // Species "Snoek", 2 rods, no end date and TimeEnd "18:00" give "Sessie actief: op
                // snoek met 2 hengels, geplande eindtijd 18:00."; any rod count of 1 or less
                // prints "1 hengel".
                return string.Format("Sessie actief: op {0} met {1}, geplande eindtijd {2}.",
                                     Species.ToLower(),
                                     Rods > 1
                                         ? Rods + " hengels"
                                         : "1 hengel",
                                     (DateEnd != null && DateEnd != Date)
                                         ? string.Format("{0} om {1}", ((DateTime) DateEnd).ToString("d MMMM"), TimeEnd)
                                         : TimeEnd);
            }
            // Writes are ignored because the text is always computed.
            set { }
        }

        string ISessionViewmodel.Status

        {
            get { return Status; }
            set { Status = value; }
        }
    }
}
