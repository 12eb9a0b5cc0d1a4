/*
 * Base activity that styles the status bar on create and gives subclasses metadata lookups,
 * toasts, OK dialogs and a progress dialog, all handed to one ContextHelper built from the
 * application context. The helper lives from OnCreate until OnDestroy, where it is set to null.
 * The dialog methods post their work with RunOnUiThread, so callers on any thread can use them.
 * Their try blocks or null checks swallow failures, including calls that arrive after destruction.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Global.Android.Contracts;
using Global.Android.Helpers;
using Orientation = Android.Widget.Orientation;

namespace Global.Android.Base
{
    public abstract class BaseSuperActivity : Activity, ISuperActivity
    {
        protected ContextHelper _superActivityHelper;
        public string Metainfo = String.Empty;

        AlertDialog _progress;
        TextView _progressText;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Status-bar styling is best effort: any exception from the window calls is swallowed,
            // so creation continues.
            try
            {
                //Top of Android overlap fix
                if (global::Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.LollipopMr1)
                {
                    // Translucent status must be cleared and system-bar background drawing enabled
                    // for SetStatusBarColor to take effect.
                    Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                    Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                    Window.SetStatusBarColor(global::Android.Graphics.Color.ParseColor("#085AA5"));
                }
            }
            catch
            {

            }
            
            // Created after base.OnCreate so ApplicationContext is available; every helper-backed
            // method below relies on it.
            _superActivityHelper = new ContextHelper(ApplicationContext);
        }

        protected override void OnDestroy()
        {
            // From here on, ShowOKMessage does nothing because of its null check, and the progress
            // methods end in their empty catch blocks.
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

        public virtual void ShowToastDialog(string text)
        {
            RunOnUiThread(() =>
            {
                try
                {
                    // The toast is built, shown and its helper disposed in one chain; any failure
                    // is swallowed.
                    new ToastHelper(this).Short(text).Center().Show().Dispose();
                }catch
                {
                }
            });
        }

        public void ShowOKMessage(string title, string text, Action proceed = null)
        {
            RunOnUiThread(() =>
                _superActivityHelper?.ShowOKMessage(this, title, text, proceed)
            );
        }

        public void ShowProgressDialog(string title, string text)
        {
            RunOnUiThread(() =>
            {
                try
                {
                    _superActivityHelper.ShowProgress(this, text);
                }
                catch
                {
                }
            });
        }

        public void HideProgressDialog()
        {
            RunOnUiThread(() =>
            {
                try
                {
                    _superActivityHelper.DismissProgress();
                }
                catch
                {
                }
            });
        }
    }
}
