/*
 * Creates one ModelSyncer per local list, each with its own database wrapper and API url, and runs
 * them in sequence. The shared _syncModels list feeds the due checks, the reshaping and the
 * syncing. ShouldUpdate and NeverUpdated need it filled first, while ReshapeAllLists and
 * SyncAllLists fill it on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Data;
using VangstenApp.Domain.Data.Models;
using Global.Data.Contracts;
using Global.Data;

namespace VangstenApp.Domain.Managers
{
	public class SyncManager 
	{
		readonly ISqlWrapperProvider _wrapper;
		readonly IVangstenAppEnvironmentProvider _environment;
		/// <summary>
		/// Null until PrepareAllLists or a sync call assigns it; the public SyncLists replaces it
		/// with the caller's array.
		/// </summary>
		List<ModelSyncerBase> _syncModels;

		public SyncManager (ISqlWrapperProvider wrapper, IVangstenAppEnvironmentProvider environment)
		{
			this._wrapper = wrapper;
			this._environment = environment;
		}


		public void PrepareAllLists() {
			// The order here is the sync order, since SyncLists awaits each syncer before starting
			// the next.
			this._syncModels = new List<ModelSyncerBase> {
				GetFishSyncer (),
				GetBaitSyncer (),
				GetMyCatchesSyncer (),
				GetTextvaluesSyncer (),
				GetBuddySyncer (),
				GetMySessionsSyncer (),
				GetNewsSyncer (),
				GetNotificationsSyncer ()
			};
		}

		public bool ShouldUpdate {
			get {
				// True when any list is due, whereas NeverUpdated needs every list to have no
				// stamp.
				return this._syncModels.Any (q => q.ShouldUpdate);
			}
		}

		public bool NeverUpdated {
			get {
				return this._syncModels.All (q => q.NeverUpdated);
			}
		}


		public void ReshapeAllLists (int version, bool drop) {
			// Failures, including one from a syncer, are swallowed and stop the remaining syncers
			// from reshaping.
			try {
				if (_syncModels == null) {
					PrepareAllLists ();
				}
				foreach (var item in _syncModels) {
					item.ReShapeTable (version, drop);
				}
			} catch {
			}
		}

		public async System.Threading.Tasks.Task SyncLists (ModelSyncerBase[] list, bool force, Action<string> status) {
			// The passed array becomes the manager's list, so later ShouldUpdate and NeverUpdated
			// checks see only these syncers.
			this._syncModels = list.ToList ();
			await this.SyncAllLists (force, status);
		}

		public async System.Threading.Tasks.Task SyncAllLists (bool force, Action<string> status) {
			if (_syncModels == null) {
				PrepareAllLists ();
			}
			// Resolves to the private List overload rather than the public array one, so
			// _syncModels is not reassigned.
			await this.SyncLists (_syncModels, force, status);
		}

		async System.Threading.Tasks.Task SyncLists (List<ModelSyncerBase> list, bool force, Action<string> status) {
			foreach (var q in list) {
				// Sequential awaits mean an exception thrown by one syncer stops the rest.
				await q.UpdateList (force, status);
			}
		}

		public ModelSyncer<FishModel> GetFishSyncer () {
			// Fish, bait, text values and news use anonymous syncers, which are keyed without a
			// user id and fetched without logon.
			return new ModelSyncer<FishModel> ("Vissen", this._environment, new DataProvider<FishModel> (this._wrapper.GetWrapper (this._environment, "fish.db")), Urls.Urls.FishList (), true);
		}

		public ModelSyncer<BaitModel> GetBaitSyncer () {
			return new ModelSyncer<BaitModel> ("Aas", this._environment, new DataProvider<BaitModel> (this._wrapper.GetWrapper (this._environment, "baits.db")), Urls.Urls.BaitsList (), true);
		}

		public ModelSyncer<TextValueModel> GetTextvaluesSyncer () {
			return new ModelSyncer<TextValueModel> ("Lijsten", this._environment, new DataProvider<TextValueModel> (this._wrapper.GetWrapper (this._environment, "textvalues.db")), Urls.Urls.TextValuesList (), true);
		}

		public ModelSyncer<CatchModel> GetMyCatchesSyncer () {
			return new ModelSyncer<CatchModel> ("Vangsten", this._environment, new DataProvider<CatchModel> (this._wrapper.GetWrapper (this._environment, "mycatches.db")), Urls.Urls.MyCatchesList (), false);
		}

		public ModelSyncer<BuddyModel> GetBuddySyncer () {
			var ms = new ModelSyncer<BuddyModel> ("Vismaten", this._environment, new DataProvider<BuddyModel> (this._wrapper.GetWrapper (this._environment, "buddies.db")), Urls.Urls.BuddiesList (), false);
			// Reshapes the buddy table once per version-5 stamp, dropping it and resetting the
			// sync stamp so buddies are fully refetched.
			ms.ReShapeTable (5, true);
			return ms;
		}

		public ModelSyncer<SessionModel> GetMySessionsSyncer () {
			return new ModelSyncer<SessionModel> ("Sessies", this._environment, new DataProvider<SessionModel> (this._wrapper.GetWrapper (this._environment, "mysessions.db")), Urls.Urls.MySessionsList (), false);
		}

		public ModelSyncer<NewsModel> GetNewsSyncer () {
			return new ModelSyncer<NewsModel> ("Nieuws", this._environment, new DataProvider<NewsModel> (this._wrapper.GetWrapper (this._environment, "news.db")), Urls.Urls.NewsList (), true);
		}

		public ModelSyncer<NotificationModel> GetNotificationsSyncer () {
			return new ModelSyncer<NotificationModel> ("Notificaties", this._environment, new DataProvider<NotificationModel> (this._wrapper.GetWrapper (this._environment, "notifications.db")), Urls.Urls.NotificationsList (), false);
		}
	}
}
