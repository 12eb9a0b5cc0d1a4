/*
 * A three-tab list activity for picking a bait. The base class builds the tabs and the list, while
 * this class supplies the adapters and tab titles. It also shows a panel for adding a new bait
 * only on the third tab and offers deletion from the second. A chosen bait goes back to the caller
 * as "fieldId|baitString" in the result intent, and then the activity closes. Adding a bait goes
 * through BaitController, which reads Name, Brand and BaitType through IBaitUI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Global.Android.Contracts;
using Vangsten.Adapters;
using Vangsten.Data;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Managers;
using VangstenApp.Domain.UI.Contracts;
using VangstenApp.Domain.UI.Controllers;

namespace Vangsten
{
    /// <summary>
    /// the bait to choose for a catch: recent baits, my baits (to delete), a search over all baits, or a new bait.
    /// </summary>
    [Activity(Icon = "@drawable/icon_start", WindowSoftInputMode = SoftInput.StateHidden, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class BaitListView : BaseTabbedListView, IBaitUI
    {
        /// <summary>
        /// Held apart from Adapters so its delete event can be hooked and unhooked on its own.
        /// </summary>
        private IExtendedAdapter _myBaits;
        private BaitManager _manager;
        private BaitController _controller;
        private View _newBaitPanel;
        private EditText _newBaitName;
        private EditText _newBaitBrand;
        private Spinner _newBaitType;
        private Button _newBaitSaveBtn;

        protected override int ContentLayout => Resource.Layout.tablistview_baitsalternative;

        protected override void OnCreate(Bundle bundle)
        {
            // Set before base.OnCreate, because the base applies the hint to the search box during
            // that call.
            _searchHint = "Aas zoeken...";
            _manager = new BaitManager(new AndroidSqlWrapperProvider(), App.Environment);

            base.OnCreate(bundle);

            _newBaitPanel = FindViewById<View>(Resource.Id.newbaitpanel);
            _newBaitName = FindViewById<EditText>(Resource.Id.newbaitname);
            _newBaitBrand = FindViewById<EditText>(Resource.Id.newbaitbrand);
            _newBaitType = FindViewById<Spinner>(Resource.Id.newbaittype);
            _newBaitSaveBtn = FindViewById<Button>(Resource.Id.newbaitsavebtn);
            try
            {
                // The first entry "Aastype..." is a placeholder that BaitType turns into an empty
                // string. If loading the types fails, the spinner is left without an adapter.
                _newBaitType.Adapter = new ArrayAdapter<string>(this, Resource.Layout.simple_dropdown_item_1line, new[] { "Aastype..." }.Concat(_manager.BaitTypes()).ToArray());
            }
            catch { }
            ShowNewBaitPanel();
            // Added after the base's own TabChanged handler, which already refreshes the list for
            // the new tab.
            TabHost.TabChanged += (sender, args) => ShowNewBaitPanel();
        }

        protected override void OnDestroy()
        {
            _controller?.Dispose();
            base.OnDestroy();
        }

        private void ShowNewBaitPanel()
        {
            // Index 2 is the "Zoeken" tab, the same one listed in SearchBoxTabs.
            _newBaitPanel.Visibility = TabHost.CurrentTab == 2 ? ViewStates.Visible : ViewStates.Gone;
        }

        protected override string[] TabTitles
        {
            get { return new[] { "Recent", "Mijn aas", "Zoeken" }; }
        }

        protected override int[] SearchBoxTabs
        {
            get { return new[] { 2 }; }
        }

        protected override void HookupListAdapters()
        {
            _myBaits = new MyBaitAdapterProvider(this);
            Adapters = new List<IExtendedAdapter>
            {
                new RecentBaitAdapterProvider(this),
                _myBaits,
                new BaitAdapterProvider(this)
            };
        }

        protected override void HookListAdapterEvents()
        {
            base.HookListAdapterEvents();
            _myBaits.ItemDeleteFired += MyBaitsOnItemDeleteFired;
            _newBaitSaveBtn.Click += NewBaitSaveBtnOnClick;
        }

        protected override void UnHookListAdapterEvents()
        {
            _myBaits.ItemDeleteFired -= MyBaitsOnItemDeleteFired;
            _newBaitSaveBtn.Click -= NewBaitSaveBtnOnClick;
        }

        private void NewBaitSaveBtnOnClick(object sender, EventArgs eventArgs)
        {
            // Created on the first save and reused afterwards; OnDestroy disposes it only if it
            // exists.
            _controller = _controller ?? new BaitController(this, new AndroidSqlWrapperProvider(), App.Environment);
            _controller.TryAddBait();
        }

        private void MyBaitsOnItemDeleteFired(object sender, EventArgs eventArgs)
        {
            // The clicked view's Tag holds the row position as text, which is mapped to an item id
            // through the list's current adapter.
            var itemId = ListView.Adapter.GetItemId(int.Parse(((View)sender).Tag.ToString()));

            new AlertDialog.Builder(this)
                .SetTitle("Bevestig")
                .SetMessage("Dit aas uit je viskoffer verwijderen?")
                .SetPositiveButton("Ja", delegate(object s, DialogClickEventArgs args)
                {
                    // On "Ja", the bait is removed and the list is rebuilt for the current tab and
                    // search text.
                    _manager.RemoveMyBait(itemId);
                    Refresh();
                    ((AlertDialog)s).Dismiss();
                })
                .SetNegativeButton("Nee", delegate(object s, DialogClickEventArgs args) { ((AlertDialog)s).Dismiss(); })
                .Create()
                .Show();
        }

        protected override void ReturnValue(int position)
        {
            // Only a list of MyBaitModel or of BaitModel yields a model. For an adapter of neither
            // type, bait stays null and the tap is ignored.
            var bait = (ListView.Adapter as GenericListAdapter<MyBaitModel>)?.Model(position) ?? (ListView.Adapter as GenericListAdapter<BaitModel>)?.Model(position);
            if (bait != null)
                SelectBaitstring(bait.BaitString);
        }

        public string BaitType
        {
            get
            {
                var type = _newBaitType.SelectedItem?.ToString();
                // A missing selection and the placeholder both give an empty string.
                return type == null || type.Contains("...") ? string.Empty : type;
            }
        }

        public string Name
        {
            get { return _newBaitName.Text.Trim(); }
        }

        public string Brand
        {
            get { return _newBaitBrand.Text.Trim(); }
        }

        public void SelectBaitstring(string baitString)
        {
            // Runs on the UI thread, so it can be called from any thread.
            RunOnUiThread(() =>
            {
                var data = new Intent();
                // For fieldId "f1" and baitString "x", returnData is "f1|x".
                data.PutExtra("returnData", string.Format("{0}|{1}", FieldId, baitString));
                SetResult(Result.Ok, data);
                Finish();
            });
        }
    }
}
