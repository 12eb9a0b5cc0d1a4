/*
 * Fluent toast builder: Short or Long creates the toast, Center and Show act on it, and Dispose
 * releases it.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Global.Android.Helpers
{
    public class ToastHelper: IDisposable
    {
        Context _context;
        Toast _toast;

        public ToastHelper(Context context)
        {
            _context = context;
        }

        public ToastHelper Short(string msg)
        {
            _toast = Toast.MakeText(_context, msg, ToastLength.Short);

            return this;
        }

        public ToastHelper Long(string msg)
        {
            _toast = Toast.MakeText(_context, msg, ToastLength.Long);

            return this;
        }

        public ToastHelper Center()
        {
            // Call Short or Long first; Center throws without a toast, and Show needs one as well.
            if(_toast == null)
                throw new Exception("Create toast first!");

            _toast.SetGravity(GravityFlags.Center, 0, 0);

            return this;
        }

        public ToastHelper Show()
        {
            _toast.Show();

            return this;
        }

        /// <summary>
        /// Disposes the managed peer of the toast; the base activities call this straight after
        /// Show.
        /// </summary>
        public void Dispose()
        {
            _context = null;
            _toast?.Dispose();
        }
    }
}
