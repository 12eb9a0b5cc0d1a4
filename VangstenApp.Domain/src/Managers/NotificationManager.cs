/*
 * Reads and updates notifications kept in a local "notifications.db" store. GetAll is the shared
 * base query: it returns rows addressed to user 0 or to the current user, newest first. The other
 * read methods narrow that set by age, read state, the Notify flag or text. MarkRead and
 * MarkAllRead set the Read flag and write it back. Errors inside each try are swallowed and turned
 * into empty results, 0, null or no change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Global.Data;
using Global.Data.Contracts;
using VangstenApp.Domain.Api;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Data.Models;

namespace VangstenApp.Domain.Managers
{
    public class NotificationManager : ApiBase
    {
        private readonly IDataProvider<NotificationModel> _provider;

        public NotificationManager(ISqlWrapperProvider wrapper, IVangstenAppEnvironmentProvider environment)
            : base(environment, wrapper)
        {
            _provider = new DataProvider<NotificationModel>(wrapper.GetWrapper(EnvironmentProvider, "notifications.db"));
        }

        public IEnumerable<NotificationModel> GetAll()
        {
            try
            {
                // User id 0 marks notifications meant for every user, so they are returned
                // alongside the current user's own.
                int[] userIds = new int[2] { 0, EnvironmentProvider.UserId };
                return _provider.Find(q => userIds.Contains(q.UserId)).OrderByDescending(q => q.Id);
            }
            catch
            {
            }
            return Enumerable.Empty<NotificationModel>();
        }

        public IEnumerable<NotificationModel> GetRecent()
        {
            try
            {
                // The 30-day window is measured from the device clock, not from
                // EnvironmentProvider.Now.
                DateTime since = DateTime.Now.AddDays(-30);
                return GetAll().Where(q => q.Date >= since).OrderByDescending(q => q.Id);
            }
            catch
            {
            }
            return Enumerable.Empty<NotificationModel>();
        }

        public IEnumerable<NotificationModel> GetUnread()
        {
            try
            {
                // Only count notifications since the app was installed
                DateTime since = EnvironmentProvider.GetAppInstallDate();
                // Notifications dated before the app install date are never reported as unread,
                // even when their Read flag is false.
                return GetAll().Where(q => !q.Read && q.Date >= since).OrderByDescending(q => q.Id);
            }
            catch
            {
            }
            return Enumerable.Empty<NotificationModel>();
        }

        public int CountUnreadNotifications()
        {
            try
            {
                // Only count notifications since the app was installed
                DateTime since = EnvironmentProvider.GetAppInstallDate();
                // Unlike GetUnread, the count also requires Notify to be set, so it can be smaller
                // than GetUnread's result.
                return GetAll().Count(q => !q.Read && q.Notify && q.Date >= since);
            }
            catch
            {
            }
            return 0;
        }

        public IEnumerable<NotificationModel> Search(string search)
        {
            // The search is logged before it runs, with a "notifications-" prefix on the search
            // text.
            Log(LogManager.EventType.ActionSearch, string.Format("notifications-{0}", search));
            try
            {
                // The match is a case-insensitive substring test on Text.
                return GetAll().Where(q => q.Text.ToLower().Contains(search.ToLower()));
            }
            catch
            {
            }
            return Enumerable.Empty<NotificationModel>();
        }

        public NotificationModel GetWithId(long id)
        {
            try
            {
                // Returns null when no notification has this id, and also when the lookup throws.
                return _provider.Find(q => q.Id == id).FirstOrDefault();
            }
            catch
            {
            }
            return null;
        }

        public void MarkRead(int itemId)
        {
            try
            {
                NotificationModel item = _provider.SingleOrDefault(q => q.Id == itemId);
                if (item != null)
                {
                    item.Read = true;
                    _provider.Update(item);
                }
            }
            catch
            {
            }
        }

        public void MarkAllRead()
        {
            try
            {
                // All updates are grouped in one transaction, so marking many notifications costs
                // a single commit.
                _provider.BeginTrans();
                foreach (NotificationModel item in GetAll().Where(q => !q.Read))
                {
                    item.Read = true;
                    _provider.Update(item);
                }
                _provider.CompleteTrans();
            }
            catch
            {
            }
        }
    }
}
