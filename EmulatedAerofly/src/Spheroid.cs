using System;
using OpenTK;

namespace EmulatedAerofly
{
    /// <summary>
    /// Ellipsoid of revolution given by its equatorial and polar radii; the shown code accepts any
    /// values, and equal radii make the eccentricity zero.
    /// </summary>
    public class Spheroid
    {
        public double RadiusEquator { get; private set; }
        public double RadiusPole { get; private set; }

        public Spheroid(double radiusEquator, double radiusPole)
        {
            RadiusEquator = radiusEquator;
            RadiusPole = radiusPole;
        }


        /// <summary>
        /// Ratio of polar radius in comparison to the equatorial radius.
        /// </summary>
        public double Flattening
        {
            // Zero for a sphere; Earth gives about 1/298.
            get { return 1 - RadiusPole / RadiusEquator; }
        }

        /// <summary>
        /// Specific eccentricity of an ellipse in relation to a circle (oblate).
        /// </summary>
        public double ExcentricityOblate
        {
            // Real only when the pole is shorter; otherwise the root argument is negative and the
            // result NaN.
            get { return Math.Sqrt(1 - (RadiusPole * RadiusPole) / (RadiusEquator * RadiusEquator)); }
        }

        /// <summary>
        /// Specific eccentricity of an ellipse in relation to a circle (prolate).
        /// </summary>
        public double ExcentricityProlate
        {
            // Real only when the pole is longer; otherwise NaN.
            get { return Math.Sqrt(1 - (RadiusEquator * RadiusEquator) / (RadiusPole * RadiusPole)); }
        }

        /// <summary>
        /// Chooses the eccentricity, either oblate or prolate.
        /// </summary>
        public double Excentricity
        {
            get { return Oblate ? ExcentricityOblate : ExcentricityProlate; }
        }

        /// <summary>
        /// True if pole is smaller - otherwise prolate.
        /// </summary>
        public bool Oblate
        {
            get { return RadiusPole < RadiusEquator; }
        }

        /// <summary>
        /// Surface area of the ellipsoid. A sphere, where both formulas divide by a zero
        /// excentricity, gives 4πr².
        /// </summary>
        public double SurfaceArea
        {
            get
            {
                if (RadiusPole == RadiusEquator) return 4 * Math.PI * RadiusEquator * RadiusEquator;
                return Oblate ? SurfaceAreaOblate() : SurfaceAreaProlate();
            }
        }

        public double SurfaceAreaOblate()
        {
            double e = ExcentricityOblate;
            // Divides by e, so a sphere (e = 0) gives NaN rather than 4πr².
            return 2 * Math.PI * RadiusEquator * RadiusEquator * (1 + (1 - e * e) / e * ATanh(e));
        }

        public double SurfaceAreaProlate()
        {
            double e = ExcentricityProlate;
            return 2 * Math.PI * RadiusEquator * RadiusEquator * (1 + RadiusPole / (RadiusEquator * e) * Math.Asin(e));
        }

        public double Volume
        {
            get { return 4d / 3d * Math.PI * RadiusEquator * RadiusEquator * RadiusPole; }
        }

        /// <summary>
        /// Defined for |x| &lt; 1; x = 1 gives infinity.
        /// </summary>
        public static double ATanh(double x)
        {
            return 0.5 * Math.Log((1 + x) / (1 - x));
        }

        public double MeanRadius
        {
            // Arithmetic mean of the three semi-axes, two equatorial and one polar.
            get { return (2 * RadiusEquator + RadiusPole) / 3; }
        }

        public double QuadraticMeanRadius
        {
            get { return Math.Sqrt((RadiusEquator * RadiusEquator + RadiusPole * RadiusPole) / 2); }
        }

        public double RadiusAt(CoordinateSet coords)
        {
            double latitude = coords.Latitude;
            return RadiusAt(latitude);
        }

        /// <summary>
        /// Latitude is in radians and taken as geocentric: distance from the centre to the surface
        /// at that angle.
        /// </summary>
        public double RadiusAt(double latitude)
        {
            return Math.Sqrt(1 / (Math.Pow(Math.Cos(latitude) / RadiusEquator, 2) + Math.Pow(Math.Sin(latitude) / RadiusPole, 2)));
        }

        public double RadiusOfCurvature(double latitude)
        {
            return RadiusEquator * RadiusEquator / Math.Sqrt(Math.Pow(RadiusEquator * Math.Cos(latitude), 2) + Math.Pow(RadiusPole * Math.Sin(latitude), 2));
        }

        public double GetGeographicLatitude(double lat)
        {
            // Converts geocentric to geographic latitude; the two inverse conversions scale tan by
            // opposite radius ratios.
            return Math.Atan2(Math.Tan(lat) * RadiusEquator * RadiusEquator, RadiusPole * RadiusPole);
        }

        public double GetGeocentricLatitude(double lat)
        {
            return Math.Atan2(Math.Tan(lat) * RadiusPole * RadiusPole, RadiusEquator * RadiusEquator);
        }

        /// <summary>
        /// Builds a new instance on every read, with radii in metres.
        /// </summary>
        public static Spheroid Earth { get { return new Spheroid(6378137f, 6356752f); } }
    }
}
