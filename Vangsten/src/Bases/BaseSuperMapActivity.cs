/*
 * Base activity that creates a ContextHelper in its constructor and forwards metadata lookups to
 * it. OnDestroy releases the helper, so metadata calls made after destruction fail with a null
 * reference.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Views;
using Android.Widget;
using Global.Android.Contracts;
using Global.Android.Helpers;
using Mapsui;
using Mapsui.Geometries;
using Mapsui.Layers;
using Mapsui.Projection;
using Mapsui.UI.Android;
using Vangsten.Helpers;

namespace Vangsten.Bases
{
    public abstract class BaseSuperMapActivity : Activity, ISuperActivity
    {
        protected ContextHelper _superActivityHelper;
        public string Metainfo = "";

        protected BaseSuperMapActivity()
        {
            _superActivityHelper = new ContextHelper(this);
        }

        protected override void OnDestroy()
        {
            _superActivityHelper = null;
            base.OnDestroy();
        }

        public string GetMetadataString(string name, string defaultvalue)
        {
            return _superActivityHelper.GetMetadataString(name, defaultvalue);
        }

        public int GetMetadataInt(string name, int defaultvalue)
        {
            return _superActivityHelper.GetMetadataInt(name, defaultvalue);
        }

        public void ShowToastDialog(string text)
        {
            // Runs on the UI thread so it can be called from any thread; the toast helper is
            // disposed once the short, centred toast is shown.
            RunOnUiThread(() => new ToastHelper(this).Short(text).Center().Show().Dispose());
        }
    }
}
