// Stands in for the adapter side of Android.Widget in Mono.Android: adapters, and the list and spinner
// views that ask them for rows (GetView with convertView recycling, like the phone, only for the rows shown).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter { }

    public interface ISpinnerAdapter : IAdapter { }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        internal event Action Changed;

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => Java.Lang.Object.Box(this[position]);
    }

    public class ArrayAdapter : BaseAdapter
    {
        readonly Context _context;
        readonly IList _items;

        internal ArrayAdapter(Context context, IList items) { _context = context; _items = items; }

        /// <summary>
        /// Ignored: drop-down rows are built by GetView like all other rows.
        /// </summary>
        public void SetDropDownViewResource(int resource) { }
        public override int Count => _items.Count;
        public override Java.Lang.Object GetItem(int position) => Java.Lang.Object.Box(_items[position]);
        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Android inflates the textViewResourceId layout for a new row; here a bare TextView
            // is made and that id is dropped by the constructors.
            var tv = convertView as TextView ?? new TextView(_context);
            tv.Text = _items[position]?.ToString();
            return tv;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int textViewResourceId, T[] objects) : base(context, objects) { }
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context, objects as IList ?? objects.ToList()) { }
    }

    public abstract class AdapterView : ViewGroup
    {
        internal IAdapter RawAdapter;
        internal int Selected = -1;
        internal readonly List<View> Rows = new List<View>();
        bool _dirty;

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public Java.Lang.Object SelectedItem => RawAdapter != null && Selected >= 0 && Selected < RawAdapter.Count ? RawAdapter.GetItem(Selected) : null;

        public void SetSelection(int position)
        {
            if (position == Selected) return;
            Selected = position;
            // The view argument is always null here, where Android passes the selected row's view.
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, null, position, RawAdapter?.GetItemId(position) ?? 0));
        }

        internal void SetAdapter(IAdapter adapter)
        {
            if (RawAdapter is BaseAdapter old) old.Changed -= Invalidate;
            RawAdapter = adapter;
            if (adapter is BaseAdapter now) now.Changed += Invalidate;
            Rows.Clear();
            // A spinner starts at row 0 without raising ItemSelected, while Android raises it for
            // that first selection once the spinner is laid out.
            Selected = this is Spinner && adapter?.Count > 0 ? 0 : -1;
        }

        void Invalidate() => _dirty = true;

        // the rows 0..count-1 as the adapter makes them, reusing the old row views as convertView
        internal List<View> BuildRows(int count)
        {
            count = Math.Min(count, RawAdapter?.Count ?? 0);
            if (Rows.Count > count) Rows.RemoveRange(count, Rows.Count - count);
            for (var i = 0; i < count; i++)
            {
                if (!_dirty && i < Rows.Count) continue;
                var row = RawAdapter.GetView(i, i < Rows.Count ? Rows[i] : null, this);
                if (i < Rows.Count) Rows[i] = row; else Rows.Add(row);
            }
            _dirty = false;
            return Rows;
        }

        internal void ClickItem(int position)
        {
            var row = BuildRows(position + 1)[position];
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, row, position, RawAdapter.GetItemId(position)));
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : IAdapter
    {
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public T Adapter { get => (T)RawAdapter; set => SetAdapter(value); }
    }

    public class ListView : AdapterView<IListAdapter>
    {
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Spinner : AdapterView<ISpinnerAdapter>
    {
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
