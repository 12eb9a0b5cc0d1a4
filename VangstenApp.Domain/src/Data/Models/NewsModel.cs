/*
 * Syncable news item with an indexed date and category. Reading from XML always marks it active,
 * whatever the element holds. InfoString turns the date into a short relative label.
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
    public class NewsModel : SyncableModel, ISyncableModel<NewsModel>, IInfoLabel
    {
        [Indexed]
        public DateTime Date { get; set; }

        [Indexed]
        public string Category { get; set; }

        public string Intro { get; set; }

        public string Title { get; set; }

        public string Url { get; set; }
        public string IconUrl { get; set; }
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

        /// <summary>
        /// Gives "Vandaag" for today, "Gisteren" for yesterday, "d MMMM" for other dates this year
        /// and "d MMMM yy" for other years. The year check comes first, so on 1 January an item
        /// from 31 December shows its year instead of "Gisteren".
        /// </summary>
        public string InfoString
        {
            get
            {
                return Date.Year == DateTime.Now.Year
                              ? (Date.Date == DateTime.Now.Date
                                     ? "Vandaag"
                                     : (Date.Date == DateTime.Now.AddDays(-1).Date ? "Gisteren" : this.Date.ToString("d MMMM")))
                              : this.Date.ToString("d MMMM yy");
            }
        }
        public override string ToString()
        {
            return this.Title;
        }
    }
}
