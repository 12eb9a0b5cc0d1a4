/*
 * Typed table access over an ISqLiteConnectionWrapper that tries each operation twice, with a
 * one-second busy wait between attempts. Reads give up quietly, returning an empty sequence or
 * default(T) after a second failure. Add, Update, Delete, BeginTrans and CompleteTrans rethrow the
 * second failure, while CancelTrans and Shape never surface errors. The table for T is created on
 * construction, and the provider disposes the wrapper it was given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Global.Contracts;
using Global.Data.Contracts;
using Global.Helpers;
using Global.Http;
using Global.Mapper;
using Global.UI.Contracts;

namespace Global.Data
{
    public class DataProvider<T> : IDataProvider<T> where T : new()
    {
        readonly ISqLiteConnectionWrapper _connectionWrapper;

        /// <summary>
        /// Spins on DateTime.Now rather than sleeping, so the calling thread stays busy for the
        /// whole wait; every retry uses the default 1000 ms.
        /// </summary>
        void waitms(int ms = 1000)
        {
            DateTime start = DateTime.Now;
            DateTime now;
            TimeSpan diff;
            do
            {
                now = DateTime.Now;
                diff = now.Subtract(start);
            } while (diff.TotalMilliseconds < ms);
        }
        
        public DataProvider(ISqLiteConnectionWrapper wrapper)
        {
            _connectionWrapper = wrapper;
            try
            {
                // Any error from table creation is ignored here; Shape can create the table again
                // later.
                _connectionWrapper.CreateTable<T>();
            }
            catch
            {

            }
        }

        public string DbName
        {
            get { return _connectionWrapper.DbName; }
        }

        public IEnumerable<T> GetAll()
        {
            return getall(true);
        }

        /// <summary>
        /// retry is true only on the first call, so the recursion goes at most one level deep.
        /// </summary>
        IEnumerable<T> getall(bool retry)
        {
            IEnumerable<T> table = null;
            try
            {
                // Only obtaining the sequence is guarded, so errors raised later while the caller
                // enumerates it are not caught here.
                table = _connectionWrapper.Table<T>();

            }
            catch
            {
                if (retry)
                {
                    waitms();
                    return getall(false);
                }               
            }
            return table ?? Enumerable.Empty<T>();
        }

        public T SingleOrDefault(Func<T, bool> query)
        {
            return singleOrDefault(query, true);
        }

        T singleOrDefault(Func<T, bool> query, bool retry)
        {
            T item = default(T);
            try
            {
                // SingleOrDefault enumerates at once, so read errors are retried. More than one
                // match also throws, which is retried after the wait and then gives default(T).
                item = _connectionWrapper.Table<T>().SingleOrDefault(query);
            }
            catch
            {
                if (retry)
                {
                    waitms();
                    return singleOrDefault(query, false);
                }
            }
            return item;
        }

        public IEnumerable<T> Find(Func<T, bool> query)
        {
            return find(query, true);
        }

        IEnumerable<T> find(Func<T, bool> query, bool retry)
        {
            IEnumerable<T> items = null;
            try
            {
                // Where is deferred: the predicate runs when the caller enumerates, outside this
                // try, so its exceptions are not retried.
                items = _connectionWrapper.Table<T>().Where(query);
            }
            catch
            {
                if (retry)
                {
                    waitms();
                    return find(query, false);
                }
            }
            return items ?? Enumerable.Empty<T>();
        }

        public void Add(T item)
        {
            add(item, true);
        }

        void add(T item, bool retry)
        {
            try
            {  
                _connectionWrapper.Insert(item);
            }
            catch
            {
                // The first failure waits and tries once more; in that second call, throw rethrows
                // the second attempt's exception to the caller.
                if (retry)
                {
                    waitms();
                    add(item, false);
                }
                else throw;
            }
        }

        public void Update(T item)
        {
            update(item, true);
        }

        void update(T item, bool retry)
        {
            try
            {
                _connectionWrapper.Update(item);
            }
            catch
            {
                if (retry)
                {
                    waitms();
                    update(item, false);
                }                
                else throw;
            }
        }

        public void Delete(T item)
        {
            delete(item, true);
        }

        void delete(T item, bool retry)
        {
            try
            {  
                _connectionWrapper.Delete(item);
            }
            catch 
            {
                if (retry)
                {
                    waitms();
                    delete(item, false);
                }            
                else throw;
            }
        }

        public void BeginTrans()
        {
            begintrans(true);
        }

        void begintrans(bool retry)
        {
            try
            {
                _connectionWrapper.BeginTrans();
            }
            catch 
            {
                if (retry)
                {
                    waitms();
                    begintrans(false);
                }
                else throw;
            }
        }

        public void CompleteTrans()
        {
            completetrans(true);
        }

        void completetrans(bool retry)
        {
            try
            {
                _connectionWrapper.CompleteTrans();
            }
            catch 
            {
                if (retry)
                {
                    waitms();
                    completetrans(false);
                }
                else throw;
            }
        }

        public void CancelTrans()
        {
            canceltrans(true);
        }

        void canceltrans(bool retry)
        {
            try
            {
                _connectionWrapper.CancelTrans();
            }
            catch
            {
                // Unlike the other writes, a second failure here is swallowed, so cancelling never
                // throws.
                if (retry)
                {
                    waitms();
                    canceltrans(false);
                }
            }
        }

        /// <summary>
        /// With drop true the table for T is dropped with its rows and recreated; with false it is
        /// only created. Errors are ignored, and a failed drop also skips the create.
        /// </summary>
        public void Shape(bool drop)
        {
            try
            {
                if (drop)
                {
                    _connectionWrapper.DropTable<T>();
                }
                _connectionWrapper.CreateTable<T>();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Disposes the wrapper passed to the constructor, so it cannot be used elsewhere
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            _connectionWrapper?.Dispose();
        }
    }
}
