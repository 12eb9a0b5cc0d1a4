/*
 * Minimal string read and write over the default shared preferences of a supplied context.
 */
using Android.Content;
using Android.Preferences;
using Java.Util;

namespace Global.Android.Helpers
{
    public class PreferenceHelper
    {
        readonly Context _context;

        public PreferenceHelper(Context context)
        {
            _context = context;
        }

        public string GetString(string name, string defaultValue)
        {
            return PreferenceManager.GetDefaultSharedPreferences(_context).GetString(name, defaultValue);
        }

        public void SaveString(string name, string value)
        {
            // Commit writes synchronously; unlike ContextHelper.SaveString, exceptions are not
            // caught here.
            PreferenceManager.GetDefaultSharedPreferences(_context).Edit().PutString(name, value).Commit();
        }
    }
}
