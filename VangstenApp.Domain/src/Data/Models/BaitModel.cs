/*
 * Synced bait record that derives display text and a '$'-separated bait string, with no colour and
 * length 0, for Helpers.IsSpecsBait.
 */
using System;
using Global.Mapper;
using VangstenApp.Domain.Data.Contracts;
using Global.Data.Contracts;
using Global.Data;

namespace VangstenApp.Domain.Data.Models
{
	public class BaitModel : SyncableModel, ISyncableModel<BaitModel>, IInfoLabel
	{
		private string _name;

		public string Name { 
			get {
				if (String.IsNullOrEmpty (_name)) {
					return this.Type;
				}
				return _name;
			}
			set {
				_name = value;
			}
		}

		public string Brand { get; set; }
		public string Type { get; set; }
		public string Category { get; set; }

		public string FullName {
			get {
				// Brand is prefixed unless it is empty or, ignoring dots and case, "nvt"; e.g.
				// Brand "N.V.T." gives just Name.
				if (!string.IsNullOrEmpty (this.Brand) && this.Brand.Replace (".", "").ToLower () != "nvt") {
					return string.Format ("{0} {1}", this.Brand, this.Name);
				}

				return this.Name;
			}
		}

		public string Code { get; set; }

		public virtual string BaitString {
			get {
				return Helpers.GetBaitString (Name, Brand, "", "0", Code, this.Type, this.Category);
			}
		}

		public override string ToString ()
		{
			return FullName;
		}

		public string InfoString {
			get {
				return this.Type;
			}
		} 

		/// <summary>
		/// Parses "category#type"; e.g. "kunstaas#plug" gives Category kunstaas and Type plug,
		/// while any other part count keeps the whole string as Type.
		/// </summary>
		public static BaitModel FromBaittypeString(string s) {
			var p = s.Split('#');
			if (p.Length != 2) {
				return new BaitModel { Type = s };
			} else {
				return new BaitModel { Type = p[1], Category = p[0] };
			}
		}

	}
}
