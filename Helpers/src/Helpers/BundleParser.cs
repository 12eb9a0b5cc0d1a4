/*
 * Null-tolerant reader of string values and required keys from an intent Bundle.
 */
using System;
using System.Linq;
using Android.OS;

namespace Global.Android.Helpers
{
    public class BundleParser
    {
        readonly Bundle _bundleObject;

        public BundleParser(Bundle intentBundle)
        {
            _bundleObject = intentBundle;
        }

        public string GetProperty(string name)
        {
            // A null bundle or a missing key gives an empty string, not null.
            if (_bundleObject == null || !_bundleObject.ContainsKey(name))
                return "";

            return (string)_bundleObject.Get(name);
        }

        public bool HasProperties(string propertyNames)
        {
            if (_bundleObject == null)
                return false;

            // Names are split on commas without trimming, so "a, b" checks for the key " b".
            return propertyNames.Split(',').All(name => _bundleObject.ContainsKey(name));
        }
    }
}
