/*
 * Lists news items in four tabs on top of BaseTabbedListView, each tab backed by a
 * NewsAdapterProvider with its own category string. On creation it shows the apply button and,
 * when online, syncs the news list on a background task before refreshing on the UI thread.
 * Tapping an item opens its URL externally and marks it read. The apply button asks for
 * confirmation before marking every item read.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Global.Android.Contracts;
using Vangsten.Adapters;
using Vangsten.Data;
using Vangsten.Helpers;
using Vangsten.Providers;
using VangstenApp.Domain.Managers;

namespace Vangsten
{
    [Activity(Icon = "@drawable/icon_start", WindowSoftInputMode = SoftInput.StateHidden, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class NewsListView : BaseTabbedListView
    {
        protected override void OnCreate(Bundle bundle)
        {
            // Tab sizing and the title are assigned before base.OnCreate runs.
            TabWidth = 70;
            TabTextSize = 12;
            _title = "Nieuws";

            base.OnCreate(bundle);

            // The using disposes only the managed wrapper for the button. The view stays in the
            // layout.
            using (var b = FindViewById<ImageButton>(Resource.Id.btnApply))
            {
                if(b != null)
                    b.Visibility = ViewStates.Visible;
            }

            if (!App.Environment.IsOffline)
            {
                // The sync runs off the UI thread and ignores its progress messages, then posts
                // Refresh back to the UI thread once the update completes. When offline, the list
                // shows only data already stored.
                Task.Run(async () =>
                {
                    using (var syncer = new SyncManager(new AndroidSqlWrapperProvider(), App.Environment).GetNewsSyncer())
                        await syncer.UpdateList(true, s => { });
                    RunOnUiThread(Refresh);
                });
            }
        }

        /// <summary>
        /// Each title pairs by index with the adapter at the same position in HookupListAdapters.
        /// The first tab uses an empty category string.
        /// </summary>
        protected override string[] TabTitles => new[] { "Alles", "NORSAFEN", "Onderzoek", "Markt" };

        protected override void HookupListAdapters()
        {
            Adapters = new List<IExtendedAdapter>
            {
                new NewsAdapterProvider(this, ""),
                new NewsAdapterProvider(this, "NORSAFEN"),
                new NewsAdapterProvider(this, "Onderzoek"),
                new NewsAdapterProvider(this, "Markt")
            };
        }

        /// <summary>
        /// The search box is shown on all four tabs.
        /// </summary>
        protected override int[] SearchBoxTabs => new[] { 0, 1, 2, 3 };

        protected override void ReturnValue(int position)
        {
            // The adapter's item id is used as the news id for the database lookup.
            var id = ListView.Adapter.GetItemId(position);
            var manager = new NewsManager(new AndroidSqlWrapperProvider(), new EnvironmentProvider(this));

            var newsitem = manager.GetWithId(id);
            if (newsitem == null) return;

            // Items without an id open nothing.
            if (newsitem.Id != null)
            {
                using ( var helper = new IntentHelper(this))
                    helper.External(newsitem.Url);

                // Already-read items skip both the write and the Refresh.
                if (newsitem.Read) return;
                manager.MarkRead(newsitem.Id.Value);
                Refresh();
            }
        }

        protected override void BtnOnClick(object btnsender, System.EventArgs eventArgs)
        {
            // The dialog is not cancelable, so only its two buttons close it.
            new AlertDialog.Builder(this)
                    .SetTitle("Nieuws")
                    .SetMessage("Alles als gelezen markeren?")
                    .SetPositiveButton("Ja", (sender, args) =>
                    {
                        // Refresh follows so the list shows the new read state.
                        new NewsManager(new AndroidSqlWrapperProvider(), new EnvironmentProvider(ApplicationContext)).MarkAllRead();
                        Refresh();
                        ((AlertDialog)sender).Dismiss();
                    })
                    .SetNegativeButton("Annuleren", (sender, args) =>
                    {
                        ((AlertDialog)sender).Dismiss();
                    })
                    .SetCancelable(false)
                    .Create().Show();
        }
    }
}
