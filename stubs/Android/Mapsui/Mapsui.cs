// Stands in for Mapsui (core and Mapsui.UI.Android): a Map with layers, a Viewport and the resolutions of its tile
// schema, the real spherical-mercator conversion; nothing draws.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using BruTile;
using Mapsui.Geometries;
using Mapsui.Layers;

namespace Mapsui
{
    public class Map : INotifyPropertyChanged
    {
        public LayerCollection Layers { get; } = new LayerCollection();
        public Viewport Viewport { get; } = new Viewport();
        public IReadOnlyList<double> Resolutions => Layers.Items.OfType<TileLayer>().Select(l => (l.Source as BruTile.Web.HttpTileSource)?.Schema)
            .OfType<BruTile.Predefined.GlobalSphericalMercator>().FirstOrDefault()?.Resolutions ?? new double[0];

        public event PropertyChangedEventHandler PropertyChanged;

        public void NavigateTo(double x, double y) { Viewport.Center = new Point(x, y); Changed(); }
        public void NavigateTo(double resolution) { Viewport.Resolution = resolution; Changed(); }

        void Changed() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Viewport)));
    }

    public class Viewport
    {
        /// <summary>
        /// Resolution is only an internal field here, while Mapsui's Viewport exposes it as a
        /// public property.
        /// </summary>
        internal double Resolution;
        public Point Center { get; set; } = new Point(0, 0);
    }
}

namespace Mapsui.Geometries
{
    public class Point
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }
}

namespace Mapsui.Projection
{
    public static class SphericalMercator
    {
        const double Radius = 6378137, D2R = Math.PI / 180;

        public static Point FromLonLat(double lon, double lat) => new Point(lon * D2R * Radius, Math.Log(Math.Tan(Math.PI / 4 + lat * D2R / 2)) * Radius);

        public static Point ToLonLat(double x, double y) => new Point(x / Radius / D2R, (Math.PI / 2 - 2 * Math.Atan(Math.Exp(-y / Radius))) / D2R);
    }
}

namespace Mapsui.Layers
{
    public interface ILayer { }

    public class TileLayer : ILayer
    {
        internal readonly ITileSource Source;
        public TileLayer(ITileSource tileSource) { Source = tileSource; }
    }

    public class LayerCollection
    {
        internal readonly List<ILayer> Items = new List<ILayer>();
        public void Add(ILayer layer) => Items.Add(layer);
    }
}

namespace Mapsui.UI.Android
{
    public class MapControl : ViewGroup
    {
        public MapControl(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Map Map { get; set; }
    }

    public class Resource
    {
        public class Attribute
        {
            public static int start_with_openstreetmap;
        }

        public class String
        {
            public static int ApplicationName;
            public static int Hello;
        }

        public class Styleable
        {
            public static int[] start_with_openstreetmap_style;
            public static int start_with_openstreetmap_style_start_with_openstreetmap;
        }
    }
}
