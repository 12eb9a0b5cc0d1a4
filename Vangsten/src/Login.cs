/*
 * Login screen that hands the email and password fields to a LoginController, which does the
 * sign-in and calls back through the ILoginUi members. Button handlers are attached in OnResume
 * and removed in OnPause, so each resume adds them only once. The email field is filled from a
 * value that Signup stores under "signupemail", and a toast extra returned from Forgot is shown on
 * return. A successful login sets flags on the application object and closes the screen.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

using Global.Android.Helpers;

using Vangsten.Bases;
using Vangsten.Data;

using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.UI.Contracts;
using VangstenApp.Domain.UI.Controllers;
using VangstenApp.Domain.Urls;

namespace Vangsten
{
	[Activity(Label = "Inloggen", WindowSoftInputMode = Android.Views.SoftInput.StateHidden)]
	public class Login : SuperActivity, ILoginUi
	{
		LoginController _controller;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// Scherm tekenen
			SetContentView(Resource.Layout.login);

			// This activity is passed to the controller as its ILoginUi.
			_controller = new LoginController(this, new AndroidSqlWrapperProvider(), new Providers.EnvironmentProvider(this));

			FindViewById<ScrollView>(Resource.Id.scrollview1).RequestFocusFromTouch();

			// Geeft problemen wanneer we via een email komen [bij een email login]
			Window.SetSoftInputMode(Android.Views.SoftInput.StateHidden);

			setEmail(); // from signup screen...
		}

		/// <summary>
		/// Copies a pending signup email into the field once, then clears the stored value so a
		/// later resume doesn't overwrite what the user typed. Failures are ignored.
		/// </summary>
		private void setEmail()
		{
			// signup email
			try
			{
				var email = _superActivityHelper.GetString("signupemail", "");

				if (!string.IsNullOrWhiteSpace(email))
				{
					_superActivityHelper.SaveString("signupemail", "");
					var emailText = (EditText)FindViewById(Resource.Id.email);

					if (emailText != null)
					{
						emailText.Text = email;
					}
				}
			}
			catch
			{
			}
		}

		protected override void OnResume()
		{
			base.OnResume();
			HookUiEvents();

			// Runs again on resume to pick up an email that was saved while Signup was in front.
			setEmail();
		}

		protected override void OnPause()
		{
			base.OnPause();
			UnhookUiEvents();
		}

		private void HookUiEvents()
		{
			var loginbutton = (Button)FindViewById(Resource.Id.loginbutton);
			loginbutton.Click += LoginButton_Click;

			var signupbutton = (Button) FindViewById(Resource.Id.signupbutton);
			signupbutton.Click += SignupButton_Click;

			var forgotbutton = (Button) FindViewById(Resource.Id.forgotbutton);
			forgotbutton.Click += ForgotButton_Click;

			var tvQuestions = (Button) FindViewById(Resource.Id.googleMail);
			tvQuestions.Click += QuestionsButtonOnClick;
		}

		private void UnhookUiEvents()
		{
			var loginbutton = (Button)FindViewById(Resource.Id.loginbutton);
			loginbutton.Click -= LoginButton_Click;
            
			var signupbutton = (Button) FindViewById(Resource.Id.signupbutton);
			signupbutton.Click -= SignupButton_Click;

			var forgotbutton = (Button)FindViewById(Resource.Id.forgotbutton);
			forgotbutton.Click -= ForgotButton_Click;

			var tvQuestions = (Button)FindViewById(Resource.Id.googleMail);
			tvQuestions.Click -= QuestionsButtonOnClick;
		}

		protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			// Forgot finishes with Result.Ok and a "toast" extra after a reset; any other result,
			// or a missing toast, shows nothing.
			if (resultCode == Android.App.Result.Ok)
			{
				var toast = data.Extras.GetString("toast");
				if (toast != null)
				{
					new ToastHelper(this).Long(toast).Center().Show();
				}
			}
		}

		private void ForgotButton_Click(object sender, EventArgs e)
		{
			// We willen het emailadres meesturen.
			var intent = new Intent(this, typeof(Forgot));
			intent.PutExtra("email", ((TextView)FindViewById(Resource.Id.email)).Text);
			// Started for a result so that OnActivityResult can show Forgot's message.
			StartActivityForResult(intent, 0);							
		}

		private void SignupButton_Click(object sender, EventArgs e)
		{
			// We wille het emailadres meesturen.
			var intent = new Intent(this, typeof(Signup));
			intent.PutExtra("email", ((TextView)FindViewById(Resource.Id.email)).Text);
			StartActivity(intent);
		}

		private void QuestionsButtonOnClick(object sender, EventArgs e)
		{
			var eintent = new Android.Content.Intent(Android.Content.Intent.ActionView);
			eintent.SetData(Android.Net.Uri.Parse("mailto:app@catchsupport.example"));
			StartActivity(eintent);
		}

		/// <summary>
		/// This handler is async void, so exceptions from TryLogin are caught here, logged, and end
		/// with the progress dialog hidden and a generic toast.
		/// </summary>
		private async void LoginButton_Click(object sender, EventArgs e)
		{
			try
			{
				await _controller.TryLogin();
			}
			catch (Exception ex)
			{
				AppInstance.Log(VangstenApp.Domain.Managers.LogManager.EventType.UnknownErrorInLoginScreen, ex.ToString());
				HideProgressDialog();
				ShowToastDialog("Er is iets fout gegaan. Probeer het later opnieuw.");
			}
		}

		public override void ShowToastDialog(string text)
		{
			// Marshals to the UI thread, so it can be called from background work.
			RunOnUiThread(() => { new ToastHelper(this).Short(text).Center().Show(); });
		}

		#region ILoginUi implementation

		public void LoginOK()
		{
			// Yes! We are in. Signal app and close current activity.
			var app = (App) ApplicationContext;
			// Sets flags on the application object for other screens to act on, then closes.
			app.RefreshWebView = true;
			app.Metainfo = "start";
			Finish();
		}

		public string Email
		{
			get
			{
				var email = (EditText) this.FindViewById(Resource.Id.email);
				// Returns an empty string when the field isn't in the current layout.
				if (email == null) return string.Empty;

				return email.Text;
			}
		}

		public string Password
		{
			get
			{
				var password = (EditText) this.FindViewById(Resource.Id.password);

				if (password == null) return string.Empty;

				return password.Text;
			}
		}

		#endregion
	}
}
