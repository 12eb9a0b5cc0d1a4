// Stands in for Android.Locations of Mono.Android: the location manager reports the fix that the device sets (`gps LAT,LNG`).
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Locations
{
    public enum Accuracy { Fine = 1 }

    public enum Availability { OutOfService = 0 }

    public class Criteria : Java.Lang.Object
    {
        public Accuracy Accuracy { get; set; }
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Android.OS.Bundle extras);
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider) { }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class LocationManager : Java.Lang.Object
    {
        public IList<string> GetProviders(Criteria criteria, bool enabledOnly) => new List<string> { "gps" };

        // a running GPS reports its fix again shortly after a listener asks
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            lock (Host.Listeners) Host.Listeners.Add(listener);
            var fix = Host.Fix;
            if (fix != null) Host.Post(() => { if (Host.Listeners.Contains(listener)) listener.OnLocationChanged(fix); });
        }

        public void RemoveUpdates(ILocationListener listener) { lock (Host.Listeners) Host.Listeners.Remove(listener); }
    }
}
