/*
 * Settings screen loaded from the preferences XML, with an account section built at runtime plus
 * push and location sections. When no "username" is stored, the account group offers login and
 * signup. When one is stored, it shows the email with logout and profile options, and logging off
 * also closes the screen. The push and location groups are disabled when the environment's UserId
 * is 0. Toggling either one logs an event, and turning push on also registers for it.
 */
using Android.App;
using Android.Content;
using Android.Preferences;

using Global.Android.Helpers;

using VangstenApp.Domain.Managers;
using VangstenApp.Domain.Settings;

using Vangsten.Helpers;
using Vangsten.Providers;


namespace Vangsten
{
	[Activity(Label = "Instellingen")]
	public class Preferences : PreferenceActivity
	{
		IntentHelper _intentHelper;
		ContextHelper _contextHelper;
		EnvironmentProvider _environment;
		AppSettings _appSettings;
		/// <summary>
		/// Set once the push click handler is attached, because SetPushSection calls itself from
		/// that handler and would otherwise add another handler each time.
		/// </summary>
		bool _pushClickSet;

		protected override void OnCreate(Android.OS.Bundle bundle)
		{
			base.OnCreate(bundle);

			_intentHelper = new IntentHelper(this);
			_contextHelper = new ContextHelper(null);
			_environment = new EnvironmentProvider(this);
			_appSettings = new AppSettings(_environment);

			AddPreferencesFromResource(Resource.Xml.preferences);

			SetScreen();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			_intentHelper?.Dispose();
		}

		private void SetScreen()
		{
			SetAccountSection();
			SetPushSection();
			SetGpsSection();
		}

		private void SetPushSection()
		{
			var check = (CheckBoxPreference)FindPreference(SettingNames.AppsettingsPushEnabled);
			
			// The if guards only attaching the handler; the lines below it run on every call.
			if (!_pushClickSet)
			check.PreferenceClick += (sender, args) =>
			{
				SavePushSetting(check.Checked);

				// We hebben de activity denk ik al beneden, maar voor de zekerheid verversen we toch maar.
				SetPushSection();
			};
			_pushClickSet = true;

			var group = (PreferenceGroup)FindPreference("push_group");

			// Lets op, andere accounts kunnen geen push instellingen gebruiken.
			if (_environment.UserId == 0) group.Enabled = false;			
		}

		private void SetGpsSection()
		{
			var group = (PreferenceGroup)FindPreference("location_group");

			// Lets op, andere accounts kunnen geen locatie instellingen gebruiken.
			if (_environment.UserId == 0) group.Enabled = false;

			var chk = (CheckBoxPreference)FindPreference(SettingNames.AppsettingsSetLocation);

			// A handler is attached on each call, and SetScreen calls this once per OnCreate.
			chk.PreferenceClick += (sender, args) =>
			{
				Log(chk.Checked ? LogManager.EventType.GpsPreferencesEnabled : LogManager.EventType.GpsPreferencesDisabled);			
			};
		}

		private void SetAccountSection()
		{
			var accountUser = (PreferenceGroup)FindPreference("account_user");
			// An empty or missing "username" is treated as no account.
			var email = _contextHelper.GetString("username", "");

			if (string.IsNullOrEmpty(email))
			{
				// We hebben geen gebruiker gevonden.
				accountUser.Title = "Geen account gevonden";
				accountUser.Summary = "Inloggen of gratis account aanmaken";

				// Inloggen
				var pLogon = new Preference(this) { Key = "account_user_logon", Title = "Inloggen", Summary = "Log in met je NORSAFEN-account" };
				pLogon.PreferenceClick += (sender, args) =>
				{
					_intentHelper.Logon();
				};
				accountUser.AddPreference(pLogon);

				// Gratis account
				var pSignup = new Preference(this) { Key = "account_user_signup", Title = "Account aanmaken", Summary = "Maak gratis een account aan" };
				pSignup.PreferenceClick += (sender, args) =>
				{
					_intentHelper.Signup();
				};
				accountUser.AddPreference(pSignup);			

			}
			else
			{
				// We hebben al een gebruiker gevonden
				accountUser.Title = email;
				accountUser.Summary = "Tik voor opties";

				// Uitloggen
				var pLogoff = new Preference(this) { Key = "account_user_logoff", Title = "Uitloggen", Summary = "Log uit op deze telefoon" };
				pLogoff.PreferenceClick += (sender, args) =>
				{
					_intentHelper.Logoff();
					// Closes settings right after logging off, so the account section doesn't keep
					// showing the old user.
					Finish();
				};
				accountUser.AddPreference(pLogoff);

				// Profiel bijwerken
				var pProfiel = new Preference(this) { Key = "account_user_profile", Title = "Profiel", Summary = "Bewerk profiel" };
				pProfiel.PreferenceClick += (sender, args) =>
				{
					_intentHelper.EditProfile();
				};
				accountUser.AddPreference(pProfiel);
			}
		}

		private void SavePushSetting(bool pushEnabled)
		{
			Log(pushEnabled ? LogManager.EventType.PushPreferencesEnabled : LogManager.EventType.PushPreferencesDisabled);

			// Only enabling push registers anything; turning it off is just logged here.
			if (pushEnabled)
			{
				// Als push aan is: doel bepalen en opslaan			
				Push.FirebaseIIDService.EnablePush(this);				
			}
		}

		/// <summary>
		/// Logs through the App instance, so ApplicationContext must be the App class.
		/// </summary>
		void Log(LogManager.EventType type, object info = null)
		{
			((App)ApplicationContext).Log(type, info);
		}
	}
}
