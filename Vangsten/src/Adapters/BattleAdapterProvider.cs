/*
 * Supplies list adapters of battles read through a BattleManager that gets its own SQLite wrapper
 * provider and environment provider. GetList, FilterByCategory and Search each fetch a sequence
 * from the manager and pass it to Adapter. Adapter stores the sequence in _query and builds a
 * fresh GenericListAdapter from it, replacing any earlier one, so Refresh acts on the latest list.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Global.Android.Contracts;
using Global.Data;
using Urls = VangstenApp.Domain.Urls.Urls;
using Vangsten.Data;
using Vangsten.Providers;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Managers;

namespace Vangsten.Adapters
{
    public class BattleAdapterProvider : BaseGenericListAdapterProvider<BattleModel>, IExtendedAdapter
    {
        private readonly BattleManager _manager;

        public string DefaultCategory { get; set; }

        public event EventHandler ItemDeleteFired;

        public BattleAdapterProvider(Context context)
        {
            _context = context;
            _manager = new BattleManager(new AndroidSqlWrapperProvider(), new EnvironmentProvider(_context));
        }

        public IListAdapter GetList()
        {
            IEnumerable<BattleModel> query = _manager.GetAllNotCanceled();

            return Adapter(query);
        }

        public IListAdapter FilterByCategory(string category)
        {
            IEnumerable<BattleModel> query = _manager.GetAllNotCanceled();

            return Adapter(query);
        }

        public IListAdapter Search(string search)
        {
            IEnumerable<BattleModel> query = _manager.Search(search);

            return Adapter(query);
        }

        private IListAdapter Adapter(IEnumerable<BattleModel> items)
        {
            _query = items;
            _adapter = GetAdapter();

            return _adapter;
        }

        protected override GenericListAdapter<BattleModel> GetAdapter()
        {
            // No URL or highlight callbacks are given, so rows get neither; the fourth argument is
            // false where BuddyAdapterProvider passes its delete option.
            return new GenericListAdapter<BattleModel>(_context, _query, true, false, null, null);
        }
    }
}
