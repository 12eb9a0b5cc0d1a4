/*
 * Static utilities shared by the activities: tagging URLs with a version, MD5 hex hashing, web
 * view setup, uploading a PNG over HTTP, reading a whole stream, random letter strings and
 * converting dp to pixels.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

using Android.App;
using Android.Graphics;
using Android.Webkit;

using Vangsten.Bases;

namespace Vangsten
{
	class Helper
	{
		/// <summary>
		/// Adds a dummy "1=1" query when there is none, so "&amp;v=" can always be appended; for
		/// example "page" with version "v3" becomes "page?1=1&amp;v=3".
		/// </summary>
		public static string vUrl(string v, string url)
		{
			if (!url.Contains("?")) url = url + "?1=1";
			return url + "&v=" + v.Replace("v", "");
		}

		/// <summary>
		/// Returns 32 lowercase hex characters, two for each hash byte.
		/// </summary>
		public static string GetMd5Hash(string input)
		{
			var md5Hash = MD5.Create();
			var data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

			var sBuilder = new StringBuilder();

			for (int i = 0; i < data.Length; i++)
			{
				sBuilder.Append(data[i].ToString("x2"));
			}

			return sBuilder.ToString();
		}

		internal static void SetWebviewSettings(WebView webview, Bases.WebViewClient client)
		{
			webview.Settings.JavaScriptEnabled = true;
			webview.Settings.DomStorageEnabled = true;
			webview.Settings.SetAppCacheMaxSize(1024 * 1024 * 8);
			webview.Settings.SetAppCachePath("/data/data/nl.example.vangsten/cache");
			webview.Settings.AllowFileAccess = true;
			webview.Settings.SetAppCacheEnabled(true);
			webview.ScrollBarStyle = Android.Views.ScrollbarStyles.InsideOverlay;
			webview.SetWebViewClient(client);
		}

		internal async static Task<string> HttpPostBitmapAsync(string url, Bitmap bitmap)
		{
			var response = "OK";

			try
			{
				using var stream = new MemoryStream();
				bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
				var data = stream.ToArray();

				using var client = new HttpClient() {Timeout = new TimeSpan(0, 3, 0)};

				using var httpres = await client.PostAsync(url, new ByteArrayContent(data));

				response = await httpres.Content.ReadAsStringAsync();
			}
			catch (Exception e)
			{
				// Errors come back as the exception text in place of a reply body, so callers
				// receive both through the same string.
				return e.ToString();
			}

			return response;
		}

		public static byte[] ReadFully(System.IO.Stream input)
		{
			byte[] buffer = new byte[16 * 1024];
			using (MemoryStream ms = new MemoryStream())
			{
				int read;
				// Read returns 0 only at end of stream, and each chunk of up to 16 KB is copied as
				// it is read.
				while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
				{
					ms.Write(buffer, 0, read);
				}
				return ms.ToArray();
			}
		}

		public static string RandomString(int size, bool lowerCase)
		{
			StringBuilder builder = new StringBuilder();
			Random random = new Random();
			for (int i = 0; i < size; i++)
			{
				// 26 * NextDouble() + 65 lies in [65, 91), so the floor is a code from 65 to 90,
				// an uppercase letter from A to Z.
				char ch = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * random.NextDouble() + 65)));
				builder.Append(ch);
			}
			if (lowerCase)
				return builder.ToString().ToLower();
			return builder.ToString();
		}

		public static int Pixels(int dps)
		{
			float scale = Application.Context.Resources.DisplayMetrics.Density;
			// Adding 0.5 rounds to the nearest pixel: 3 dp at density 1.5 gives 4.5 + 0.5 = 5
			// pixels.
			return (int)(dps * scale + 0.5f);
		}
	}
}
