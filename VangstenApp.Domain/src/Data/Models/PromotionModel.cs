/*
 * Synced promotion with a validity window, optional beacon data, and message content used as its
 * label.
 */
using System;
using System.Xml.Linq;
using System.Globalization;
using Global.Mapper;
using Global.Data;
using Global.Data.Contracts;
using VangstenApp.Domain.Data.Contracts;

namespace VangstenApp.Domain.Data.Models
{
	public class PromotionModel : SyncableModel, ISyncableModel<PromotionModel>, IInfoLabel {   
		[Indexed]
		public DateTime StartDate { get; set; }

		[Indexed]
		public DateTime EndDate { get; set; }

		public bool IsActive(DateTime now) {
			// Both ends are inclusive: a now equal to StartDate or EndDate counts as active.
			return (now <= EndDate) && (now >= StartDate);
		}

		public string Proximity { get; set; }
		public int Major { get; set; }
		public int Minor { get; set; }

		public bool HasBeacon {
			get
			{
				// A non-empty Proximity alone marks a beacon; Major and Minor are not checked.
				return !String.IsNullOrEmpty (Proximity);
			}
		}

		public string Name { get; set; }

		public string MsgTitle { get; set; }
		public string MsgBody { get; set; }
		public string Url { get; set; }
		public string ImageUrl { get; set; }

		public bool IsUsed { get; set; }
		public bool Coupon { get; set; }

		public override void SetPropertiesFromXml(XElement element, XmlPropertyProvider provider, CultureInfo culture) {
			// Active is forced to 1 after loading, so ModelSyncer<T> never takes its delete path
			// for promotions.
			base.SetPropertiesFromXml (element, provider, culture);

			// if we get items from the api, they are active. items marked as inactive are not sent from the api
			this.Active = 1;
		}

		public override string ToString ()
		{
			return Name;
		}

		public string InfoString {
			get {
				return MsgTitle;
			}
		}
	}
}
