/*
 * An activity with a map for starting or stopping a session. It implements ISessionUI, so
 * SessionController can read and write the form through its properties and switch between the
 * new-session and current-session panels. OnCreate binds the views before the base runs, then
 * creates the helper and the controller and starts an update on a background task. Clicks are
 * hooked in OnResume and unhooked in OnPause. The status button either stops the current session
 * or starts a new one; in both cases the result is recorded through SessionHelper before the
 * activity closes.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Vangsten.Bases;
using Vangsten.Data;
using Vangsten.Helpers;
using VangstenApp.Domain;
using VangstenApp.Domain.UI.Contracts;
using VangstenApp.Domain.UI.Controllers;

namespace Vangsten
{
    [Activity(Icon = "@drawable/icon_start", WindowSoftInputMode = SoftInput.StateHidden)]
    public class EditSession : SuperMapActivity, ISessionUI
    {
        private SessionController _controller;
        private SessionHelper _sessionHelper;
        /// <summary>
        /// True while the current-session panel is shown. It is set only in ShowNewSession and
        /// ShowCurrentSession and decides what the status button does.
        /// </summary>
        private bool _current;

        private ViewGroup _newPanel;
        private ViewGroup _currentPanel;
        private TextView _currentLabel;
        private Button _selectSpecies;
        private Button _selectRods;
        private Button _selectDateEnd;
        private Button _selectTimeEnd;
        private EditText _inputComment;
        private TextView _positionStatus;
        private Button _statusBtn;

        public int? Id { get; set; }
        public int RemoteId { get; set; }
        public int UserId { get; set; }
        public DateTime Date { get; set; }
        public string TimeStart { get; set; }
        public string Status { get; set; }

        public string Species
        {
            get { return _selectSpecies.Text; }
            set { _selectSpecies.Text = value; }
        }

        public byte Rods
        {
            get
            {
                byte rods;
                // The number is the first word of the button text: "3 hengels" gives 3, while text
                // that does not start with a number gives 1.
                return byte.TryParse(_selectRods.Text.Split(' ')[0], out rods) ? rods : (byte)1;
            }
            // Only values above 1 get the plural, so 0 also shows "1 hengel".
            set { _selectRods.Text = value > 1 ? value + " hengels" : "1 hengel"; }
        }

        public DateTime? DateEnd
        {
            get
            {
                // The label is mapped back to a day relative to today. Any label other than the
                // two known ones, "Vandaag" included, gives today, so the getter never returns
                // null.
                switch (_selectDateEnd.Text.ToLower())
                {
                    case "morgen":
                        return DateTime.Now.AddDays(1).Date;
                    case "overmorgen":
                        return DateTime.Now.AddDays(2).Date;
                    default:
                        return DateTime.Now.Date;
                }
            }
            set
            {
                // Counts whole days from today: an end two days ahead shows "Overmorgen" and one
                // day ahead shows "Morgen". Null, past or later dates all show "Vandaag".
                var days = value.HasValue ? (value.Value.Date - DateTime.Now.Date).Days : 0;
                RunOnUiThread(() => _selectDateEnd.Text = days == 2 ? "Overmorgen" : days == 1 ? "Morgen" : "Vandaag");
            }
        }

        public string TimeEnd
        {
            get { return _selectTimeEnd.Text; }
            set { _selectTimeEnd.Text = value; }
        }

        public string Comments
        {
            get { return _inputComment.Text; }
            set { _inputComment.Text = value; }
        }

        public string CurrentSessionString
        {
            get { return _currentLabel.Text; }
            // The setter posts to the UI thread, so it can be set from work running elsewhere,
            // such as the update started with Task.Run in OnCreate.
            set { RunOnUiThread(() => _currentLabel.Text = value); }
        }

        protected override void HookControls()
        {
            base.HookControls();
            _newPanel = FindViewById<ViewGroup>(Resource.Id.NewPanel);
            _currentPanel = FindViewById<ViewGroup>(Resource.Id.CurrentPanel);
            _currentLabel = FindViewById<TextView>(Resource.Id.CurrentLabel);
            _selectSpecies = FindViewById<Button>(Resource.Id.SelectSpecies);
            _selectRods = FindViewById<Button>(Resource.Id.SelectRods);
            _selectDateEnd = FindViewById<Button>(Resource.Id.SelectDateEnd);
            _selectTimeEnd = FindViewById<Button>(Resource.Id.SelectTimeEnd);
            _inputComment = FindViewById<EditText>(Resource.Id.InputComment);
            _positionStatus = FindViewById<TextView>(Resource.Id.PositionStatus);
            _statusBtn = FindViewById<Button>(Resource.Id.StatusBtn);
        }

        protected override void ReleaseControls()
        {
            try
            {
                base.ReleaseControls();
                _newPanel.Dispose();
                _currentPanel.Dispose();
                _currentLabel.Dispose();
                _selectSpecies.Dispose();
                _selectRods.Dispose();
                _selectDateEnd.Dispose();
                _selectTimeEnd.Dispose();
                _inputComment.Dispose();
                _positionStatus.Dispose();
                _statusBtn.Dispose();
            }
            catch
            { }
        }

        protected override void OnCreate(Bundle bundle)
        {
            // The content view is set and the controls are bound before base.OnCreate, so anything
            // the base does with them finds them in place.
            SetContentView(Resource.Layout.EditSession);
            HookControls();

            base.OnCreate(bundle);

            _sessionHelper = new SessionHelper(this);
            _controller = new SessionController(this, new AndroidSqlWrapperProvider(), App.Environment);

            AddMap(true);

            // a session the site reported active (app://sessionupdate) is fetched when it is not on the phone yet
            var forceSync = _sessionHelper.GetActiveSession() != null;
            // Runs on a thread-pool thread and is not awaited, so creating the activity does not
            // wait for the update.
            Task.Run(() => _controller.UpdateAsync(forceSync));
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
            try
            {
                ReleaseControls();
                _controller = null;
                base.OnDestroy();
            }
            catch { }
        }

        private void HookUiEvents()
        {
            _selectSpecies.Click += SelectSpeciesOnClick;
            _selectRods.Click += SelectRodsOnClick;
            _selectDateEnd.Click += SelectDateEndOnClick;
            _selectTimeEnd.Click += SelectTimeEndOnClick;
            _statusBtn.Click += StatusBtnOnClick;
        }

        private void UnhookUiEvents()
        {
            _selectSpecies.Click -= SelectSpeciesOnClick;
            _selectRods.Click -= SelectRodsOnClick;
            _selectDateEnd.Click -= SelectDateEndOnClick;
            _selectTimeEnd.Click -= SelectTimeEndOnClick;
            _statusBtn.Click -= StatusBtnOnClick;
        }

        private void StatusBtnOnClick(object sender, EventArgs eventArgs)
        {
            if (_current)
            {
                // The saved session is cleared and the screen closed only if the controller
                // accepts the stop; on false the activity stays open.
                if (_controller.Stop())
                {
                    _sessionHelper.Clear();
                    Finish();
                }
            }
            else if (_controller.Start())
            {
                // The end is the chosen day plus the time label parsed as a TimeSpan: "Morgen"
                // with "18:30" gives tomorrow at 18:30. A label that TimeSpan.Parse cannot read
                // throws here.
                var end = DateEnd.Value.Date + TimeSpan.Parse(TimeEnd);
                _sessionHelper.Save(new SessionInfo { DateStart = DateTime.Now, DateEnd = end, Status = "active", Params = "" });
                Finish();
            }
        }

        private void Pick(string title, Button target, string[] values)
        {
            // Shows a list dialog and writes the chosen value into the button's text, which is
            // where the property getters later read it back.
            new AlertDialog.Builder(this).SetTitle(title).SetItems(values, (o, args) =>
            {
                target.Text = values[args.Which];
            }).Show();
        }

        private void SelectSpeciesOnClick(object sender, EventArgs eventArgs)
        {
            Pick("Doelsoort", _selectSpecies, _controller.GetSpeciesValues().ToArray());
        }

        private void SelectRodsOnClick(object sender, EventArgs eventArgs)
        {
            Pick("Aantal hengels", _selectRods, _controller.GetRodsValues().ToArray());
        }

        private void SelectDateEndOnClick(object sender, EventArgs eventArgs)
        {
            Pick("Einddatum", _selectDateEnd, _controller.GetEndDateValues().ToArray());
        }

        private void SelectTimeEndOnClick(object sender, EventArgs eventArgs)
        {
            Pick("Eindtijd", _selectTimeEnd, _controller.GetEndTimeValues().ToArray());
        }

        public void ShowNewSession()
        {
            RunOnUiThread(() =>
            {
                _current = false;
                _currentPanel.Visibility = ViewStates.Gone;
                _newPanel.Visibility = ViewStates.Visible;
                _statusBtn.Text = "Start sessie";
            });
        }

        public void ShowCurrentSession()
        {
            RunOnUiThread(() =>
            {
                _current = true;
                _newPanel.Visibility = ViewStates.Gone;
                _currentPanel.Visibility = ViewStates.Visible;
                _statusBtn.Text = "Stop sessie";
            });
        }

        protected override void SetLocationStatus(string statusText)
        {
            // The base status is blanked and the text goes to this screen's own label. The null
            // check covers a call made before HookControls has bound it.
            base.SetLocationStatus("");
            if (_positionStatus != null)
                _positionStatus.Text = statusText;
        }
    }
}
