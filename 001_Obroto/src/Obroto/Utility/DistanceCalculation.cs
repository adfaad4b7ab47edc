/*
 * Computes the haversine great-circle distance between two latitude/longitude points given in
 * degrees, scaled to miles by an earth radius of 3956.
 */
using System;

namespace Obroto.Utility
{
    /// <summary>
    /// Great-circle (haversine) distance between two positions.
    /// </summary>
    public static class DistanceCalculation
    {
        public enum GeoCodeCalcMeasurement
        {
            Miles = 0
        }

        public static class GeoCodeCalc
        {
            public static double CalcDistance(double lat1, double lng1, double lat2, double lng2, GeoCodeCalcMeasurement m)
            {
                double radius = 3956.0;
                double dLat = ToRadian(lat2 - lat1);
                double dLng = ToRadian(lng2 - lng1);
                double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(ToRadian(lat1)) * Math.Cos(ToRadian(lat2)) * Math.Pow(Math.Sin(dLng / 2), 2);
                // 2·asin(√a) is the central angle in radians, and Min(1, …) keeps Asin's argument
                // in range when rounding lifts it above 1; points one degree of latitude apart
                // give about 0.01745 × 3956 ≈ 69 miles.
                return radius * 2 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
            }

            static double ToRadian(double degrees)
            {
                return degrees * Math.PI / 180;
            }
        }
    }
}
