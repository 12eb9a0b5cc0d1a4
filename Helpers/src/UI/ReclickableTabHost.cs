/*
 * A TabHost that raises TabSelected from SetCurrentTab with the current tab's tag. Because it
 * fires on every call, a click on the tab that is already current is reported too, not only real
 * changes.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Global.Android.UI
{
    /// <summary>
    /// a TabHost that also tells when the current tab is clicked again.
    /// </summary>
    public class ReclickableTabHost : TabHost
    {
        public event EventHandler<TabChangeEventArgs> TabSelected;

        public ReclickableTabHost(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ReclickableTabHost(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void SetCurrentTab(int index)
        {
            base.SetCurrentTab(index);
            // Raised after the base call even when the base ignores the index, so handlers always
            // get the tag of whichever tab is current.
            TabSelected?.Invoke(this, new TabChangeEventArgs(CurrentTabTag));
        }
    }
}
