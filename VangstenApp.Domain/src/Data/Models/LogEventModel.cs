/*
 * Synced log event whose XML form exposes attributes and hides Date and UserId, sending the date
 * as formatted text.
 */
using System;
using Global.Data.Contracts;
using System.Xml.Serialization;
using Global.Data;
using System.Xml.Linq;
using System.Globalization;
using Global.Mapper;

namespace VangstenApp.Domain.Data.Models
{
	public class LogEventModel : SyncableModel, ISyncableModel<LogEventModel>
	{   
		[XmlIgnore]
		[Indexed]
		public DateTime Date { get; set; }

		[XmlAttribute]
		public string DateString { 
			get {
				// Formatted as yyyy-MM-dd HH:mm:ss with 24-hour time; the empty setter means an
				// incoming DateString never changes Date.
				return this.Date.ToString ("yyyy-MM-dd HH:mm:ss");
			}
			set {
				
			}
		}

		[Indexed]
		[XmlAttribute]
		public string RIID { 
			get;
			set;
		}

		[Indexed]
		[XmlAttribute]
		public string EventType { get; set; }

		[XmlAttribute]
		public string ExtraInfo { get; set; }

		[Indexed]
		[XmlAttribute]
		public string Platform {
			get;
			set;
		}

		[Indexed]
		[XmlIgnore]
		public int UserId { 
			get;
			set;
		}

		public override void SetPropertiesFromXml(XElement element, XmlPropertyProvider provider, CultureInfo culture) {
			// Every event loaded from XML is marked active, whatever value was received.
			base.SetPropertiesFromXml (element, provider, culture);

			// if we get items from the api, they are active. items marked as inactive are not sent from the api
			this.Active = 1;
		}
	}
}
