/*
 * Stores a longitude/latitude pair and converts it to and from a space-separated string, a 3D
 * vector and a 65536-wide grid, and measures the distance between two pairs on a sphere. The Math
 * functions used here work in radians, so angles are in radians. The two-number constructor takes
 * latitude first, while the string form and ToString put longitude first.
 */
using System;
using OpenTK;

namespace EmulatedAerofly
{
    public struct CoordinateSet
    {
        public CoordinateSet(double lat, double lon)
        {
            Longitude = lon;
            Latitude = lat;
        }

        public CoordinateSet(string vector)
        {
            var d = TmConverter.SplitAtSpace(vector);
            Longitude = Convert.ToDouble(d[0]);
            Latitude = Convert.ToDouble(d[1]);
        }

        public CoordinateSet(Vector3 v)
        {
            Longitude = Math.Atan2(v.Y, v.X);
            Latitude = Math.Atan2(v.Z, Math.Sqrt(v.X*v.X + v.Y*v.Y));
        }

        /// <summary>
        /// The angle taken from the vector is passed through the spheroid before it is stored as
        /// Latitude.
        /// </summary>
        public CoordinateSet(Vector3 v, Spheroid s)
        {
            Longitude = Math.Atan2(v.Y, v.X);
            double geoLat = Math.Atan2(v.Z, Math.Sqrt(v.X * v.X + v.Y * v.Y));
            Latitude = s.GetGeocentricLatitude(geoLat);
        }


        public double Longitude { get; set; }
        public double Latitude { get; set; }

        public static double Distance(CoordinateSet a, CoordinateSet b, double sphereRadius)
        {
            double dLongitude = b.Longitude - a.Longitude;
            double dLat = b.Latitude - a.Latitude;

            // Haversine formula. From latitude 0, longitude 0 to latitude 0, longitude π/2, aa =
            // 0.5 and c = π/2, a quarter of the circle.
            double aa = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                      + Math.Cos(a.Latitude) * Math.Cos(b.Latitude) * Math.Sin(dLongitude / 2) * Math.Sin(dLongitude / 2);

            double c = 2 * Math.Atan2(Math.Sqrt(aa), Math.Sqrt(1 - aa));
            return sphereRadius * c;
        }

        public static CoordinateSet LonLatFromGlobal(Vector3 pos)
        {
            return new CoordinateSet();
        }

        public static Vector3 GlobalFromLonLat(CoordinateSet pos, double altitude)
        {
            var earth = Spheroid.Earth;

            var rsc = earth.RadiusOfCurvature(pos.Latitude);

            var xcomp = -(rsc + altitude) * Math.Cos(pos.Latitude) * Math.Cos(pos.Longitude);
            var ycomp = -(rsc + altitude) * Math.Cos(pos.Latitude) * Math.Sin(pos.Longitude);
            // The polar component is scaled by (RadiusPole/RadiusEquator)², and every component is
            // negated.
            var zcomp = -(Math.Pow(earth.RadiusPole/earth.RadiusEquator,2) * rsc + altitude) * Math.Sin(pos.Latitude);

            return new Vector3((float)xcomp, (float)ycomp, (float)zcomp); 
        }

        const double WorldGridConstantA = 2.3311223704144;

        public static CoordinateSet WorldGridFromLonLat(CoordinateSet lon_lat)
        {
            var x = lon_lat.Longitude / Math.PI;
            var y = lon_lat.Latitude / Math.PI;

            // Latitude is stretched with a tangent, and LonLatFromWorldGrid undoes this with the
            // arctangent of the same constant.
            y = Math.Tan(WorldGridConstantA * y) / WorldGridConstantA;
            // Correct to get 0 to 1 of x and y
            x = 0.5 + 0.5 * x;
            y = 0.5 + 0.5 * y;

            // Longitude 0, latitude 0 gives x = y = 0.5 and the grid point 32768, 32768; longitude
            // π gives 65536. The grid row is stored in Latitude and the column in Longitude.
            return new CoordinateSet(65536.0 * y, 65536.0 * x);
        }

        public static CoordinateSet LonLatFromWorldGrid(CoordinateSet world_grid)
        {
            var x = world_grid.Longitude / 65536.0;
            var y = world_grid.Latitude / 65536.0;

            x = 2.0 * (x - 0.5);
            y = 2.0 * (y - 0.5);

            y = Math.Atan(WorldGridConstantA * y) / WorldGridConstantA;
            // Bring it back
            x *= Math.PI;
            y *= Math.PI;

            return new CoordinateSet(y, x);
        }

        public override string ToString()
        {
            return Longitude.ToString() + " " + Latitude.ToString();
        }
    }
}
