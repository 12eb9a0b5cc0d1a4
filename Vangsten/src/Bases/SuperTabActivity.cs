/*
 * Tab activity base that builds tab specs, paints tabs in two colour pairs and puts badges on tabs
 * found by title. Titles are kept lowercased in the order Tab or RegisterTitle is called. That
 * position is used as the tab index, so titles must be registered in the same order as the tabs
 * are added to the host.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Global.Android.Base;
using Global.Android.Contracts;
using Vangsten.Contracts;
using Vangsten.Helpers;
using Color = Android.Graphics.Color;
using ISuperActivity = Vangsten.Contracts.ISuperActivity;
using View = Android.Views.View;

namespace Vangsten.Bases
{
    public class SuperTabActivity : BaseSuperTabActivity, ISuperActivity
    {
        protected readonly ActivityHelper _activityHelper;

        /// <summary>
        /// Hex colour strings read by SetTabStyle; a derived activity can change them before
        /// styling.
        /// </summary>
        protected string TabActiveBgColor = "#cccccc";
        protected string TabActiveTxtColor = "#666666";
        protected string TabInactiveBgColor = "#000000";
        protected string TabInactiveTxtColor = "#cccccc";
        string[] _titles = new string[] { };

        public SuperTabActivity()
        {
            _activityHelper = new ActivityHelper(_superActivityHelper);
        }

        protected TabHost.TabSpec Tab(string title)
        {
            var tab = TabHost.NewTabSpec("tab_" + title.ToLower());
            tab.SetIndicator(title);
            tab.SetContent(Android.Resource.Id.TabContent);
            RegisterTitle(title);
            return tab;
        }

        protected void RegisterTitle(string title)
        {
            // Copies into a new array on each call; duplicate titles resolve to the first match in
            // later lookups.
            _titles = _titles.Concat(new[] { title.ToLower() }).ToArray();
        }

        protected void SetTabStyle(int textSize = 10, int tabHeight = 56, bool centerTitle = false, int tabWidth = 0)
        {
            // Every tab is first painted inactive, then the current tab is repainted active, so
            // the highlight matches CurrentTab at the time of the call.
            for (var i = 0; i < TabWidget.ChildCount; i++)
            {
                View v = TabWidget.GetChildAt(i);
                v.LayoutParameters.Height = _activityHelper.GetPixels(tabHeight);

                // A width of 0 leaves each tab's width as laid out.
                if (tabWidth > 0)
                {
                    v.LayoutParameters.Width = _activityHelper.GetPixels(tabWidth);
                }

                // Unselected Tabs
                v.SetBackgroundColor(Color.ParseColor(TabInactiveBgColor));

                var tv = (TextView)v.FindViewById(Android.Resource.Id.Title);
                tv.SetTextColor(Color.ParseColor(TabInactiveTxtColor));
                tv.TextSize = textSize;

                if (centerTitle)
                {
                    tv.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                    tv.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;
                    tv.SetPadding(0, 0, 0, 0);
                    // OR keeps the existing horizontal gravity while adding vertical centring.
                    tv.Gravity |= GravityFlags.CenterVertical;
                }
            }

            // Selected Tab
            View vv = TabWidget.GetChildAt(TabHost.CurrentTab);
            vv.SetBackgroundColor(Color.ParseColor(TabActiveBgColor));
            var textView = (TextView)vv.FindViewById(Android.Resource.Id.Title);
            textView.SetTextColor(Color.ParseColor(TabActiveTxtColor));
        }

        protected void ShowBadge(string title)
        {
            try
            {
                // Matching is case-insensitive through ToLower; an unregistered title yields -1,
                // and any exception from the badge calls is swallowed.
                var tabIndex = Array.IndexOf(_titles, title.ToLower());

                // Clears any badge on the tab before adding a new one.
                BadgeView.Remove(TabWidget, tabIndex);

                var badge = new BadgeView(this, TabWidget, tabIndex);
                badge.Text = " ";
                badge.show();
            }
            catch
            {
            }
        }

        protected void ClearBadge(string title)
        {
            try
            {
                var tabIndex = Array.IndexOf(_titles, title.ToLower());
                BadgeView.Remove(TabWidget, tabIndex);
            }
            catch
            {
            }
        }

        public VangstenApp.Domain.Urls.UrlParser GetUrlParser(string url)
        {
            // True only when the devmode metadata is 1.
            return new VangstenApp.Domain.Urls.UrlParser(url, GetMetadataInt("devmode", 0) == 1);
        }

        public App AppInstance => (App)ApplicationContext;
    }
}
