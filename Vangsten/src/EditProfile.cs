/*
 * Lets the user edit their own profile (name, city, province, bio, equipment and picture), with a
 * ProfileController filling and saving the fields through the IProfileUI members. OnCreate builds
 * the controller with a picture uploader, inflates the layout, looks up the controls, binds the
 * province list and asks the controller for a first refresh. Resume and pause hook and unhook the
 * click handlers. Tapping the picture requests storage read permission if needed and then opens
 * the gallery picker. The chosen image is scaled, written to a temporary JPEG whose path goes to
 * NewPictureUri, and shown. Request code 1 is shared by the permission request and the picker
 * result.
 */
using System;
using System.Linq;
using Android.Net;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Global.Android.Helpers;
using Vangsten.Bases;
using Vangsten.Data;
using Vangsten.Helpers;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Urls;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Managers.Contracts;
using VangstenApp.Domain.UI.Contracts;
using VangstenApp.Domain.UI.Controllers;

namespace Vangsten
{
    using Android.App;
    using Android.Graphics;
    using Android.OS;
    using Android.Provider;
    using Android.Content;
    using Android.Content.PM;
    using Android.Support.V4.App;

    [Activity(Icon = "@drawable/icon_start",WindowSoftInputMode = SoftInput.StateHidden, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class EditProfile : SuperActivity, IProfileUI
    {
        private IVangstenAppEnvironmentProvider _environmentProvider;
        private ProfileController _controller;
        private Bitmap _currentBitmap;
        /// <summary>
        /// Path of the temporary JPEG written for a freshly picked picture. It stays unset until a
        /// pick has been saved.
        /// </summary>
        public string NewPictureUri { get; set; }

        private ImageView _profilePicBtn;
        private EditText _firstNameTxt;
        private EditText _lastNameTxt;
        private EditText _cityTxt;
        private Spinner _stateSpinner;
        private EditText _bio;
        private EditText _equipment;
        private Button _saveBtn;
        private TextView _accountLabel;

        private void HookControls()
        {
            // ReSharper disable once PossibleNullReferenceException
            _profilePicBtn = FindViewById<ImageView>(Resource.Id.profilePicBtn);

            // ReSharper disable once PossibleNullReferenceException
            _firstNameTxt = FindViewById<EditText>(Resource.Id.editFirstName);

            // ReSharper disable once PossibleNullReferenceException
            _lastNameTxt = FindViewById<EditText>(Resource.Id.editLastName);

            // ReSharper disable once PossibleNullReferenceException
            _cityTxt = FindViewById<EditText>(Resource.Id.editCity);

            // ReSharper disable once PossibleNullReferenceException
            _stateSpinner = FindViewById<Spinner>(Resource.Id.editState);

            // ReSharper disable once PossibleNullReferenceException
            _bio = FindViewById<EditText>(Resource.Id.editBio);

            // ReSharper disable once PossibleNullReferenceException
            _equipment = FindViewById<EditText>(Resource.Id.editEquipment);

            // ReSharper disable once PossibleNullReferenceException
            _saveBtn = FindViewById<Button>(Resource.Id.saveButton);

            // ReSharper disable once PossibleNullReferenceException
            _accountLabel = FindViewById<TextView>(Resource.Id.accountLabelEditor);
        }

        private void ReleaseControls()
        {
            _profilePicBtn.Dispose();
            _firstNameTxt.Dispose();
            _lastNameTxt.Dispose();
            _cityTxt.Dispose();
            _stateSpinner.Dispose();
            _bio.Dispose();
            _equipment.Dispose();
            _saveBtn.Dispose();
            _accountLabel.Dispose();
        }


        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Only results with code 1, the picker code, that carry an intent are handled.
            // Anything else is ignored.
            if (requestCode != 1 || data == null) return;

            var u = data.Data;
            // A result without a content URI leaves the current picture unchanged.
            if (u != null)
                SetPicFromUri(u.ToString());
        }

        protected override void OnCreate(Bundle bundle)
        {
            _environmentProvider = new global::Vangsten.Providers.EnvironmentProvider(AppInstance.ApplicationContext);
            _controller = new ProfileController(this, new AndroidSqlWrapperProvider(), _environmentProvider, new PictureUploader(AppInstance.ApplicationContext));

            base.OnCreate(bundle);

            SetContentView(Resource.Layout.ProfileEditor);
            HookControls();
            // The label text is rendered from HTML so it shows underlined. Its click handler opens
            // the online account URL.
            _accountLabel.SetText(Android.Text.Html.FromHtml("<u>Wijzig emailadres of wachtwoord</u>"), TextView.BufferType.Spannable);

            // The adapter is bound before Update so the State setter can select a province among
            // items that are already loaded.
            BindStatesAdapter();
            // Update runs only here, so resuming the activity does not reload the fields.
            _controller.Update(false);
        }

        protected override void OnResume()
        {
            base.OnResume();
            HookUiEvents();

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
            _controller = default(ProfileController);
            ReleaseControls();
            base.OnDestroy();
            GC.Collect();
        }

        // ReSharper disable once DuplicatedStatements
        private void ReleaseBitmap()
        {
            if (_currentBitmap == null)
                return;

            // Clearing the view first ensures it never draws the bitmap after Recycle.
            _profilePicBtn.SetImageBitmap(null);
            _currentBitmap.Recycle();
            _currentBitmap.Dispose();
            _currentBitmap = null;
        }

        private void HookUiEvents()
        {
            _profilePicBtn.Click += ProfilePicBtnOnClick;
            _saveBtn.Click += SaveBtnOnClick;
            _accountLabel.Click += AccountLabelOnClick;
        }

        private void UnhookUiEvents()
        {
            _profilePicBtn.Click -= ProfilePicBtnOnClick;
            _saveBtn.Click -= SaveBtnOnClick;
            _accountLabel.Click -= AccountLabelOnClick;
        }

        private void AccountLabelOnClick(object sender, EventArgs eventArgs)
        {
            // The helper is disposed as soon as the URL has been handed off.
            using (var h = new IntentHelper(this))
                h.Url(Urls.OnlineAccount);
        }

        private async void SaveBtnOnClick(object sender, EventArgs eventArgs)
        {
            // As an async void handler, the click returns at the first await and the save
            // continues asynchronously.
            await _controller.SaveAsync();
        }

        private void ProfilePicBtnOnClick(object sender, EventArgs eventArgs)
        {
            SelectPicture();
        }

        private void BindStatesAdapter()
        {
            var adapterItems = _controller.GetStates().ToList();
            // Position 0 holds a placeholder, so every province sits one position later in the
            // spinner than in GetStates. The State setter adds 1 for this.
            adapterItems.Insert(0, "Provincie...");

            var adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, adapterItems);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            _stateSpinner.Adapter = adapter;
        }

        private void SelectPicture(bool ask = true)
        {
            // The & is applied after the != comparison, so permission is requested only when it is
            // missing and ask is true. With ask false the picker opens directly.
            if (CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) !=
                Permission.Granted & ask)
            {
                // Uses request code 1. Once permission is granted, OnRequestPermissionsResult
                // calls SelectPicture again with ask false.
                ActivityCompat.RequestPermissions(this,
                    new[] {Android.Manifest.Permission.ReadExternalStorage}, 1);
                return;
            }

            var intent = new Intent(Intent.ActionPick,
                MediaStore.Images.Media.ExternalContentUri);
            intent.SetType("image/*");
            // The picked image comes back in OnActivityResult under the same code 1.
            StartActivityForResult(intent, 1);
        }


        public override void OnRequestPermissionsResult(int requestCode, string[] permissions,
                    [GeneratedEnum] Permission[] grantResults)
        {
            // Only the first grant result is checked. A denial leaves the picker closed.
            if (grantResults.Length > 0 && grantResults[0] == Permission.Granted && requestCode == 1)
            {
                SelectPicture(false);
            }
        }

        #region IProfileUI

        private void SetPicFromUri(string uri)
        {
            // Any failure while decoding, writing or showing is swallowed. NewPictureUri keeps its
            // earlier value if the failure comes before it is assigned.
            try
            {
                var picUri = Android.Net.Uri.Parse(uri);
                if (picUri == null) return;
                
                // Scaled through BitmapHelper with the arguments 100 and true before it is saved.
                var bitmap = BitmapHelper.SizedFromUri(this, picUri, 100, true);

                // moet bitmap wegschrijven im tmp bestand
                var newFile = _environmentProvider.UserPersonalPath("tmp_profile.jpg");

                // Every pick overwrites the same tmp_profile.jpg. The stream is closed before
                // NewPictureUri is set, so the path is assigned only after the write finishes
                // without an exception.
                using (var strm = _environmentProvider.GetFileWriteStream(newFile))
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, strm);

                NewPictureUri = newFile;
                ShowPic(bitmap);
            }
            catch
            {
                // ignored
            }
        }

        private void ShowPic(Bitmap b)
        {
            RunOnUiThread(() =>
            {
                // Releasing the old bitmap and showing the new one both run on the UI thread, so
                // two ShowPic calls cannot interleave.
                ReleaseBitmap();
                _profilePicBtn.SetImageBitmap(b);
                // From here on this activity owns b and recycles it when it is replaced or on
                // destroy.
                _currentBitmap = b;
            });
        }

        public string FirstName
        {
            get => _firstNameTxt.Text;
            set => RunOnUiThread(() => _firstNameTxt.Text = value);
        }

        public string LastName
        {
            get => _lastNameTxt.Text;
            set => RunOnUiThread(() => _lastNameTxt.Text = value);
        }

        public string City
        {
            get => _cityTxt.Text;
            set => RunOnUiThread(() => _cityTxt.Text = value);
        }

        public string Equipment
        {
            get => _equipment.Text;
            set => RunOnUiThread(() => _equipment.Text = value);
        }

        public string Bio
        {
            get => _bio.Text;
            set => RunOnUiThread(() => _bio.Text = value);
        }

        public string State
        {
            // Returns the text of the selected spinner item, which is the placeholder string when
            // no province has been chosen.
            get => _stateSpinner.SelectedItem.ToString();
            set => RunOnUiThread(() =>
            {
                // Example: if value is the third entry of GetStates (index 2), the spinner selects
                // position 3 and skips the placeholder at 0. A value not in the list leaves the
                // selection as it was.
                var pos = _controller.GetStates().ToList().IndexOf(value);
                if (pos >= 0)
                {
                    _stateSpinner.SetSelection(pos+1);
                }
            });
        }

        public void ShowLocalPicture()
        {
            RunOnUiThread(() =>
            {
                // Reads the saved profile-<UserId>.jpg from the user's personal path. A null or
                // empty stream leaves the current picture shown.
                using (var strm = _environmentProvider.GetFileStream(
                    _environmentProvider.UserPersonalPath($"profile-{_environmentProvider.UserId}.jpg")))
                {
                    if (strm == null || strm.Length <= 0) return;
                    // Decoded while the stream is still open. Because this already runs on the UI
                    // thread, ShowPic applies the bitmap immediately.
                    ShowPic(BitmapFactory.DecodeStream(strm));
                }
            });
        }

        #endregion
    }
}
