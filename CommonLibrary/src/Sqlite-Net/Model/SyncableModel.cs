/*
 * Base model for records stored locally and filled from XML, with a local key, a remote id, an
 * active flag and a status.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using Global.Data.Contracts;
using Global.Mapper;
using System.Xml.Linq;

namespace Global.Data
{
    public class SyncableModel : ISyncableModel<SyncableModel>
    {
        /// <summary>
        /// Qualified as SQLite.PrimaryKey so it binds to SQLite's attribute rather than
        /// Global.Data.PrimaryKeyAttribute in this namespace.
        /// </summary>
        [SQLite.PrimaryKey, Indexed, XmlIgnore]
        public int? Id { get; set; }
        
        [Indexed, XmlIgnore]
        public int RemoteId { get; set; }
        
        [Indexed, XmlIgnore]
        public int Active { get; set; }
        
        [XmlIgnore]
        public string Status { get; set; }


        /// <summary>
        /// AutoMapper runs first with reset to defaults; then RemoteId and Active are overwritten
        /// from the element's Id and Active attributes, so those two always come from the element.
        /// </summary>
        public virtual void SetPropertiesFromXml(XElement element, XmlPropertyProvider provider, CultureInfo culture)
        {
            using (AutoMapper mapper = new AutoMapper(this, provider, culture))
            {
                mapper.CopyProperties();
            }

            RemoteId = element.Attribute("Id") != null ? int.Parse(element.Attribute("Id").Value) : 0;
            // A missing Active attribute means active (1); a non-numeric Id or Active throws
            // FormatException from this method.
            Active = element.Attribute("Active") != null ? int.Parse(element.Attribute("Active").Value) : 1;
        }



        protected string TitleCase(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return "";
            }
            // Uppercases only the first character: "north sea" becomes "North sea".
            return string.Format("{0}{1}", text.Substring(0, 1).ToUpper(), text.Substring(1));
        }

        protected string AttrVal(XElement elm, string name)
        {
            if (elm.Attribute(name) == null)
            {
                return "";
            }
            return elm.Attribute(name).Value;
        }
    }
}
