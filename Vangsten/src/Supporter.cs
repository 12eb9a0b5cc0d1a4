/*
 * Shows the supporter page: an optional title taken from the intent, a button that opens the
 * supporter URL, and a subtitle that switches to a supporter message when the profile manager
 * reports the user as a supporter. The status is checked again on every resume.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Vangsten.Bases;
using Vangsten.Helpers;
using Vangsten.Providers;
using VangstenApp.Domain.Managers;
using VangstenApp.Domain.Urls;

namespace Vangsten
{
    [Activity(Icon = "@drawable/icon_start", WindowSoftInputMode = SoftInput.StateHidden, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class Supporter : SuperActivity
    {
        private IntentHelper _intentHelper;
        private string _title;

        /// <summary>
        /// Each access calls FindViewById again, so these properties are usable only after
        /// SetContentView.
        /// </summary>
        public Button LinkBtn => FindViewById<Button>(Resource.Id.linkBtn);

        public TextView SubTitleTxt => FindViewById<TextView>(Resource.Id.subTitleTxt);

        public TextView TitleTxt => FindViewById<TextView>(Resource.Id.titleTxt);

        #region page overrides

        protected override void OnCreate(Bundle bundle)
        {
            _intentHelper = new IntentHelper(this);

            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Supporter);

            // A missing or blank "title" extra keeps the layout's own title.
            _title = Intent.GetStringExtra("title");

            if (!string.IsNullOrWhiteSpace(_title))
                TitleTxt.Text = _title;

            SetControls();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The null-conditional call lets destruction proceed even if the helper was never
            // created.
            _intentHelper?.Dispose();
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Checked again on every resume, so the subtitle follows the current supporter status.
            UpdateStatus();
        }
        #endregion

        private void SetControls()
        {
            // Subscribed once in OnCreate. The URL is opened through the helper created at the
            // start of OnCreate.
            LinkBtn.Click += (sender, args) =>
            {
                _intentHelper.Url(Urls.Supporter());
            };
        }

        private void UpdateStatus()
        {
            // When the user is not a supporter, the subtitle text is left as it is.
            if (new ProfileManager(new EnvironmentProvider(this)).IsSupporter)
            {
                SubTitleTxt.Text = "Je bent Supporter van NORSAFEN! De voordelen voor Supporters worden voortdurend uitgebreid. Raadpleeg de website voor de laatste stand van zaken.";
            }
        }
    }
}
