/*
 * Reads and updates news items in a local store opened from "news.db". It lists items by category,
 * searches titles and intros, and counts or marks unread items. Unlike the battle queries, none of
 * these filter by user. Each method catches all exceptions and returns an empty sequence, zero or
 * null, or does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Global.Data.Contracts;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Data.Models;

namespace VangstenApp.Domain.Managers
{
    public class NewsManager : Api.ApiBase
    {
        private readonly IDataProvider<NewsModel> _provider;

        public NewsManager(ISqlWrapperProvider wrapper, IVangstenAppEnvironmentProvider environment) : base(environment, wrapper)
        {
            _provider = new Global.Data.DataProvider<NewsModel>(wrapper.GetWrapper(EnvironmentProvider, "news.db"));
        }

        public IEnumerable<NewsModel> GetAll(string category)
        {
            try
            {
                // A null or empty category matches every item; otherwise categories must be equal
                // ignoring case, so "Sport" matches "sport". Newest date comes first, with the
                // higher Id breaking ties.
                return _provider.Find(q => string.IsNullOrEmpty(category) || q.Category.ToLower() == category.ToLower())
                    .OrderByDescending(q => q.Date)
                    .ThenByDescending(q => q.Id);
            }
            catch { }

            return Enumerable.Empty<NewsModel>();
        }

        public int CountUnreadMessages()
        {
            try
            {
                return _provider.Find(q => !q.Read).Count();
            }
            catch { }

            return 0;
        }

        public IEnumerable<NewsModel> Search(string category, string search)
        {
            Log(LogManager.EventType.ActionSearch, string.Format("news-{0}", search));

            try
            {
                // Matches the search text ignoring case in the title or the intro, within the
                // chosen category; ToList keeps null-value failures inside the try.
                return GetAll(category).Where(q => q.Title.ToLower().Contains(search.ToLower()) || q.Intro.ToLower().Contains(search.ToLower())).ToList();
            }
            catch { }

            return Enumerable.Empty<NewsModel>();
        }

        public NewsModel GetWithId(long id)
        {
            try
            {
                // Takes a long id, while MarkRead takes an int.
                return _provider.Find(q => q.Id == id).FirstOrDefault();
            }
            catch { }

            return null;
        }

        public void MarkRead(int itemId)
        {
            try
            {
                var v = _provider.SingleOrDefault(q => q.Id == itemId);
                // An unknown id leaves the store unchanged.
                if (v != null)
                {
                    v.Read = true;
                    _provider.Update(v);
                }
            }
            catch { }
        }

        public void MarkAllRead()
        {
            try
            {
                // All updates run in one transaction; if any Update throws, CompleteTrans is
                // skipped and the exception is swallowed.
                _provider.BeginTrans();
                foreach (var item in _provider.Find(q => !q.Read))
                {
                    item.Read = true;
                    _provider.Update(item);
                }
                _provider.CompleteTrans();
            }
            catch { }
        }
    }
}
