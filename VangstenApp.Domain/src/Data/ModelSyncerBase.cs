/*
 * Downloads one list from the web API in pages, stores it locally, and tracks per list when it
 * last synced completely. UpdateList posts the last-sync stamp and the highest stored remote id,
 * then hands each XML reply to the overridable ProcessList. It repeats while a page yields items.
 * Subclasses such as ModelSyncer<T> supply ProcessList, GetMaxLocalId and ReShapeTable. The stamp
 * lives in user settings under a key built from the database name and, unless the list is
 * anonymous, the user id.
 */
using System;
using VangstenApp.Domain.Api;
using VangstenApp.Domain.Contracts;
using System.Threading.Tasks;
using VangstenApp.Domain.Urls;
using VangstenApp.Domain.Managers;

namespace VangstenApp.Domain.Data
{
	public class ModelSyncerBase : ApiBase, IDisposable
	{
		const int _takePerRequest = 100;

		protected string _stampKey;
		protected string _busyKey;
		protected string _url;
		private string _minValueStr = DateTime.MinValue.ToString();

		public bool IsCompleted { get; set; }
		public bool IsProcessed { get; set; }

		public string Name;		
		protected bool Anonymous { get; set; }

		public ModelSyncerBase(IVangstenAppEnvironmentProvider environmentProvider, string friendlyName, string dbName, string url, bool anonymous = false) : base (environmentProvider) {			
			this.Name = friendlyName;
			this.Anonymous = anonymous;
			IsCompleted = true;

			// Example: dbName "fish.db" gives dbType "fish", so the keys are "busy_fish" and, when
			// anonymous, "lastsync_fish_0".
			var dbType = dbName.Split ('.') [0].ToLower ();

			this._busyKey = string.Format ("busy_{0}", dbType);
			this._stampKey = string.Format ("lastsync_{0}_{1}", dbType, Anonymous ? 0 : environmentProvider.UserId);

			this._url = url;
		}


		public async Task UpdateList (bool force, Action<string> status) {
			this.IsProcessed = true;
			if ((!this.ShouldUpdate && !force) || !this.LoggedOnOrAnonymous) {
				return;
			}
			// Stays false if a page fails, because ModelSyncer<T>.ProcessList then returns 0. That
			// ends the loop without saving the stamp, so the next run refetches from the same
			// date.
			this.IsCompleted = false;

			var lastDate = this.LastUpdate;			
			var request = new Requester (this.EnvironmentProvider);

			var index = 0;

			var haveMore = true;
			while (haveMore) {
				status (Name + " bijwerken " + new string ('|', index));
				// Recomputed for each page so the next request continues after the highest remote
				// id just stored.
				var maxId = this.GetMaxLocalId ();
				var stringResult = await request.PostResultAsyncForString (string.Format (this._url, lastDate.ToString ("dd-MM-yyyy HH:mm:ss"), maxId, _takePerRequest), AuthQuerystring);
				haveMore = this.ProcessList (stringResult) > 0;				
				index++;
			}						

			if (this.IsCompleted)
				this.SaveStamp ();
			
		}

		public DateTime LastUpdate
		{
			get
			{
				var val = EnvironmentProvider.GetUserValueString (_stampKey, _minValueStr);
				return this.StampFromStampVal (val);
			}
		}

		private DateTime StampFromStampVal (string val) {
			var st = DateTime.MinValue;
			try
			{
				if (!string.IsNullOrEmpty (val)) {
					DateTime.TryParse (val, out st);
				}
			}
			catch {
				
			}
			return st;
		}

		public bool ShouldUpdate
		{
			get
			{
				// Due when at least 12 hours have passed since the stamp; a missing stamp yields
				// MinValue, which is always due.
				return DateTime.Now.Subtract(this.LastUpdate).TotalHours >= 12;
			}
		}

		public bool NeverUpdated {
			get
			{
				return this.LastUpdate.ToString () == _minValueStr;
			}
		}

		bool LoggedOnOrAnonymous
		{
			get
			{				
				var pm = new ProfileManager(EnvironmentProvider);
				return pm.IsLoggedOn || Anonymous;
			}
		}

		protected void SaveStamp ()
		{
			EnvironmentProvider.SaveUserValueString (_stampKey, DateTime.Now.ToString());
		}

		protected void ResetStamp ()
		{
			EnvironmentProvider.SaveUserValueString (_stampKey, DateTime.MinValue.ToString ());
		}

		public virtual int ProcessList(string xmlString, int result = 0) {
			this.IsCompleted = true;
			return result;
		}

		public virtual void ReShapeTable (int version, bool drop) {
			
		}

		protected virtual int GetMaxLocalId() {
			return 0;
		}


		#region IDisposable implementation
		public virtual void Dispose ()
		{
		}
		#endregion
	}
}
