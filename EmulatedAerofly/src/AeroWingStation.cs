using OpenTK;
using System.Windows.Forms;
using System;

namespace EmulatedAerofly
{
    /// <summary>
    /// This class contains all data that is unique to each wing station.
    /// </summary>
    public class AeroWingStation
    {
        /// <summary>
        /// Constructs a basic wing station.
        /// </summary>
        public AeroWingStation()
        {
            // New stations default to a flap fraction of 0.2. All other values start at zero.
            FlapFraction = 0.2f;
        }

        public float Y { get; set; }
        public float LE { get; set; }
        public float TE { get; set; }
        public float Z { get; set; }
        public float Incidence { get; set; }
        public int Flap { get; set; }
        public float FlapFraction { get; set; }

        //Non-stored
        public float Chord
        {
            // Chord is the 3D distance between the edge points, so incidence lengthens it
            // slightly.
            get { return (LEPoint - TEPoint).Length; }
        }
        /// <summary>
        /// Point at the leading edge.
        /// </summary>
        public Vector3 LEPoint
        {
            // The Z offset at the edges is proportional to incidence times a quarter of the chord
            // ahead and three quarters behind. For example, with LE = 1, TE = 0 and Incidence =
            // 0.1, the leading edge is 0.025 above Z.
            get { return new Vector3(LE, Y, Z + Incidence * 0.25f * (LE - TE)); }
            set
            {
                LE = value.X;
                Y = value.Y;
                // Z uses the LE that was just assigned, so this setter inverts the getter.
                Z = value.Z - Incidence * 0.25f * (LE - TE);
            }
        }
        /// <summary>
        /// Point at the trailing edge.
        /// </summary>
        public Vector3 TEPoint
        {
            get { return new Vector3(TE, Y, Z + Incidence * 0.75f * (TE - LE)); }
            set
            {
                TE = value.X;
                Y = value.Y;
                Z = value.Z - Incidence * 0.75f * (TE - LE);
            }
        }

        public static bool operator ==(AeroWingStation a, AeroWingStation b)
        {
            // Every stored field is compared exactly. A null operand equals only another null.
            if ((object)a == null || (object)b == null) return (object)a == (object)b;
            return (a.LE == b.LE) && (a.TE == b.TE) && (a.Y == b.Y) && (a.Z == b.Z) && (a.Incidence == b.Incidence) && (a.FlapFraction == b.FlapFraction) && (a.Flap == b.Flap);
        }

        public static bool operator !=(AeroWingStation a, AeroWingStation b)
        {
            if ((object)a == null || (object)b == null) return (object)a != (object)b;
            return (a.LE != b.LE) || (a.TE != b.TE) || (a.Y != b.Y) || (a.Z != b.Z) || (a.Incidence != b.Incidence) || (a.FlapFraction != b.FlapFraction) || (a.Flap != b.Flap);
        }

        public override bool Equals(object obj)
        {
            // A null argument goes to base.Equals, which gives false.
            if (obj != null && obj.GetType() == typeof(AeroWingStation))
            {
                return (this == (obj as AeroWingStation));
            }
            else
            {
                return base.Equals(obj);
            }
        }

        public override int GetHashCode()
        {
            // Built from the values that equality compares, so equal stations hash alike.
            return LE.GetHashCode() ^ TE.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode() ^ Incidence.GetHashCode() ^ FlapFraction.GetHashCode() ^ Flap.GetHashCode();
        }

        public override string ToString()
        {
            return "LE. = " + TmConverter.ToString(LEPoint) + " TE = " + TmConverter.ToString(TE) + " Flap = " + TmConverter.ToString(Flap) + " Fraction = " + TmConverter.ToString(FlapFraction) + " Incidence = " + TmConverter.ToString(Incidence);
        }
    }
}
