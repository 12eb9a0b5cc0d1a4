/*
 * Typed storage contract with predicate queries, single-item writes, explicit transactions and
 * table reshaping. DataProvider implements it over an ISqLiteConnectionWrapper.
 */
using System;
using System.Collections.Generic;

namespace Global.Data.Contracts
{
    public interface IDataProvider<T> : IDisposable
    {
        IEnumerable<T> GetAll();

        IEnumerable<T> Find(Func<T, bool> query); 

        T SingleOrDefault(Func<T, bool> query);

        void Update(T item);

        void Add(T item);

        void Delete(T item);

        void BeginTrans();

        void CompleteTrans();

        void CancelTrans();

        void Shape(bool drop);

        string DbName { get; }
    }
}
