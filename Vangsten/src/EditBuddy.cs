/*
 * Shows one buddy's name and three checkbox settings for editing, and lets a BuddyController fill
 * and save them through the IBuddyUI members. OnCreate reads the buddy's user id from the intent,
 * builds the controller with this activity as its view, inflates the layout and looks up the
 * controls. Each resume hooks the save button and asks the controller to refresh the screen, and
 * each pause unhooks it. Property setters go through RunOnUiThread because saving runs on a thread
 * pool task. A decoded profile bitmap is owned here and is recycled before it is replaced and on
 * destroy.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Global.Data.Contracts;
using Vangsten.Bases;
using Vangsten.Data;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.UI.Contracts;
using VangstenApp.Domain.UI.Controllers;

namespace Vangsten
{
    [Activity(Icon = "@drawable/icon_start", WindowSoftInputMode = SoftInput.StateHidden, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class EditBuddy : SuperActivity, IBuddyUI
    {
        private IVangstenAppEnvironmentProvider _environmentProvider;
        private BuddyController _controller;
        /// <summary>
        /// Bitmap currently shown in the picture view, kept so it can be recycled when it is
        /// replaced or when the activity is destroyed.
        /// </summary>
        private Bitmap _currentBitmap;
        private int _userid;

        private CheckBox _canSeeLocationsChk;

        private CheckBox _canSeePrivateDataChk;

        private CheckBox _isBuddy;

        private Button _saveBtn;

        private TextView _nameLabel;

        private ImageView _profilePicBtn;

        private void HookControls()
        {
            // ReSharper disable once PossibleNullReferenceException
            _saveBtn = FindViewById<Button>(Resource.Id.saveButton);

            // ReSharper disable once PossibleNullReferenceException
            _nameLabel = FindViewById<TextView>(Resource.Id.nameTextView);

            // ReSharper disable once PossibleNullReferenceException
            _profilePicBtn = FindViewById<ImageView>(Resource.Id.profilePicBtn);

            // ReSharper disable once PossibleNullReferenceException
            _canSeeLocationsChk = FindViewById<CheckBox>(Resource.Id.toggleSeeLocations);

            // ReSharper disable once PossibleNullReferenceException
            _canSeePrivateDataChk = FindViewById<CheckBox>(Resource.Id.toggleSeePrivateData);

            // ReSharper disable once PossibleNullReferenceException
            _isBuddy = FindViewById<CheckBox>(Resource.Id.toggleIsBuddy);
        }

        private void ReleaseControls()
        {
            _saveBtn.Dispose();
            _canSeeLocationsChk.Dispose();
            _canSeePrivateDataChk.Dispose();
            _nameLabel.Dispose();
        }

        public void SetPicFromStrm(Stream strm)
        {
            try
            {
                // Any earlier bitmap is recycled first, so only one decoded picture is held at a
                // time. A decode or display failure is swallowed and leaves the view cleared.
                ReleaseBitmap();
                _currentBitmap = BitmapFactory.DecodeStream(strm);
                ShowPic(_currentBitmap);
            }
            catch
            {
                // ignored
            }
        }

        private void ShowPic(Bitmap b)
        {
            RunOnUiThread(() => _profilePicBtn.SetImageBitmap(b));
        }

        // ReSharper disable once DuplicatedStatements
        private void ReleaseBitmap()
        {
            if (_currentBitmap == null)
                return;

            // The view is cleared before Recycle so it never draws a recycled bitmap, which
            // Android rejects.
            _profilePicBtn.SetImageBitmap(null);
            _currentBitmap.Recycle();
            _currentBitmap.Dispose();
            _currentBitmap = null;
        }

        protected override void OnCreate(Bundle bundle)
        {
            // A missing "buddyuserid" extra becomes "0", so UserId is 0. A non-numeric extra makes
            // int.Parse throw.
            _userid = int.Parse(Intent.HasExtra("buddyuserid") ? Intent.GetStringExtra("buddyuserid") : "0");
            _environmentProvider = new global::Vangsten.Providers.EnvironmentProvider(AppInstance.ApplicationContext);
            // The controller gets this activity as its IBuddyUI and is created before the base
            // OnCreate runs.
            _controller = new BuddyController(this, new AndroidSqlWrapperProvider(), _environmentProvider);

            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Buddy);

            // Must come after SetContentView, since FindViewById searches the inflated layout.
            HookControls();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Hooking here and unhooking in OnPause keeps a single Click subscription across pause
            // and resume cycles.
            HookUiEvents();

            // The controller refreshes the screen on every resume, not only on first creation.
            _controller.Update();
        }

        protected override void OnPause()
        {
            base.OnPause();
            UnhookUiEvents();
        }

        protected override void OnDestroy()
        {
            // Runs before ReleaseControls because it still uses the picture view.
            ReleaseBitmap();
            _environmentProvider = default(IVangstenAppEnvironmentProvider);
            _controller = default(BuddyController);
            ReleaseControls();
            base.OnDestroy();
            GC.Collect();
        }

        private void HookUiEvents()
        {
            _saveBtn.Click += SaveBtnOnClick;
        }

        private void UnhookUiEvents()
        {
            _saveBtn.Click -= SaveBtnOnClick;
        }

        /// <summary>
        /// Save runs on a thread pool task, off the UI thread, and the click handler returns
        /// without waiting for it.
        /// </summary>
        private void SaveBtnOnClick(object sender, EventArgs eventArgs)
        {
            // ReSharper disable once MethodSupportsCancellation
            Task.Run(() => _controller.Save());
        }

        public string Name
        {
            get => _nameLabel.Text;
            // When called off the UI thread the change is posted, so reading right after a set can
            // still return the old text.
            set => RunOnUiThread(() => _nameLabel.Text = value);
        }

        /// <summary>
        /// Fixed for the activity's lifetime at the value parsed in OnCreate.
        /// </summary>
        public int UserId => _userid;

        public bool Active
        {
            get => _isBuddy.Checked;
            set => RunOnUiThread(() => _isBuddy.Checked = value);
        }

        public bool CanSeeLocations
        {
            get => _canSeeLocationsChk.Checked;
            set => RunOnUiThread(() => _canSeeLocationsChk.Checked = value);
        }

        public bool CanSeePrivateData
        {
            get => _canSeePrivateDataChk.Checked;
            set => RunOnUiThread(() => _canSeePrivateDataChk.Checked = value);
        }
    }
}
