/*
 * Adapts a sqlite-net SQLiteConnection to the ISqLiteConnectionWrapper contract, with one
 * connection per instance, opened on construction and closed by Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Global.Data.Contracts;
using SQLite;

namespace Vangsten.Data
{
    public class AndroidSqLiteConnectionWrapper : ISqLiteConnectionWrapper
    {
        private readonly SQLiteConnection _connection;

        public AndroidSqLiteConnectionWrapper(string databaseFileName)
        {
            // Opens read-write, creating the file if absent, with full-mutex serialisation; the
            // trailing true is sqlite-net's storeDateTimeAsTicks.
            _connection = new SQLiteConnection(databaseFileName, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex, true);

            // Keeps the text after the last '/': "/data/files/app.db" gives "app.db", and a name
            // without '/' is kept whole since -1 + 1 is 0.
            DbName = databaseFileName.Substring(databaseFileName.LastIndexOf('/') + 1);
        }

        public string DbName { get; set; }

        public IEnumerable<T> Table<T>() where T : new()
        {
            // Lazy: the query runs when the result is enumerated.
            return _connection.Table<T>().AsEnumerable();
        }

        public int Insert(object item)
        {
            var rows = _connection.Insert(item);
            var pk = _connection.GetMapping(item.GetType()).PK;
            // Only a key that reads null, such as an unset nullable int, gets last_insert_rowid
            // written back; the insert's row count is returned either way.
            if (pk != null && pk.GetValue(item) == null) pk.SetValue(item, _connection.ExecuteScalar<int>("select last_insert_rowid()"));
            return rows;
        }

        public int Update(object item)
        {
            return _connection.Update(item);
        }

        public int CreateTable<T>()
        {
            return (int)_connection.CreateTable<T>();
        }

        public void DropTable<T>()
        {
            _connection.DropTable<T>();
        }

        public void Delete(object item)
        {
            _connection.Delete(item);
        }

        /// <summary>
        /// Must be followed by CompleteTrans or CancelTrans to end the transaction.
        /// </summary>
        public void BeginTrans()
        {
            _connection.BeginTransaction();
        }

        public void CompleteTrans()
        {
            _connection.Commit();
        }

        public void CancelTrans()
        {
            _connection.Rollback();
        }

        public void Execute(string sql)
        {
            _connection.Execute(sql);
        }

        public void Dispose()
        {
            _connection?.Dispose();
        }
    }
}
