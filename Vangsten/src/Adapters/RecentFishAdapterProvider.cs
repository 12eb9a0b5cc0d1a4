/*
 * Supplies recently used fish names as simple dropdown ArrayAdapters, built from
 * FishManager.Recent. Searching filters those names in memory. Adapter drops null or empty names
 * and keeps the manager's order, since no sort is applied here.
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
using VangstenApp.Domain.Managers;

namespace Vangsten.Adapters
{
    public class RecentFishAdapterProvider : BaseArrayAdapterProvider<string>, IExtendedAdapter
    {
        private readonly FishManager _manager;
        private readonly Context _context;

        public RecentFishAdapterProvider(Context context)
        {
            _context = context;
            _manager = new FishManager(new AndroidSqlWrapperProvider(), new EnvironmentProvider(_context));
        }
        public IListAdapter GetList()
        {
            var items = _manager.Recent();

            return Adapter(items);
        }

        public IListAdapter FilterByCategory(string category)
        {
            // The category is ignored, so the recent list is returned unchanged.
            var items = _manager.Recent();

            return Adapter(items);
        }

        public IListAdapter Search(string search)
        {
            var items = _manager.Recent();

            // This is a case-insensitive substring filter over the recent names. For example,
            // "ARP" matches "Carp". Every name must be non-null before ToLower runs, because the
            // empty-name removal happens later in Adapter.
            return Adapter(items.Where(q => q.ToLower().Contains(search.ToLower())));
        }

        private IListAdapter Adapter(IEnumerable<string> items)
        {
            // Unlike the full fish list, this keeps the order returned by Recent.
            _adapter = new ArrayAdapter<string>(_context, Resource.Layout.simple_dropdown_item_1line, items.Where(q => !string.IsNullOrEmpty(q)).ToArray());

            return _adapter;
        }

        public string DefaultCategory { get; set; }

        public event EventHandler ItemDeleteFired;
    }
}
