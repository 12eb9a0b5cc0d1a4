/*
 * Launcher activity shown with the splash theme. It immediately starts the main Vangsten activity
 * and, being marked NoHistory, is not kept on the back stack.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Vangsten
{
    [Activity(Icon = "@drawable/icon_start", MainLauncher = true, Theme = "@style/Theme.Splash", NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class Splash : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            StartActivity(typeof(Vangsten));
        }
    }
}
