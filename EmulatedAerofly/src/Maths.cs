using System;
using System.Collections.Generic;
using System.Linq;
using OpenTK;

namespace EmulatedAerofly
{
    /// <summary>
    /// Static class for mathematic functions which either do not exist by default or need a more complicated notation in comparison to OpenTK.
    /// </summary>
    public static class Maths
    {
        /// <summary>
        /// uses polar coordinates
        /// </summary>
        /// <param name="distance">distance from the coordinate origin</param>
        /// <param name="pitch">polar angle in rad</param>
        /// <param name="yaw">azimuthal angle in rad</param>
        /// <returns>a point on a sphere with radius "distance" with respect to the coordinate origin</returns>
        public static Vector3 GetPointOnSphere(float distance, float pitch, float yaw)
        {
            // Pitch is shifted by pi/2, so pitch 0 gives (0, 0, distance) on the +Z axis. Pitch
            // pi/2 with yaw 0 gives (0, distance, 0).
            return new Vector3(-Convert.ToSingle(distance * Math.Sin(yaw) * Math.Cos(pitch + Math.PI / 2d)), -Convert.ToSingle(distance * Math.Cos(yaw) * Math.Cos(pitch + Math.PI / 2d)), Convert.ToSingle(distance * Math.Sin(pitch + Math.PI / 2d)));
        }
        /// <summary>
        /// Rounds a transformation matrix by a certain amount of decimals after the comma.
        /// </summary>
        /// <param name="matrix">Matrix to be rounded</param>
        /// <param name="decimals">Decimals after the comma</param>
        public static void Round(ref Matrix4 matrix, int decimals)
        {
            for (int n = 0; n < 4; n++)
            {
                for (int j = 0; j < 4; j++)
                {
                    // The matrix is changed in place through the ref parameter.
                    matrix[n, j] = Convert.ToSingle(Math.Round(matrix[n, j], decimals));
                }
            }
        }
        /// <summary>
        /// Rounds a 3x3 matrix by a certain amount of decimals after the comma.
        /// </summary>
        /// <param name="matrix">3x3 matrix to be rounded</param>
        /// <param name="decimals">Decimals after the comma</param>
        public static void Round(ref Matrix3 matrix, int decimals)
        {
            for (int n = 0; n < 3; n++)
            {
                for (int j = 0; j < 3; j++)
                {
                    matrix[n, j] = Convert.ToSingle(Math.Round(matrix[n, j], decimals));
                }
            }
        }
        /// <summary>
        /// Rounds a OpenTK.Vector3 by a certain amount of decimals after the comma.
        /// </summary>
        /// <param name="v">Vector3</param>
        /// <param name="decimals">Number of decimals after the comma</param>
        public static void Round(ref Vector3 v, int decimals)
        {
            for (int n = 0; n < 3; n++)
            {
                v[n] = Convert.ToSingle(Math.Round(v[n], decimals));
            }
        }
        /// <summary>
        /// Rounds a EmulatedAerofly.WeightedVector by a certainty amount of decimals after the comma. Additionally, the Weight is rounded to full kilogramms.
        /// </summary>
        /// <param name="v">EmulatedAerofly.WeightedVector to be rounded</param>
        /// <param name="decimals">Number of decimals after the comma</param>
        public static void Round(ref WeightedVector v, int decimals)
        {
            // The property returns a copy of the struct, so it is rounded in a local and written
            // back; a property cannot be passed by ref.
            Vector3 rTemp = v.R0;
            Maths.Round(ref rTemp, decimals);
            v.R0 = rTemp;
            // Math.Round without a mode rounds halves to even, so 2.5 kg becomes 2 kg and 3.5 kg
            // becomes 4 kg.
            v.Weight = (float)Math.Round(v.Weight);
        }
        /// <summary>
        /// Creates a transformation matrix by a given translation, rotation vector (given in rad) and scale. The order of the transformations is scale, rotX, rotY, rotZ, translation.
        /// </summary>
        /// <param name="translation">translation of object</param>
        /// <param name="rotX">rotation around x-Axis</param>
        /// <param name="rotY">rotation around y-Axis</param>
        /// <param name="rotZ">rotatio around z-Axis</param>
        /// <param name="scale">scale: uniform scaling</param>
        /// <returns>Transformation matrix</returns>
        public static Matrix4 CreateTransformationMatrix(Vector3 translation, float rotX, float rotY, float rotZ, float scale)
        {
            Matrix4 tempMatrix = Matrix4.Identity;
            // Each step multiplies on the left. In OpenTK's row-vector convention the left factor
            // is applied first, so every later line's transform runs before all earlier ones.
            tempMatrix = Matrix4.CreateTranslation(translation) * tempMatrix;
            tempMatrix = Matrix4.CreateRotationZ(rotZ) * Matrix4.CreateRotationY(rotY) * Matrix4.CreateRotationX(rotX) * tempMatrix;
            tempMatrix = Matrix4.CreateScale(scale) * tempMatrix;
            return tempMatrix;
        }
        /// <summary>
        /// Decomposes a transformation matrix into a translation, rotation and scale with respect to: Transformation = Matrix4.CreateScale(scale) * Matrix4.CreateRotationZ(rotZ) * Matrix4.CreateRotationY(rotY) * Matrix4.CreateRotationX(rotX) * Matrix4.CreateTranslation(translation), as CreateTransformationMatrix makes it
        /// </summary>
        /// <param name="transformation">Transformation matrix</param>
        /// <param name="translation">translation vector</param>
        /// <param name="rotX">rotation around x axis in rad</param>
        /// <param name="rotY">rotation around y axis in rad</param>
        /// <param name="rotZ">rotation around z axis in rad</param>
        /// <param name="scale">uniform scaling</param>
        public static void DecomposeTranformationMatrix(ref Matrix4 transformation, out Vector3 translation, out float rotX, out float rotY, out float rotZ, out Vector3 scale)
        {
            int decNum = 6;
            // The caller's matrix is rounded as well, because it is passed by ref.
            Round(ref transformation, decNum); //Rounding is necessary due to floating point errors when using the quaternion/matrix conversion.
            translation = transformation.ExtractTranslation();
            // The translation is rounded again after extraction so it matches the rounded matrix
            // at the same precision.
            translation.X = Convert.ToSingle(Math.Round(translation.X, decNum));
            translation.Y = Convert.ToSingle(Math.Round(translation.Y, decNum));
            translation.Z = Convert.ToSingle(Math.Round(translation.Z, decNum));
            scale = transformation.ExtractScale();
            Quaternion q = transformation.ExtractRotation();
            // Normalising before rounding keeps the components in [-1, 1] and the rotation a pure
            // rotation.
            q.Normalize();
            q.X = Convert.ToSingle(Math.Round(q.X, decNum));
            q.Y = Convert.ToSingle(Math.Round(q.Y, decNum));
            q.Z = Convert.ToSingle(Math.Round(q.Z, decNum));
            q.W = Convert.ToSingle(Math.Round(q.W, decNum));
            Matrix3 rotationMatrix = Matrix3.CreateFromQuaternion(q);
            Round(ref rotationMatrix, decNum);
            // The Euler angles are read from the rounded rotation matrix. OpenTK's rotation
            // matrices are transposed to these formulas, so the angles are negated. Because the
            // second atan2 argument is a square root and never negative, rotY stays within [-pi/2,
            // pi/2].
            rotX = -Convert.ToSingle(Math.Atan2(rotationMatrix.M32, rotationMatrix.M33));
            rotY = -Convert.ToSingle(Math.Atan2(-rotationMatrix.M31, Math.Sqrt(rotationMatrix.M32 * rotationMatrix.M32 + rotationMatrix.M33 * rotationMatrix.M33)));
            rotZ = -Convert.ToSingle(Math.Atan2(rotationMatrix.M21, rotationMatrix.M11));
        }
        /// <summary>
        /// Overload of the binary multiplication operator for a Matrix3 and a Vector3.
        /// </summary>
        /// <param name="matrix">Matrix3</param>
        /// <param name="vector3">Vector3</param>
        /// <returns>Vector3</returns>
        public static Vector3 Multiply(Matrix3 matrix, Vector3 vector3)
        {
            // The vector is treated as a column on the right, so each result component is a row of
            // the matrix dotted with the vector.
            return new Vector3( vector3.X * matrix.Column0.X + vector3.Y * matrix.Column1.X + vector3.Z * matrix.Column2.X,
                                vector3.X * matrix.Column0.Y + vector3.Y * matrix.Column1.Y + vector3.Z * matrix.Column2.Y,
                                vector3.X * matrix.Column0.Z + vector3.Y * matrix.Column1.Z + vector3.Z * matrix.Column2.Z);
        }
        /// <summary>
        /// Overload of the binary multiplication operator for a scalar and a Matrix3.
        /// </summary>
        /// <param name="scalar">Scalar</param>
        /// <param name="matrix">Matrix3</param>
        /// <returns>Scaled Matrix3</returns>
        public static Matrix3 Multiply(float scalar, Matrix3 matrix)
        {
            return new Matrix3 { Row0 = matrix.Row0 * scalar, Row1 = matrix.Row1 * scalar, Row2 = matrix.Row2 * scalar };
        }
        /// <summary>
        /// Scales all sixteen elements, the translation row included.
        /// </summary>
        public static Matrix4 Multiply(float scalar, Matrix4 matrix)
        {
            return new Matrix4 { Row0 = matrix.Row0 * scalar, Row1 = matrix.Row1 * scalar, Row2 = matrix.Row2 * scalar, Row3 = matrix.Row3 * scalar };
        }
        /// <summary>
        /// Multiplies a scalar with a Matrix3 inline.
        /// </summary>
        /// <param name="scalar">Scalar</param>
        /// <param name="matrix">Matrix3 to be scaled</param>
        public static void Multiply(float scalar, ref Matrix3 matrix)
        {
            matrix.Row0 = matrix.Row0 * scalar;
            matrix.Row1 = matrix.Row1 * scalar;
            matrix.Row2 = matrix.Row2 * scalar;
        }
        /// <summary>
        /// Returns the product of a scalar and a Matrix3.
        /// </summary>
        /// <param name="scalar">Scalar</param>
        /// <param name="matrix">Matrix3</param>
        /// <returns>Scaled Matrix3</returns>
        public static Matrix3 Multiplied (float scalar, Matrix3 matrix)
        {
            return new Matrix3 { Row0 = matrix.Row0 * scalar, Row1 = matrix.Row1 * scalar, Row2 = matrix.Row2 * scalar };
        }
        /// <summary>
        /// Adds the Matrix3 b to the Matrix3 a inline.
        /// </summary>
        /// <param name="a">Matrix3</param>
        /// <param name="b">Matrix3</param>
        public static void Add (ref Matrix3 a, Matrix3 b)
        {
            a.Row0 += b.Row0;
            a.Row1 += b.Row1;
            a.Row2 += b.Row2;
        }
        /// <summary>
        /// Returns the sum of two Matrix3.
        /// </summary>
        /// <param name="a">Matrix3</param>
        /// <param name="b">Matrix3</param>
        /// <returns>Sum of a and b</returns>
        public static Matrix3 Added(Matrix3 a, Matrix3 b)
        {
            return new Matrix3(a.Row0 + b.Row0, a.Row1 + b.Row1, a.Row2 + b.Row2);
        }
        /// <summary>
        /// Overload of the multiplication operator for Matrix4 and Vector4.
        /// </summary>
        /// <param name="matrix">Matrix4</param>
        /// <param name="vector4">Vector4</param>
        /// <returns>Vector4</returns>
        public static Vector4 Multiply(Matrix4 matrix, Vector4 vector4)
        {
            return new Vector4(vector4.X * matrix.Column0.X + vector4.Y * matrix.Column1.X + vector4.Z * matrix.Column2.X + vector4.W * matrix.Column3.X,
                               vector4.X * matrix.Column0.Y + vector4.Y * matrix.Column1.Y + vector4.Z * matrix.Column2.Y + vector4.W * matrix.Column3.Y,
                               vector4.X * matrix.Column0.Z + vector4.Y * matrix.Column1.Z + vector4.Z * matrix.Column2.Z + vector4.W * matrix.Column3.Z,
                               vector4.X * matrix.Column0.W + vector4.Y * matrix.Column1.W + vector4.Z * matrix.Column2.W + vector4.W * matrix.Column3.W);
        }
        /// <summary>
        /// Joins a List of index arrays into one joined index array while respecting the indices in the List of index arrays.
        /// </summary>
        /// <param name="il">List of index arrays</param>
        /// <param name="vertexCounts">List of the count of the respective vertices</param>
        /// <returns>joined index array</returns>
        public static int[] JoinIndicesArrays(List<int[]> il, List<int> vertexCounts)
        {
            // This check runs before any array is touched, so mismatched input leaves the lists
            // unchanged.
            if (il.Count() != vertexCounts.Count())
            {
                throw new ArgumentOutOfRangeException("The count of the index array List and the count of the vertexCounts List are not equal. il.Count() != vertexCounts()");
            }
            int joinedIndexArrayLength = 0;
            for (int n = 0; n < il.Count; n++)
            {
                joinedIndexArrayLength += il[n].Count();
            }
            int[] joinedIndexArray = new int[joinedIndexArrayLength];
            int counter = 0;
            int vertexSum = 0;
            for (int n = 0; n < il.Count; n++)
            {
                for (int i = 0; i < il[n].Count(); i++)
                {
                    // The caller's index arrays are offset in place. Example: meshes of 3 and 4
                    // vertices turn the second array's [0,1,2] into [3,4,5].
                    il[n][i] = il[n][i] + vertexSum;
                }
                il[n].CopyTo(joinedIndexArray, counter);
                counter += il[n].Count();
                // The offset grows by vertex counts, not by index counts, so vertexCounts[n] must
                // be the vertex count of mesh n.
                vertexSum += vertexCounts[n];
            }
            return joinedIndexArray;
        }
        /// <summary>
        /// Merges a List of float Arrays into one array
        /// </summary>
        /// <param name="fl">The input List of float arrays</param>
        /// <returns>joined array</returns>
        public static float[] JoinArrays(List<float[]> fl)
        {
            int joinedArrayLength = 0;
            for (int n = 0; n < fl.Count; n++)
            {
                joinedArrayLength += fl[n].Count();
            }
            float[] joinedArray = new float[joinedArrayLength];
            int counter = 0;
            for (int n = 0; n < fl.Count; n++)
            {
                fl[n].CopyTo(joinedArray, counter);
                counter += fl[n].Count();
            }
            return joinedArray;
        }
        /// <summary>
        /// computes the distance of two points
        /// </summary>
        /// <param name="r0">position of first object</param>
        /// <param name="r1">position of second object</param>
        /// <returns>distance</returns>
        public static float Distance(Vector3 r0, Vector3 r1)
        {
            return (r0 - r1).Length;
        }
        /// <summary>
        /// Computes the distance of the two points wich are located on rays at a certain distance from their respective origin points.
        /// </summary>
        /// <param name="r0">Ray object containing origin and direction</param>
        /// <param name="r1">Ray object containing origin and direction</param>
        /// <returns>Distance. result >= 0</returns>
        public static float Distance(Ray r0, Ray r1, float distanceFromCamera)
        {
            // Both points use the same parameter, so the result scales with the direction lengths
            // unless the directions are unit vectors.
            return Maths.Distance(r0.Origin + r0.Direction * distanceFromCamera, r1.Origin + r1.Direction * distanceFromCamera);
        }
        /// <summary>
        /// Computes the distance of point to a ray. Result > 0
        /// </summary>
        /// <param name="ray">Ray object containing an origin and a direction</param>
        /// <param name="point">Point located somewhere</param>
        /// <returns>Distance. result >= 0</returns>
        public static float Distance(Ray ray, Vector3 point)
        {
            // |d x (o - p)| / |d| gives the distance to the infinite line, including the part
            // behind the origin. The direction need not be normalised but must not be zero.
            return Convert.ToSingle((Vector3.Cross(ray.Direction, ray.Origin - point).Length) / ray.Direction.Length);
        }
        /// <summary>
        /// Tests a float precise comparison for aproximative equality of two floats.
        /// </summary>
        /// <param name="f1">float 1</param>
        /// <param name="f2">float 2</param>
        /// <returns>If the floats are equal within a margin of error</returns>
        public static bool AreAboutEqual(float f1, float f2)
        {
            // The error is relative to f1, or to f2 when f1 is zero, and both zero counts as
            // equal. Example: 1000 and 1000.05 differ by 5e-5, which is under 1e-4, so they are
            // equal.
            float error = 0f;
            if (f1 != 0f)
            {
                error = (f1 - f2) / f1; // No devide by zero!
            }
            else if (f2 != 0f)
            {
                error = (f1 - f2) / f2;
            }
            return Math.Abs(error) < 0.0001f;
        }
        /// <summary>
        /// Function checks wether two floats f1 and f2 are equal within a border of arbitrary precision. (can be used as an alternative to AreAboutEqual(float f1, float f2) in hit detection with lines. Doesn't work for all values)
        /// </summary>
        /// <param name="f1">Float</param>
        /// <param name="f2">Float</param>
        /// <param name="precision">Precision of the comparison. Low precision = high error and vice versa</param>
        /// <returns>true if equal, false if otherwise</returns>
        public static bool AreDeltaEqual(float f1, float f2, ref float precision)
        {
            if (f1 == f2)
            {
                return true;
            }
            else if (f1 + precision > f2 && f1 - precision < f2)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Function checks wether two floats f1 and f2 are equal within a border of arbitrary precision. (can be used as an alternative to AreAboutEqual(float f1, float f2) in hit detection with lines. Doesn't work for all values)
        /// </summary>
        /// <param name="f1">Float</param>
        /// <param name="f2">Float</param>
        /// <param name="precision">Precision of the comparison. Low precision = high error and vice versa</param>
        /// <returns>true if equal, false if otherwise</returns>
        public static bool AreDeltaEqual(float f1, float f2, float precision)
        {
            if (f1 == f2)
            {
                return true;
            }
            else if (f1 + precision > f2 && f1 - precision < f2)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// precise float comparison
        /// </summary>
        /// <param name="v1">a vector</param>
        /// <param name="v2">another vector</param>
        /// <returns>true if they are equal, false if otherwise</returns>
        public static bool AreAboutEqual(Vector3 v1, Vector3 v2)
        {
            return AreAboutEqual(v1.X, v2.X) && AreAboutEqual(v1.Y, v2.Y) && AreAboutEqual(v1.Z, v2.Z);
        }
        /// <summary>
        /// Function checks wether two components of two vectors v1 and v2 are equal within a border of arbitrary precision. (can be used as an alternative to AreAboutEqual(float f1, float f2) in hit detection with lines. Doesn't work for all values)
        /// </summary>
        /// <param name="v1">Vector3D</param>
        /// <param name="v2">Vector3D</param>
        /// <param name="delta">Precision of the comparison. Low delta = high error and vice versa</param>
        /// <returns>true if equal, false if otherwise</returns>
        public static bool AreDeltaEqual(Vector3 v1, Vector3 v2, ref float delta)
        {
            return AreDeltaEqual(v1.X, v2.X, ref delta) && AreDeltaEqual(v1.Y, v2.Y, ref delta) && AreDeltaEqual(v1.Z, v2.Z, ref delta);
        }
        /// <summary>
        /// Finds a point on ray1 which is perpendicular to ray2.
        /// </summary>
        /// <param name="ray1">ray one</param>
        /// <param name="ray2">ray two</param>
        /// <returns>Point on ray one which is perpendicular to ray two.</returns>
        public static Vector3 FindPerpendicularPointOnRay(Ray ray1, Ray ray2)
        {
            // The plane holds ray2 and the common perpendicular of the two rays, so crossing it
            // with ray1 gives the point of ray1 closest to ray2. Parallel rays give a zero normal,
            // and the plane intersection then throws.
            Vector3 normalVector = Vector3.Cross(Vector3.Cross(ray1.Direction, ray2.Direction), ray2.Direction);
            return CollisionDetection.IntersectionWithPlane(ray1, ray2.Origin, normalVector);
        }
        /// <summary>
        /// Calculates the number of digits left from the comma.
        /// </summary>
        /// <param name="value">A float value</param>
        /// <returns>Number of digits</returns>
        public static int LeadingDigits(float value)
        {
            if (float.IsInfinity(value))
            {
                return 0;
            }
            double exponent = 0;
            // Magnitudes below 10 count as one digit. A negative sign adds one more, so -123.4
            // gives floor(2.09) + 2 = 4.
            if (Math.Abs(value) >= 10f)
            {
                exponent = Math.Log10(Math.Abs(value));
            }
            return Convert.ToInt32(Math.Floor(exponent)) + (value < 0 ? 2 : 1);
        }
        /// <summary>
        /// Returns a point on one of the outmost points of a mesh.
        /// </summary>
        /// <param name="list">The vertex list of the mesh</param>
        /// <param name="direction">The direction the vertex should match the most. i.e. .Z direction for a tip of an aircraft.</param>
        /// <returns>Vertex position (yes, not weighted vector)</returns>
        public static Vector3 Max(IEnumerable<Vector3> list, Vector3 direction)
        {
            if (list == null || list.Count() == 0)
            {
                Console.WriteLine("Maths.Max(): input list is empty", 5);
                return Vector3.Zero;
            }
            List<Vector3> vertices = new List<Vector3> { };
            // Projections within 0.0001 of the current extreme are collected and averaged, so a
            // flat face returns its centre instead of an arbitrary vertex.
            float max = Single.MinValue;
            float delta = 0.0001f;
            foreach (Vector3 v in list)
            {
                float result = Vector3.Dot(v, direction);
                if (AreDeltaEqual(result, max, ref delta))
                {
                    vertices.Add(v);
                }
                else if (result > max)
                {
                    vertices.Clear();
                    vertices.Add(v);
                    max = result;
                }
            }
            if (vertices.Count == 1)
            {
                return vertices[0];
            }
            else if (vertices.Count == 0)
            {
                throw new DivideByZeroException();
            }
            else
            {
                Vector3 sum = new Vector3();
                foreach (Vector3 v in vertices)
                {
                    sum += v;
                }
                // Example: two tied vertices (1,0,0) and (1,2,0) return (1,1,0).
                return sum / vertices.Count;
            }
        }
        /// <summary>
        /// Returns a point on one of the innermost points of a mesh with respect to a direction.
        /// </summary>
        /// <param name="list">The vertex list of the mesh</param>
        /// <param name="direction">The direction the vertex should match the least.</param>
        /// <returns>Vertex position</returns>
        public static Vector3 Min(IEnumerable<Vector3> list, Vector3 direction)
        {
            if (list == null || list.Count() == 0)
            {
                Console.WriteLine("Maths.Min(): input list is empty", 5);
                return Vector3.Zero;
            }
            List<Vector3> vertices = new List<Vector3> { };
            // Mirror of Max: starts from the largest float and keeps the smallest projections.
            float min = Single.MaxValue;
            float delta = 0.0001f;
            foreach (Vector3 v in list)
            {
                float result = Vector3.Dot(v, direction);
                if (AreDeltaEqual(result, min, ref delta))
                {
                    vertices.Add(v);
                }
                else if (result < min)
                {
                    vertices.Clear();
                    vertices.Add(v);
                    min = result;
                }
            }
            if (vertices.Count == 1)
            {
                return vertices[0];
            }
            else if (vertices.Count == 0)
            {
                throw new DivideByZeroException();
            }
            else
            {
                Vector3 sum = new Vector3();
                foreach (Vector3 v in vertices)
                {
                    sum += v;
                }
                return sum / vertices.Count;
            }
        }
        /// <summary>
        /// Computes the distance of a point to a plane
        /// </summary>
        /// <param name="v0">position of point</param>
        /// <param name="positionPlane">a point located on the plane</param>
        /// <param name="normalVectorPlane">normal vector to the plane</param>
        /// <returns>distance</returns>
        public static float DistanceToPlane(Vector3 v0, ref Vector3 positionPlane, ref Vector3 normalVectorPlane)
        {
            // Signed distance, positive on the side the normal points to. The normal need not be
            // unit length but must not be zero.
            return Vector3.Dot(normalVectorPlane, v0 - positionPlane) / (normalVectorPlane.Length);
        }
        /// <summary>
        /// Computes the area of a triangle from the cross product of two of its sides.
        /// </summary>
        /// <param name="a">Point A</param>
        /// <param name="b">Point B</param>
        /// <param name="c">Point C</param>
        /// <returns>The area of a triangle defined by a, b, c.</returns>
        public static float Area(Vector3 a, Vector3 b, Vector3 c)
        {
            Vector3 cateteA = b - a;
            Vector3 cateteB = c - a;
            // The cross product's length is the parallelogram area, so half of it is the triangle.
            // Collinear points give 0.
            return Vector3.Cross(cateteA, cateteB).Length / 2f;
        }
        /// <summary>
        /// Eliminates doublets from a List<> while the first occurence is preserved.
        /// </summary>
        /// <typeparam name="T">Element type</typeparam>
        /// <param name="list">List to be cleaned</param>
        public static void RemoveDoublicates<T>(ref List<T> list)
        {
            // O(n^2) comparison using Equals. The count is re-read on each pass because removals
            // shrink the list, and the outer index always stays on the first occurrence.
            for (int n = 0; n < list.Count(); n++)
            {
                for (int m = list.Count() - 1; m >= 0; m--)
                {
                    if (m != n)
                    {
                        if (list[m].Equals(list[n]))
                        {
                            list.RemoveAt(m);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Normalizes a Matrix3. On top of that, the matrix is multiplied with -1f, if element m11 is smaller than 0. This is necessary for displacement detection.
        /// </summary>
        /// <param name="orientation">Matrix3 to be normalized</param>
        public static void Normalize(ref Matrix3 orientation)
        {
            // Normalising divides by the determinant, so m11 ends negative when its sign and the
            // determinant's differ. That is tested before normalising, so the result always ends
            // with m11 >= 0.
            if (orientation[0, 0] * orientation.Determinant < 0f)
            {
                orientation.Normalize();
                Maths.Multiply(-1f, ref orientation);
            } else
            {
                orientation.Normalize();
            }
        }
        /// <summary>
        /// Swaps two Single values.
        /// </summary>
        /// <param name="a">First value</param>
        /// <param name="b">Second value</param>
        public static void Swap(ref Single a, ref Single b)
        {
            Single temp = a;
            a = b;
            b = temp;
        }
    }
}
