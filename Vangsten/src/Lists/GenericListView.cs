/*
 * A single searchable list whose content and tap action depend on the "listtype" extra. Battles
 * open a battle screen, and notifications are marked read and opened. Any other type shows the
 * text values of the "category" extra and returns the tapped one to the caller. For notifications,
 * a background sync runs when online and refreshes the list afterwards. The list is also rebuilt
 * on resume, on search input and after each action.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Global.Android.Contracts;
using Vangsten.Adapters;
using Vangsten.Bases;
using Vangsten.Data;
using Vangsten.Helpers;
using VangstenApp.Domain.Managers;
using NotificationManager = VangstenApp.Domain.Managers.NotificationManager;

namespace Vangsten
{
    /// <summary>
    /// one list with a search box: played battles, notifications, or the text values to choose from.
    /// </summary>
    [Activity(Icon = "@drawable/icon_start", WindowSoftInputMode = SoftInput.StateHidden, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class GenericListView : SuperActivity
    {
        private string _listType;
        private IExtendedAdapter _adapter;
        private ListView _listView;
        private EditText _searchText;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.GenericListView);

            _listType = Intent.GetStringExtra("listtype");
            FindViewById<TextView>(Resource.Id.TitleView).Text = Intent.GetStringExtra("title");
            _listView = FindViewById<ListView>(Resource.Id.ListView);
            _searchText = FindViewById<EditText>(Resource.Id.SearchText);

            switch (_listType)
            {
                case "battle":
                    _adapter = new BattleAdapterProvider(this);
                    break;
                case "notifications":
                    _adapter = new NotificationsAdapterProvider(this);
                    break;
                default:
                    // Any listtype other than the two known ones, including none, selects the
                    // text-value list.
                    _adapter = new TextValueAdapterProvider(this, Intent.GetStringExtra("category"));
                    break;
            }

            var checkAll = FindViewById<ImageButton>(Resource.Id.btncheckall);
            // The mark-all button is visible only when the caller passes checkall as true, but its
            // handler is hooked either way.
            checkAll.Visibility = Intent.GetBooleanExtra("checkall", false) ? ViewStates.Visible : ViewStates.Gone;
            checkAll.Click += CheckAllOnClick;
            _searchText.TextChanged += (sender, args) => Refresh();
            _listView.ItemClick += ListViewOnItemClick;

            if (_listType == "notifications" && !App.Environment.IsOffline)
            {
                // The sync runs on a thread-pool thread. Only the refresh is posted back to the UI
                // thread, because it replaces the list's adapter.
                Task.Run(async () =>
                {
                    using (var syncer = new SyncManager(new AndroidSqlWrapperProvider(), App.Environment).GetNotificationsSyncer())
                        await syncer.UpdateList(true, s => { });
                    RunOnUiThread(Refresh);
                });
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            Refresh();
        }

        private void Refresh()
        {
            var search = _searchText.Text;
            _listView.Adapter = string.IsNullOrEmpty(search) ? _adapter.GetList() : _adapter.Search(search);
        }

        private void CheckAllOnClick(object sender, EventArgs eventArgs)
        {
            new NotificationManager(new AndroidSqlWrapperProvider(), App.Environment).MarkAllRead();
            Refresh();
        }

        private void ListViewOnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The id comes from the adapter as shown, so it matches the search-filtered rows.
            var id = _listView.Adapter.GetItemId(e.Position);
            switch (_listType)
            {
                case "battle":
                    using (var helper = new IntentHelper(this))
                    {
                        helper.Battle(id.ToString());
                    }
                    break;
                case "notifications":
                    var manager = new NotificationManager(new AndroidSqlWrapperProvider(), App.Environment);
                    var item = manager.GetWithId(id);
                    // A notification that is no longer stored is ignored, with no refresh.
                    if (item == null) return;
                    // The adapter's id is a long and is narrowed to int for MarkRead.
                    manager.MarkRead((int)id);
                    using (var helper = new IntentHelper(this))
                    {
                        helper.Notification(item);
                    }
                    Refresh();
                    break;
                default:
                    var data = new Intent();
                    // Uses the same "fieldId|value" form as the tabbed lists.
                    data.PutExtra("returnData", $"{Intent.GetStringExtra("fieldId")}|{_listView.Adapter.GetItem(e.Position)}");
                    SetResult(Result.Ok, data);
                    Finish();
                    break;
            }
        }
    }
}
