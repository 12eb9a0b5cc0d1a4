/*
 * Supplies list adapters of buddies. Each row gets a picture URL built from the buddy's user id
 * and is highlighted when the buddy can see locations. Data comes from a BuddyManager backed by
 * its own SQLite wrapper provider. Every GetList, FilterByCategory or Search call stores the
 * fetched sequence and builds a new adapter, and that adapter's delete events are relayed through
 * this provider's ItemDeleteFired.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Global.Android.Contracts;
using Global.Data;
using Vangsten.Data;
using Vangsten.Providers;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Managers;
using Urls = VangstenApp.Domain.Urls.Urls;

namespace Vangsten.Adapters
{
    public class BuddyAdapterProvider : BaseGenericListAdapterProvider<BuddyModel>, IExtendedAdapter
    {
        private readonly BuddyManager _manager;
        /// <summary>
        /// Passed to each adapter as its delete option; false unless the constructor is told
        /// otherwise.
        /// </summary>
        private readonly bool _showDeleteOption;

        public string DefaultCategory { get; set; }

        public event EventHandler ItemDeleteFired;

        public BuddyAdapterProvider(Context context, bool showDeleteOption = false)
        {
            _context = context;
            _manager = new BuddyManager(new AndroidSqlWrapperProvider(), new EnvironmentProvider(_context));
            _showDeleteOption = showDeleteOption;
        }

        public IListAdapter GetList()
        {
            IEnumerable<BuddyModel> query = _manager.GetAll(true, true);

            return Adapter(query);
        }

        public IListAdapter FilterByCategory(string category)
        {
            IEnumerable<BuddyModel> query = _manager.GetAll(true, true);

            return Adapter(query);
        }

        public IListAdapter Search(string search)
        {
            IEnumerable<BuddyModel> query = _manager.Search(search);

            return Adapter(query);
        }

        private IListAdapter Adapter(IEnumerable<BuddyModel> items)
        {
            _query = items;
            _adapter = GetAdapter();
            // Each new adapter gets its own relay; the null-conditional Invoke drops the event
            // when nobody listens here.
            _adapter.ItemDeleteFired += (sender, args) => ItemDeleteFired?.Invoke(sender, args);

            return _adapter;
        }

        protected string GetItemUrl(SyncableModel item)
        {
            // The cast assumes the adapter only hands back BuddyModel rows; any other model throws
            // InvalidCastException.
            return Urls.UserPicUrl(((BuddyModel)item).BuddyUserId);
        }

        protected override GenericListAdapter<BuddyModel> GetAdapter()
        {
            return new GenericListAdapter<BuddyModel>(_context, _query, true, _showDeleteOption, GetItemUrl, GetItemHighlight);
        }

        private bool GetItemHighlight(SyncableModel syncableModel)
        {
            return ((BuddyModel)syncableModel).CanSeeLocations;
        }
    }
}
