/*
 * Holds a ray as an origin point and a direction vector, both replaceable through properties; the
 * direction is stored exactly as given, with no normalization.
 */
using OpenTK;

namespace EmulatedAerofly
{
    public class Ray
    {
        private Vector3 origin;
        private Vector3 direction;

        /// <summary>
        /// Defaults to a ray starting at the origin and pointing along positive X.
        /// </summary>
        public Ray()
        {
            origin = new Vector3(0, 0, 0);
            direction = new Vector3(1, 0, 0);
        }

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }

        public Vector3 Origin { get { return origin; } set { origin = value; } }
        public Vector3 Direction { get { return direction; } set { direction = value; } }
    }
}
