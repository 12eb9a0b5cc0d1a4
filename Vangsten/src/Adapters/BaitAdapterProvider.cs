/*
 * Builds list adapters for the bait catalogue, backed by a BaitManager over the Android SQL
 * wrapper. Each public query method fetches models, and Adapter stores them in the inherited
 * _query field. GetAdapter then wraps a snapshot of that field in a GenericListAdapter without the
 * info or delete columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using Global.Android.Contracts;
using Vangsten.Data;
using Vangsten.Providers;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Managers;

namespace Vangsten.Adapters
{
    public class BaitAdapterProvider : BaseGenericListAdapterProvider<BaitModel>, IExtendedAdapter
    {
        private readonly BaitManager _manager;

        public BaitAdapterProvider(Context context)
        {
            _context = context;
            _manager = new BaitManager(new AndroidSqlWrapperProvider(), new EnvironmentProvider(_context));
        }

        public IListAdapter GetList()
        {
            // The initial list is empty on purpose, so nothing appears until the user filters or
            // searches.
            return Adapter(new BaitModel[]{});
        }

        public IListAdapter FilterByCategory(string category)
        {
            // The category is treated as a brand name and passed to ByBrand.
            var items = _manager.ByBrand(category);

            return Adapter(items);
        }

        public IListAdapter Search(string search)
        {
            var items = _manager.Search(search);

            return Adapter(items);
        }

        private IListAdapter Adapter(IEnumerable<BaitModel> items)
        {
            // The order matters: _query must be set first, because GetAdapter reads it, and each
            // call replaces the previous adapter.
            _query = items;
            _adapter = GetAdapter();

            return _adapter;
        }

        protected override GenericListAdapter<BaitModel> GetAdapter()
        {
            // ToList copies the query, so the adapter's Refresh re-reads this fixed list rather
            // than the manager.
            return new GenericListAdapter<BaitModel>(_context, _query.ToList(), false, false);
        }

        public string DefaultCategory { get; set; }

        public event EventHandler ItemDeleteFired;
    }
}
