using System;
using OpenTK;

namespace EmulatedAerofly
{
    /// <summary>
    /// Structure allowing for calculation of weighted sum of vectors, usually for center of gravity (CoG)/ center of mass (CoM) calculations.
    /// Algebra:
    /// Equality (==), non-equality (!=)
    /// Addition (a + b)
    /// ToString Overload
    /// Equals Overload
    /// GetHashCode Overload
    /// </summary>
    public class WeightedVector
    {
        /// <summary>
        /// The weight of the object or objects. This is usually the mass of the rigidbody.
        /// </summary>
        private float weight;
        /// <summary>
        /// The vector the weight is applied to. For instance r0 or r0 plus an offset.
        /// </summary>
        private Vector3 location;

        /// <summary>
        /// Default constructor
        /// </summary>
        public WeightedVector()
        {
            // A default vector has zero weight, so adding it to another vector leaves that
            // vector's weight and location unchanged.
            weight = 0; location = Vector3.Zero;
        }
        /// <summary>
        /// "Standard" constructor
        /// </summary>
        /// <param name="mass">Weight</param>
        /// <param name="r0">r0 (location) for instance CoG</param>
        public WeightedVector(float mass, Vector3 r0)
        {
            weight = mass; location = r0;
        }
        /// <summary>
        /// A WeightedVector should contain the rigid body data of an object, i.e. its mass and r0/CoG. This constructor simplifies the
        /// calculation.
        /// </summary>
        /// <param name="rigidbody">Rigid body providing r0 and mass</param>
        public WeightedVector(GenericObject rigidbody)
        {
            location = rigidbody.R0().Value;
            weight = TmConverter.ToSingle(rigidbody.Find("Mass", false).Value);
        }
        /// <summary>
        /// Weight or sum of weights
        /// </summary>
        public float Weight
        {
            get
            {
                return weight;
            }
            set
            {
                weight = value;
            }
        }
        /// <summary>
        /// Location or weighted average location.
        /// </summary>
        public Vector3 R0
        {
            get
            {
                return location;
            }
            set
            {
                location = value;
            }
        }
        /// <summary>
        /// Equals operator overload.
        /// </summary>
        /// <param name="a">WeightedVector on the left hand</param>
        /// <param name="b">WeightedVector on the right hand</param>
        /// <returns>True if they are equal.</returns>
        public static bool operator == (WeightedVector a, WeightedVector b)
        {
            // Exact float comparison, so a weight or coordinate that differs only by rounding
            // makes two vectors unequal. A null operand equals only another null.
            if ((object)a == null || (object)b == null) return (object)a == (object)b;
            return a.weight == b.weight && a.R0.X == b.R0.X && a.R0.Y == b.R0.Y && a.R0.Z == b.R0.Z;
        }
        /// <summary>
        /// Non-Equal operator overload.
        /// </summary>
        /// <param name="a">WeightedVector on the left hand</param>
        /// <param name="b">WeightedVector on the right hand</param>
        /// <returns>True if they are not equal</returns>
        public static bool operator != (WeightedVector a, WeightedVector b)
        {
            if ((object)a == null || (object)b == null) return (object)a != (object)b;
            return a.weight != b.weight || a.R0.X != b.R0.X || a.R0.Y != b.R0.Y || a.R0.Z != b.R0.Z;
        }
        /// <summary>
        /// Definition of an addition of two weighted vectors. a + b
        /// </summary>
        /// <param name="a">WeightedVector on the left side</param>
        /// <param name="b">WeightedVevtor on the right side</param>
        /// <returns>WeightedVector overall Weight is a.Weight + b.Weight and r0 = (a.r0 * a.Weight + b.r0 * b.Weight) / (a.Weight + b.Weight)</returns>
        public static WeightedVector operator +(WeightedVector a, WeightedVector b)
        {
            float massTemp = a.weight + b.weight;
            // A zero total weight returns an empty vector instead of dividing by zero. Example: 2
            // at (0,0,0) plus 6 at (4,0,0) gives 8 at (3,0,0).
            if (massTemp == 0f) return new WeightedVector(); else return new WeightedVector(massTemp, (a.R0 * a.weight + b.R0 * b.weight) / massTemp);
        }
        /// <summary>
        /// ToString() of the WeightedVector. Overrides object.ToString()
        /// </summary>
        /// <returns>string notation</returns>
        public override string ToString()
        {
            // Keep in step with the parsing side if this text is ever read back; the location part
            // uses the OpenTK vector format.
            return "Mass: " + TmConverter.ToString(weight) + " R0: " + R0.ToString();
        }
        /// <summary>
        /// Equals overload. Overrides object.Equals(object obj)
        /// </summary>
        /// <param name="obj">object</param>
        /// <returns>True wheter the switched object is the same as this one</returns>
        public override bool Equals(object obj)
        {
            // Only the exact WeightedVector type can compare equal; a derived type or null always
            // gives false.
            return obj != null && obj.GetType() == typeof(WeightedVector) ? this == (WeightedVector)obj : false;
        }
        /// <summary>
        /// GetHashCode overload.
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            return weight.GetHashCode() ^ R0.GetHashCode();
        }
    }
}
