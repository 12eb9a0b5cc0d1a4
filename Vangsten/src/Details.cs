/*
 * Shows one item's detail page in a full-screen web view, picked by the "id" intent extra, and
 * closes when the user swipes either way. OnCreate builds the URL from the id, the version
 * metadata and a tracking parameter. It then posts that URL with the helper's auth credentials,
 * and any failure on that path is shown as a long toast.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Webkit;

using Global.Android.Base;
using Global.Android.Helpers;

using Vangsten.Bases;
using Vangsten.Helpers;

using VangstenApp.Domain.Urls;

namespace Vangsten
{
	/// <summary>
	/// Listing these changes makes Android call OnConfigurationChanged instead of recreating the
	/// activity, so rotating keeps the loaded page.
	/// </summary>
	[Activity(ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenLayout)]
	public class Details : BaseSwipeActivity
	{				
		private string id;

		WebView webview;
		private ActivityHelper _activityHelper;
		private Bases.WebViewClient _webviewclient;

		protected override void OnDestroy()
		{
			base.OnDestroy();
			_activityHelper = null;
			_webviewclient?.Dispose();
		}

		protected override void OnCreate(Bundle bundle)
		{
			try
			{
				base.OnCreate(bundle);

				_activityHelper = new ActivityHelper(_superActivityHelper);

				// on swipe
				OnSwipeLeft += Details_OnSwipeLeft;
				OnSwipeRight += Details_OnSwipeRight;

				id = Intent.GetStringExtra("id");

				SetContentView(Resource.Layout.webpage);

				webview = FindViewById<WebView>(Resource.Id.webview1);
				_webviewclient = new Bases.WebViewClient(this);
				Helper.SetWebviewSettings(webview, _webviewclient);

				// A missing or non-numeric id makes Int32.Parse throw, and the catch below shows
				// it as a toast.
				var url = Helper.vUrl(GetMetadataString("versionnumber", "0").Replace("v", ""), Urls.Details(Int32.Parse(id)));

				// vUrl always leaves a '?' in the URL, so this appends "&utm_source=vangstenapp"
				// unless the URL already has the parameter.
				url = !url.Contains("utm_source") ? $"{url}{(url.Contains("?") ? "&" : "?")}utm_source=vangstenapp" : url;

				webview.PostUrl(_activityHelper.PointUrl(url, false), _activityHelper.GetAuthCredentials());
			}
			catch (Exception ex)
			{
				new ToastHelper(this).Long(ex.ToString()).Center().Show().Dispose();
			}
		}

		private void Details_OnSwipeRight(object sender, EventArgs e)
		{
			Finish();
		}

		private void Details_OnSwipeLeft(object sender, EventArgs e)
		{
			Finish();
		}

		public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
		{
			base.OnConfigurationChanged(newConfig);
		}
	}
}
