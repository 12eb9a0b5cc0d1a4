/*
 * Wraps a LocationService for an activity that itself implements ILocationListener, so location
 * updates go straight to that activity. Start and Stop toggle the Busy flag and forward to the
 * service. The location preference is read and cleared through ContextHelper. CheckLocationService
 * shows a dialog when no suitable provider was found.
 */
using System;
using Android.App;
using Android.Content;
using Android.Locations;
using Global.Android.Helpers;
using Vangsten.Services;
using VangstenApp.Domain.Settings;

namespace Vangsten.Helpers
{
    public class GpsHelper
    {
        private readonly Context _context;
        readonly LocationService _service;
        readonly ContextHelper _contextHelper;
        public bool Busy { get; private set; }

        public GpsHelper(Context context)
        {
            // Start and Stop cast the context to ILocationListener, so any other context is
            // rejected here rather than failing later.
            if (!(context is ILocationListener)) throw new Exception("Context must be ILocationListener!");
            _context = context;
            _service = new LocationService(_context);
            _contextHelper = new ContextHelper(_context);
        }

        public void Stop()
        {
            // Busy changes even when the service ignores the call, for example when it is not
            // ready.
            Busy = false;
            _service.StopListening(_context as ILocationListener);
        }

        public void Start(long interval)
        {
            Busy = true;
            _service.StartListening(interval, _context as ILocationListener);
        }

        public bool UseLocation => _contextHelper.GetBool(SettingNames.AppsettingsSetLocation);

        public void DisableLocation() => _contextHelper.SaveBool(SettingNames.AppsettingsSetLocation, false);

        public bool CheckLocationService()
        {
            // Ready reflects the provider lookup done when the service was constructed; it is not
            // checked again here.
            if (!_service.Ready)
            {
                var ad = new AlertDialog.Builder(_context)
                    .SetTitle("GPS niet gevonden")
                    .SetMessage(@"Controleer de GPS-instellingen van je toestel. Schakel GPS uit in de app instellingen om deze melding te verbergen.")
                    .SetNegativeButton("Sluiten", (sender, args) => ((AlertDialog)sender).Dismiss())
                    .Create();
                ad.Show();
                // False tells the caller not to start listening. The dialog offers only a close
                // button.
                return false;
            }

            return true;
        }
    }
}
