/*
 * Contract for list adapters that can be filtered by category, searched and refreshed, and that
 * report item deletions through an event.
 */
using System;
using Android.Widget;

namespace Global.Android.Contracts
{
    public interface IExtendedAdapter
    {
        IListAdapter GetList();
        IListAdapter FilterByCategory(string category);
        IListAdapter Search(string search);
        event EventHandler ItemDeleteFired;
        void Refresh();
    }
}
