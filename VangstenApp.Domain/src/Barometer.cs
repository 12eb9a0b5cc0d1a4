/*
 * Holds barometer reading properties and maps a par value to degrees, capped at 180.
 */
using System;
using VangstenApp.Domain.Managers;

namespace VangstenApp.Domain
{
    public class Barometer
    {
        public double Par { get; set; }

        public string Stand { get; set; }

        public string Luchtdruk { get; set; }

        public static float ParToDegrees(double par)
        {
            // Floors par times 30, so par 2.5 gives 75 and par 7 gives 210, which is clamped to
            // 180; negative results are not clamped.
            float degrees = (float)Math.Floor((par * 30));
            if (degrees > 180) degrees = 180;
            return degrees;
        }
    }
}
