/*
 * A text badge attached to one tab of a TabWidget: show adds it to that tab's view group and makes
 * it visible. The static Remove strips every BadgeView from a tab, so an old badge can be cleared
 * before a new one is shown.
 */
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Global.Android.Base
{
    /// <summary>
    /// a small badge shown on a tab of a TabWidget (after android-viewbadger).
    /// </summary>
    public class BadgeView : TextView
    {
        private readonly TabWidget _target;
        private readonly int _tabIndex;

        public BadgeView(Context context, TabWidget target, int tabIndex) : base(context)
        {
            _target = target;
            _tabIndex = tabIndex;
        }

        public void show()
        {
            // The tab's view is cast to ViewGroup, so a tab view that is not a group throws here.
            var tab = (ViewGroup)_target.GetChildTabViewAt(_tabIndex);
            tab.AddView(this);
            Visibility = ViewStates.Visible;
        }

        public static void Remove(TabWidget target, int tabIndex)
        {
            var tab = (ViewGroup)target.GetChildTabViewAt(tabIndex);
            // Runs from the last child down, so removing one child does not shift the indices
            // still to be visited.
            for (var i = tab.ChildCount - 1; i >= 0; i--)
            {
                if (tab.GetChildAt(i) is BadgeView)
                {
                    tab.RemoveViewAt(i);
                }
            }
        }
    }
}
