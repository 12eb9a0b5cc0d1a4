/*
 * Tab-activity counterpart of BaseSuperActivity, with the same metadata, toast, progress and
 * OK-message methods handed to a ContextHelper. Here the helper is created in the constructor and
 * held readonly, so it is never null for the life of the object.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Global.Android.Contracts;
using Global.Android.Helpers;
using Orientation = Android.Widget.Orientation;

namespace Global.Android.Base
{
    public abstract class BaseSuperTabActivity : TabActivity, ISuperActivity
    {
        AlertDialog _progress;
        protected readonly ContextHelper _superActivityHelper;
        public string Metainfo = String.Empty;

        public BaseSuperTabActivity()
        {
            // Runs before OnCreate; ContextHelper takes its context from Application.Context, so
            // it does not matter that the activity is not yet created.
            _superActivityHelper = new ContextHelper(this);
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
            RunOnUiThread(() =>
            {
                // There is no try block here, so an exception from building or showing the toast
                // surfaces on the UI thread.
                new ToastHelper(this).Short(text).Center().Show().Dispose();
            });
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

        public void ShowOKMessage(string title, string text, Action proceed = null)
        {
            // No null check is needed because the readonly helper is always set.
            RunOnUiThread(() =>
                _superActivityHelper.ShowOKMessage(this, title, text, proceed)
            );
        }
    }
}
