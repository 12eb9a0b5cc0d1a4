/*
 * Latitude/longitude pair in decimal degrees, set only through the constructor, with a parser for
 * "lat,lng" text.
 */
using System;
using System.Globalization;

namespace Global.Position
{
    public class LatLng
    {
        public decimal Lat { get; private set; }
        public decimal Lng { get; private set; }

        public LatLng(decimal lat, decimal lng)
        {
            Lat = lat;
            Lng = lng;
        }

        /// <summary>
        /// Needs exactly one comma, and each part is parsed with en-US rules and NumberStyles.Any.
        /// So " 55.67,12.56" gives (55.67, 12.56), while "55,67,12,56" has four parts and gives
        /// null.
        /// </summary>
        public static LatLng FromString(string str)
        {
            var segments = str.Split(',');
            if (segments.Length == 2)
            {
                decimal lat, lng;
                var style = NumberStyles.Any;
                IFormatProvider culture = new CultureInfo("en-US");
                if (decimal.TryParse(segments[0], style, culture, out lat) &&
                    decimal.TryParse(segments[1], style, culture, out lng))
                {
                    return new LatLng(lat, lng);
                }
            }
            return null;
        }
    }
}
