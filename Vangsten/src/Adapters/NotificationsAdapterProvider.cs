/*
 * Lists recent notifications, showing each sender's user picture and putting unread entries in
 * bold. GetList and FilterByCategory both use NotificationManager.GetRecent, while Search
 * delegates to the manager. The two protected methods are passed to GenericListAdapter as the
 * image-URL and highlight callbacks. Delete buttons are hidden.
 */
using System;
using System.Collections.Generic;
using global::Android.Content;
using global::Android.Content.Res;
using global::Android.Graphics;
using global::Android.OS;
using global::Android.Runtime;
using global::Android.Views;
using global::Android.Widget;
using global::Global.Android.Contracts;
using global::Global.Data;
using Vangsten.Data;
using Vangsten.Providers;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Managers;
using VangstenApp.Domain.Threading;
using VangstenApp.Domain.Urls;

namespace Vangsten.Adapters
{
    public class NotificationsAdapterProvider : BaseGenericListAdapterProvider<NotificationModel>, IExtendedAdapter
    {
        private readonly NotificationManager _manager;

        public NotificationsAdapterProvider(Context context)
        {
            _context = context;
            _manager = new NotificationManager(new AndroidSqlWrapperProvider(), new EnvironmentProvider(_context));
        }
        
        public IListAdapter GetList()
        {
            var items = _manager.GetRecent();

            return Adapter(items);
        }

        public IListAdapter FilterByCategory(string category)
        {
            // The category argument is ignored, so filtering shows the same recent list as
            // GetList.
            var items = _manager.GetRecent();

            return Adapter(items);
        }

        public IListAdapter Search(string search)
        {
            var items = _manager.Search(search);

            return Adapter(items);
        }

        private IListAdapter Adapter(IEnumerable<NotificationModel> items)
        {
            _query = items;
            _adapter = GetAdapter();

            return _adapter;
        }

        protected string GetItemUrl(SyncableModel item)
        {
            // The adapter calls this with its own items, so the cast to NotificationModel holds
            // for every row. The picture URL is built from the sender's id, FromUserId.
            return Urls.UserPicUrl(((NotificationModel)item).FromUserId);
        }

        protected bool GetItemUnread(SyncableModel item)
        {
            // Returns true for unread notifications, which GenericListAdapter renders in bold.
            return !((NotificationModel) item).Read;
        }

        protected override GenericListAdapter<NotificationModel> GetAdapter()
        {
            // _query is passed lazily, so Refresh re-enumerates whatever sequence the last query
            // produced.
            return new GenericListAdapter<NotificationModel>(_context, _query, true, false, GetItemUrl, GetItemUnread);
        }

        public string DefaultCategory { get; set; }

        public event EventHandler ItemDeleteFired;
    }
}
