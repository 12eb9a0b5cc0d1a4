/*
 * A tabbed list activity with the user's own buddies on the first tab and a server-backed buddy
 * search on the second; only the second tab has a search box. It runs as a picker that returns the
 * tapped buddy as "FieldId|FullName#BuddyUserId#FirstName". Started with action "list", it runs
 * instead as a browser that opens the buddy's view and refreshes once on return. Deleting a buddy
 * asks for confirmation, deletes through BuddyManager and then calls Refresh.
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
using VangstenApp.Domain.Data.Contracts;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Managers;
using VangstenApp.Domain.Urls;
using Vangsten.Adapters;
using Vangsten.Data;
using Vangsten.Helpers;
using Vangsten.Providers;

namespace Vangsten
{
    [Activity(Icon = "@drawable/icon_start", WindowSoftInputMode = SoftInput.StateHidden, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class BuddyListView : BaseTabbedListView
    {
        private bool _returnVal;
        private bool _forBattle;
        private IExtendedAdapter _currentBuddies;
        private bool _refreshOnResume;

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            var action = Intent.GetStringExtra("action");
            // True unless the extra is exactly "list"; a missing extra gives null, so the list
            // returns a value.
            _returnVal = action != "list";

            var forWhat = Intent.GetStringExtra("for");
            // Only callers that pass "for" = "battle" get the in-battle check in ReturnValue.
            _forBattle = forWhat == "battle";

            _searchHint = "Naam of woonplaats...";
            _title = "Mijn vismaten";

            base.OnCreate(bundle);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (_refreshOnResume)
            {
                Refresh();
            }

            // Cleared after every resume, so a refresh happens at most once per return from the
            // buddy view.
            _refreshOnResume = false;
        }

        protected override string[] TabTitles
        {
            get { return new[] { "Mijn vismaten", "Toevoegen" }; }
        }

        protected override void HookupListAdapters()
        {
            var manager = new ProfileManager(new EnvironmentProvider(this));
            // The search URL carries the profile's auth querystring appended directly after the
            // list URL.
            var url = Urls.SearchBuddiesList() + manager.AuthQuerystring;

            // Receives !_returnVal, which is true only in browse mode.
            _currentBuddies = new BuddyAdapterProvider(this, !_returnVal);

            // The adapter order matches TabTitles and the tab indices 0 and 1 used by
            // SearchBoxTabs and ReturnValue.
            Adapters = new List<IExtendedAdapter>
            {
                _currentBuddies,
                new SearchBuddyAdapterProvider(this, url, 6000)
            };
        }

        protected override void HookListAdapterEvents()
        {
            base.HookListAdapterEvents();
            _currentBuddies.ItemDeleteFired += LocalOnItemDeleteFired;
        }

        protected override void UnHookListAdapterEvents()
        {
            _currentBuddies.ItemDeleteFired -= LocalOnItemDeleteFired;
        }

        private void LocalOnItemDeleteFired(object sender, EventArgs eventArgs)
        {
            // The delete control's Tag holds the row index as text. The item id is read before the
            // dialog opens, so the confirm closure deletes that id.
            var indexInAdapter = int.Parse(((View)sender).Tag.ToString());

            var itemId = ListView.Adapter.GetItemId(indexInAdapter);

            new AlertDialog.Builder(this)
                .SetTitle("Bevestig")
                .SetMessage("Deze visser uit je vismaten lijst verwijderen?")
                .SetPositiveButton("Ja", delegate(object s, DialogClickEventArgs args)
                {
                    var manager = new BuddyManager(new AndroidSqlWrapperProvider(), new EnvironmentProvider(this));
                    manager.Delete(itemId);

                    // removing has side effects on the list of search results
                    Refresh();

                    ((AlertDialog)s).Dismiss();
                })
                .SetNegativeButton("Nee", delegate(object s, DialogClickEventArgs args) { ((AlertDialog)s).Dismiss(); })
                .Create()
                .Show();
        }

        protected override int[] SearchBoxTabs
        {
            // Only tab 1, the search tab, shows a search box.
            get { return new[] { 1 }; }
        }

        protected override void ReturnValue(int position)
        {
            var itemId = ListView.Adapter.GetItemId(position);
            var name = ListView.Adapter.GetItem(position).ToString();

            var manager = new BuddyManager(new AndroidSqlWrapperProvider(), new EnvironmentProvider(this));
            BuddyModel item = null;

            // Tab 0 finds the existing buddy by id in the locally stored list. Tab 1 saves the
            // search hit as a new buddy and uses the saved model.
            switch (TabHost.CurrentTab)
            {
                case 0:
                    // "my buddy" tab
                    item = manager.GetAll(false, false).FirstOrDefault(q => q.Id == itemId);
                    break;
                case 1:
                    // "new buddy" tab
                    item = manager.Save(itemId, name, false, false);
                    break;
            }

            if (!_returnVal)
            {
                // this screen was not called for viewing a buddy's catches.
                // So, the return data will be discarded anyway.

                // if there, the new buddy will be saved above. 
                // Therefore switch back to the buddy tab.
                if (TabHost.CurrentTab == 1)
                {
                    // The tag is built from the lowercased first title, giving "tab_mijn
                    // vismaten".
                    TabHost.SetCurrentTabByTag("tab_" + TabTitles[0].ToLower());
                    return;
                }
                // We are not in the "new user add" screen, hence we start the 
                // buddy view screen and wait for a result.
                _refreshOnResume = true;

                using (var helper = new IntentHelper(this))
                {
                    helper.Buddy(item.BuddyUserId);
                }

                return;
            }

            // check for buddies currently fishing in a battle
            if (_forBattle && item != null && !string.IsNullOrEmpty(item.InfoString) && item.InfoString.ToLower() == "in een battle")
            {
                ShowToastDialog(string.Format("{0} is al een Battle aan het vissen!", item.FirstName));
                return;
            }

            // When no buddy is found, the reply is "FieldId|" with an empty value.
            var returnValue = string.Empty;
            if (item != null)
            {
                returnValue = string.Format("{0}#{1}#{2}", item.FullName, item.BuddyUserId, item.FirstName);
            }

            var data = new Intent();
            data.PutExtra("returnData", string.Format("{0}|{1}", FieldId, returnValue));

            // The caller receives this in OnActivityResult under the key "returnData".
            SetResult(Result.Ok, data);
            Finish();
        }
    }
}
