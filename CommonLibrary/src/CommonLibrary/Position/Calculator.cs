/*
 * Gives the great-circle distance between two coordinates in degrees with the haversine formula,
 * truncated to whole meters.
 */
using System;

namespace Global.Position
{
    public class Calculator
    {
        public static int DistanceInMeters(LatLng p1, LatLng p2)
        {
            const int r = 6378137; // Earth's equatorial radius in meters
            double dLat = Rad(p2.Lat - p1.Lat);
            double dLong = Rad(p2.Lng - p1.Lng);
            // Example: for points one degree of latitude apart on one meridian, a =
            // sin²(0.0087266) ≈ 7.615e-5 and c ≈ 0.0174533 rad. So 6378137 × c ≈ 111319.49,
            // returned as 111319.
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                       Math.Cos(Rad(p1.Lat)) * Math.Cos(Rad(p2.Lat)) * Math.Sin(dLong / 2) * Math.Sin(dLong / 2);
            double c = 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            return (int)(r * c);
        }

        private static double Rad(decimal x)
        {
            return (double)x * Math.PI / 180;
        }
    }
}
