/*
 * Confirmation screen that shows a welcome text built from the "signupmail" string resource and
 * the first name in the intent. It closes when the proceed button is tapped.
 */
using System;

using Android.App;

using Android.OS;
using Android.Widget;

namespace Vangsten
{
	[Activity (Label = "Aangemeld")]			
	public class SignupOK : Activity
	{
		string firstname = "";
		string scope = "";

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.signupok);

			// param?
			firstname = Intent.GetStringExtra("firstname");
			scope = Intent.GetStringExtra("scope");

			// The first name is passed as format argument 0, and a null extra formats as an empty
			// string.
			string welcometext = string.Format(GetString(Resource.String.signupmail), firstname);

			var textwelcome = (TextView)FindViewById(Resource.Id.welcometext);
			textwelcome.Text = welcometext;

			var proceed = (Button)FindViewById(Resource.Id.proceedbutton);
			proceed.Click += (sender, args) =>
			{
				Finish();
			};
		}
	}
}
