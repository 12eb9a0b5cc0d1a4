/*
 * Caches one row's child views so recycled rows skip lookups. It derives from Java.Lang.Object so
 * it can be stored in a View's Tag.
 */
using System;
using Android.Views;
using Android.Widget;

namespace Vangsten.Adapters
{
    public class ViewHolder : Java.Lang.Object
    {
        /// <summary>
        /// This is the row's current binding. Asynchronous image loads compare against it to
        /// discard results for recycled rows.
        /// </summary>
        public int Position { get; set; }

        public ImageView Image { get; set; }

        public TextView TitleView { get; set; }

        public TextView InfoView { get; set; }

        public Button DeleteBtn { get; set; }

        public string Url { get; set; }
    }
}
