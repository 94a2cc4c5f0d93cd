/*
 * Describes one fuselage cross-section as a centre point, a width, a height and a shape code, and
 * computes the section's area and perimeter from them. Shape 0 is treated as an ellipse and every
 * other value as a rectangle. A station can be built from explicit values or from four outline
 * points, and R0 reads or writes X, Y and Z as one vector.
 */
using System;
using OpenTK;

namespace EmulatedAerofly
{
    public class AeroFuselageStation
    {
        public AeroFuselageStation()
        {

        }

        public AeroFuselageStation(float stationX, float stationY, float stationZ, float stationWidth, float stationHeight, int shape)
        {
            X = stationX;
            Y = stationY;
            Z = stationZ;
            Width = stationWidth;
            Height = stationHeight;
            Shape = shape;
        }

        /// <summary>
        /// The centre is the midpoint of top and bottom, and height and width are the top-bottom
        /// and left-right distances, all rounded to five decimals. The left/right midpoint is not
        /// used. Shape keeps its default of 0, so the station counts as elliptical.
        /// </summary>
        public AeroFuselageStation(Vector3 top, Vector3 bottom, Vector3 left, Vector3 right)
        {
            var dec = 5;
            R0 = new Vector3((Convert.ToSingle(Math.Round((top.X + bottom.X) / 2f, dec))),
                (Convert.ToSingle(Math.Round((top.Y + bottom.Y) / 2f, dec))),
                (Convert.ToSingle(Math.Round((top.Z + bottom.Z) / 2f, dec))));
            Height = Convert.ToSingle(Math.Round((top - bottom).Length,dec));
            Width = Convert.ToSingle(Math.Round((left - right).Length, dec));
        }

        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public int Shape { get; set; }

        public Vector3 R0 { get { return new Vector3(X, Y, Z); } set { X = value.X; Y = value.Y; Z = value.Z; } }

        public float CrossArea()
        {
            if (Shape == 0)
            {
                // Ellipse area π·a·b written with the full axes, π/4·W·H; W = 2 and H = 2 give π.
                return Convert.ToSingle((Math.PI / 4.0)*Width*Height);
            }

            return Width * Height;
        }

        public float Circumference()
        {
            if (Shape == 0)
            {
                var a = Width / 2f;
                var b = Height / 2f;

                // Ramanujan's perimeter approximation with semi-axes a and b. For W = H = 2, a = b
                // = 1 and the result is π(6 − √16) = 2π, the exact circle value.
                return Convert.ToSingle(Math.PI * (3f * (a + b) - Math.Sqrt(10*a*b + 3*(a*a + b*b))));
            }
            else
            {
                return 2 * (Width + Height);
            }
        }

        public override string ToString()
        {
            return "R = " + TmConverter.ToString(R0) + " Width = " + TmConverter.ToString(Width) + " Height = " + TmConverter.ToString(Height);
        }
   }
}
