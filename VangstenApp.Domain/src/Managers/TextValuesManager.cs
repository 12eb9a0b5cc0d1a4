/*
 * Reads the list values kept in a local "textvalues.db" store as instances of T. When a type is
 * given, results are restricted to it. Values come back sorted by their Value text, and searches
 * narrow them by substring and are logged through LogManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Global.Data;
using Global.Data.Contracts;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Data.Models;

namespace VangstenApp.Domain.Managers
{
    public class TextValuesManager<T> where T : TextValueModel, new()
    {
        private readonly ISqlWrapperProvider _wrapper;
        private readonly IVangstenAppEnvironmentProvider _environment;

        private readonly IDataProvider<TextValueModel> _provider;
        /// <summary>
        /// A null or empty type disables the type filter, so every text value is returned.
        /// </summary>
        private readonly string _type;

        public TextValuesManager(ISqlWrapperProvider wrapper, IVangstenAppEnvironmentProvider environment, string type = null)
        {
            this._wrapper = wrapper;
            this._environment = environment;
            _provider = new DataProvider<TextValueModel>(_wrapper.GetWrapper(_environment, "textvalues.db"));
            _type = type;
        }

        public IEnumerable<T> GetAll()
        {

            // Each stored row is copied into a new T with Active, Id, Type and Value. The type is
            // compared case-insensitively, so "Fish" and "fish" match.
            return _provider.GetAll().Select(q => new T { Active = q.Active, Id = q.Id, Type = q.Type, Value = q.Value })
                .Where(q => string.IsNullOrEmpty(_type) || q.Type.ToLower() == _type.ToLower()).OrderBy(q => q.Value);
        }

        public IEnumerable<T> Search(string search)
        {
            Log(LogManager.EventType.ActionSearch, string.Format("{0}-{1}", _type, search));
            // The match is a case-insensitive substring test on Value, applied to the sorted list
            // from GetAll.
            return GetAll().Where(q => q.Value.ToLower().Contains(search.ToLower()));
        }
        private void Log(LogManager.EventType type, object info = null)
        {
            var mgr = new LogManager(_wrapper, _environment);
            mgr.AddEvent(type, info);
        }
    }
}
