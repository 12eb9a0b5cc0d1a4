/*
 * Supplies list adapters of news items for one category, with each row showing the item's IconUrl
 * and marked while the item is unread. The category given to the constructor drives GetList and
 * Search. FilterByCategory queries its argument without storing it, so a later Search still uses
 * the constructor's category. Every call replaces _query and builds a new adapter from it.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Global.Android.Contracts;
using Vangsten.Data;
using Vangsten.Providers;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Managers;

namespace Vangsten.Adapters
{
    public class NewsAdapterProvider : BaseGenericListAdapterProvider<NewsModel>, IExtendedAdapter
    {
        private readonly NewsManager _manager;
        private string _category;

        public string DefaultCategory { get; set; }

        public event EventHandler ItemDeleteFired;

        public NewsAdapterProvider(Context context, string category)
        {
            _context = context;
            _manager = new NewsManager(new AndroidSqlWrapperProvider(), new EnvironmentProvider(_context));
            _category = category;
        }

        public IListAdapter GetList()
        {
            IEnumerable<NewsModel> query = _manager.GetAll(_category);

            return Adapter(query);
        }

        public IListAdapter FilterByCategory(string category)
        {
            IEnumerable<NewsModel> query = _manager.GetAll(category);

            return Adapter(query);
        }

        public IListAdapter Search(string search)
        {
            IEnumerable<NewsModel> query = _manager.Search(_category, search);

            return Adapter(query);
        }

        private IListAdapter Adapter(IEnumerable<NewsModel> items)
        {
            _query = items;
            _adapter = GetAdapter();

            return _adapter;
        }

        protected override GenericListAdapter<NewsModel> GetAdapter()
        {
            try
            {
                // GetItemUnread goes where BuddyAdapterProvider passes its highlight callback, so
                // unread items are the highlighted ones.
                return new GenericListAdapter<NewsModel>(_context, _query, true, false, GetItemUrl, GetItemUnread);
            }
            catch (Exception)
            {
            }

            return null;
        }
        protected string GetItemUrl(Global.Data.SyncableModel item)
        {
            return ((NewsModel)item).IconUrl;
        }

        protected bool GetItemUnread(Global.Data.SyncableModel item)
        {
            // Negated so the callback answers true for items not yet read.
            return !((NewsModel)item).Read;
        }
    }
}
