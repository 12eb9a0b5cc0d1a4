/*
 * Synced buddy link whose info label reports what this buddy may see, unless an online status
 * overrides it.
 */
using System;
using Global.Data.Contracts;
using VangstenApp.Domain.Data.Contracts;
using Global.Data;

namespace VangstenApp.Domain.Data.Models
{
	public class BuddyModel : SyncableModel, ISyncableModel<BuddyModel>, IInfoLabel
	{   
		public int BuddyUserId { get; set; }
		
		[Indexed]
		public int UserId { get; set; }
		
		[Indexed]
		public string FirstName { get; set; }
		
		public string LastName { get; set; }
		
		public bool CanSeeLocations { get; set; }
		public bool CanSeePrivateData { get; set; }

		public string FullName
		{   
			get 
			{   
				// Null names format as empty, so a missing last name leaves a trailing space.
				return String.Format ("{0} {1}", FirstName, LastName);
			}
		}

		public override string ToString ()
		{   
			return FullName;
		}

		public string OnlineStatus {
			get;
			set;
		}

		public string InfoString {
			get {
				var status = "Ziet geen stekken of privé-foto's";
				// The two permission flags map to four texts; the default is neither locations nor
				// private photos.
				if (this.CanSeeLocations && !this.CanSeePrivateData) {
					status = "Mag stekken zien";
				} else if (this.CanSeePrivateData && !this.CanSeeLocations) {
					status = "Mag privé-foto's zien";
				} else if (this.CanSeeLocations && this.CanSeePrivateData) {
					status = "Ziet stekken en privé-foto's";
				}

				// A non-empty OnlineStatus wins over the computed permission text.
				if (!string.IsNullOrEmpty (this.OnlineStatus)) {
					return this.OnlineStatus;
				}

				return status;
			}
		}
	}
}
