/*
 * Snaps a horizontal scroll view to equal-width items numbered from 1, and remembers the last item
 * so Refresh can restore it.
 */
using System;
using Global.Contracts;

namespace Global
{
	public class ScrollViewHandler
	{
		readonly IScrollView _view;
		readonly int _count;
        int _lastItem = 1;

        public ScrollViewHandler(IScrollView view)
		{
			_view = view;
		    // Read once, and must be non-zero because PerChild divides by it.
		    _count = _view.ChildCount;
			_view.CurrentItem = 1;
		}

	    int PerChild
	    {
            get
            {
                return _view.TotalWidth/_count;
            }
        }

        public void Center(int scroll)
        {
            // Rounds to the nearest item: with width 900 and 3 children, PerChild is 300, so
            // scroll 460 gives floor(610/300)+1 = 3 and ScrollX 600.
            int curr = (int)Math.Floor((double)(scroll + (PerChild/2)) / PerChild) + 1;
            _lastItem = curr;
            _view.CurrentItem = curr;
            _view.ScrollX = (curr - 1) * PerChild;
        }

        public void Refresh()
        {
            _view.CurrentItem = _lastItem;
            _view.ScrollX = (_lastItem - 1) * PerChild;
        }
	}
}
