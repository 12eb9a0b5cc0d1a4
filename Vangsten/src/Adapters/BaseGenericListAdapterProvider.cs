/*
 * Common base for list providers that build a GenericListAdapter over a stored query; Refresh only
 * works once a derived provider has assigned _adapter.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Global.Android.Contracts;
using Global.Data;
using VangstenApp.Domain.Data.Contracts;

namespace Vangsten.Adapters
{
    public abstract class BaseGenericListAdapterProvider<T> where T : SyncableModel, IInfoLabel
    {
        protected GenericListAdapter<T> _adapter;
        protected IEnumerable<T> _query;
        protected Context _context;

        protected abstract GenericListAdapter<T> GetAdapter();

        public void Refresh()
        {
            // The adapter's own Refresh runs first, then the list view is told to redraw.
            _adapter.Refresh();
            _adapter.NotifyDataSetChanged();
        }
    }
}
