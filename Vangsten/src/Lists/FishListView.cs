/*
 * A two-tab list for picking a fish: tab 0 shows recent ones, and tab 1 shows all of them with the
 * search box. The tapped row goes back to the caller in the result intent.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Global.Android.Contracts;
using Vangsten.Adapters;

namespace Vangsten
{
    /// <summary>
    /// the fish to choose for a catch: the recent ones, or all fishes with a search box.
    /// </summary>
    [Activity(Icon = "@drawable/icon_start", WindowSoftInputMode = SoftInput.StateHidden, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class FishListView : BaseTabbedListView
    {
        protected override void OnCreate(Bundle bundle)
        {
            // Set before base.OnCreate, which applies it to the search box.
            _searchHint = "Vissoort zoeken...";
            base.OnCreate(bundle);
        }

        protected override string[] TabTitles
        {
            get { return new[] { "Recent", "Alle vissen" }; }
        }

        protected override int[] SearchBoxTabs
        {
            get { return new[] { 1 }; }
        }

        protected override void HookupListAdapters()
        {
            Adapters = new List<IExtendedAdapter>
            {
                new RecentFishAdapterProvider(this),
                new FishAdapterProvider(this)
            };
        }

        protected override void ReturnValue(int position)
        {
            var data = new Intent();
            // returnData is "fieldId|item", with the adapter's GetItem result formatted into the
            // string.
            data.PutExtra("returnData", string.Format("{0}|{1}", FieldId, ListView.Adapter.GetItem(position)));
            SetResult(Result.Ok, data);
            Finish();
        }
    }
}
