/*
 * A WebView that reports the vertical direction of each scroll change through two optional
 * callbacks.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Webkit;

namespace Vangsten.Bases
{
    public class ScrollWebview : WebView
    {
        public Action UpScroll { get; set; }

        public Action DownScroll { get; set; }

        public ScrollWebview(Context context) : base(context)
        {
        }

        /// <summary>
        /// The attribute-set constructor is the one layout inflation uses, so the view can be
        /// declared in XML.
        /// </summary>
        public ScrollWebview(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ScrollWebview(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        public ScrollWebview(Context context, IAttributeSet attrs, int defStyle, int defStyleRes) : base(context, attrs, defStyle, defStyleRes)
        {
        }

        protected override void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
            base.OnScrollChanged(l, t, oldl, oldt);

            // t is the new top offset: t 120 after oldt 150 means moving toward the top and raises
            // UpScroll, while an unchanged top raises neither.
            if (t < oldt && UpScroll != null)
            {
                UpScroll();
            }

            if (t > oldt && DownScroll != null)
            {
                DownScroll();
            }
        }
    }
}
