/*
 * Reads a shared bait catalogue and a per-user list of own baits from local database files, and
 * sends changes to that personal list to a remote service. Catalogue queries use one provider
 * built in the constructor. The personal list, the catch history and the bait-type text values are
 * opened anew on each call. Personal baits move through a Status field: AddMyBaitFromCatch marks
 * new rows "add" and RemoveMyBait marks rows "remove". MyBaitsForRemoteAdd and
 * MyBaitsForRemoteRemove select those rows, and AddRemoteAsync and RemoveRemoteAsync clear or
 * delete them once the server answers with a positive id. Most public methods catch every
 * exception and return an empty sequence, 0 or false instead.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Global.Data;
using Global.Data.Contracts;
using Global.Mapper;
using VangstenApp.Domain.Api;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Urls;
using System.Linq;
using System.Reflection;
using System.Globalization;

namespace VangstenApp.Domain.Managers
{
    public class BaitManager : ApiBase
    {
        private readonly ISqlWrapperProvider _wrapper;
        private readonly IDataProvider<BaitModel> _provider;
        /// <summary>
        /// Keeps the constructor's environment argument so it can be handed to the
        /// TextValuesManager instances built per call.
        /// </summary>
        private readonly IVangstenAppEnvironmentProvider _environment;

        public BaitManager(ISqlWrapperProvider wrapper, IVangstenAppEnvironmentProvider environment)
            : base(environment, wrapper)
        {
            _wrapper = wrapper;
            _environment = environment;
            // The catalogue provider over "baits.db" is created once and reused by GetAll, ByBrand
            // and Search.
            _provider = new DataProvider<BaitModel>(_wrapper.GetWrapper(EnvironmentProvider, "baits.db"));
        }

        /// <summary>
        /// Summary:
        ///     Retrieves all items that are in the database.
        /// </summary>
        /// <returns>
        /// Type: System.Collections.Generic.IEnumerable{BaitModel}
        /// Summary:
        /// An enumerable of type BaitModel containing all items in the table.
        ///</returns>
        public IEnumerable<BaitModel> GetAll()
        {
            try
            {
                // OrderBy is deferred, so the sort runs when the caller enumerates, outside this
                // try; only failures from GetAll itself are caught here.
                return _provider.GetAll().OrderBy(q => q.FullName);
            }
            catch { }
            return Enumerable.Empty<BaitModel>();
        }

        public IEnumerable<BaitModel> ByBrand(string brand)
        {
            try
            {
                // Both sides are lowered, so "ABC" matches a Brand of "Abc". ToList forces the
                // filter inside the try, so a null Brand or a null argument yields an empty result
                // instead of an exception.
                return _provider.GetAll().Where(q => q.Brand.ToLower() == brand.ToLower()).ToList();
            }
            catch { }
            return Enumerable.Empty<BaitModel>();
        }

        public IEnumerable<BaitModel> Search(string search)
        {
            // Log runs before the try, so an exception from logging reaches the caller.
            Log(LogManager.EventType.ActionSearch, string.Format("baits-{0}", search));
            try
            {
                // Bait-type entries whose Type or Category contains the text are turned into
                // BaitModel rows. The match ignores case.
                var bt = BaitTypeModels().Where(q => q.Type.ToLower().Contains(search.ToLower()) || q.Category.ToLower().Contains(search.ToLower())).ToList();
                var models = _provider.GetAll().Where(q => q.FullName.ToLower().Contains(search.ToLower()) || q.Category.ToLower().Contains(search.ToLower())).ToList();
                // Inserting at index 0 places the bait-type hits ahead of the catalogue hits. For
                // example, a search for "spin" returns the matching types first, then the baits
                // whose FullName or Category contains "spin".
                models.InsertRange(0, bt);
                return models;
            }
            catch { }
            return Enumerable.Empty<BaitModel>();
        }

        public IEnumerable<MyBaitModel> RecentBaits()
        {
            try { 
                // Turns the user's catches into MyBaitModel rows, newest date first and then
                // highest Id, each marked Active. Distinct removes repeats only as far as
                // MyBaitModel's own equality defines them.
                return new DataProvider<CatchModel>(_wrapper.GetWrapper(EnvironmentProvider, "mycatches.db")).GetAll()
                    .Where(q => q.UserId == EnvironmentProvider.UserId)
                    .OrderByDescending(q => q.Date)
                    .ThenByDescending(q => q.Id).Select(q => new MyBaitModel { Brand = q.BaitBrand, Code = q.BaitCode, Name = q.BaitName, Colour = q.BaitColour, Type = q.BaitType, Size = q.BaitLength, UserId = q.UserId, Active = 1 }).Distinct();
            }
            catch { }
            return Enumerable.Empty<MyBaitModel>();
        }

        public string[] BaitTypes()
        {
            var types = new TextValuesManager<TextValueModel>(_wrapper, _environment, "baittype");
            // Each text value is split on '#', and the part after the first '#' is returned as the
            // type. For example, "X#Y" gives "Y". A value without '#' throws, and this method does
            // not catch it.
            return types.GetAll().Select(q => q.Value.Split('#')[1]).OrderBy(q=>q).ToArray();
        }

        public string GetCategoryFromType(string type)
        {
            var types = new TextValuesManager<TextValueModel>(_wrapper, _environment, "baittype");
            // Returns the part before '#' of the first value whose type part equals the argument
            // exactly, case included. Returns null when no value matches.
            return types.GetAll().Where(q => q.Value.Split('#')[1] == type).Select(q => q.Value.Split('#')[0]).FirstOrDefault();
        }

        private IEnumerable<BaitModel> BaitTypeModels()
        {
            try
            {
                var types = new TextValuesManager<TextValueModel>(_wrapper, _environment, "baittype");
                // Each raw "baittype" value is turned into a model by BaitModel.FromBaittypeString
                // and sorted by FullName for use in Search.
                return types.GetAll().Select(q => BaitModel.FromBaittypeString(q.Value)).OrderBy(q=>q.FullName);
            }
            catch { }
            return Enumerable.Empty<BaitModel>();
        }

        public IEnumerable<MyBaitModel> MyBaits()
        {
            try { 
                // Rows soft-deleted by RemoveMyBait have Active 0 and drop out here, although they
                // stay in the file.
                return new DataProvider<MyBaitModel>(_wrapper.GetWrapper(EnvironmentProvider, "mybaits.db")).GetAll()
                    .Where(q => q.UserId == EnvironmentProvider.UserId && q.Active == 1)
                    .OrderBy(q => q.FullName).Distinct();
            }
            catch { }
            return Enumerable.Empty<MyBaitModel>();
        }

        public long RemoveMyBait(long id)
        {
            try
            {
                var provider = new DataProvider<MyBaitModel>(_wrapper.GetWrapper(EnvironmentProvider, "mybaits.db"));
                // Matching on UserId as well as Id means an id owned by another user is treated as
                // not found and returns 0.
                var model = provider.SingleOrDefault(q=> q.Id == id && q.UserId == EnvironmentProvider.UserId);
                if (model == null)
                    return 0;
                // Active 0 hides the row from MyBaits, and Status "remove" queues it for
                // MyBaitsForRemoteRemove. The row itself is only deleted after the server
                // confirms.
                model.Active = 0;
                model.Status = "remove";
                provider.Update(model);
                return id;
            }
            catch { }
            return 0;
        }

        public void AddMyBaitFromCatch(CatchModel model)
        {
            try
            {
                var provider = new DataProvider<MyBaitModel>(_wrapper.GetWrapper(EnvironmentProvider, "mybaits.db"));
                // A bait counts as already present only when all seven fields match, so a catch
                // using an identical bait adds nothing. Rows with Active 0 also count here.
                var exists = provider.Find(q => q.UserId == model.UserId && q.Name == model.BaitName && q.Brand == model.BaitBrand && q.Code == model.BaitCode && q.Type == model.BaitType && q.Size == model.BaitLength && q.Colour == model.BaitColour).FirstOrDefault();
                if (exists != null) return;
                exists = new MyBaitModel
                {
                    UserId = model.UserId,
                    Name = model.BaitName,
                    Brand = model.BaitBrand,
                    Code = model.BaitCode,
                    Type = model.BaitType,
                    Size = model.BaitLength,
                    Colour = model.BaitColour,
                    Active = 1,
                    Status = "add"
                };
                // Status "add" makes the new row appear in MyBaitsForRemoteAdd until
                // AddRemoteAsync clears it.
                provider.Add(exists);
            }
            catch { }
        }

        public IEnumerable<MyBaitModel> MyBaitsForRemoteRemove()
        {
            try
            {
                return new DataProvider<MyBaitModel>(_wrapper.GetWrapper(EnvironmentProvider, "mybaits.db")).GetAll().Where(q => q.UserId == EnvironmentProvider.UserId && q.Status == "remove");
            }
            catch { }
            return Enumerable.Empty<MyBaitModel>();
        }

        public IEnumerable<MyBaitModel> MyBaitsForRemoteAdd()
        {
            try
            {
                return new DataProvider<MyBaitModel>(_wrapper.GetWrapper(EnvironmentProvider, "mybaits.db")).GetAll().Where(q => q.UserId == EnvironmentProvider.UserId && q.Status == "add");
            }
            catch { }
            return Enumerable.Empty<MyBaitModel>();
        }

        public async Task<bool> RemoveRemoteAsync(MyBaitModel model)
        {
            try
            {
                var provider = new DataProvider<MyBaitModel>(_wrapper.GetWrapper(EnvironmentProvider, "mybaits.db"));
                var requestor = new Requester();
                // The auth query string is joined with '&' here, while AddRemoteAsync joins it
                // with '?'.
                var url = string.Format("{0}&{1}", Urls.Urls.MyBaitDelete(model.RemoteId), AuthQuerystring);
                var result = await requestor.PostResultAsync(url, requestor.QueryString);
                if (!string.IsNullOrEmpty(result))
                {
                    var id = 0;
                    // Only a reply that parses as a positive integer, such as "17", deletes the
                    // local row and returns true. Replies like "0", "error" or an empty reply
                    // leave the row with Status "remove".
                    if (int.TryParse(result, out id) && id > 0)
                    {
                        provider.Delete(model);
                        return true;
                    }
                }
            }
            catch { }
            return false;
        }

        public async Task<bool> AddRemoteAsync(MyBaitModel model)
        {
            try
            {
                var provider = new DataProvider<MyBaitModel>(_wrapper.GetWrapper(EnvironmentProvider, "mybaits.db"));
                var requestor = new Requester();
                var url = string.Format("{0}?{1}", Urls.Urls.MyBaitAdd(), AuthQuerystring);
                // The Inspector reads the model with the nl-NL culture, and each property it lists
                // becomes one query parameter of the POST.
                var inspector = new Inspector(model, typeof(MyBaitModel),new CultureInfo("nl-NL"));
                foreach (var prop in inspector.GetProperties())
                {
                    requestor.AddQs(prop.Name, inspector.GetValue(prop));
                }
                var result = await requestor.PostResultAsync(url, requestor.QueryString);
                if (!string.IsNullOrEmpty(result))
                {
                    var id = 0;
                    if (int.TryParse(result, out id) && id > 0)
                    {
                        // The returned id is stored as RemoteId, which RemoveRemoteAsync needs to
                        // build its delete URL. Clearing Status takes the row out of the add
                        // queue.
                        model.RemoteId = id;
                        model.Status = "";
                        provider.Update(model);
                        return true;
                    }
                }
            }
            catch { }
            return false;
        }
        
    }
}
