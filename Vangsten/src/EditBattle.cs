using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Global.Data.Contracts;
using VangstenApp.Domain.Api;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Data.Contracts;
using VangstenApp.Domain.Data.Models;
using VangstenApp.Domain.Managers;
using VangstenApp.Domain.UI.Contracts;
using VangstenApp.Domain.UI.Controllers;
using VangstenApp.Domain.Urls;
using Vangsten.Adapters;
using Vangsten.Bases;
using Vangsten.Data;
using Vangsten.Helpers;
using Vangsten.Providers;

namespace Vangsten
{
    [Activity(Icon = "@drawable/icon_start", WindowSoftInputMode = SoftInput.StateHidden, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class EditBattle : SuperActivity, IBattleUI
    {
        public BattleModel ActiveBattle { get; set; }
        public string OpponentName { get; set; }

        /// <summary>
        /// Lowercases the type button's label before matching, so "Grootste vis" gives "size",
        /// "Zwaarste vis" gives "weight" and "Meeste vissen" gives "count". Any other text yields
        /// an empty string.
        /// </summary>
        public string BattleType
        {
            get
            {
                switch (_typeSpinner.Text.ToLower())
                {
                    case "grootste vis":
                        return "size";
                    case "zwaarste vis":
                        return "weight";
                    case "meeste vissen":
                        return "count";
                    default:
                        return "";
                }
            }
        }

        public string DescriptionText { get; set; }

        /// <summary>
        /// Unlike BattleType, the time and species are returned exactly as the buttons show them,
        /// with no mapping.
        /// </summary>
        public string EndTime { get { return _timeSpinner.Text; } }
        public string Species { get { return _speciesSpinner.Text; } }
        public int OpponentId { get; set; }

        /// <summary>
        /// Maps the end-date button label to a midnight date, using the picker's date only for "nog
        /// later". Any unknown label falls back to today.
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                var endDate = _endDateSpinner.Text.ToLower();

                if (endDate == "morgen")
                {
                    return DateTime.Now.AddDays(1).Date;
                }

                if (endDate == "overmorgen")
                {
                    return DateTime.Now.AddDays(2).Date;
                }

                if (endDate == "nog later")
                {
                    return _endDatePicker.DateTime.Date;
                }

                return DateTime.Now.Date;
            }

            set
            {
                // Each comparison uses DateTime.Now.AddDays(n).Date, i.e. a midnight value. So a
                // value of tomorrow at 14:00 matches neither "Morgen" nor "Overmorgen", is not
                // later than the day-after midnight, and stays "Vandaag". Past dates also fall to
                // "Vandaag".
                var endDate = "Vandaag";

                if (value == DateTime.Now.AddDays(1).Date)
                {
                    endDate = "Morgen";
                }
                else if (value == DateTime.Now.AddDays(2).Date)
                {
                    endDate = "Overmorgen";
                }
                else if (value > DateTime.Now.AddDays(2).Date)
                {
                    endDate = "Nog later";
                    // The setter only ever shows the picker; for the other labels its visibility
                    // is left as it was.
                    _endDatePicker.Visibility = ViewStates.Visible;
                    _endDatePicker.DateTime = value.Date;
                }

                _endDateSpinner.Text = endDate;
            }
        }

        /// <summary>
        /// Created in OnCreate before base.OnCreate and used by every button handler and picker
        /// dialog.
        /// </summary>
        private BattleController _controller;
        /// <summary>
        /// Set by OnActivityResult so that the resume following a return from the buddy list skips
        /// UpdateAsync. OnResume clears it after that single use.
        /// </summary>
        private bool _skipUpdateOnNextResume;
        private Button _leftBtn;
        private Button _rightBtn;
        private Button _buddyBtn;
        private ViewGroup _statusPanel;
        private ViewGroup _acceptPanel;
        private ViewGroup _startPanel;
        private Button _typeSpinner;
        private Button _endDateSpinner;
        private DatePicker _endDatePicker;
        private Button _timeSpinner;
        private Button _speciesSpinner;
        private TextView _subtitleLabel;
        private TextView _statusLabel;
        private TextView _scoreStatusLabel;
        private TextView _challengerNameLabel;
        private TextView _challengerScoreLabel;
        private TextView _opponentNameLabel;
        private TextView _opponentScoreLabel;
        private ImageView _challengerImg;
        private ImageView _opponentImg;

        /// <summary>
        /// Must run after SetContentView, because FindViewById searches the current layout. Until
        /// then every view field is null, and HookUiEvents in OnResume depends on these fields.
        /// </summary>
        private void HookControls()
        {
            // controller buttons
            _leftBtn = FindViewById<Button>(Resource.Id.leftBtn);
            _rightBtn = FindViewById<Button>(Resource.Id.rightBtn);
            _buddyBtn = FindViewById<Button>(Resource.Id.buddyBtn);

            // status label & panel
            _statusPanel = FindViewById<ViewGroup>(Resource.Id.StatusPanel);

            // accept panel
            _acceptPanel = FindViewById<ViewGroup>(Resource.Id.AcceptPanel);

            // start panel
            _startPanel = FindViewById<ViewGroup>(Resource.Id.StartPanel);

            // header
            _typeSpinner = FindViewById<Button>(Resource.Id.typeSpinner);

            // end date panel
            _endDateSpinner = FindViewById<Button>(Resource.Id.endDateSpinner);
            _endDatePicker = FindViewById<DatePicker>(Resource.Id.endDatePicker);

            // second row
            _timeSpinner = FindViewById<Button>(Resource.Id.timeSpinner);

            // third row
            _speciesSpinner = FindViewById<Button>(Resource.Id.speciesSpinner);

            // status labels
            _subtitleLabel = FindViewById<TextView>(Resource.Id.SubtitleLabel);
            _statusLabel = FindViewById<TextView>(Resource.Id.StatusLabel);
            _scoreStatusLabel = FindViewById<TextView>(Resource.Id.ScoreStatusLabel);
            _challengerNameLabel = FindViewById<TextView>(Resource.Id.ChallengerNameLabel);
            _challengerScoreLabel = FindViewById<TextView>(Resource.Id.ChallengerScoreLabel);
            _opponentNameLabel = FindViewById<TextView>(Resource.Id.OpponentNameLabel);
            _opponentScoreLabel = FindViewById<TextView>(Resource.Id.OpponentScoreLabel);

            // pics
            _challengerImg = FindViewById<ImageView>(Resource.Id.ChallengerPicture);
            _opponentImg = FindViewById<ImageView>(Resource.Id.OpponentPicture);
        }

        /// <summary>
        /// Disposes the wrapper of each view found in HookControls. After this call in OnDestroy,
        /// none of the fields may be used again.
        /// </summary>
        private void ReleaseControls()
        {
            // controller buttons
            _leftBtn.Dispose();
            _rightBtn.Dispose();
            _buddyBtn.Dispose();


            // status label & panel
            _statusPanel.Dispose();

            // accept panel
            _acceptPanel.Dispose();

            // start panel
            _startPanel.Dispose();

            // header
            _typeSpinner.Dispose();

            // end date panel
            _endDateSpinner.Dispose();
            _endDatePicker.Dispose();

            // second row
            _timeSpinner.Dispose();

            // third row
            _speciesSpinner.Dispose();

            // status labels
            _subtitleLabel.Dispose();
            _statusLabel.Dispose();
            _scoreStatusLabel.Dispose();
            _challengerNameLabel.Dispose();
            _challengerScoreLabel.Dispose();
            _opponentNameLabel.Dispose();
            _opponentScoreLabel.Dispose();

            // pics
            _challengerImg.Dispose();
            _opponentImg.Dispose();
        }

        /// <summary>
        /// Called when the Activity is first created.
        /// </summary>
        /// <param name="bundle"></param>
        protected override void OnCreate(Bundle bundle)
        {
            var id = Intent.GetStringExtra("id");
            // A missing or empty "id" extra becomes 0 before it reaches the controller;
            // non-numeric text makes int.Parse throw.
            var intId = !string.IsNullOrEmpty(id) ? int.Parse(id) : 0;

            var sqlProvider = new AndroidSqlWrapperProvider();
            var envProvider = new EnvironmentProvider(this);
            _controller = new BattleController(this, sqlProvider, envProvider, intId);

            // first hook up the controller - else the base class will call it, when
            // it is not yet hooked up - then go into the base event
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.EditBattle);

            HookControls();
            // The picker starts three days ahead, the first day the EndDate setter classes as "Nog
            // later" (later than the day after tomorrow).
            _endDatePicker.DateTime = DateTime.Now.AddDays(3);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Handlers are attached on every resume and removed in OnPause, so each click is
            // subscribed only once at a time.
            HookUiEvents();

            if (!_skipUpdateOnNextResume)
            {
                _controller.UpdateAsync();
            }

            // Reset unconditionally, so a skipped update affects only one resume.
            _skipUpdateOnNextResume = false;
        }

        protected override void OnPause()
        {
            base.OnPause();
            UnhookUiEvents();
        }

        protected override void OnDestroy()
        {
            ReleaseControls();
            base.OnDestroy();
            GC.Collect();
        }

        private void HookUiEvents()
        {
            _buddyBtn.Click += BuddyBtnOnClick;
            _leftBtn.Click += LeftBtnOnClick;
            _rightBtn.Click += RightBtnOnClick;

            _endDateSpinner.Click += EndDateSpinnerOnClick;
            _speciesSpinner.Click += SpeciesSpinnerOnClick;
            _timeSpinner.Click += TimeSpinnerOnClick;
            _typeSpinner.Click += TypeSpinnerOnClick;
        }

        /// <summary>
        /// The right button's role follows the battle state. For an invited battle it accepts
        /// ("Accepteer"). For any other existing battle it refreshes ("Ververs"). With no battle
        /// yet it sends the new one ("Verstuur"). The null-conditional check lets a missing battle
        /// fall through to the start branch.
        /// </summary>
        private void RightBtnOnClick(object sender, EventArgs eventArgs)
        {
            if (ActiveBattle?.Status == "invited")
            {
                _controller.AcceptBattleAsync();
            }
            else
            {
                if (ActiveBattle != null)
                {
                    _controller.UpdateAsync();
                }
                else
                {
                    _controller.StartBattleAsync();
                }
            }
        }

        /// <summary>
        /// For an invited battle this declines ("Weiger"); in every other state it only closes the
        /// activity.
        /// </summary>
        private void LeftBtnOnClick(object sender, EventArgs eventArgs)
        {
            if (ActiveBattle?.Status == "invited")
            {
                _controller.CancelBattleAsync();
            }
            else
            {
                Finish();
            }
        }

        private void TypeSpinnerOnClick(object sender, EventArgs eventArgs)
        {
            // The array is captured by the click lambda, so args.Which indexes the same list the
            // dialog shows. The chosen text lands on the button, where BattleType later reads it
            // back.
            var values = _controller.GetTypeValues().ToArray();
            new AlertDialog.Builder(this).SetTitle("Wedstrijdtype").SetItems(values, (o, args) =>
            {
                _typeSpinner.Text = values[args.Which];
            }).Show();
        }
        
        private void TimeSpinnerOnClick(object sender, EventArgs eventArgs)
        {
            var values = _controller.GetEndTimeValues().ToArray();
            new AlertDialog.Builder(this).SetTitle("Eindtijd").SetItems(values, (o, args) =>
            {
                _timeSpinner.Text = values[args.Which];
            }).Show();
        }

        private void SpeciesSpinnerOnClick(object sender, EventArgs eventArgs)
        {
            var values = _controller.GetSpeciesValues().ToArray();
            new AlertDialog.Builder(this).SetTitle("Doelsoort").SetItems(values, (o, args) =>
            {
                _speciesSpinner.Text = values[args.Which];
            }).Show();
        }

        private void EndDateSpinnerOnClick(object sender, EventArgs eventArgs)
        {
            // Same pattern as the other pickers, except that the choice also controls the date
            // picker.
            var values = _controller.GetEndDateValues().ToArray();
            new AlertDialog.Builder(this).SetTitle("Einddatum").SetItems(values, (o, args) =>
            {
                var text = values[args.Which];
                _endDateSpinner.Text = text;
                // The case-insensitive "nog later" match mirrors the EndDate getter, so the picker
                // is visible exactly when its date is the one used.
                _endDatePicker.Visibility = text.ToLower() == "nog later" ? ViewStates.Visible : ViewStates.Gone;
            }).Show();
        }

        private void UnhookUiEvents()
        {
            _buddyBtn.Click -= BuddyBtnOnClick;
            _leftBtn.Click -= LeftBtnOnClick;
            _rightBtn.Click -= RightBtnOnClick;

            _endDateSpinner.Click -= EndDateSpinnerOnClick;
            _speciesSpinner.Click -= SpeciesSpinnerOnClick;
            _timeSpinner.Click -= TimeSpinnerOnClick;
            _typeSpinner.Click -= TypeSpinnerOnClick;
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // Set for every result, including cancellations and other request codes, so any return
            // to this screen skips one controller update.
            _skipUpdateOnNextResume = true;

            if (requestCode == 1)
            {
                if (data != null && data.Extras.ContainsKey("returnData"))
                {
                    // The reply has the form "fieldId|value", matching what
                    // BuddyListView.ReturnValue puts into "returnData".
                    HandleValueSelected(data.GetStringExtra("returnData").Split('|'));
                }
            }
        }

        private void BuddyBtnOnClick(object sender, EventArgs eventArgs)
        {
            StartBuddyListView();
        }

        private void StartBuddyListView()
        {
            var intent = new Intent(this, typeof(BuddyListView));
            // Passes the buddy button's resource id as text, so the reply identifies which field
            // to fill. "for" = "battle" makes the list refuse buddies who are already in a battle.
            // No "action" extra is sent, so the list runs in picker mode.
            intent.PutExtra("fieldId", Resource.Id.buddyBtn.ToString());
            intent.PutExtra("for", "battle");

            StartActivityForResult(intent, 1);
        }

        public void SetSubTitle(string text)
        {
            RunOnUiThread(() =>
            {
                _subtitleLabel.Text = text;
            });
        }

        public void SetStatusLabel(string text)
        {
            RunOnUiThread(() =>
            {
                _statusLabel.Text = text;
                // This label is made visible here and is hidden by none of these methods.
                _statusLabel.Visibility = ViewStates.Visible;
            });
        }

        public void SetScoreLabel(string text)
        {
            RunOnUiThread(() =>
            {
                _scoreStatusLabel.Text = text;
            });
        }

        public void ShowNewBattle()
        {
            RunOnUiThread(() =>
            {
                _statusPanel.Visibility = ViewStates.Gone;
                _acceptPanel.Visibility = ViewStates.Gone;
                _startPanel.Visibility = ViewStates.Visible;
                // Only the start panel stays visible; the right button then starts a battle
                // through RightBtnOnClick.
                _rightBtn.Text = "Verstuur";
            });
        }

        public void ShowInvitedBattle(bool invitedByMe)
        {
            RunOnUiThread(() =>
            {
                _startPanel.Visibility = ViewStates.Gone;
                _statusPanel.Visibility = ViewStates.Gone;
                _acceptPanel.Visibility = ViewStates.Visible;

                // The inviter may not answer their own invitation, so both buttons are removed.
                // The invitee gets the decline and accept labels that the invited branches of the
                // click handlers act on.
                if (invitedByMe)
                {
                    // if the battle was invited by me, I cant take any action then
                    _leftBtn.Visibility = ViewStates.Gone;
                    _rightBtn.Visibility = ViewStates.Gone;
                }
                else
                {
                    _leftBtn.Visibility = ViewStates.Visible;
                    _rightBtn.Visibility = ViewStates.Visible;
                    _leftBtn.Text = "Weiger";
                    _rightBtn.Text = "Accepteer";
                }
            });
        }

        public void ShowCanceledBattle()
        {
            RunOnUiThread(() =>
            {
                _startPanel.Visibility = ViewStates.Gone;
                _acceptPanel.Visibility = ViewStates.Gone;
                _statusPanel.Visibility = ViewStates.Gone;
                _leftBtn.Visibility = ViewStates.Gone;
                _rightBtn.Visibility = ViewStates.Gone;
            });
        }

        public void ShowBattleScores(BattleStatusModel status)
        {
            RunOnUiThread(() =>
            {
                _leftBtn.Visibility = ViewStates.Gone;
                _rightBtn.Visibility = ViewStates.Visible;
                _rightBtn.Text = "Ververs";
                _startPanel.Visibility = ViewStates.Gone;
                _acceptPanel.Visibility = ViewStates.Gone;
                _statusPanel.Visibility = ViewStates.Visible;

                _subtitleLabel.Text = ActiveBattle.GameString;
                _challengerNameLabel.Text = ActiveBattle.ChallengerName;
                _challengerScoreLabel.Text = !string.IsNullOrEmpty(status.ChallengerScore) ? status.ChallengerScore : "nog geen vangsten";
                _opponentNameLabel.Text = ActiveBattle.OpponentName;
                _opponentScoreLabel.Text = !string.IsNullOrEmpty(status.OpponentScore) ? status.OpponentScore : "nog geen vangsten";

                // The returned Task is not awaited; the pictures load after the labels are already
                // filled.
                ShowUserPics(ActiveBattle.ChallengerId, ActiveBattle.OpponentId);
            });
        }

        private async Task ShowUserPics(int challengerId, int opponentId)
        {
            // The pictures load one after the other, challenger first.
            var url = Urls.UserPicUrl(challengerId);
            await SetPicFromOnline(_challengerImg, url);

            url = Urls.UserPicUrl(opponentId);
            await SetPicFromOnline(_opponentImg, url);
        }

        private async Task SetPicFromOnline(ImageView v, string url)
        {
            // Fetched with the arguments 3000 and "POST". The bitmap is decoded inside the using
            // block, before the stream is disposed.
            using (Stream stream = await new Requester().GetStreamResultAsync(url, 3000, "POST")) 
            {
                if (stream != null)
                {
                    var bitmap = Android.Graphics.BitmapFactory.DecodeStream(stream);
                    // A null stream or an undecodable bitmap leaves the image view untouched. The
                    // view becomes visible only after a successful decode.
                    if (bitmap != null)
                    {
                        RunOnUiThread(() =>
                        {
                            v.SetImageBitmap(bitmap);
                            v.Visibility = ViewStates.Visible;
                        });
                    }
                }
            }
        }

        private void HandleValueSelected(string[] returnData)
        {
            var id = returnData[0];
            var value = returnData[1];

            // Index 0 is the target view's resource id; a non-numeric id throws in int.Parse.
            var fieldId = int.Parse(id);

            if (fieldId == Resource.Id.buddyBtn)
            {
                // This is the only setting where we need to manage a 
                // specific user id and user name as well.
                var userData = value.Split('#');
                OpponentId = int.Parse(userData[1]);
                OpponentName = userData[2];
                value = userData[0];

                _buddyBtn.Text = value;
                return;
            }

            // Any other id is resolved to a view in this layout, whose text becomes the value; the
            // looked-up wrapper is disposed afterwards.
            using (var target = FindViewById(fieldId) as TextView)
            {
                target.Text = value;
            }
        }
    }
}
