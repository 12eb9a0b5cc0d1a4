/*
 * Lists the user's own baits with info lines and delete buttons. Every query starts from
 * BaitManager.MyBaits and filters in memory. Adapter forwards each new GenericListAdapter's delete
 * event through this provider's own ItemDeleteFired, so subscribers keep one stable event while
 * adapters are replaced.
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
    public class MyBaitAdapterProvider : BaseGenericListAdapterProvider<MyBaitModel>, IExtendedAdapter
    {
        private readonly BaitManager _manager;

        public MyBaitAdapterProvider(Context context)
        {
            _context = context;
            _manager = new BaitManager(new AndroidSqlWrapperProvider(), new EnvironmentProvider(_context));
        }

        public IListAdapter GetList()
        {
            var items = _manager.MyBaits();

            return Adapter(items);
        }

        public IListAdapter FilterByCategory(string category)
        {
            var items = _manager.MyBaits();

            // Only Brand is lowercased, so the category must already be lowercase to match. Every
            // bait needs a non-null Brand here.
            return Adapter(items.Where(q => q.Brand.ToLower() == category));
        }

        public IListAdapter Search(string search)
        {
            var items = _manager.MyBaits();

            // This is a case-insensitive substring match on FullName. For example, "spin" matches
            // "Blue Spinner".
            return Adapter(items.Where(q => q.FullName.ToLower().Contains(search.ToLower())));
        }

        private IListAdapter Adapter(IEnumerable<MyBaitModel> items)
        {
            _query = items;
            _adapter = GetAdapter();
            // A fresh handler is attached to each new adapter. Without it, delete clicks on rows
            // would not reach subscribers of this provider.
            _adapter.ItemDeleteFired += (sender, args) =>
            {
                if (ItemDeleteFired != null)
                    ItemDeleteFired(sender, args);
            };

            return _adapter;
        }

        protected override GenericListAdapter<MyBaitModel> GetAdapter()
        {
            // The query is passed without ToList, so the adapter's Refresh enumerates this
            // filtered sequence again.
            return new GenericListAdapter<MyBaitModel>(_context, _query, true, true);
        }

        public string DefaultCategory { get; set; }

        public event EventHandler ItemDeleteFired;
    }
}
