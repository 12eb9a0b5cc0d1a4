/*
 * Supplies fish names as simple dropdown ArrayAdapters. The full list, species filtering and
 * search all come from a FishManager. Each result is projected to its Name and passed through
 * Adapter, which drops null or empty names and sorts the rest.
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
    public class FishAdapterProvider : BaseArrayAdapterProvider<string>, IExtendedAdapter
    {
        private readonly FishManager _manager;
        private readonly Context _context;

        public FishAdapterProvider(Context context)
        {
            _context = context;
            // The manager is created once per provider and reused by every query below.
            _manager = new FishManager(new AndroidSqlWrapperProvider(), new EnvironmentProvider(_context));
        }
        public IListAdapter GetList()
        {
            var items = _manager.GetAll();

            return Adapter(items.Select(q => q.Name));
        }

        public IListAdapter FilterByCategory(string category)
        {
            // The category is used as a species key for BySpecies.
            var items = _manager.BySpecies(category);

            return Adapter(items.Select(q => q.Name));
        }

        public IListAdapter Search(string search)
        {
            var items = _manager.Search(search);

            return Adapter(items.Select(q => q.Name));
        }

        private IListAdapter Adapter(IEnumerable<string> items)
        {
            // Null or empty names are removed before sorting with the default string comparer. For
            // example, {"Pike", "", "Carp"} becomes {"Carp", "Pike"}.
            _adapter = new ArrayAdapter<string>(_context, Resource.Layout.simple_dropdown_item_1line, items.Where(q => !string.IsNullOrEmpty(q)).OrderBy(q => q).ToArray());

            return _adapter;
        }

        public string DefaultCategory { get; set; }

        public event EventHandler ItemDeleteFired;
    }
}
