// Stands in for Android.Database of Mono.Android: the cursor over one media-store row.
using System;

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        int GetColumnIndexOrThrow(string columnName);
        string GetString(int columnIndex);
        bool MoveToFirst();
    }

    internal sealed class Cursor : Java.Lang.Object, ICursor
    {
        readonly string[] _columns, _row;

        internal Cursor(string[] columns, string[] row) { _columns = columns; _row = row; }

        /// <summary>
        /// Throws System.ArgumentException, where Android throws IllegalArgumentException.
        /// </summary>
        public int GetColumnIndexOrThrow(string columnName) =>
            Array.IndexOf(_columns, columnName) is var i && i >= 0 ? i : throw new ArgumentException($"column '{columnName}' does not exist");
        public string GetString(int columnIndex) => _row[columnIndex];
        public bool MoveToFirst() => true;
    }
}
