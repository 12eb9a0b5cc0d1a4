/*
 * Signup form whose fields a SignUpController reads through ISignupUi to create an account. The
 * email is prefilled from the "email" extra, and the "parameter" extra is kept as the scope. On
 * success the email is stored under "signupemail" for Login to prefill. SignupOK then opens with
 * the first name and scope, and this screen closes. Click handlers are attached in OnResume and
 * removed in OnPause.
 */
using System;

using Android.App;
using Android.OS;
using Android.Widget;

using Global.Android.Helpers;
using Vangsten.Bases;
using Vangsten.Data;
using Vangsten.Helpers;

using VangstenApp.Domain.UI.Contracts;
using VangstenApp.Domain.UI.Controllers;
using VangstenApp.Domain.Urls;

namespace Vangsten
{
	[Activity (Label = "Aanmelden", WindowSoftInputMode = Android.Views.SoftInput.StateHidden)]			
	public class Signup : SuperActivity, ISignupUi
	{
		string scope = "";

		SignUpController _controller;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.signup);

			_controller = new SignUpController(this, new AndroidSqlWrapperProvider(), new Providers.EnvironmentProvider(this));

			// param?
			var email = this.Intent.GetStringExtra("email");

			if (!string.IsNullOrEmpty(email))
			{
				var txtemail = (TextView)this.FindViewById(Resource.Id.email);
				txtemail.Text = email;
			}

			// This is null when the extra is absent, and it is passed on unchanged to SignupOK.
			scope = this.Intent.GetStringExtra("parameter");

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

		private void HookUiEvents()
		{
			var signupbutton = (Button)this.FindViewById(Resource.Id.signupbutton);
			signupbutton.Click += SignupButton_Click;

			var licence = (TextView)FindViewById(Resource.Id.licenceHyperLink);
			licence.Click += LicenceLink_Click;

			var mail = (TextView)FindViewById(Resource.Id.googleMail);
			mail.Click += MailLink_Click;
		}

		private void UnhookUiEvents()
		{
			var signupbutton = (Button) this.FindViewById(Resource.Id.signupbutton);
			signupbutton.Click -= SignupButton_Click;

			var licence = (TextView) FindViewById(Resource.Id.licenceHyperLink);
			licence.Click -= LicenceLink_Click;

			var mail = (TextView) FindViewById(Resource.Id.googleMail);
			mail.Click -= MailLink_Click;
		}

		private void LicenceLink_Click(object sender, EventArgs e)
		{
			var eintent = new Android.Content.Intent(Android.Content.Intent.ActionView);
			// The license URL goes through PointUrl with dev mode off, then opens through an
			// ACTION_VIEW intent.
			eintent.SetData(Android.Net.Uri.Parse(_activityHelper.PointUrl(Urls.License, false)));
			StartActivity(eintent);
		}

		private void MailLink_Click(object sender, EventArgs e)
		{
			var eintent = new Android.Content.Intent(Android.Content.Intent.ActionView);
			eintent.SetData(Android.Net.Uri.Parse("mailto:app@catchsupport.example"));
			StartActivity(eintent);
		}

		private async void SignupButton_Click(object sender, EventArgs e)
		{
			var button = (Button) sender;
			// Disabled while TrySignup runs, so the user can't start a second signup in the
			// meantime.
			button.Enabled = false;
			await _controller.TrySignup();
			button.Enabled = true;
		}

		public override void ShowToastDialog(string text)
		{
			RunOnUiThread(() => { new ToastHelper(this).Short(text).Center().Show(); });
		}

		/// <summary>
		/// Casts to TextView so it can read any text field by id; each ISignupUi property reads the
		/// live field.
		/// </summary>
		string FieldValue(int id)
		{
			return ((TextView)FindViewById(id)).Text;
		}

		#region ISignupUi Implementation

		public string Email
		{
			get { return FieldValue(Resource.Id.email); }
		}

		public string FirstName
		{
			get { return FieldValue(Resource.Id.firstname); }
		}

		public string LastName
		{
			get { return FieldValue(Resource.Id.lastname); }
		}

		public void SignupOK()
		{
			// Yes! We are in. Show success activity and close current activity.
			_superActivityHelper.SaveString("signupemail", Email);

			var intent = new Android.Content.Intent(this, typeof(SignupOK));
			intent.PutExtra("firstname", FirstName);
			intent.PutExtra("scope", scope);
			StartActivity(intent);
			// Finishing here means pressing Back from SignupOK skips the form.
			Finish();
		}

		#endregion
	}
}
