/*
 * Activity base that embeds a tile map under a crosshair and keeps the chosen position as a
 * "lat,lng" string in _latLong. A one-shot GPS fix sets LatLong, whose setter moves the map, while
 * panning writes the new map centre straight into _latLong. HookControls must run before OnResume
 * and AddMap, since both use the views it looks up. AddMap must also run before OnResume so that
 * the map events get wired. Derived activities hear of a fix through PositionFound and of progress
 * through SetLocationStatus.
 */
using System;
using System.Globalization;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Views;
using Android.Widget;
using BruTile.Predefined;
using BruTile.Web;
using Global.Android.Base;
using Global.Android.Contracts;
using Mapsui;
using Mapsui.Geometries;
using Mapsui.Layers;
using Mapsui.Projection;
using Mapsui.UI.Android;
using Vangsten.Contracts;
using Vangsten.Helpers;
using VangstenApp.Domain;
using VangstenApp.Domain.Managers;
using VangstenApp.Domain.Urls;
using EnvironmentProvider = Vangsten.Providers.EnvironmentProvider;

namespace Vangsten.Bases
{
    public class SuperMapActivity : BaseSuperActivity, global::Vangsten.Contracts.ISuperActivity, ILocationListener
    {
        protected ActivityHelper _activityHelper;
        GpsHelper _gpsHelper;
        Map _map;
        /// <summary>
        /// Set by AddMap; true asks SetGpsStatus to look for a GPS fix.
        /// </summary>
        protected bool LocationSensor;
        /// <summary>
        /// Becomes true after the first fix, which stops SetGpsStatus from starting the GPS again
        /// on later resumes.
        /// </summary>
        protected bool LocationReady;
        ViewGroup _mapHolder;
        ImageView _crosshair;
        protected ScrollView _mainScrollView;

        public SuperMapActivity()
        {
            _activityHelper = new ActivityHelper(_superActivityHelper);
        }

        public UrlParser GetUrlParser(string url)
        {
            return new UrlParser(url, GetMetadataInt("devmode", 0) == 1);
        }

        public App AppInstance => (App)ApplicationContext;

        protected virtual void HookControls()
        {
            _mapHolder = FindViewById<ViewGroup>(Resource.Id.MapHolder);
            _crosshair = FindViewById<ImageView>(Resource.Id.crosshair);
            _mainScrollView = FindViewById<ScrollView>(Resource.Id.mainScrollView);
        }

        protected virtual void ReleaseControls()
        {
            _mapHolder.Dispose();
            _crosshair.Dispose();
            _mainScrollView.Dispose();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            _activityHelper = new ActivityHelper(_superActivityHelper);
            _gpsHelper = new GpsHelper(this);
        }

        /// <summary>
        /// While a finger is down or moving on the crosshair, the scroll view is told not to
        /// intercept, so the drag pans the map instead of scrolling the page. Lifting the finger
        /// hands scrolling back, and any error here is swallowed.
        /// </summary>
        void Crosshair_Touch(object sender, View.TouchEventArgs e)
        {
            try
            {
                switch (e.Event.Action)
                {
                    case MotionEventActions.Down:
                        _mainScrollView.RequestDisallowInterceptTouchEvent(true);
                        e.Handled = false;
                        break;
                    case MotionEventActions.Up:
                        _mainScrollView.RequestDisallowInterceptTouchEvent(false);
                        e.Handled = true;
                        break;
                    case MotionEventActions.Move:
                        _mainScrollView.RequestDisallowInterceptTouchEvent(true);
                        e.Handled = false;
                        break;
                    default:
                        e.Handled = false;
                        break;
                }
            }
            catch
            {
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The crosshair must already be looked up by HookControls; the matching unsubscribe in
            // OnPause keeps handlers from stacking over several resumes.
            _crosshair.Touch += Crosshair_Touch;

            if (_map != null)
            {
                _map.PropertyChanged += MapOnPropertyChanged;
                SetGpsStatus();
            }
        }

        private void MapOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            var us = new CultureInfo("en-us");
            Point geo = SphericalMercator.ToLonLat(_map.Viewport.Center.X, _map.Viewport.Center.Y);
            // Writes the field rather than LatLong, because the setter would call SetLocation and
            // move the map back onto this centre. The en-us culture keeps a dot as decimal mark,
            // so the comma stays the only separator.
            _latLong = $"{geo.Y.ToString(us)},{geo.X.ToString(us)}";
        }

        protected void SetGpsStatus()
        {
            // Starts only when location use is allowed, the location service is on, AddMap asked
            // for the current location and no fix has arrived yet.
            if (_gpsHelper.UseLocation && _gpsHelper.CheckLocationService() && LocationSensor && !LocationReady)
            {
                SetLocationStatus("Positie wordt bepaald...");
                _gpsHelper.Start(0);
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            _crosshair.Touch -= Crosshair_Touch;

            if (_map != null)
            {
                _map.PropertyChanged -= MapOnPropertyChanged;
            }
        }

        protected override void OnDestroy()
        {
            // Stopped before the reference is cleared, since nothing can stop it afterwards.
            _gpsHelper.Stop();
            _gpsHelper = null;

            _activityHelper = null;

            RemoveMap();

            base.OnDestroy();
        }

        public void OnLocationChanged(Location location)
        {
            // Stops after the first fix, so each Start yields one position; setting LatLong then
            // recentres the map through its setter.
            _gpsHelper.Stop();
            var us = new CultureInfo("en-us");
            LatLong = $"{location.Latitude.ToString(us)},{location.Longitude.ToString(us)}";
            LocationReady = true;
            PositionFound();
        }

        public void OnProviderDisabled(string provider)
        {
            SetLocationStatus("Er ging iets mis: GPS werd uitgeschakeld.");
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
        }

        public virtual void AddMap(bool getCurrentLocation)
        {
            LocationSensor = getCurrentLocation;

            try
            {
                // Without location use the map area is hidden and no map is created, so _map stays
                // null and later map steps are skipped.
                if (!_gpsHelper.UseLocation)
                {
                    _mapHolder.Visibility = ViewStates.Gone;
                    return;
                }

                SetMap();

                // Raised after the map is attached so the crosshair is drawn on top of it.
                _crosshair.BringToFront();
            }
            catch (Exception e)
            {
                // Failures are logged and not rethrown, leaving the activity running without a
                // map.
                new ExceptionManager(new EnvironmentProvider(this)).LogExceptionAsync(e, "");
            }
        }

        void SetMap()
        {
            if (_map != null) return;

            _map = new Map();

            var tileLayer = new TileLayer(new HttpTileSource(new GlobalSphericalMercator(0, 19),
                "https://tile.thunderforest.com/outdoors/{z}/{x}/{y}.png?apikey=YOUR_THUNDERFOREST_API_KEY",
                new[] { "a", "b", "c" }, name: "OpenStreetMap"));
            _map.Layers.Add(tileLayer);

            MapControl mapControl = FindViewById<MapControl>(Resource.Id.map);
            mapControl.Map = _map;
        }

        void RemoveMap()
        {
            _map = null;
        }

        void SetLocation(double lat, double lng)
        {
            // Map navigation is posted to the UI thread; the null check covers a map that was
            // never created or was already removed.
            RunOnUiThread(() =>
            {
                if (_map != null)
                {
                    Point point = SphericalMercator.FromLonLat(lng, lat);

                    _map.NavigateTo(point.X, point.Y);
                    _map.NavigateTo(_map.Resolutions[17]);

                    if (!_gpsHelper.Busy)
                    {
                        SetLocationStatus("Positie gevonden");
                    }
                }
            });
        }

        protected virtual void PositionFound()
        {
        }

        protected virtual void SetLocationStatus(string statusText)
        {
        }

        public string LatLong
        {
            get => _latLong;
            set
            {
                _latLong = value;

                if (string.IsNullOrWhiteSpace(value))
                {
                    return;
                }

                // Expects latitude first: "52.37,4.89" gives SetLocation(52.37, 4.89); a value
                // without a comma throws when geo[1] is read.
                string[] geo = _latLong.Split(',');
                var us = new CultureInfo("en-us");
                SetLocation(double.Parse(geo[0], us), double.Parse(geo[1], us));
            }
        }

        protected string _latLong;

        public void Dispose()
        {
        }
    }
}
