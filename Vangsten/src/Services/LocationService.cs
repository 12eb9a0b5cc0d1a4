/*
 * Chooses a location provider when constructed: the first enabled provider that meets the
 * fine-accuracy criteria, with Ready false when there is none. StartListening and StopListening
 * register or remove a listener with the system LocationManager and track this in a private flag,
 * so repeated start or stop calls have no further effect. RetrySetup repeats the provider search.
 */
using System;
using Android.Content;
using Android.Locations;
using System.Linq;

namespace Vangsten.Services
{
    public class LocationService
    {
        private readonly Context _context;
        public LocationManager LocationManager;
        public bool Ready { get; private set; }
        private bool _listening { get; set; }
        public IntPtr Handle { get; private set; }

        private string _locationProvider;

        public LocationService(Context context)
        {
            _context = context;
            InitializeLocationManager();
        }

        private void InitializeLocationManager()
        {
            LocationManager = (LocationManager)_context.GetSystemService(Context.LocationService);
            Criteria criteriaForLocationService = new Criteria
            {
                Accuracy = Accuracy.Fine
            };
            // Passing true limits the list to providers that are currently enabled.
            var acceptableLocationProviders = LocationManager.GetProviders(criteriaForLocationService, true);

            // An empty string stands for no provider and makes Ready false.
            _locationProvider = acceptableLocationProviders.Any() ? acceptableLocationProviders.First() : string.Empty;
            Ready = !string.IsNullOrEmpty(_locationProvider);
        }

        public void RetrySetup()
        {
            InitializeLocationManager();
        }

        public void StopListening(ILocationListener listener)
        {
            // Updates are removed only after a successful start; the listener passed here is not
            // compared with the one that was registered.
            if (Ready && _listening)
            {
                LocationManager.RemoveUpdates(listener);
                _listening = false;
            }
        }

        public void StartListening(long interval, ILocationListener listener)
        {
            if (Ready && !_listening)
            {
                // Updates arrive no more often than every interval milliseconds, and the minimum
                // distance of 0 meters means distance never filters them.
                LocationManager.RequestLocationUpdates(_locationProvider, interval, 0, listener);
                _listening = true;
            }
        }

        public void Dispose()
        {
        }
    }
}
