/*
 * Synced catch record carrying fish, bait, location and weather fields. Its helpers pack the bait
 * fields into the shared '$' bait string and read them back, and its XML load also takes the
 * remote id.
 */
using System;
using Global.Data.Contracts;
using VangstenApp.Domain.Data.Contracts;
using System.Xml.Serialization;
using Global.Data;
using System.Xml.Linq;
using Global.Mapper;
using System.Globalization;

namespace VangstenApp.Domain.Data.Models
{
	public class CatchModel : SyncableModel, ISyncableModel<CatchModel>, ICatchViewmodel
	{   
		[Indexed]
		public DateTime Date { get; set; }

		public string Time { get; set; }
		public int Count { get; set; }

		[Indexed]
		public int UserId { get; set; }

		public string Fish { get; set; }
		public string Species { get; set; }

		public int Length { get; set; }
		public string LengthClass { get; set; }

		public string Weight { get; set; }

		public string Method { get; set; }
		public string Technique { get; set; }

		public string BaitCode { get; set; }
		public string BaitName { get; set; }
		public string BaitBrand { get; set; }
		public string BaitType { get; set; }
		public string BaitColour { get; set; }
		public int BaitLength { get; set; }

		public string WaterType { get; set; }
		public string LatLong { get; set; }
		public string Comments { get; set; }
		public int WaterDepth { get; set; }
		public int CatchDepth { get; set; }

		public string Picture { get; set; }
		public bool PictureIsPrivate { get; set; }		

		public int Type { get; set; }

		public string Temperature { get; set; }
		public string Pressure { get; set; }
		public string WindDirection { get; set; }
		public string WindForce { get; set; }

		public string WithBuddy { get; set; }
		        

		public bool PictureUpdateLocal {
			get {
				int n = 0;
				// True only when Picture is non-empty, not "delete" and not an integer; e.g. "123"
				// gives false.
				return !string.IsNullOrEmpty (Picture) && this.Picture != "delete" && !int.TryParse (Picture, out n);
			}
		}

		public string BaitFullName
		{
			get
			{
				if (!string.IsNullOrEmpty (this.BaitBrand) && this.BaitBrand.Replace (".", "").ToLower () != "nvt") {
					return string.Format("{0} {1}", this.BaitBrand, this.BaitName);
				}

				return this.BaitName;
			}
		}

		public string BaitString {
			get {
				// Category is always empty here, and BaitLength becomes text, so 0 produces "0",
				// which IsSpecsBait treats as no length.
				return Helpers.GetBaitString (BaitName, BaitBrand, BaitColour, BaitLength.ToString (), BaitCode, BaitType, "");
			}
			set {
				var p = !string.IsNullOrEmpty (value) ? value.Split ('$') : new string[0];
				// Strings with fewer than six parts, including null or empty, leave all bait
				// fields unchanged; a seventh part is ignored.
				if (p.Length >= 6) {
					BaitName = p [0];
					BaitBrand = p [1];
					BaitColour = p [2];
					// Prefixing "0" lets an empty length parse as 0; e.g. "12" becomes "012",
					// which is 12.
					BaitLength = int.Parse ("0" + p [3]);
					BaitCode = p [4];
					BaitType = p [5];					
				}
			}
		}

		public override void SetPropertiesFromXml(XElement element, XmlPropertyProvider provider, CultureInfo culture) {
			base.SetPropertiesFromXml (element, provider, culture);

			// RemoteId is read from the element's Id attribute, which must be present and an
			// integer or parsing throws.
			this.RemoteId = int.Parse (element.Attribute ("Id").Value);

			// if we get items from the api, they are active. items marked as inactive are not sent from the api
			this.Active = 1;
		}
	}
}
