// Stands in for BruTile: the global spherical-mercator tile schema (its resolutions) and an HTTP tile source; no tile is fetched.
using System;
using System.Collections.Generic;
using System.Linq;

namespace BruTile
{
    public interface ITileSchema { }

    public interface ITileSource { }
}

namespace BruTile.Predefined
{
    public class GlobalSphericalMercator : ITileSchema
    {
        internal readonly double[] Resolutions;

        public GlobalSphericalMercator(int minZoomLevel = 0, int maxZoomLevel = 19, string name = null)
        {
            Resolutions = Enumerable.Range(minZoomLevel, maxZoomLevel - minZoomLevel + 1).Select(z => 2 * Math.PI * 6378137 / 256 / Math.Pow(2, z)).ToArray();
        }
    }
}

namespace BruTile.Web
{
    public class HttpTileSource : ITileSource
    {
        internal readonly ITileSchema Schema;

        public HttpTileSource(ITileSchema tileSchema, string urlFormatter, IEnumerable<string> serverNodes = null, string apiKey = null, string name = null)
        {
            Schema = tileSchema;
        }
    }
}
