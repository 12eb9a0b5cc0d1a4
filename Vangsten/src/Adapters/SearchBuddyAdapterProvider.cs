/*
 * Searches people online through an OnlineSearchManager and lists the results with profile
 * pictures. The URL format string and timeout are fixed at construction. Search blocks until
 * results arrive, while SearchAsync lets callers await them. Both pass the results through Adapter
 * into a GenericListAdapter with info lines, images from GetItemUrl, and no delete buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Global.Android.Contracts;
using Global.Data;
using Vangsten.Data;
using Vangsten.Providers;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Managers;
using VangstenApp.Domain.Threading;
using VangstenApp.Domain.Urls;

namespace Vangsten.Adapters
{
    public class SearchBuddyAdapterProvider : BaseGenericListAdapterProvider<OnlineSearchResult>, IExtendedAdapter
    {
        private readonly OnlineSearchManager _manager;
        private readonly int _timeout;
        private readonly string _url;

        public SearchBuddyAdapterProvider(Context context, string urlFormatString, int timeoutMs)
        {
            _context = context;
            _timeout = timeoutMs;
            _url = urlFormatString;
            _manager = new OnlineSearchManager("onlinebuddies", new AndroidSqlWrapperProvider(), new EnvironmentProvider(context));
        }

        public IListAdapter GetList()
        {
            // The list starts empty, and filtering by category also returns this empty list.
            return Adapter(new OnlineSearchResult[]{});
        }

        public IListAdapter FilterByCategory(string category)
        {
            return GetList();
        }

        public IListAdapter Search(string search)
        {
            // Terms that are blank or shorter than three characters skip the network. For example,
            // "ab" returns an empty list and "abc" performs a search.
            if (string.IsNullOrWhiteSpace(search) || search.Length < 3)
                return GetList();

            // The term is URL-escaped and put into the format string. For example, "a b" becomes
            // "a%20b" in the {0} slot.
            var url = string.Format(_url, Uri.EscapeDataString(search));
            // The async search runs on the thread pool and Result waits for it. The calling thread
            // is blocked until results arrive or the manager's timeout passes.
            var task = Task.Run(async () => await _manager.SearchAsync(search, url, _timeout));
            var items = task.Result;

                return Adapter(items);
        }

        public async Task<IListAdapter> SearchAsync(string search)
        {
            // Unlike Search, this applies no minimum length and no blank check.
            var url = string.Format(_url, Uri.EscapeDataString(search));
            var items = await _manager.SearchAsync(search, url, _timeout);
            
            return Adapter(items);
        }

        private IListAdapter Adapter(IEnumerable<OnlineSearchResult> items)
        {
            _query = items;
            _adapter = GetAdapter();

            return _adapter;
        }

        protected string GetItemUrl(SyncableModel item)
        {
            // A result with no Id falls back to 0 when building the picture URL.
            return Urls.UserPicUrl(item.Id.GetValueOrDefault());
        }

        protected override GenericListAdapter<OnlineSearchResult> GetAdapter()
        {
            return new GenericListAdapter<OnlineSearchResult>(_context, _query.ToList(), true, false, GetItemUrl);
        }

        public event EventHandler ItemDeleteFired;
    }
}
