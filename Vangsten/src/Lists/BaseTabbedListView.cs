/*
 * A base activity that builds one tab per TabTitles entry, each backed by the adapter at the same
 * index in Adapters, and fills the single ListView from the current tab's adapter. Switching tabs
 * clears the search text and shows the search box only on the tabs listed in SearchBoxTabs. Each
 * text change refreshes the list with a search. Subclasses fill Adapters in HookupListAdapters and
 * handle a tapped row in ReturnValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using Global.Android.Contracts;
using Vangsten.Bases;

namespace Vangsten
{
    /// <summary>
    /// a list per tab, with a search box on the tabs that ask for one.
    /// </summary>
    public abstract class BaseTabbedListView : SuperTabActivity
    {
        protected int TabWidth;
        protected int TabTextSize = 14;
        protected string _title;
        protected string _searchHint;
        protected List<IExtendedAdapter> Adapters;
        protected ListView ListView;
        private EditText _searchText;

        protected abstract string[] TabTitles { get; }

        protected abstract int[] SearchBoxTabs { get; }

        protected abstract void HookupListAdapters();

        protected abstract void ReturnValue(int position);

        protected string FieldId => Intent.GetStringExtra("fieldId");

        protected virtual int ContentLayout => Resource.Layout.TabListView;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(ContentLayout);

            ListView = FindViewById<ListView>(Resource.Id.ListView);
            _searchText = FindViewById<EditText>(Resource.Id.SearchText);
            // _searchHint must already be set by the subclass, because it is read only once, here.
            _searchText.Hint = _searchHint;
            FindViewById<TextView>(Resource.Id.TitleView).Text = _title ?? Intent.GetStringExtra("title");

            // Adapters must be filled before the tabs are added and before ShowTab runs, and must
            // hold one adapter per title, since Refresh indexes it by the current tab.
            HookupListAdapters();
            foreach (var title in TabTitles)
            {
                TabHost.AddTab(Tab(title));
            }
            ShowTab();

            TabHost.TabChanged += (sender, args) => ShowTab();
            _searchText.TextChanged += (sender, args) => Refresh();
            ListView.ItemClick += (sender, args) => ReturnValue(args.Position);
            FindViewById<ImageButton>(Resource.Id.btnApply).Click += BtnOnClick;
        }

        protected override void OnResume()
        {
            base.OnResume();
            HookListAdapterEvents();
        }

        protected override void OnPause()
        {
            base.OnPause();
            UnHookListAdapterEvents();
        }

        protected virtual void HookListAdapterEvents()
        {
        }

        protected virtual void UnHookListAdapterEvents()
        {
        }

        protected virtual void BtnOnClick(object sender, EventArgs eventArgs)
        {
        }

        private void ShowTab()
        {
            SetTabStyle(TabTextSize, 40, true, TabWidth);
            // The search is cleared on every tab switch, so each tab starts with its full list.
            _searchText.Text = "";
            _searchText.Visibility = SearchBoxTabs.Contains(TabHost.CurrentTab) ? ViewStates.Visible : ViewStates.Gone;
            Refresh();
        }

        protected void Refresh()
        {
            var adapter = Adapters[TabHost.CurrentTab];
            var search = _searchText.Text;
            // An empty search shows the adapter's full list; any other text shows the adapter's
            // search result.
            ListView.Adapter = string.IsNullOrEmpty(search) ? adapter.GetList() : adapter.Search(search);
        }
    }
}
