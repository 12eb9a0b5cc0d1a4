/*
 * Drives the Android screen for entering or editing one catch, shown as three steps (catch, water,
 * other) that the Step property switches between. OnCreate inflates the layout, looks up every
 * view, builds a CatchController with this activity as both UI and viewmodel, and starts binding
 * on a background thread. The controller pushes values back through the ICatchViewmodel setters
 * and ICatchUI methods, which post work to the UI thread and do nothing once `_ui` has gone false.
 * Pick lists return "fieldId|value" under request code 1 and gallery images return under code 2. A
 * picked image is scaled, saved as a temporary JPEG, handed to the controller and shown in its
 * slot, and slot 1 can also be sent to fish recognition. Click handlers are attached in OnResume
 * and detached in OnPause.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Global.Android.Helpers;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Managers;
using Vangsten.Data;
using Vangsten.Helpers;
using Vangsten.Bases;
using VangstenApp.Domain.UI.Controllers;
using VangstenApp.Domain.UI.Contracts;
using VangstenApp.Domain.Data.Contracts;
using Vangsten.Providers;
using Android.Support.V4.App;

namespace Vangsten
{
    [Activity(Icon = "@drawable/icon_start", WindowSoftInputMode = SoftInput.StateHidden)]
    public class EditCatch : SuperMapActivity, ICatchUI, ICatchViewmodel
    {
        /// <summary>
        /// Created in OnCreate and set to null in OnDestroy; it loads, steps and saves the catch
        /// and supplies the option lists for the dialogs.
        /// </summary>
        private CatchController _controller;
        /// <summary>
        /// True while length is typed as a number, false while a length class is picked; the Length
        /// and LengthClass getters return an empty value for whichever mode is inactive.
        /// </summary>
        private bool _sizeInputExact = true;
        /// <summary>
        /// Holds one bitmap per picture slot at index slot minus 1. OnCreate pre-fills it with
        /// nulls so any slot can be indexed before a picture exists, and ReleaseBitmap recycles an
        /// entry before it is replaced.
        /// </summary>
        private List<Bitmap> _currentBitmaps = new List<Bitmap>();
        /// <summary>
        /// 1-based slot that the next picked image goes into. ProcessPicture reads it on a
        /// background thread after the picker returns, so nothing may change it between
        /// SelectPicture and OnActivityResult.
        /// </summary>
        private int _currentPictureHandleIndex = 1;
        /// <summary>
        /// Current wizard step, 1 to 3; write it through the Step property so the panels and button
        /// labels follow.
        /// </summary>
        private int _step = 1;
        /// <summary>
        /// Random per-screen prefix for temporary picture files, so each slot gets its own file,
        /// e.g. slot 2 becomes "tmpimg-&lt;guid&gt;-2.jpg".
        /// </summary>
        private string _tmpImgName;
        /// <summary>
        /// True only between HookControls and ReleaseControls; callbacks that can arrive from
        /// background work check it before touching views.
        /// </summary>
        private bool _ui;
        /// <summary>
        /// Five image views indexed by slot minus 1; each one's Tag holds its slot number, which
        /// the click handler parses.
        /// </summary>
        private List<ImageView> _pictureSelectControls;
        /// <summary>
        /// Delete buttons paired by index with the image views above; their Tag also holds the slot
        /// number.
        /// </summary>
        private List<Button> _pictureDeleteControls;
        /// <summary>
        /// Request code for the storage permission request; only OnRequestPermissionsResult
        /// compares against it, so it does not clash with the activity request codes 1 and 2.
        /// </summary>
        private const int PermissionStorageCode = 1;

        private TextView _titleLabel;
        private ViewGroup _mainInputView;
        private Button _baitColourButton;
        private ViewGroup _baitSpecsPanel;
        private Button _fishButton;
        private Button _methodButton;
        private Button _techniqueButton;
        private Button _baitButton;
        private Button _watertypeButton;
        private Button _sizeClassButton;
        private Button _buddyButton;
        private EditText _lengthText;
        private EditText _countText;
        private EditText _commentsText;
        private EditText _waterDepthText;
        private EditText _catchDepthText;
        private EditText _baitSizeText;
        private TextView _weightText;
        private TextView _toggleSizeExact;
        private TextView _toggleSizeClass;
        private TextView _toggleWeightGr;
        private TextView _toggleWeightPnd;
        private TextView _toggleWeightKG;
        private TextView _toggleSharePictureOn;
        private TextView _toggleSharePictureOff;
        private TextView _togglefishRec;
        private TextView _weatherStatus;
        private EditText _weatherTemp;
        private EditText _weatherPressure;
        private Button _weatherWindDirection;
        private Button _weatherWindForce;
        private Button _refreshWeatherBtn;
        private TextView _specrecStatus;
        private TextView _specrecResult;
        private Button _specrecInfo;
        private Button _typeButton;
        private Button _countUpButton;
        private Button _countDownButton;
        private ScrollView _view;
        private Button _dateSpinner;
        private DatePicker _datePicker;
        private View _mapHolder;
        private TextView _positionStatus;
        private Button _usePreviousLocation;
        private Button _saveButton;
        private Button _cancelButton;
        private View _catchStepPanel;
        private View _waterStepPanel;
        private View _optionalStepPanel;
        private Button _copyOptionalBtn;
        private Button _clearOptionalBtn;

        /// <summary>
        /// Looks up every view of the EditCatch layout by resource id, so it must run after
        /// SetContentView. The base class hooks its own views first.
        /// </summary>
        protected override void HookControls()
        {
            base.HookControls();

            _titleLabel = FindViewById<TextView>(Resource.Id.titleLabel);

            _mainInputView = FindViewById<ViewGroup>(Resource.Id.mainInputView);

            _baitColourButton = FindViewById<Button>(Resource.Id.baitColourButton);
            _baitSpecsPanel = FindViewById<ViewGroup>(Resource.Id.baitSpecsPanel);
            _fishButton = FindViewById<Button>(Resource.Id.fishButton);
            _methodButton = FindViewById<Button>(Resource.Id.methodButton);
            _techniqueButton = FindViewById<Button>(Resource.Id.techniqueButton);
            _baitButton = FindViewById<Button>(Resource.Id.baitButton);
            _watertypeButton = FindViewById<Button>(Resource.Id.watertypeButton);
            _buddyButton = FindViewById<Button>(Resource.Id.buddyButton);
            _sizeClassButton = FindViewById<Button>(Resource.Id.sizeClassButton);
            // List order defines the slot mapping: index 0 is slot 1 and index 4 is slot 5.
            _pictureSelectControls = new List<ImageView>
            {
                FindViewById<ImageView>(Resource.Id.pictureSelectControl1),
                FindViewById<ImageView>(Resource.Id.pictureSelectControl2),
                FindViewById<ImageView>(Resource.Id.pictureSelectControl3),
                FindViewById<ImageView>(Resource.Id.pictureSelectControl4),
                FindViewById<ImageView>(Resource.Id.pictureSelectControl5),
            };
            _pictureDeleteControls = new List<Button>
            {
                FindViewById<Button>(Resource.Id.pictureDeleteControl1),
                FindViewById<Button>(Resource.Id.pictureDeleteControl2),
                FindViewById<Button>(Resource.Id.pictureDeleteControl3),
                FindViewById<Button>(Resource.Id.pictureDeleteControl4),
                FindViewById<Button>(Resource.Id.pictureDeleteControl5),
            };
            _lengthText = FindViewById<EditText>(Resource.Id.lengthText);
            _countText = FindViewById<EditText>(Resource.Id.countText);
            _commentsText = FindViewById<EditText>(Resource.Id.commentsText);
            _waterDepthText = FindViewById<EditText>(Resource.Id.waterDepthText);
            _catchDepthText = FindViewById<EditText>(Resource.Id.catchDepthText);
            _baitSizeText = FindViewById<EditText>(Resource.Id.baitSizeText);
            _weightText = FindViewById<TextView>(Resource.Id.weightText);
            _toggleSizeExact = FindViewById<TextView>(Resource.Id.toggleSizeExact);
            _toggleSizeClass = FindViewById<TextView>(Resource.Id.toggleSizeClass);
            _toggleWeightGr = FindViewById<TextView>(Resource.Id.toggleWeightGr);
            _toggleWeightPnd = FindViewById<TextView>(Resource.Id.toggleWeightPnd);
            _toggleWeightKG = FindViewById<TextView>(Resource.Id.toggleWeightKG);
            _toggleSharePictureOn = FindViewById<TextView>(Resource.Id.toggleSharePictureOn);
            _toggleSharePictureOff = FindViewById<TextView>(Resource.Id.toggleSharePictureOff);
            _togglefishRec = FindViewById<TextView>(Resource.Id.togglefishRec);
            _weatherStatus = FindViewById<TextView>(Resource.Id.weatherStatus);
            _weatherTemp = FindViewById<EditText>(Resource.Id.weatherTemp);
            _weatherPressure = FindViewById<EditText>(Resource.Id.weatherPressure);
            _weatherWindDirection = FindViewById<Button>(Resource.Id.weatherWindDirection);
            _weatherWindForce = FindViewById<Button>(Resource.Id.weatherWindForce);
            _refreshWeatherBtn = FindViewById<Button>(Resource.Id.refreshWeatherBtn);
            _specrecStatus = FindViewById<TextView>(Resource.Id.specrecStatus);
            _specrecResult = FindViewById<TextView>(Resource.Id.specrecResult);
            _specrecInfo = FindViewById<Button>(Resource.Id.specrecInfo);
            _countUpButton = FindViewById<Button>(Resource.Id.countUpButton);
            _countDownButton = FindViewById<Button>(Resource.Id.countDownButton);
            _view = FindViewById<ScrollView>(Resource.Id.editcatch);
            _dateSpinner = FindViewById<Button>(Resource.Id.dateSpinner);
            _datePicker = FindViewById<DatePicker>(Resource.Id.datePicker);
            _mapHolder = FindViewById<View>(Resource.Id.mapholder);
            _positionStatus = FindViewById<TextView>(Resource.Id.positionStatus);
            _typeButton = FindViewById<Button>(Resource.Id.typeButton);
            _saveButton = FindViewById<Button>(Resource.Id.saveButton);
            _cancelButton = FindViewById<Button>(Resource.Id.cancelButton);
            _catchStepPanel = FindViewById<View>(Resource.Id.catchStepPanel);
            _waterStepPanel = FindViewById<View>(Resource.Id.waterStepPanel);
            _optionalStepPanel = FindViewById<View>(Resource.Id.optionalStepPanel);
            _copyOptionalBtn = FindViewById<Button>(Resource.Id.copyOptionalBtn);
            _clearOptionalBtn = FindViewById<Button>(Resource.Id.clearOptionalBtn);
            _usePreviousLocation = FindViewById<Button>(Resource.Id.usePreviousLocation);

            // Set only after every field is assigned, so a guarded callback never sees a
            // half-wired screen.
            _ui = true;
        }

        /// <summary>
        /// Clears `_ui` before anything is disposed so late callbacks return early instead of using
        /// disposed views. An exception from any dispose is swallowed and skips every dispose after
        /// it.
        /// </summary>
        protected override void ReleaseControls()
        {
            try
            {
                _ui = false;

                base.ReleaseControls();

                _titleLabel.Dispose();
                _mainInputView.Dispose();

                _baitColourButton.Dispose();
                _baitSpecsPanel.Dispose();
                _fishButton.Dispose();
                _methodButton.Dispose();
                _techniqueButton.Dispose();
                _baitButton.Dispose();
                _watertypeButton.Dispose();
                _buddyButton.Dispose();
                _sizeClassButton.Dispose();
                _pictureSelectControls.ForEach(q => q.Dispose());
                _pictureDeleteControls.ForEach(q => q.Dispose());
                _lengthText.Dispose();
                _countText.Dispose();
                _commentsText.Dispose();
                _waterDepthText.Dispose();
                _catchDepthText.Dispose();
                _baitSizeText.Dispose();
                _weightText.Dispose();
                _toggleSizeExact.Dispose();
                _toggleSizeClass.Dispose();
                _toggleWeightGr.Dispose();
                _toggleWeightPnd.Dispose();
                _toggleWeightKG.Dispose();
                _toggleSharePictureOn.Dispose();
                _toggleSharePictureOff.Dispose();
                _togglefishRec.Dispose();
                _weatherStatus.Dispose();
                _weatherTemp.Dispose();
                _weatherPressure.Dispose();
                _weatherWindDirection.Dispose();
                _weatherWindForce.Dispose();
                _refreshWeatherBtn.Dispose();
                _specrecStatus.Dispose();
                _specrecResult.Dispose();
                _specrecInfo.Dispose();
                _countUpButton.Dispose();
                _countDownButton.Dispose();
                _view.Dispose();
                _dateSpinner.Dispose();
                _datePicker.Dispose();
                _mapHolder.Dispose();
                _positionStatus.Dispose();
                _saveButton.Dispose();
                _cancelButton.Dispose();
                _catchStepPanel.Dispose();
                _waterStepPanel.Dispose();
                _optionalStepPanel.Dispose();
                _copyOptionalBtn.Dispose();
                _clearOptionalBtn.Dispose();
                _usePreviousLocation.Dispose();
            }
            catch
            { }
        }

        protected override void OnCreate(Bundle bundle)
        {
            // A missing "id" extra gives RemoteId 0, which Date and Time treat as a catch not yet
            // stored remotely; a non-numeric extra makes int.Parse throw.
            RemoteId = int.Parse(Intent.HasExtra("id") ? Intent.GetStringExtra("id") : "0");

            _tmpImgName = $"tmpimg-{Guid.NewGuid()}";
            // Fills one null per allowed picture so `_currentBitmaps[index - 1]` is valid for
            // every slot from the start.
            for (var i = 1; i <= CatchController.MaxNumberOfPictures; i++)
                _currentBitmaps.Add(null);

            // Layout and view lookup come before base.OnCreate and before the controller exists,
            // so the controller's first callbacks already find `_ui` true.
            SetContentView(Resource.Layout.EditCatch);
            HookControls();

            base.OnCreate(bundle);

            _controller = new CatchController(this, new AndroidSqlWrapperProvider(), App.Environment);

            // The controller's NewCatch flag decides whether the map asks for the current
            // location.
            AddMap(_controller.NewCatch);

            // Binding runs on the thread pool; the values it produces reach the views through
            // setters that marshal onto the UI thread.
            Task.Run(() => _controller.UpdateAndBind());

            // Restores the saved recognition switch; ToggleFishRec writes it back and, when on,
            // tries recognition on slot 1, which does nothing while that slot is empty.
            var fishrec = _superActivityHelper.GetBool("fishrec", false);
            ToggleFishRec(fishrec);

            FocusNothing();
        }

        /// <summary>
        /// Handlers are attached on every resume and removed on every pause, so each stays attached
        /// at most once.
        /// </summary>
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

        /// <summary>
        /// Bitmaps are released before the controls because ReleaseBitmap detaches each bitmap from
        /// its image view, which must still exist. Any exception is swallowed so teardown always
        /// ends quietly.
        /// </summary>
        protected override void OnDestroy()
        {
            try
            {
                for (var i = 1; i <= CatchController.MaxNumberOfPictures; i++)
                    ReleaseBitmap(i);

                ReleaseControls();
                _controller = null;
                
                base.OnDestroy();
                System.GC.Collect();
            }
            catch { }
        }

        /// <summary>
        /// Takes a 1-based slot. An empty slot is a no-op. The view lets go of the bitmap before
        /// Recycle so it never draws a recycled bitmap, and the slot is left null for reuse.
        /// </summary>
        private void ReleaseBitmap(int index)
        {
            try
            {
                if (_currentBitmaps[index - 1] == null)
                    return;
                _pictureSelectControls[index - 1].SetImageBitmap(null);
                _currentBitmaps[index - 1].Recycle();
                _currentBitmaps[index - 1].Dispose();
                _currentBitmaps[index - 1] = null;
            }
            catch { }
        }

        private void HookUiEvents()
        {
            _fishButton.Click += FishButtonOnClick;
            _baitButton.Click += BaitButtonOnClick;
            _techniqueButton.Click += TechniqueButtonOnClick;
            _methodButton.Click += MethodButtonOnClick;
            _watertypeButton.Click += WatertypeButtonOnClick;
            _baitColourButton.Click += BaitColourButtonOnClick;
            _buddyButton.Click += BuddyButtonOnClick;

            // All five slots share one handler; the sender's Tag tells which slot was tapped.
            _pictureSelectControls.ForEach(q => q.Click += PictureSelectButtonOnClick);

            _pictureDeleteControls.ForEach(q => q.Click += PictureDeleteButtonOnClick);

            _countDownButton.Click += CountDownButtonOnClick;
            _countUpButton.Click += CountUpButtonOnClick;
            _dateSpinner.Click += DateSpinnerOnClick;
            _cancelButton.Click += CancelButtonOnClick;
            _saveButton.Click += SaveButtonOnClick;
            _toggleSizeExact.Click += ToggleSizeExactOnClick;
            _toggleSizeClass.Click += ToggleSizeClassOnClick;
            _toggleWeightGr.Click += ToggleWeightGrOnClick;
            _toggleWeightPnd.Click += ToggleWeightPndOnClick;
            _toggleWeightKG.Click += ToggleWeightKgOnClick;
            _refreshWeatherBtn.Click += RefreshWeatherBtnOnClick;
            _toggleSharePictureOn.Click += ToggleSharePictureOnOnClick;
            _toggleSharePictureOff.Click += ToggleSharePictureOffOnClick;
            _sizeClassButton.Click += SizeClassButtonOnClick;
            _positionStatus.Click += PositionStatusOnClick;
            _typeButton.Click += TypeButtonOnClick;
            _weatherWindDirection.Click += WeatherWindDirectionOnClick;
            _weatherWindForce.Click += WeatherWindForceOnClick;
            _togglefishRec.Click += _togglefishRec_Click;
            _specrecResult.Click += _specrecResult_Click;
            _specrecInfo.Click += _specrecInfo_Click;
            _copyOptionalBtn.Click += CopyOptionalBtnOnClick;
            _clearOptionalBtn.Click += ClearOptionalBtnOnClick;
            _usePreviousLocation.Click += UsePreviousLocationOnClick;
        }

        /// <summary>
        /// Uses request code 1 like the other pick lists; the buddy button's id travels as
        /// "fieldId" and comes back so HandleValueSelected can recognize it.
        /// </summary>
        private void BuddyButtonOnClick(object sender, EventArgs eventArgs)
        {
            var myIntent = new Intent(this, typeof(BuddyListView));
            myIntent.PutExtra("fieldId", _buddyButton.Id.ToString());
            StartActivityForResult(myIntent, 1);
        }


        private void UsePreviousLocationOnClick(object sender, EventArgs eventArgs)
        {
            _controller.SetLastPosition();
        }

        private void ClearOptionalBtnOnClick(object sender, EventArgs eventArgs)
        {
            _controller.ClearOptional();
        }

        private void CopyOptionalBtnOnClick(object sender, EventArgs eventArgs)
        {
            _controller.SetLastOptional();
        }

        private void RefreshWeatherBtnOnClick(object sender, EventArgs eventArgs)
        {
            // The returned task is not awaited here.
            _controller.GetWeatherAsync(LatLong);
        }

        private void SaveButtonOnClick(object sender, EventArgs eventArgs)
        {
            // Both navigation buttons only pass a direction to the controller; their labels change
            // with the step in showStep.
            _controller.Step(1);
        }

        private void CancelButtonOnClick(object sender, EventArgs eventArgs)
        {
            _controller.Step(-1);
        }

        private void _specrecInfo_Click(object sender, EventArgs e)
        {
            using (var h = new IntentHelper(this))
                h.External("https://www.catchlog.example/visherkenning");
        }

        /// <summary>
        /// The Tag holds the recognized fish name set by SetSpecRecResult; after a failed
        /// recognition it is empty and Fish is left as it was.
        /// </summary>
        private void _specrecResult_Click(object sender, EventArgs e)
        {
            var fish = (string) _specrecResult.Tag;
            if (!string.IsNullOrWhiteSpace(fish))
                Fish = fish;
        }

        private void _togglefishRec_Click(object sender, EventArgs e)
        {
            // The Tag holds 0 or 1 as an int; it is flipped here and ToggleFishRec then stores the
            // same value again.
            _togglefishRec.Tag = (int) _togglefishRec.Tag == 1 ? 0 : 1;
            ToggleFishRec((int)_togglefishRec.Tag == 1);
        }

        /// <summary>
        /// Keeps the Tag, text colour, label and saved preference in step. Turning it on
        /// immediately tries recognition on the current first picture.
        /// </summary>
        private void ToggleFishRec(bool active)
        {
            _togglefishRec.Tag = active ? 1 : 0;
            if (active)
            {
                _togglefishRec.SetTextColor(Color.ParseColor("#333333"));
                _togglefishRec.Text = "Aan";
                StartSpecRec();
            }
            else
            {
                _togglefishRec.SetTextColor(Color.ParseColor("#CCCCCC"));
                _togglefishRec.Text = "Uit";
            }

            _superActivityHelper.SaveBool("fishrec", active);
        }

        private void ToggleSharePictureOffOnClick(object sender, EventArgs eventArgs)
        {
            SharePictureToggle((TextView)sender);
        }

        private void ToggleSharePictureOnOnClick(object sender, EventArgs eventArgs)
        {
            SharePictureToggle((TextView) sender);
        }

        private void UnhookUiEvents()
        {
            _fishButton.Click -= FishButtonOnClick;
            _baitButton.Click -= BaitButtonOnClick;
            _techniqueButton.Click -= TechniqueButtonOnClick;
            _methodButton.Click -= MethodButtonOnClick;
            _watertypeButton.Click -= WatertypeButtonOnClick;
            _baitColourButton.Click -= BaitColourButtonOnClick;
            _buddyButton.Click -= BuddyButtonOnClick;

            _pictureSelectControls.ForEach(q => q.Click -= PictureSelectButtonOnClick);
            _pictureDeleteControls.ForEach(q => q.Click -= PictureDeleteButtonOnClick);

            _countDownButton.Click -= CountDownButtonOnClick;
            _countUpButton.Click -= CountUpButtonOnClick;
            _dateSpinner.Click -= DateSpinnerOnClick;
            _cancelButton.Click -= CancelButtonOnClick;
            _saveButton.Click -= SaveButtonOnClick;
            _toggleSizeExact.Click -= ToggleSizeExactOnClick;
            _toggleSizeClass.Click -= ToggleSizeClassOnClick;
            _toggleWeightGr.Click -= ToggleWeightGrOnClick;
            _toggleWeightPnd.Click -= ToggleWeightPndOnClick;
            _toggleWeightKG.Click -= ToggleWeightKgOnClick;
            _refreshWeatherBtn.Click -= RefreshWeatherBtnOnClick;
            _toggleSharePictureOn.Click -= ToggleSharePictureOnOnClick;
            _toggleSharePictureOff.Click -= ToggleSharePictureOffOnClick;
            _sizeClassButton.Click -= SizeClassButtonOnClick;
            _positionStatus.Click -= PositionStatusOnClick;
            _typeButton.Click -= TypeButtonOnClick;
            _weatherWindDirection.Click -= WeatherWindDirectionOnClick;
            _weatherWindForce.Click -= WeatherWindForceOnClick;
            _togglefishRec.Click -= _togglefishRec_Click;
            _specrecResult.Click -= _specrecResult_Click;
            _specrecInfo.Click -= _specrecInfo_Click;
            _copyOptionalBtn.Click -= CopyOptionalBtnOnClick;
            _clearOptionalBtn.Click -= ClearOptionalBtnOnClick;
            _usePreviousLocation.Click -= UsePreviousLocationOnClick;
        }

        /// <summary>
        /// Both request codes ignore resultCode. For code 1 a pick list returns "returnData" shaped
        /// "fieldId|value"; a missing intent or key, as after a cancel, changes nothing.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            switch (requestCode)
            {
                case 1: // Material select
                    if (data == null || !data.Extras.ContainsKey("returnData"))
                        break;
                    var dataBundle = data.GetStringExtra("returnData").Split('|');
                    HandleValueSelected(dataBundle);
                    break;
                case 2: // Image from file manager
                    if (data != null)
                        ProcessPicture(data.Data);
                    // The dialog is hidden even when no image came back; ProcessPicture hides it
                    // again after its own background work.
                    HideProgressDialog();
                    break;
            }
        }

        private void WeatherWindForceOnClick(object sender, EventArgs eventArgs)
        {
            var dlg = new AlertDialog.Builder(this);
            dlg.SetTitle("Windkracht");
            var items = _controller.WindForces();
            // The dialog callback runs on the UI thread and stores the chosen text through the
            // WindForce property.
            dlg.SetItems(items, (o, args) => WindForce = items[args.Which]);
            dlg.Show();
        }

        private void WeatherWindDirectionOnClick(object sender, EventArgs eventArgs)
        {
            var dlg = new AlertDialog.Builder(this);
            dlg.SetTitle("Windrichting");
            var items = _controller.WindDirections();
            dlg.SetItems(items, (o, args) => WindDirection = items[args.Which]);
            dlg.Show();
        }

        private void TypeButtonOnClick(object sender, EventArgs eventArgs)
        {
            var dlg = new AlertDialog.Builder(this);
            dlg.SetTitle("Dit is een:");
            var items = _controller.TypeNames();
            // Dialog positions are 0-based and Type is 1-based: tapping the first entry sets Type
            // 1.
            dlg.SetItems(items, (o, args) => Type = (args.Which + 1));
            dlg.Show();
        }

        private void ToggleWeightKgOnClick(object sender, EventArgs eventArgs)
        {
            WeightToggle((TextView)sender);
        }

        private void ToggleWeightPndOnClick(object sender, EventArgs eventArgs)
        {
            WeightToggle((TextView) sender);
        }

        private void ToggleWeightGrOnClick(object sender, EventArgs eventArgs)
        {
            WeightToggle((TextView) sender);
        }

        private void ShowMapBtnOnClick(object sender, EventArgs eventArgs)
        {
            ToggleMap();
        }

        private void PositionStatusOnClick(object sender, EventArgs eventArgs)
        {
            ToggleMap();
        }

        /// <summary>
        /// The same toggle serves the position label, so tapping it shows or hides the map.
        /// </summary>
        private void ToggleMap()
        {
            if (_mapHolder.Visibility == ViewStates.Visible)
                _mapHolder.Visibility = ViewStates.Gone;
            else
                _mapHolder.Visibility = ViewStates.Visible;
        }

        private void SizeClassButtonOnClick(object sender, EventArgs eventArgs)
        {
            var dlg = new AlertDialog.Builder(this);
            dlg.SetTitle("Lengteklasse");
            var items = _controller.LengthClasses();
            // Writes the chosen class straight into the button text, which is where the
            // LengthClass getter reads it.
            dlg.SetItems(items, (o, args) => _sizeClassButton.Text = items[args.Which]);
            dlg.Show();
        }

        /// <summary>
        /// With toggle true the mode flips; with false the current mode is only re-applied to the
        /// views. For example, exact mode toggled becomes class mode, which hides the length field
        /// and shows the class button.
        /// </summary>
        private void SelectSizeInput(bool toggle = true)
        {
            if (toggle)
                _sizeInputExact = !_sizeInputExact;

            _toggleSizeExact.SetTextColor(Color.ParseColor(_sizeInputExact ? "#333333" : "#CCCCCC"));

            _toggleSizeClass.SetTextColor(Color.ParseColor(!_sizeInputExact ? "#333333" : "#CCCCCC"));

            _lengthText.Visibility = _sizeInputExact ? ViewStates.Visible : ViewStates.Gone;

            _sizeClassButton.Visibility = !_sizeInputExact ? ViewStates.Visible : ViewStates.Gone;
        }

        private void ToggleSizeClassOnClick(object sender, EventArgs eventArgs)
        {
            // Acts only when the mode would actually change, so tapping the already active option
            // does nothing.
            if (_sizeInputExact)
                SelectSizeInput();
        }

        private void ToggleSizeExactOnClick(object sender, EventArgs eventArgs)
        {
            if (!_sizeInputExact)
                SelectSizeInput();
        }

        /// <summary>
        /// Works like a radio group: all three weight units are greyed and tagged 0, then the
        /// tapped one is darkened and tagged 1; the Weight getter reads these tags.
        /// </summary>
        private void WeightToggle(TextView active)
        {
            _toggleWeightGr.SetTextColor(Color.ParseColor("#CCCCCC"));
            _toggleWeightGr.Tag = 0;
            _toggleWeightPnd.SetTextColor(Color.ParseColor("#CCCCCC"));
            _toggleWeightPnd.Tag = 0;
            _toggleWeightKG.SetTextColor(Color.ParseColor("#CCCCCC"));
            _toggleWeightKG.Tag = 0;
            active.SetTextColor(Color.ParseColor("#333333"));
            active.Tag = 1;
        }

        /// <summary>
        /// Same radio scheme for the two share options; PictureIsPrivate reads the Tag of the off
        /// option.
        /// </summary>
        private void SharePictureToggle(TextView active)
        {
            _toggleSharePictureOn.SetTextColor(Color.ParseColor("#CCCCCC"));
            _toggleSharePictureOn.Tag = 0;
            _toggleSharePictureOff.SetTextColor(Color.ParseColor("#CCCCCC"));
            _toggleSharePictureOff.Tag = 0;
            active.SetTextColor(Color.ParseColor("#333333"));
            active.Tag = 1;
        }

        private void PictureSelectButtonOnClick(object sender, EventArgs eventArgs)
        {
            // Slots above 1 need supporter status; otherwise the upgrade screen opens and no
            // picture is chosen.
            var handleId = int.Parse(((ImageView)sender).Tag.ToString());
            if (handleId > 1 && !new ProfileManager(App.Environment).IsSupporter)
            {
                using (var h = new IntentHelper(this))
                    h.ShowSupporter("Upgrade om 5 foto's per vangst te uploaden!");
                return;
            }

            _currentPictureHandleIndex = handleId;

            SelectPicture();
        }

        private void FishButtonOnClick(object sender, EventArgs eventArgs)
        {
            // The resource id goes out as a string and comes back as returnData[0], where it is
            // parsed to find the target view.
            StartFishListView(Resource.Id.fishButton.ToString());
        }

        private void BaitButtonOnClick(object sender, EventArgs eventArgs)
        {
            StartBaitListView(Resource.Id.baitButton.ToString());
        }

        private void TechniqueButtonOnClick(object sender, EventArgs eventArgs)
        {
            // Logs the event before opening the generic text list for the "technique" category.
            AppInstance.Log(LogManager.EventType.MaterialTechnique);
            StartTextvalueListView("technique", Resource.Id.techniqueButton.ToString());
        }

        private void MethodButtonOnClick(object sender, EventArgs eventArgs)
        {
            AppInstance.Log(LogManager.EventType.MaterialMethod);
            StartTextvalueListView("method", Resource.Id.methodButton.ToString());
        }

        private void WatertypeButtonOnClick(object sender, EventArgs eventArgs)
        {
            AppInstance.Log(LogManager.EventType.MaterialWatertype);
            StartTextvalueListView("watertype", Resource.Id.watertypeButton.ToString());
        }

        private void BaitColourButtonOnClick(object sender, EventArgs eventArgs)
        {
            AppInstance.Log(LogManager.EventType.MaterialBaitcolour);
            StartTextvalueListView("baitcolour", Resource.Id.baitColourButton.ToString());
        }

        private void PictureDeleteButtonOnClick(object sender, EventArgs eventArgs)
        {
            // The controller drops the stored value first, then the slot's thumbnail and bitmap
            // are cleared.
            _currentPictureHandleIndex = int.Parse(((Button)sender).Tag.ToString());
            _controller.DeletePicture(_currentPictureHandleIndex);
            ClearPicture(_currentPictureHandleIndex);
        }

        private void CountDownButtonOnClick(object sender, EventArgs eventArgs)
        {
            // CountAdd keeps the count at 1 or more.
            CountAdd(-1);
        }

        private void CountUpButtonOnClick(object sender, EventArgs eventArgs)
        {
            CountAdd(1);
        }

        private void DateSpinnerOnClick(object sender, EventArgs eventArgs)
        {
            var dates = VangstenApp.Domain.Settings.Global.DateNames;

            var dlg = new AlertDialog.Builder(this);
            dlg.SetTitle("Wanneer gevangen");
            dlg.SetItems(dates, (o, args) =>
            {
                var item = dates[args.Which];
                _dateSpinner.Text = item;
                // Only the last date option shows the date picker; the comparison ignores case.
                _datePicker.Visibility = item.ToLower() == dates.Last().ToLower() ? ViewStates.Visible : ViewStates.Gone;
            });
            dlg.Show();
        }

        /// <summary>
        /// Does its work on the thread pool: the image is scaled to at most the "foto_maxbreed"
        /// global value (1200 by default), saved as a full-quality JPEG in the user's personal
        /// folder, handed to the controller and shown as a thumbnail. Any failure is logged and the
        /// progress dialog is hidden either way.
        /// </summary>
        private void ProcessPicture(Android.Net.Uri uri)
        {
            if (uri != null)
            {
                Task.Run(() =>
                {
                    ShowProgressDialog("", "De foto wordt ingesteld...");

                    try
                    {
                        var path = Android.Net.Uri.Parse(uri.ToString());
                        if (path != null)
                        {
                            var scaleTo = App.Environment.GetGlobalValueInt("foto_maxbreed", 1200);
                            using (var bitmap = BitmapHelper.SizedFromUri(this, path, scaleTo, true))
                            {
                                // For slot 3 this gives "<_tmpImgName>-3.jpg", so each slot
                                // overwrites only its own file.
                                var tmpFileName = string.Format("{0}-{1}.jpg", _tmpImgName, _currentPictureHandleIndex);
                                var filePath = App.Environment.UserPersonalPath(tmpFileName);
                                using (var strm = App.Environment.GetFileWriteStream(filePath))
                                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, strm);
                                _controller.SetPictureValue(filePath, _currentPictureHandleIndex);
                                // The thumbnail is decoded again from the saved file, so disposing
                                // the scaled bitmap at the end of the using block does not affect
                                // what is shown.
                                ShowPictureFromUri(filePath, _currentPictureHandleIndex);

                                // ShowPictureFromUri and StartSpecRec both post to the UI thread
                                // in this order, so recognition reads slot 1 after the new
                                // thumbnail is stored there.
                                if (_superActivityHelper.GetBool("fishrec", false) && _currentPictureHandleIndex == 1)
                                    StartSpecRec();
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        new ExceptionManager(App.Environment).LogExceptionAsync(exception, "On ProcessPicture > threadpool, uri: " + uri);
                    }

                    HideProgressDialog();
                });
            }
        }

        /// <summary>
        /// On the UI thread, takes the slot 1 thumbnail and returns if there is none. Setting the
        /// status Tag to 1 keeps SpecrecAnim pulsing until SetSpecRecResult resets it. The bitmap
        /// is encoded as PNG, which ignores the quality argument, into a memory stream that is
        /// disposed as soon as the controller call returns.
        /// </summary>
        private void StartSpecRec()
        {
            if (!_ui)
            {
                return;
            }

            RunOnUiThread(() =>
            {
                try
                {
                    var bmp = _currentBitmaps.Count > 0 ? _currentBitmaps[0] : null;
                    if (bmp == null)
                        return;
                    
                    _specrecStatus.Visibility = ViewStates.Visible;
                    _specrecStatus.Text = "Bezig met visherkenning...";
                    _specrecStatus.Tag = 1;
                    SpecrecAnim();

                    using (var ms = new MemoryStream())
                    {
                        bmp.Compress(Bitmap.CompressFormat.Png, 0, ms);
                        _controller.StartSpecRec(ms);
                    }
                }
                catch
                { }
            });
        }

        /// <summary>
        /// A timer ticks every 500 ms on a worker thread and posts each step to the UI thread.
        /// While the status Tag is 1 the alpha alternates between 1.0 and 0.5, each fade lasting
        /// 400 ms so it ends before the next tick. Tag 0 stops the timer, restores full opacity and
        /// disposes it.
        /// </summary>
        private void SpecrecAnim()
        {
            var minFade = 0.5f;
            var timer = new System.Timers.Timer
            {
                Interval = 500,
                Enabled = true
            };
            timer.Elapsed += (sender, e) =>
            {
                RunOnUiThread(() =>
                {
                    try
                    {
                        if ((int)_specrecStatus.Tag == 0)
                        {
                            timer.Stop();
                            _specrecStatus.Animate().Alpha(1.0f).SetDuration(1).Start();
                            timer.Dispose();
                            return;
                        }
                        var curFade = _specrecStatus.Alpha;
                        // Example: alpha 1.0 fades to 0.5; on the next tick it reads 0.5, which is
                        // not 1.0, so it fades back to 1.0.
                        _specrecStatus.Animate().Alpha(curFade == 1.0f ? minFade : 1.0f).SetDuration(400).Start();
                    }
                    catch { }
                    
                });
            };
            timer.Start();
        }

        /// <summary>
        /// Setting the Tag to 0 stops the pulsing status animation. On "OK" with at least one
        /// species the first species and first score are shown as a pair, e.g. species {"A","B"}
        /// and scores {"87","5"} give "A (87%)", and the name goes into the Tag for a tap to copy.
        /// Any other status clears the result and shows the status text as a toast.
        /// </summary>
        public void SetSpecRecResult(string status, string[] species, string[] scores)
        {
            RunOnUiThread(() =>
            {
                _specrecInfo.Visibility = ViewStates.Visible;
                _specrecStatus.Tag = 0;
                if (status == "OK" && species.Length > 0)
                {
                    var fish = species[0];
                    _specrecStatus.Text = "Herkend:";
                    _specrecResult.Text = fish + " (" + scores[0] + "%)";
                    _specrecResult.Tag = fish;
                }
                else
                {
                    _specrecStatus.Text = "Niet herkend";
                    _specrecResult.Text = "";
                    _specrecResult.Tag = "";
                    ShowToastDialog(status);
                }
            });
        }

        /// <summary>
        /// Setting the step immediately redraws the panels, button labels and title.
        /// </summary>
        public int Step
        {
            get { return _step; }
            set
            {
                _step = value;
                showStep();
            }
        }

        /// <summary>
        /// Shows exactly one panel for steps 1 to 3. Reaching step 3 on a new catch fetches weather
        /// once, guarded by `_remoteWeatherSet`. Step must stay within 1..3 because the title is
        /// looked up with titles[Step - 1].
        /// </summary>
        private void showStep()
        {
            switch (_step)
            {
                case 1:
                    _catchStepPanel.Visibility = ViewStates.Visible;
                    _waterStepPanel.Visibility = ViewStates.Gone;
                    _optionalStepPanel.Visibility = ViewStates.Gone;
                    break;
                case 2:
                    _catchStepPanel.Visibility = ViewStates.Gone;
                    _waterStepPanel.Visibility = ViewStates.Visible;
                    _optionalStepPanel.Visibility = ViewStates.Gone;
                    break;
                case 3:
                    _catchStepPanel.Visibility = ViewStates.Gone;
                    _waterStepPanel.Visibility = ViewStates.Gone;
                    _optionalStepPanel.Visibility = ViewStates.Visible;

                    if (!_remoteWeatherSet && _controller.NewCatch)
                    {
                        _controller.GetWeatherAsync(LatLong);
                        _remoteWeatherSet = true;
                    }
                    break;
            }

            // Each step starts scrolled to the top.
            _mainScrollView.ScrollTo(0, 0);

            _cancelButton.Text = Step == 1 ? "Annuleren" : "Vorige";
            _saveButton.Text = Step == 3 ? "Opslaan" : "Volgende";

            var titles = new[] { "Vangst", "Water", "Overige" };
            SetTitleLabel($"{titles[Step - 1]} ({Step}/3)");
        }

        public void SetWeatherStatus(string status)
        {
            if (!_ui)
            {
                return;
            }

            RunOnUiThread(() => { _weatherStatus.Text = status; });
        }

        public void SetTitleLabel(string text)
        {
            if (!_ui)
            {
                return;
            }

            RunOnUiThread(() => { _titleLabel.Text = text; });
        }

        /// <summary>
        /// Returns for a null or empty stream. Otherwise the stream is disposed here, and the image
        /// is decoded at full size, unlike the 266-pixel thumbnail made from a path.
        /// </summary>
        public void ShowPictureFromStream(Stream strm, int index)
        {
            if (!_ui)
            {
                return;
            }
            
            if (strm == null || strm.Length == 0)
                return;

            using (strm)
            {
                var bmp = BitmapFactory.DecodeStream(strm);
                ShowPicture(bmp, index);
            }
        }

        /// <summary>
        /// Decodes a 266-pixel thumbnail from the file; any failure is logged and not rethrown, so
        /// the slot keeps its previous image.
        /// </summary>
        public void ShowPictureFromUri(string path, int index)
        {
            if (!_ui)
            {
                return;
            }
            
            try
            {
                var bmp = BitmapHelper.SizedFromPath(this, path, 266);
                ShowPicture(bmp, index);
            }
            catch (Exception exception)
            {
                new ExceptionManager(App.Environment).LogExceptionAsync(exception, "Path: " + path);
            }
        }

        public void Disable()
        {
            if (!_ui)
            {
                return;
            }

            // Hides the whole scroll view; Enable shows it again.
            RunOnUiThread(() => { _mainScrollView.Visibility = ViewStates.Gone; });
        }

        public void Enable()
        {
            if (!_ui)
            {
                return;
            }

            RunOnUiThread(() => { _mainScrollView.Visibility = ViewStates.Visible; });
        }

        /// <summary>
        /// Runs after binding. SelectSizeInput(false) applies the mode that the Length and
        /// LengthClass setters may have changed without updating the views, then the form is shown
        /// with no focused field and the GPS status is refreshed.
        /// </summary>
        public void Ready()
        {
            if (!_ui)
            {
                return;
            }

            RunOnUiThread(() =>
            {
                SelectSizeInput(false);
                _mainInputView.Visibility = ViewStates.Visible;
                FocusNothing();
                SetGpsStatus();
            });
        }

        /// <summary>
        /// When position use is off, the loading indicator is hidden before the map is added; the
        /// using block disposes only the wrapper returned by FindViewById.
        /// </summary>
        public override void AddMap(bool getCurrentLocation)
        {
            var environment = new EnvironmentProvider(this);
            if (!environment.UsePosition)
            {
                using (var loader = FindViewById<ViewGroup>(Resource.Id.loader))
                    loader.Visibility = ViewStates.Gone;
            }
                
            base.AddMap(getCurrentLocation);
        }

        /// <summary>
        /// Fetches weather for a new catch once a position is known and position use is on. Unlike
        /// showStep, it leaves `_remoteWeatherSet` untouched.
        /// </summary>
        protected override async void PositionFound()
        {
            if (_controller.NewCatch && App.Environment.UsePosition)
            {
                await _controller.GetWeatherAsync(_latLong);
            }
        }

        /// <summary>
        /// The base class receives an empty status while the text goes to this screen's own label;
        /// the null check covers calls made before the label field is assigned.
        /// </summary>
        protected override void SetLocationStatus(string statusText)
        {
            base.SetLocationStatus("");
            var c = _positionStatus;
            if (c == null)
                return;
            c.Text = statusText;
        }

        /// <summary>
        /// Text that does not parse counts as 0 and the result never goes below 1. For example "3"
        /// with -1 gives 2, "1" with -1 gives 1, and "" with +1 gives 1.
        /// </summary>
        private void CountAdd(int count)
        {
            var value = 0;
            int.TryParse(_countText.Text, out value);
            value += count;
            if (value < 1)
                value = 1;
            _countText.Text = value.ToString();
        }

        /// <summary>
        /// returnData is [view id, value]. The bait button takes the value as a bait string. For
        /// the buddy button the value is split on '#', with part 1 as the numeric id and part 2 as
        /// the name, e.g. "x#42#Name" becomes WithBuddy "42|Name". Any other view gets the value as
        /// its text. Focus then moves to the next input: an EditText receives focus, anything else
        /// leaves no field focused.
        /// </summary>
        private void HandleValueSelected(string[] returnData)
        {
            var fieldIdString = returnData[0];
            var value = returnData[1];

            var fieldId = int.Parse(fieldIdString);
            var source = FindViewById(fieldId) as TextView;

            if (Resource.Id.baitButton == fieldId)
                BaitString = value;
            else if (fieldId == Resource.Id.buddyButton)
            {
                var parts = value.Split('#');
                var serverId = int.Parse(parts[1]);
                var remoteName = parts[2];
                WithBuddy = string.Format("{0}|{1}", serverId, remoteName);
            }
            else
            {
                source.Text = value;
            }

            var nextField = GetNextEditField(source);
            
            if (nextField == null)
                return;


            if (nextField.GetType() == typeof(EditText))
                nextField.RequestFocusFromTouch();
            else
                FocusNothing();
        }

        /// <summary>
        /// Moving focus to the scroll view takes it off every input, and the soft keyboard is
        /// hidden.
        /// </summary>
        private void FocusNothing()
        {
            _view.RequestFocusFromTouch();
            Window.SetSoftInputMode(SoftInput.StateHidden);
        }

        /// <summary>
        /// Ignores null. On the UI thread the slot's old bitmap is released before the new one is
        /// stored and shown, and the delete button appears. Slots above 1 go to full opacity;
        /// ClearPicture dims them to 0.5 again.
        /// </summary>
        private void ShowPicture(Bitmap bmp, int index)
        {
            if (bmp == null)
                return;

            RunOnUiThread(() =>
            {
                ReleaseBitmap(index);
                _currentBitmaps[index - 1] = bmp;
                _pictureSelectControls[index - 1].SetImageBitmap(_currentBitmaps[index - 1]);
                _pictureDeleteControls[index - 1].Visibility = ViewStates.Visible;
                if (index > 1)
                    _pictureSelectControls[index - 1].Alpha = 1.0f;
                FocusNothing();
            });
        }

        /// <summary>
        /// If read permission is missing and asking is allowed, it requests the permission and
        /// stops; the grant callback calls back with ask false so a second request is not made.
        /// With ask false the gallery picker opens regardless, returning under request code 2.
        /// </summary>
        private void SelectPicture(bool ask = true)
        {
            if (CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) != Android.Content.PM.Permission.Granted 
                && ask)
            {
                ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.ReadExternalStorage }, PermissionStorageCode);
                return;
            }

            var intent = new Intent(Intent.ActionPick,
                MediaStore.Images.Media.ExternalContentUri);
            intent.SetType("image/*");
            StartActivityForResult(intent, 2);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            // Only the first grant result is checked, and only for the storage request code.
            if (grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted && requestCode == PermissionStorageCode)
            {
                SelectPicture(false);
            }
        }

        /// <summary>
        /// Opens the shared list screen for one text-value category; the chosen value returns under
        /// request code 1 together with fieldId.
        /// </summary>
        private void StartTextvalueListView(string type, string fieldId)
        {
            var myIntent = new Intent(this, typeof(GenericListView));
            myIntent.PutExtra("listtype", "textvalues");
            myIntent.PutExtra("category", type);
            myIntent.PutExtra("fieldId", fieldId);
            StartActivityForResult(myIntent, 1);
        }

        private void StartBaitListView(string fieldId)
        {
            var myIntent = new Intent(this, typeof(BaitListView));
            myIntent.PutExtra("fieldId", fieldId);
            myIntent.PutExtra("title", "Selecteer aassoort");
            StartActivityForResult(myIntent, 1);
        }

        private void StartFishListView(string fieldId)
        {
            var myIntent = new Intent(this, typeof(FishListView));
            myIntent.PutExtra("fieldId", fieldId);
            myIntent.PutExtra("title", "Selecteer vissoort");
            StartActivityForResult(myIntent, 1);
        }

        /// <summary>
        /// Finds the next EditText or Button after `current`. It first tries the next sibling; if
        /// there is none it climbs one level, takes the parent's next sibling and descends into its
        /// first child when that is a group. It then scans forward, entering each group at its
        /// first child. Types are compared exactly, so subclasses do not match, and reaching the
        /// end of a group returns null.
        /// </summary>
        private View GetNextEditField(View current)
        {
            var parent = current.Parent as ViewGroup;
            if (parent == null)
                return null;

            var i = parent.IndexOfChild(current) + 1;
            var nextControl = parent.GetChildAt(i);
            if (nextControl == null)
            {
                var prevParent = parent;
                parent = parent.Parent as ViewGroup;
                nextControl = parent.GetChildAt(i = parent.IndexOfChild(prevParent) + 1);
                if (nextControl is ViewGroup)
                {
                    parent = nextControl as ViewGroup;
                    nextControl = parent.GetChildAt(0);
                    i = 0;
                }
            }
            while (nextControl != null && (nextControl.GetType() != typeof(EditText) && nextControl.GetType() != typeof(Button)))
            {
                i++;
                nextControl = parent.GetChildAt(i);
                if (nextControl is ViewGroup)
                {
                    parent = nextControl as ViewGroup;
                    nextControl = parent.GetChildAt(0);
                    i = 0;
                }
            }

            return nextControl;
        }

        private void SetPictureShareBtnStatus(bool enabled)
        {

        }

        #region ICatchViewmodel
        public int? Id { get; set; }
        /// <summary>
        /// Read from the "id" extra in OnCreate; 0 when the screen opened without one.
        /// </summary>
        public int RemoteId { get; set; }
        /// <summary>
        /// Passes straight through to the controller, which holds the picture value.
        /// </summary>
        public string Picture { get { return _controller.PicturesValue; } set { _controller.PicturesValue = value; } }
        /// <summary>
        /// On the UI thread, puts the placeholder image back, hides the delete button, disposes and
        /// forgets the slot's bitmap, and dims slots above 1 to half opacity.
        /// </summary>
        private void ClearPicture(int index)
        {
            RunOnUiThread(() =>
            {
                _pictureSelectControls[index - 1].SetImageResource(Resource.Drawable.no_image);
                _pictureDeleteControls[index - 1].Visibility = ViewStates.Gone;
                _currentBitmaps[index - 1].Dispose();
                _currentBitmaps[index - 1] = null;
                if (index > 1)
                    _pictureSelectControls[index - 1].Alpha = 0.5f;
            });
        }

        public bool PictureIsPrivate
        {
            // Private means the off option is selected (Tag 1); the setter selects the matching
            // option on the UI thread.
            get { return (int) _toggleSharePictureOff.Tag == 1; }
            set { RunOnUiThread(() => SharePictureToggle(value ? _toggleSharePictureOff : _toggleSharePictureOn)); }
        }

        public int Count
        {
            // The "0" prefix makes empty text parse as 0: "" becomes "0" giving 0, and "5" becomes
            // "05" giving 5. Text with non-digits makes int.Parse throw.
            get { return int.Parse("0" + _countText.Text); }
            set
            {
                if (!_ui)
                {
                    return;
                }

                // Zero or negative counts are shown as 1.
                RunOnUiThread(() => _countText.Text = value > 0 ? value.ToString() : "1");
            }
        }

        public string Fish
        {
            get { return _fishButton.Text; }
            set
            {
                if (!_ui)
                {
                    return;
                }

                RunOnUiThread(() => _fishButton.Text = value);
            }
        }

        public string Species
        {
            // Looks up all fish and returns the species of the first whose name equals the fish
            // button text exactly, or an empty string when none matches. The setter ignores its
            // value.
            get { using (var m = new FishManager(new AndroidSqlWrapperProvider(), App.Environment))
                {
                    var fish = m.GetAll().FirstOrDefault(q => q.Name == Fish);
                    return fish != null ? fish.Species : string.Empty;
                } } 
            set {}
        }

        public string Method
        {
            get { return _methodButton.Text; }
            set
            {
                if (!_ui)
                {
                    return;
                }

                RunOnUiThread(() => _methodButton.Text = value);
            }
        }

        public string Technique
        {
            get { return _techniqueButton.Text; }
            set
            {
                if (!_ui)
                {
                    return;
                }

                RunOnUiThread(() => _techniqueButton.Text = value);
            }
        }

        public int Length
        {
            // Returns 0 in class mode; otherwise the typed number, with empty text read as 0.
            get { return !_sizeInputExact ? 0 : int.Parse("0" + _lengthText.Text); }
            set
            {
                if (!_ui)
                {
                    return;
                }

                RunOnUiThread(() =>
                {
                    // A positive length switches the mode to exact and zero clears the field; the
                    // views follow only when SelectSizeInput runs, as in Ready.
                    if (value > 0)
                        _sizeInputExact = true;

                    _lengthText.Text = value > 0 ? value.ToString() : "";
                });
            }
        }

        public string LengthClass
        {
            get { return _sizeInputExact ? "" : _sizeClassButton.Text; }
            set
            {
                if (!_ui)
                {
                    return;
                }

                RunOnUiThread(() =>
                {
                    // A class switches the mode to class input only when no exact length is
                    // currently set; an empty value restores the placeholder button text.
                    if (!string.IsNullOrEmpty(value) && Length == 0)
                        _sizeInputExact = false;

                    _sizeClassButton.Text = !string.IsNullOrEmpty(value) ? value : "Lengte...";
                });
            }
        }

        /// <summary>
        /// Produced as "&lt;integer&gt; &lt;unit&gt;", where the unit comes from the toggle tags,
        /// pound checked before kilo and gram as the default. For example, text "750" with the kilo
        /// toggle tagged 1 gives "750 kilo". Empty or non-integer text gives an empty string.
        /// </summary>
        public string Weight
        {
            get
            {
                var metric = "gram";
                if ((int) _toggleWeightPnd.Tag == 1)
                    metric = "pond";
                else if ((int) _toggleWeightKG.Tag == 1)
                    metric = "kilo";
                var weightString = _weightText.Text;
                if (!string.IsNullOrEmpty(weightString))
                {
                    var weight = 0;
                    if (int.TryParse(weightString, out weight))
                    {
                        return $"{weight} {metric}";
                    }
                }

                return string.Empty;
            }
            set
            {
                if (!_ui)
                {
                    return;
                }

                RunOnUiThread(() =>
                {
                    // Splits on spaces: the first part becomes the number and the second picks the
                    // unit toggle, ignoring case. An unknown unit leaves the toggles as they are,
                    // and a value with no space clears the text.
                    if (!string.IsNullOrEmpty(value) && value.Contains(" "))
                    {
                        var parts = value.Split(' ');
                        _weightText.Text = parts[0];
                        if (parts[1].ToLower().Trim() == "gram")
                            WeightToggle(_toggleWeightGr);
                        else if (parts[1].ToLower().Trim() == "pond")
                            WeightToggle(_toggleWeightPnd);
                        else if (parts[1].ToLower().Trim() == "kilo")
                            WeightToggle(_toggleWeightKG);
                    }
                    else
                    {
                        _weightText.Text = string.Empty;
                    }
                });
            }
        }

        public string WaterType
        {
            get { return _watertypeButton.Text; }
            set
            {
                if (!_ui)
                {
                    return;
                }

                RunOnUiThread(() => _watertypeButton.Text = value);
            }
        }

        public string Comments
        {
            get { return _commentsText.Text; }
            set
            {
                if (!_ui)
                {
                    return;
                }

                RunOnUiThread(() => _commentsText.Text = value);
            }
        }

        public DateTime Date
        {
            // Maps the spinner text to a date: entry 2 is yesterday, entry 3 is two days ago,
            // entry 4 is the picker's date, and anything else is today. A future date is capped at
            // today.
            get
            {
                var dates = VangstenApp.Domain.Settings.Global.DateNames;
                var d = DateTime.Now.Date;
                if (_dateSpinner.Text == dates[2])
                    d = DateTime.Now.AddDays(-1).Date;
                else if (_dateSpinner.Text == dates[3])
                    d = DateTime.Now.AddDays(-2).Date;
                else if (_dateSpinner.Text == dates[4])
                    d = _datePicker.DateTime.Date;

                return d <= DateTime.Now.Date ? d : DateTime.Now.Date;
            }
            set
            {
                if (!_ui)
                {
                    return;
                }

                // The default entry is 0 when RemoteId is 0 and 1 otherwise. Yesterday maps to 2
                // and two days ago to 3. Anything more than two days back maps to 4 and shows the
                // picker, e.g. five days ago gives TotalDays above 2 and so 4.
                var index = RemoteId == 0 ? 0 : 1;
                if (value == DateTime.Now.Date.AddDays(-1))
                {
                    index = 2;
                }
                else if (value == DateTime.Now.Date.AddDays(-2))
                {
                    index = 3;
                }
                else if (DateTime.Now.Subtract(value).TotalDays > 2)
                {
                    index = 4;
                }
                
                RunOnUiThread(() =>
                {
                    _datePicker.DateTime = value;
                    _dateSpinner.Text = VangstenApp.Domain.Settings.Global.DateNames[index];
                    _datePicker.Visibility = index == 4 ? ViewStates.Visible : ViewStates.Gone;
                });
            }
        }

        public string Time
        {
            get
            {
                // Only for a catch with RemoteId 0 and the spinner reading "nu", ignoring case:
                // the time is now minus three minutes, e.g. 14:05 gives "14:02". Any other case
                // gives an empty string, and the setter ignores its value.
                if (this.RemoteId == 0 && this._dateSpinner.Text.ToLower() == "nu")
                    return DateTime.Now.AddMinutes(-3).ToString("HH:mm");
                return "";
            }
            set
            {
            }
        }

        public int WaterDepth
        {
            // Empty text reads as 0 through the "0" prefix; the setter shows 0 or less as an empty
            // field.
            get { return int.Parse("0" + _waterDepthText.Text); }
            set
            {
                if (!_ui)
                {
                    return;
                }

                RunOnUiThread(() => _waterDepthText.Text = value > 0 ? value.ToString() : "");
            }
        }

        public int CatchDepth
        {
            get { return int.Parse("0" + _catchDepthText.Text); }
            set
            {
                if (!_ui)
                {
                    return;
                }

                RunOnUiThread(() => _catchDepthText.Text = value > 0 ? value.ToString() : "");
            }
        }

        public string BaitString
        {
            // The raw string last selected or bound; the setter ignores values while `_ui` is
            // false, and then the string is not stored either.
            get { return _baitString; }
            set
            {
                if (!_ui)
                {
                    return;
                }

                _baitString = value;
                // MyBaitModel splits the raw string into name, colour and size, and each part goes
                // through its own setter, each of which posts to the UI thread.
                var bait = new MyBaitModel(_baitString);
                BaitName = bait.Name;
                BaitColour = bait.Colour;
                BaitLength = bait.Size;
            }
        }

        public string BaitName
        {
            get { return _baitButton.Text; }
            set
            {
                if (!_ui)
                {
                    return;
                }

                RunOnUiThread(() => _baitButton.Text = value);
            }
        }

        public string BaitColour
        {
            // Empty while the bait details panel is hidden or the button still shows placeholder
            // text containing "...".
            get { return _baitSpecsPanel.Visibility != ViewStates.Visible || _baitColourButton.Text.Contains("...") ? string.Empty : _baitColourButton.Text; }
            set
            {
                if (!_ui)
                {
                    return;
                }

                RunOnUiThread(() => { _baitColourButton.Text = !string.IsNullOrEmpty(value) ? value : ""; });
            }
        }

        public int BaitLength
        {
            // 0 while the bait details panel is hidden or the size field is empty.
            get { return _baitSpecsPanel.Visibility != ViewStates.Visible ? 0 : int.Parse("0" + _baitSizeText.Text); }
            set
            {
                if (!_ui)
                {
                    return;
                }

                RunOnUiThread(() => _baitSizeText.Text = value > 0 ? value.ToString() : string.Empty);
            }
        }

        public int Type
        {
            get
            {
                // Lowercases the button text, removes the "dit is een:" prefix and finds the text
                // among the lowercased type names, returning a 1-based position. For example,
                // names {"A","B"} with button text "b" give 2. No match gives 1.
                var txt = _typeButton.Text.ToLower().Replace("dit is een:", "").Trim();
                var types = _controller.TypeNames().Select(q => q.ToLower()).ToList();
                if (!string.IsNullOrEmpty(txt) && types.Contains(txt))
                    return types.IndexOf(txt) + 1;
                return 1;
            }
            set
            {
                // Writes the lowercased name at position value minus 1, so 0 or less shows the
                // first name; unlike most setters it does not check `_ui`.
                RunOnUiThread(
                    () =>
                        _typeButton.Text = _controller.TypeNames()[(value > 0 ? value - 1 : 0)].ToLower());
            }
        }

        /// <summary>
        /// The four weather fields pass text straight to and from the views; their setters post to
        /// the UI thread without a `_ui` check.
        /// </summary>
        public string Temperature { get { return _weatherTemp.Text; } set { RunOnUiThread(() => _weatherTemp.Text = value); } }

        public string Pressure { get { return _weatherPressure.Text; } set { RunOnUiThread(() => _weatherPressure.Text = value); } }

        public string WindDirection { get { return _weatherWindDirection.Text; } set { RunOnUiThread(() => _weatherWindDirection.Text = value); } }

        public string WindForce { get { return _weatherWindForce.Text; } set { RunOnUiThread(() => _weatherWindForce.Text = value); } }

        /// <summary>
        /// Set the first time step 3 fetches weather, so later visits to that step do not fetch
        /// again.
        /// </summary>
        private bool _remoteWeatherSet;

        private string _baitString;

        private string _withBuddyString;

        /// <summary>
        /// Holds "serverId|name" as built by HandleValueSelected. The new value is stored inside
        /// the posted UI action, so the getter returns it only after that action has run. Empty
        /// clears the button, a two-part value shows the name, and any other shape leaves the
        /// button text unchanged.
        /// </summary>
        public string WithBuddy
        {
            get
            {
                return _withBuddyString;
            }
            set
            {
                RunOnUiThread(() =>
                {
                    try
                    {
                        _withBuddyString = value;

                        if (string.IsNullOrWhiteSpace(value))
                        {
                            _buddyButton.Text = "";
                            return;
                        }

                        var parts = (value ?? "").Split(new [] {"|"}, StringSplitOptions.None);
                        if (parts.Length == 2)
                        {
                            _buddyButton.Text = parts[1];
                            return;
                        }
                    }
                    catch
                    {
                    }
                });
            }
        }

        #endregion
    }
}
