/*
 * Wraps an ArrayAdapter so callers can signal that its data changed.
 */
using Android.Widget;

namespace Vangsten.Adapters
{
    public class BaseArrayAdapterProvider<T>
    {
        protected ArrayAdapter<T> _adapter;

        public void Refresh()
        {
            _adapter.NotifyDataSetChanged();
        }
    }
}
