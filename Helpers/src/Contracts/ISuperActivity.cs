/*
 * Contract for activities that expose manifest metadata lookups with defaults and the standard
 * options-menu callbacks.
 */
using Android.App;
using Android.Views;

namespace Global.Android.Contracts
{
    public interface ISuperActivity
    {
        string GetMetadataString(string name, string defaultvalue);

        int GetMetadataInt(string name, int defaultvalue);

        bool OnCreateOptionsMenu(IMenu menu);

        bool OnOptionsItemSelected(IMenuItem item);
    }
}
