/*
 * Holds the shared members of providers that produce string ArrayAdapters: the default category,
 * the current adapter slot and the delete event.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Global.Android.Contracts;

namespace Vangsten
{
    public abstract class BaseArrayAdapterProvider<T>
    {
        public string DefaultCategory { get; set; }

        /// <summary>
        /// Each query replaces this adapter with a new one.
        /// </summary>
        protected ArrayAdapter<T> _adapter;

        public event EventHandler ItemDeleteFired;
    }
}
