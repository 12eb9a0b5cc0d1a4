/*
 * Activity base adding an ActivityHelper, URL parsing with a development flag, and typed access to
 * the App object.
 */
using Android.OS;
using Global.Android.Base;
using Global.Android.Contracts;
using Vangsten.Contracts;
using Vangsten.Helpers;
using VangstenApp.Domain.Urls;

namespace Vangsten.Bases
{
    public class SuperActivity : BaseSuperActivity, global::Vangsten.Contracts.ISuperActivity
    {
        protected ActivityHelper _activityHelper;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Created after base.OnCreate so the inherited _superActivityHelper it wraps is
            // already in place.
            _activityHelper = new ActivityHelper(_superActivityHelper);
        }

        protected override void OnDestroy()
        {
            _activityHelper = null;

            base.OnDestroy();
        }

        public UrlParser GetUrlParser(string url)
        {
            // The flag is true only when the devmode metadata is 1; a missing entry reads as 0.
            return new UrlParser(url, GetMetadataInt("devmode", 0) == 1);
        }

        public App AppInstance => (App)ApplicationContext;
    }
}
