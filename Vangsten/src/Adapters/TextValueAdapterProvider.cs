/*
 * Supplies text values of an optional type as simple dropdown ArrayAdapters, read through a
 * TextValuesManager. Queries project each model to its Value. Adapter drops null or empty values
 * and sorts the rest.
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
    public class TextValueAdapterProvider : BaseArrayAdapterProvider<string>, IExtendedAdapter
    {
        private readonly TextValuesManager<TextValueModel> _manager;
        private readonly Context _context;

        public TextValueAdapterProvider(Context context, string type = null)
        {
            _context = context;
            // The optional type is passed to the manager, which scopes every query below.
            _manager = new TextValuesManager<TextValueModel>(new AndroidSqlWrapperProvider(), new EnvironmentProvider(_context), type);
        }
        public IListAdapter GetList()
        {
            var items = _manager.GetAll();

            return Adapter(items.Select(q => q.Value));
        }

        public IListAdapter FilterByCategory(string category)
        {
            var items = _manager.GetAll();

            // The category must be lowercase to match the lowercased Type. A model with a null
            // Type would throw here.
            return Adapter(items.Where(q => q.Type.ToLower() == category).Select(q => q.Value));
        }

        public IListAdapter Search(string search)
        {
            var items = _manager.Search(search);

            return Adapter(items.Select(q => q.Value));
        }

        private IListAdapter Adapter(IEnumerable<string> items)
        {
            // Sorting uses the default string comparer after empty values are removed. For
            // example, {"b", null, "a"} becomes {"a", "b"}.
            _adapter = new ArrayAdapter<string>(_context, Resource.Layout.simple_dropdown_item_1line, items.Where(q => !string.IsNullOrEmpty(q)).OrderBy(q => q).ToArray());

            return _adapter;
        }

        public event EventHandler ItemDeleteFired;
    }
}
