using System;
using System.Linq;
using OpenTK;

namespace EmulatedAerofly
{
    /// <summary>
    /// Class for holding collision detection methods and functions. MUST NOT be non-static because it would produce a way too big demand for memory.
    /// </summary>
    public static class CollisionDetection
    {
        /// <summary>
        /// Computes the intersection point of a ray and a plane if there is one.
        /// </summary>
        /// <param name="ray">ray</param>
        /// <param name="position">a point located on the plane</param>
        /// <param name="normalVector">the plane's normal vector</param>
        /// <returns>intersection point</returns>
        public static Vector3 IntersectionWithPlane(Ray ray, Vector3 position, Vector3 normalVector)
        {
            // Only an exactly zero dot product is rejected; a nearly parallel ray gives a very
            // large factor and a far-away point.
            if (Vector3.Dot(normalVector, ray.Direction) == 0)
            {
                throw new ArgumentNullException("The ray and the plane are colinear. No intersection point can be found!");
            }
            else
            {
                // A negative factor is not rejected, so an intersection behind the ray origin is
                // returned as well.
                float factor = Vector3.Dot(position - ray.Origin, normalVector) / Vector3.Dot(normalVector, ray.Direction);
                return ray.Origin + factor * ray.Direction;
            }
        }
        /// <summary>
        /// Checks if and where a sphere is hit by a ray
        /// </summary>
        /// <param name="ray">ray</param>
        /// <param name="point">center of the sphere</param>
        /// <param name="detectionRadius">Radius of the sphere</param>
        /// <returns>yes or no</returns>
        public static bool IntersectsSphere(Ray ray, Vector3 point, float detectionRadius)
        {
            // Tests the infinite line, so a sphere behind the ray origin also counts as hit.
            return Maths.Distance(ray, point) <= detectionRadius;
        }
        /// <summary>
        /// this formula is necessary for 3D rotational tracking using 2D mouse movements.
        /// </summary>
        /// <param name="ray">The point located on a 2D plane</param>
        /// <param name="centerSphere">Weighted center of the sphere</param>
        /// <param name="radius">Radius of said sphere</param>
        /// <returns>Ray from focal point through intersection point.</returns>
        public static Vector3 IntersectionWithSphere(Ray ray, Vector3 centerSphere, float radius)
        {
            // Solves |o + t*d - c|^2 = r^2 for t as a*t^2 + b*t + c = 0.
            float a = ray.Direction.X * ray.Direction.X + ray.Direction.Y * ray.Direction.Y + ray.Direction.Z * ray.Direction.Z;
            float b = 2 * (ray.Origin.X * ray.Direction.X + ray.Origin.Y * ray.Direction.Y + ray.Origin.Z * ray.Direction.Z - ray.Direction.X * centerSphere.X - ray.Direction.Y * centerSphere.Y - ray.Direction.Z * centerSphere.Z);
            float c = ray.Origin.X * ray.Origin.X - 2 * ray.Origin.X * centerSphere.X + centerSphere.X * centerSphere.X + ray.Origin.Y * ray.Origin.Y - 2 * ray.Origin.Y * centerSphere.Y + centerSphere.Y * centerSphere.Y + ray.Origin.Z * ray.Origin.Z - 2 * ray.Origin.Z * centerSphere.Z + centerSphere.Z * centerSphere.Z - radius * radius;
            float d = b * b - 4f * a * c;
            float t = -1;
            // With no real root, t stays -1 and the returned point lies one direction length
            // behind the origin.
            if (d >= 0)
            {
                float t0 = Convert.ToSingle((-b - (Math.Sqrt(d))) / (2d * a));
                float t1 = Convert.ToSingle((-b + (Math.Sqrt(d))) / (2d * a));
                // The larger root is taken, so the point is on the far side of the sphere as seen
                // from the origin.
                if (t0 > t1)
                {
                    t = t0;
                }
                else
                {
                    t = t1;
                }
            }
            return ray.Origin + t * ray.Direction;
        }
    }
}
