/*
 * Answers fish lookups from a local fish database opened once in the constructor, and lists the
 * fish the current user caught most recently from the catch database. Query failures are caught
 * and turned into empty results.
 */
using System;
using System.Collections.Generic;
using Global.Data;
using Global.Data.Contracts;
using VangstenApp.Domain.Api;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Data.Models;
using System.Linq;

namespace VangstenApp.Domain.Managers
{
    public class FishManager : ApiBase
    {
        private readonly ISqlWrapperProvider _wrapper;
        private readonly IDataProvider<FishModel> _provider;

        public FishManager(ISqlWrapperProvider wrapper, IVangstenAppEnvironmentProvider environment)
            : base(environment, wrapper)
        {
            _wrapper = wrapper;
            _provider = new DataProvider<FishModel>(_wrapper.GetWrapper(EnvironmentProvider, "fish.db"));
        }

        /// <summary>
        /// Releases the base resources first and then the fish provider, so no query should run on
        /// this instance after Dispose.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            _provider.Dispose();
        }

        /// <summary>
        /// Summary:
        ///     Retrieves all items that are in the database.
        /// </summary>
        /// <returns>
        /// Type: System.Collections.Generic.IEnumerable{FishModel}
        /// Summary:
        /// An enumerable of type FishModel containing all items in the table.
        ///</returns>
        public IEnumerable<FishModel> GetAll()
        {
            try
            {
                // The result is not materialised, so the ordering runs when the caller enumerates
                // it.
                return _provider.GetAll().OrderBy(q => q.Name);
            }
            catch { }
            return Enumerable.Empty<FishModel>();
        }

        public IEnumerable<FishModel> BySpecies(string species)
        {
            try
            {
                // Without ToList, the lowered comparison runs at enumeration time, outside this
                // try. A null Species or a null argument then throws at the caller.
                return _provider.GetAll().Where(q => q.Species.ToLower() == species.ToLower());
            }
            catch { }
            return Enumerable.Empty<FishModel>();
        }

        public IEnumerable<FishModel> Search(string search)
        {
            Log(LogManager.EventType.ActionSearch, string.Format("fish-{0}", search));
            try
            {
                // A fish matches when either Name or Species contains the text, ignoring case.
                // Like BySpecies, the filter runs when the caller enumerates.
                return _provider.GetAll().Where(q => q.Name.ToLower().Contains(search.ToLower()) || q.Species.ToLower().Contains(search.ToLower()));
            }
            catch { }
            return Enumerable.Empty<FishModel>();
        }

        public string[] Recent()
        {
            try
            {
                // ToArray runs inside the using block so the rows are read before the catch
                // provider is disposed. For example, catches sorted newest first with fish A, B,
                // A, C give A, B, C, capped at 10 names.
                using (var provider = new DataProvider<CatchModel>(_wrapper.GetWrapper(EnvironmentProvider, "mycatches.db")))
                return provider.GetAll()
                    .Where(q => q.UserId == EnvironmentProvider.UserId)
                    .OrderByDescending(q => q.Date)
                    .ThenByDescending(q => q.Id)
                    .Select(q => q.Fish)
                    .Distinct()
                    .Take(10)
                    .ToArray();
            }
            catch { }
            // Any failure, including a missing catch file, gives an empty array, not null.
            return Enumerable.Empty<string>().ToArray();
        }
    }
}
