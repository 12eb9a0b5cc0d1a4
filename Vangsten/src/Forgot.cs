/*
 * Lets the user request a password reset for an email address, prefilled from the "email" extra.
 * The click handler checks the address, then runs the reset request on a background task while a
 * progress dialog shows. On an "OK" reply it finishes with Result.Ok and a "toast" extra that
 * Login displays. Otherwise it toasts the server's reply or a generic error.
 */
using System;

using Android.App;
using Android.OS;
using Android.Widget;

using Global.Android.Helpers;

using Vangsten.Helpers;
using VangstenApp.Domain.Urls;

namespace Vangsten
{
	[Activity]
	public class Forgot : Bases.SuperActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			this.SetContentView(Resource.Layout.forgot);

			// param?
			var email = this.Intent.GetStringExtra("email");

			if (!string.IsNullOrEmpty(email))
			{
				var txtemail = (TextView)this.FindViewById(Resource.Id.email);
				txtemail.Text = email;
			}

			var requestbutton = (Button)this.FindViewById(Resource.Id.requestbutton);
			requestbutton.Click += RequestButton_Click;
		}

		private void RequestButton_Click(object sender, EventArgs e)
		{
			try
			{
				((Button) sender).Enabled = false;

				var email = ((TextView)this.FindViewById(Resource.Id.email)).Text;

				if (!email.Contains("@") || !email.Contains("."))
				{
					new ToastHelper(this).Short("Voer een geldig emailadres in.").Center().Show().Dispose();
				}
				else
				{
					ShowProgressDialog("", "Wachtwoord resetten...");

					System.Threading.Tasks.Task.Run(async () =>
					{
						try
						{
							// The address is escaped so characters such as '+' or '&' survive in
							// the query string.
							var url = _activityHelper.PointUrl(string.Format(Urls.Reset, Uri.EscapeDataString(email)), false);

							var requester = new VangstenApp.Domain.Urls.Requester();
							var result = await requester.GetResultAsync(url, 3000);

							// UI work from this background task goes through RunOnUiThread.
							RunOnUiThread(() => { HideProgressDialog(); });

							if (result == "OK")
							{
								var intent = new Android.Content.Intent();
								intent.PutExtra("toast",
									"Je wachtwoord is gereset. We hebben je via email een login link toegestuurd.");
								SetResult(Result.Ok, intent);
								Finish();
								return;
							}

							RunOnUiThread(() => { new ToastHelper(this).Short(result).Center().Show().Dispose(); });
						}
						catch
						{
							RunOnUiThread(() =>
							{
								HideProgressDialog();
								new ToastHelper(this).Short("Er is iets fout gegaan. Probeer het later opnieuw.").Center().Show().Dispose();
							});
						}
					});
				}

				((Button) sender).Enabled = true;
			}
			catch (Exception ex)
			{
				new ToastHelper(this).Long(ex.ToString()).Center().Show().Dispose();
			}
		}
	}
}
