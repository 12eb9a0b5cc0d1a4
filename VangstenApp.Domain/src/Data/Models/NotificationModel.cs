/*
 * Syncable notification for an indexed user, with sender, link id, type, text, and read and notify
 * flags. Loading from XML marks it active after the base copy, and ToString shows the text.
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
    public class NotificationModel : SyncableModel, ISyncableModel<NotificationModel>, IInfoLabel
    {
        [Indexed]
        public DateTime Date { get; set; }

        [Indexed]
        public int UserId { get; set; }
        public int FromUserId { get; set; }
        public int LinkId { get; set; }
        public string Type { get; set; }
        public string Text { get; set; }
        public string Url { get; set; }
        public bool Notify { get; set; }
        public bool Read { get; set; }
        public bool IsValid()
        {
            return true;
        }

        public override void SetPropertiesFromXml(XElement element, XmlPropertyProvider provider, CultureInfo culture)
        {
            base.SetPropertiesFromXml(element, provider, culture);

            Active = 1;
        }
        public string InfoString
        {
            get
            {
                // Uses the same labels as news items: today, yesterday, or day and month, with a
                // two-digit year added outside the current year. Month names follow the current
                // culture because no format provider is passed.
                return Date.Year == DateTime.Now.Year
                              ? (Date.Date == DateTime.Now.Date
                                     ? "Vandaag"
                                     : (Date.Date == DateTime.Now.AddDays(-1).Date ? "Gisteren" : this.Date.ToString("d MMMM")))
                              : this.Date.ToString("d MMMM yy");
            }
        }
        public override string ToString()
        {
            return Text;
        }
    }
}
