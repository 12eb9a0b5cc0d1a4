/*
 * Thin SQLite connection contract that DataProvider calls for table reads, row writes, schema
 * changes and transactions. A factory interface builds such a wrapper for a named database from an
 * IEnvironmentProvider.
 */
using System;
using System.Collections.Generic;
using Global.Contracts;

namespace Global.Data.Contracts
{
    public interface ISqLiteConnectionWrapper : IDisposable
    {
        IEnumerable<T> Table<T>() where T : new();

        int Insert(object item);

        int Update(object item);

        int CreateTable<T>();

        void DropTable<T>();

        void Delete(object item);

        void BeginTrans();

        void CompleteTrans();

        void CancelTrans();

        string DbName { get; }

        // arbitrary sql
        void Execute(string sql);
    }

    public interface ISqlWrapperProvider
    {
        ISqLiteConnectionWrapper GetWrapper(IEnvironmentProvider environment, string dbName);
    }

}
