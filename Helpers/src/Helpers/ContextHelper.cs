/*
 * Wraps the application context for manifest metadata lookups, default shared preferences,
 * dp-to-pixel conversion and two dialogs. The preference and metadata methods swallow exceptions
 * and fall back to the given default. ShowProgress and DismissProgress share _progress and
 * _progressText, so one helper manages at most one progress dialog. A second ShowProgress while
 * that dialog is showing only updates its text, and DismissProgress releases both. ShowOKMessage
 * builds a separate dialog on each call.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Global.Android.Helpers
{
    public class ContextHelper
    {
        public readonly Context Context;
        AlertDialog _progress;
        TextView _progressText;

        public ContextHelper(Context context = null)
        {
            // All lookups below use the application context, which outlives any activity.
            Context = Application.Context;
        }

        public string GetMetadataString(string name, string defaultvalue = null)
        {
            string retVal = null;

            try
            {
                // A missing metadata bundle throws here and is caught, and a missing key gives
                // null; both fall through to defaultvalue.
                retVal = Context.PackageManager.GetApplicationInfo(Context.PackageName, PackageInfoFlags.MetaData).MetaData.GetString(name);
            }
            catch
            {
            }

            return retVal ?? defaultvalue;
        }

        public int GetMetadataInt(string name, int defaultvalue = 0)
        {
            int retVal = 0;

            try
            {
                retVal = Context.PackageManager.GetApplicationInfo(Context.PackageName, PackageInfoFlags.MetaData).MetaData.GetInt(name);
            }
            catch
            {
            }
            // A stored 0 can't be told apart from a missing key, so it also yields defaultvalue.
            if (retVal == 0)
            {
                return defaultvalue;
            }
            return retVal;
        }

        public void SaveString(string name, string value)
        {
            try
            {
                var ed = PreferenceManager.GetDefaultSharedPreferences(Context).Edit();

                // Remove and Put happen in the same editor; Commit writes synchronously before
                // returning.
                ed.Remove(name);
                ed.PutString(name, value);

                ed.Commit();
            }
            catch
            {
            }
        }

        public void SaveBool(string name, bool value)
        {
            try
            {
                var ed = PreferenceManager.GetDefaultSharedPreferences(Context).Edit();

                ed.Remove(name);
                ed.PutBoolean(name, value);

                ed.Commit();
            }
            catch
            {
            }
        }

        public void SaveInt(string name, int value)
        {
            try
            {
                var ed = PreferenceManager.GetDefaultSharedPreferences(Context).Edit();

                ed.Remove(name);
                ed.PutInt(name, value);

                ed.Commit();
            }
            catch
            {
            }
        }

        public string GetString(string name, string defvalue = null)
        {
            try
            {
                // Returns defvalue when the key is absent; a key stored as another type throws, is
                // caught, and also gives defvalue.
                return PreferenceManager.GetDefaultSharedPreferences(Context).GetString(name, defvalue);
            }
            catch (Exception ex)
            {
            }

            return defvalue;
        }

        public bool GetBool(string name, bool defvalue = false)
        {
            try
            {
                return PreferenceManager.GetDefaultSharedPreferences(Context).GetBoolean(name, defvalue);
            }
            catch 
            {
            }

            return defvalue;
        }

        public int GetInt(string name, int defvalue)
        {
            try
            {
                return PreferenceManager.GetDefaultSharedPreferences(Context).GetInt(name, defvalue);
            }
            catch 
            {
            }

            return defvalue;
        }

        public int GetDevicePixels(int pixels)
        {
            // Converts pixels to dp and truncates: at density 2.0, 90 px gives 45; at 1.5, 100 px
            // gives 66.
            return (int)(pixels / Context.Resources.DisplayMetrics.Density);
        }

        public int GetPixels(int dp)
        {
            // Converts dp to pixels and truncates: at density 1.5, 15 dp gives 22.
            return (int)(dp * Context.Resources.DisplayMetrics.Density);
        }

        public int ScreenWidthPx()
        {
            return Context.Resources.DisplayMetrics.WidthPixels;
        }

        public void ShowProgress(Context screen, string text)
        {

            // An open dialog is reused by changing its text. A dialog the user cancelled is no
            // longer showing, so a fresh one is built.
            if (_progress != null && _progressText != null && _progress.IsShowing)
            {
                _progressText.SetText(text, TextView.BufferType.Normal);
                return;
            }

            // Raw pixel values, not scaled by density.
            var padding = 30;
            var margin = 30;

            LinearLayout ll = new LinearLayout(screen);

            ll.Orientation = Orientation.Horizontal;
            ll.SetPadding(padding, padding, padding, padding);
            ll.SetGravity(GravityFlags.Center);
            // The same layout params object is assigned to both the row and the spinner; a new one
            // is made for the text.
            LinearLayout.LayoutParams b= new LinearLayout.LayoutParams(
                ViewGroup.LayoutParams.WrapContent,
                ViewGroup.LayoutParams.WrapContent);
            b.Gravity = GravityFlags.Center;
            b.SetMargins(margin, margin, margin, margin);
            ll.LayoutParameters = b;

            ProgressBar progressBar = new ProgressBar(screen);
            progressBar.Indeterminate = true;
            progressBar.SetPadding(0, 0, padding, 0);
            progressBar.LayoutParameters = b;

            

            b = new LinearLayout.LayoutParams(
                ViewGroup.LayoutParams.WrapContent,
                ViewGroup.LayoutParams.WrapContent);
            b.Gravity = GravityFlags.Left;

            _progressText = new TextView(screen);
            _progressText.SetText(text, TextView.BufferType.Normal);
            _progressText.SetTextColor(global::Android.Graphics.Color.ParseColor("#ffffff"));
            _progressText.SetTextSize(ComplexUnitType.Dip, 20);
            _progressText.LayoutParameters = b;

            ll.AddView(progressBar);
            ll.AddView(_progressText);

            AlertDialog.Builder builder = new AlertDialog.Builder(screen);
            builder.SetCancelable(true);
            builder.SetView(ll);

            _progress = builder.Create();
            _progress.Show();

            // Set after Show so the dialog window spans the screen width and wraps its content's
            // height.
            var window = _progress.Window;
            if (window != null)
            {
                var lp = new WindowManagerLayoutParams();
                lp.CopyFrom(_progress.Window.Attributes);
                lp.Width = WindowManagerLayoutParams.MatchParent;
                lp.Height = WindowManagerLayoutParams.WrapContent;
                window.Attributes = lp;
            }
        }

        public void DismissProgress()
        {
            // Each step is null-conditional, so calling this with no dialog open does nothing.
            _progressText?.Dispose();
            _progressText = null;

            _progress?.Dismiss();
            _progress?.Dispose();
            _progress = null;
        }

        /// <summary>
        /// The OK button only dismisses the dialog. Proceed runs from the dismiss listener, so it
        /// also runs when the dialog is closed another way, such as with the back button.
        /// </summary>
        public virtual void ShowOKMessage(Context screen, string title, string text, Action proceed = null)
        {
            new AlertDialog.Builder(screen)
                .SetTitle(title)
                .SetMessage(text)
                .SetNeutralButton("OK",
                    (s, args) =>
                        ((AlertDialog) s).Dismiss())
                .SetOnDismissListener(new OnDismissListener(() => proceed?.Invoke()))
                .Create()
                .Show();
        }

        /// <summary>
        /// Derives from Java.Lang.Object so Android can hold it as a Java dismiss listener that
        /// wraps a .NET Action.
        /// </summary>
        private sealed class OnDismissListener : Java.Lang.Object, IDialogInterfaceOnDismissListener
        {
            private readonly Action action;

            public OnDismissListener(Action action)
            {
                this.action = action;
            }

            public void OnDismiss(IDialogInterface dialog)
            {
                this.action.Invoke();
            }
        }
    }
}
