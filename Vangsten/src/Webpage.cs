/*
 * Opens a web page in a web view from a "param" extra of the form "title!url" or just "url". Init
 * loads the layout, reads the extras, may show a title bar and a close button, and sets up the web
 * view. OnCreate then tags the URL with version and tracking parameters. Depending on the URL
 * parser, it either posts the URL with credentials or loads it plainly.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using Global.Android.Helpers;

using Vangsten.Bases;
using Vangsten.Helpers;

using VangstenApp.Domain.Urls;

namespace Vangsten
{
	[Activity(ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenLayout)]
	public class Webpage : SuperActivity
	{
		WebView webview;
		private string param = "";
		private Bases.WebViewClient _webviewclient;

		/// <summary>
		/// Splits param on '!': with two or more parts the second part is the URL, otherwise the
		/// whole text is. Both "Help!page.html" and "page.html" give "page.html".
		/// </summary>
		public string Url
		{
			get
			{
				var r = "";

				if (!string.IsNullOrEmpty(param))
				{
					var s = param.Split(new char[] { '!' });

					if (s.Length >= 2) r = s[1];
					else r = s[0]; // just the url
				}

				return r;
			}
		}

		/// <summary>
		/// Set only when param contains a '!', so "Help!page.html" gives "Help" while "page.html"
		/// gives an empty title.
		/// </summary>
		public string Title
		{
			get
			{
				var r = "";

				if (!string.IsNullOrEmpty(param))
				{
					var s = param.Split(new char[] { '!' });

					if (s.Length >= 2) r = s[0];
				}

				return r;
			}
		}

		protected override void OnCreate(Bundle bundle)
		{
			try
			{
				base.OnCreate(bundle);
				
				// Must run before Url is read, since it sets param and the web view.
				Init();

				var urlParser = GetUrlParser(Url);

				var url = Helper.vUrl(GetMetadataString("versionnumber", "0"), urlParser.Url);

				url = !url.Contains("utm_source") ? $"{url}{(url.Contains("?") ? "&" : "?")}utm_source=vangstenapp" : url;

				// Pages the parser marks as friendly get the user's credentials as POST data; all
				// others load with a plain GET.
				if (urlParser.IsFriendly)
				{
					webview.PostUrl(url, _activityHelper.GetPostCredentials());
				}
				else
				{
					webview.LoadUrl(url);
				}
			}
			catch (Exception ex)
			{
				new ToastHelper(this).Long("Fout: " + ex.ToString()).Center().Show().Dispose();
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			_webviewclient?.Dispose();
		}

		void Init()
		{
			SetContentView(Resource.Layout.webpage);
			param = Intent.GetStringExtra("param");

			// Toon titel?
			if (Intent.HasExtra("showtitle") && Intent.GetStringExtra("showtitle") == "1")
			{
				using (var title = FindViewById<TextView>(Resource.Id.texttitle)) title.Text = Title;
				using (var titlegroup = FindViewById<Android.Views.ViewGroup>(Resource.Id.groupPageTitle)) titlegroup.Visibility = Android.Views.ViewStates.Visible;
			}

			// Toon knop?		
			if (Intent.HasExtra("showclose") && Intent.GetStringExtra("showclose") == "1")
			{
				using (var tv = FindViewById<TextView>(Resource.Id.textclose))
				{
					tv.Visibility = Android.Views.ViewStates.Visible;
					tv.Click += (sender, args) =>
					{
						Finish();
					};
				}
			}

			webview = (WebView)FindViewById(Resource.Id.webview1);
			_webviewclient = new Bases.WebViewClient(this);
			Helper.SetWebviewSettings(webview, _webviewclient);
		}

		public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
		{
			base.OnConfigurationChanged(newConfig);
		}
	}
}
