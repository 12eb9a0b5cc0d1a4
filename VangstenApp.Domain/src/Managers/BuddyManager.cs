/*
 * Keeps the user's buddies in a local SQLite store and syncs changes to the server in two steps.
 * Save and the delete methods only mark rows with Status "add" or "remove". ForRemoteAdd and
 * ForRemoteRemove then list those rows for RemoteAddAsync and RemoteDeleteAsync to post. Every
 * read is filtered on the current EnvironmentProvider.UserId. Most methods catch any exception and
 * return null, an empty sequence or false instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Global.Data;
using Global.Data.Contracts;
using VangstenApp.Domain.Api;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Urls;

namespace VangstenApp.Domain.Managers
{
    public class BuddyManager : ApiBase
    {
        private readonly IDataProvider<BuddyModel> _provider;

        public BuddyManager(ISqlWrapperProvider wrapper, IVangstenAppEnvironmentProvider environment)
            : base(environment, wrapper)
        {
            _provider = new DataProvider<BuddyModel>(wrapper.GetWrapper(EnvironmentProvider, "buddies.db"));
        }

        public override void Dispose()
        {
            _provider.Dispose();
            base.Dispose();
        }

        public BuddyModel WithId(int buddyUserId)
        {
            try
            {
                // At most one row per user and buddy is expected; if there are more, the first one
                // is used.
                return _provider.Find(q => q.UserId == EnvironmentProvider.UserId && q.BuddyUserId == buddyUserId).FirstOrDefault();
            }
            catch { }
            return null;
        }

        public IEnumerable<BuddyModel> GetAll(bool activeOnly, bool orderByName)
        {
            try
            {
                // activeOnly keeps only rows with Active == 1. With false, removed rows are
                // included too, which the remote lists need because removal sets Active to 0.
                var buddies = _provider.Find(q => q.UserId == EnvironmentProvider.UserId && (!activeOnly || q.Active == 1));
                return orderByName ? buddies.OrderBy(q => q.FullName) : buddies;
            }
            catch { }
            return Enumerable.Empty<BuddyModel>();
        }

        public IEnumerable<BuddyModel> Search(string search)
        {
            Log(LogManager.EventType.ActionSearch, string.Format("buddies-{0}", search));
            try
            {
                // A case-insensitive substring match on FullName among active buddies, sorted by
                // name; the search is logged before matching.
                return GetAll(true, true).Where(q => q.FullName.ToLower().Contains(search.ToLower()));
            }
            catch { }
            return Enumerable.Empty<BuddyModel>();
        }

        public BuddyModel Save(long buddyUserId, string name, bool canSeeLocations, bool canSeePrivateData)
        {
            try
            {
                // An existing row is reused, so saving the same buddy twice updates it instead of
                // adding a second row. buddyUserId is narrowed to int, so values above
                // int.MaxValue do not keep their value.
                var model = WithId((int)buddyUserId) ?? new BuddyModel { UserId = EnvironmentProvider.UserId, BuddyUserId = (int)buddyUserId };
                // The name is split at the first space only: "A B C" gives first name "A" and last
                // name "B C". Null or "" gives two empty names.
                var names = (name ?? "").Trim().Split(new[] { ' ' }, 2);
                model.FirstName = names[0];
                model.LastName = names.Length > 1 ? names[1] : "";
                model.CanSeeLocations = canSeeLocations;
                model.CanSeePrivateData = canSeePrivateData;
                model.Active = 1;
                // Every save marks the row for RemoteAddAsync, including rows that already
                // existed.
                model.Status = "add";

                // A null Id means the row was never stored.
                if (model.Id == null)
                {
                    _provider.Add(model);
                }
                else
                {
                    _provider.Update(model);
                }
                return model;
            }
            catch { }
            return null;
        }

        public void DeleteFromUserId(int buddyUserId)
        {
            MarkForRemove(WithId(buddyUserId));
        }

        public void Delete(long id)
        {
            // Searches all of the user's rows, active or not, by local Id.
            MarkForRemove(GetAll(false, false).FirstOrDefault(q => q.Id == id));
        }

        private void MarkForRemove(BuddyModel model)
        {
            try
            {
                // An unknown buddy is ignored. Removal stays a mark until RemoteDeleteAsync gets a
                // positive reply.
                if (model == null) return;
                model.Active = 0;
                model.Status = "remove";
                _provider.Update(model);
            }
            catch { }
        }

        public IEnumerable<BuddyModel> ForRemoteAdd()
        {
            return GetAll(false, false).Where(q => q.Status == "add");
        }

        public IEnumerable<BuddyModel> ForRemoteRemove()
        {
            return GetAll(false, false).Where(q => q.Status == "remove");
        }

        public async Task<bool> RemoteAddAsync(BuddyModel model)
        {
            try
            {
                // The auth query string is joined to the built URL with "&".
                var url = string.Format("{0}&{1}", Urls.Urls.BuddyAdd(model.BuddyUserId, model.CanSeeLocations, model.CanSeePrivateData), AuthQuerystring);
                var result = await new Requester(EnvironmentProvider).PostResultAsync(url, string.Empty);
                int id;
                // Only a positive integer reply counts as success: "42" stores RemoteId 42 and
                // clears Status, while "0", text or an empty reply leave the row marked "add".
                if (int.TryParse(result, out id) && id > 0)
                {
                    model.RemoteId = id;
                    model.Status = "";
                    _provider.Update(model);
                    return true;
                }
            }
            catch { }
            return false;
        }

        public async Task<bool> RemoteDeleteAsync(BuddyModel model)
        {
            try
            {
                var url = string.Format("{0}&{1}", Urls.Urls.BuddyDelete(model.BuddyUserId), AuthQuerystring);
                var result = await new Requester(EnvironmentProvider).PostResultAsync(url, string.Empty);
                int id;
                if (int.TryParse(result, out id) && id > 0)
                {
                    // The local row is deleted only after a positive numeric reply; otherwise it
                    // stays marked "remove".
                    _provider.Delete(model);
                    return true;
                }
            }
            catch { }
            return false;
        }
    }
}
