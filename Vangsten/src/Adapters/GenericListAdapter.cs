/*
 * Binds a list of syncable models to rows with a title, an optional info line, an optional delete
 * button and an optional image. The query is materialised into _items at construction and again on
 * Refresh. GetView recycles row views through a ViewHolder stored in the view's Tag. Per-row
 * formatting comes from two optional callbacks: one returns an image URL, loaded asynchronously,
 * and the other decides whether the title is bold. Delete clicks are re-raised as ItemDeleteFired,
 * with the button as sender.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Global.Data;
using Vangsten.Providers;
using VangstenApp.Domain.Data.Contracts;
using VangstenApp.Domain.Threading;
using VangstenApp.Domain.Urls;

namespace Vangsten.Adapters
{
    public class GenericListAdapter<T> : BaseAdapter<string> where T : SyncableModel, IInfoLabel
    {
        private readonly Context _context;
        /// <summary>
        /// Snapshot indexed by every position-based member; it only changes when Refresh is called.
        /// </summary>
        private List<T> _items;
        private readonly IEnumerable<T> _query;
        private readonly bool _showInfo;
        private readonly bool _showDelete;
        private readonly Func<SyncableModel, string> _getItemUrl;
        private readonly Func<SyncableModel, bool> _getItemHighlight;
        private ViewGroup _listView;
        
        public event EventHandler ItemDeleteFired;

        public void Refresh()
        {
            // This re-enumerates the original query. A caller that passed a list gets the same
            // items back, and the list view is not notified here.
            _items = _query.ToList();
        }

        public GenericListAdapter(Context context, IEnumerable<T> query, bool showInfo, bool showDelete, Func<SyncableModel, string> getItemUrl = null, Func<SyncableModel, bool> getItemHighlight = null)
        {
            _context = context;
            _query = query;
            _items = _query.ToList();
            _showInfo = showInfo;
            _showDelete = showDelete;
            _getItemUrl = getItemUrl;
            _getItemHighlight = getItemHighlight;
        }

        public override long GetItemId(int position)
        {
            // Models without an Id report 0, so unsaved rows share that id.
            return _items[position].Id.HasValue ? _items[position].Id.Value : 0;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;

            if (_listView == null)
                _listView = parent;

            // A new row is inflated only when Android has no recycled view to offer. Otherwise the
            // holder created here is reused from the Tag.
            if (convertView == null)
            {
                convertView = LayoutInflater.From(_context).Inflate(Resource.Layout.custom_list_item_two_textviews, null);

                holder = new ViewHolder
                {
                    TitleView = convertView.FindViewById<TextView>(Resource.Id.item_title),
                    InfoView = convertView.FindViewById<TextView>(Resource.Id.item_info),
                    DeleteBtn = convertView.FindViewById<Button>(Resource.Id.item_delete),
                    Image = convertView.FindViewById<ImageView>(Resource.Id.item_image)
                };

                convertView.Tag = holder;

                if (!_showDelete)
                    holder.DeleteBtn.Visibility = ViewStates.Gone;

                else
                {
                    // The handler is attached once per inflated view, not per bind, so it must not
                    // capture position. Listeners read the current position from the button's Tag,
                    // which is updated on every bind.
                    holder.DeleteBtn.Click += (sender, args) =>
                    {
                        if (ItemDeleteFired != null)
                            ItemDeleteFired(holder.DeleteBtn, null);
                    };
                }
            }
            else
            {
                holder = convertView.Tag as ViewHolder;
            }

            holder.Position = position;
            holder.TitleView.Text = _items[position].ToString();

            // Both branches set the typeface because a recycled row may still be bold from an
            // earlier item.
            if (_getItemHighlight != null && _getItemHighlight(_items[position]))
                holder.TitleView.SetTypeface(null, TypefaceStyle.Bold);
            else
                holder.TitleView.SetTypeface(null, TypefaceStyle.Normal);

            if (_showInfo)
                holder.InfoView.Text = _items[position].InfoString;
            
            if (_getItemUrl != null)
            {
                holder.Image.Visibility = ViewStates.Visible;
                // The bitmap is cleared first so a recycled row does not show the previous item's
                // picture while the new one loads.
                holder.Image.SetImageBitmap(null);
                // The task is not awaited, so GetView returns immediately and the image arrives
                // later.
                var getImageTask = GetImage(position, holder);
            }

            // Stored as a string for delete listeners. For example, row 7 gets "7".
            holder.DeleteBtn.Tag = position.ToString();


            return convertView;
        }

        private async Task GetImage(int position, ViewHolder holder)
        {
            Bitmap bmp;

            // The URL is taken from _items at the time of the call. An empty or null URL leaves
            // the image cleared.
            var url = _getItemUrl(_items[position]);

            if (string.IsNullOrEmpty(url))
                return;

            using (var stream = await new CachedImageDownloader(3000, new EnvironmentProvider(_context)).GetImageStream(url))
            {
                if (stream != null)
                {
                    bmp = BitmapFactory.DecodeStream(stream);

                    if (bmp != null)
                    {
                        // This drops stale results. If the holder was bound to position 5 and has
                        // since been recycled for position 12, then Position is 12 and the
                        // download for 5 is discarded.
                        if (holder.Position == position)
                        {
                            ((Activity) _context).RunOnUiThread(() =>
                            {
                                holder.Image.SetImageBitmap(bmp);
                                holder.Image.Visibility = ViewStates.Visible;
                            });
                        }
                    }
                }
            }
        }

        public T Model(int position)
        {
            return _items[position];
        }

        public override int Count
        {
            get { return _items.Count; }
        }

        public override string this[int position]
        {
            // The base adapter is typed on string, so the indexer exposes each model's ToString,
            // which is the same text as the title.
            get { return _items[position].ToString(); }
        }
    }
}
