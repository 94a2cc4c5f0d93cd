using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using OpenTK;
using OpenTK.Input;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;

using UnitCalculator;

namespace EmulatedAerofly
{
    /// <summary>
    /// The core calculation class
    /// </summary>
    public static class Calculator
    {
        private const int STEPS = 1024;
        private const int ROUND = 6;
        private const int TERMINAL = 5;

        /// <summary>
        /// The center of gravity.
        /// </summary>
        /// <returns>The center of gravity.</returns>
        /// <param name="tmd">Tmd.</param>
        public static WeightedVector CG(ref GenericObject tmd)
        {
            List<WeightedVector> objects = new List<WeightedVector>();

            foreach (GenericObject content in tmd)
            {
                foreach (GenericObject os in content)
                {
                    if (os.Value == "rigidbody" || os.Type == "rigidbody")
                    {
                        float weight = TmConverter.ToSingle(os.Find("Mass", false).Value);
                        Vector3 R0 = TmConverter.ToVector3(os.Find("R0", false).Value);

                        // Zero-mass bodies are skipped. The Mass and R0 lookups have no null
                        // check, so a rigidbody without them fails here, unlike in Inertia.
                        if (weight != 0)
                        {
                            objects.Add(new WeightedVector(weight, R0));
                        }
                    }

                }
            }

            //Try to calculate the center of gravity
            return CG(objects);
        }


        #region Simulated Inertia
        /// <summary>
        /// Calculate inertia about the point a with mass
        /// </summary>
        /// <param name="inertia"></param>
        /// <param name="mass"></param>
        /// <param name="a"></param>
        /// <returns></returns>
        public static Matrix3 InertiaAbout(Matrix3 inertia, float mass, Vector3 a)
        {
            // This is the parallel-axis term m(|a|^2 I - a a^T), subtracted from the given tensor.
            // Passing a negative mass adds the term instead, which is how the other Inertia
            // overload shifts a body's own inertia to the origin.
            return Maths.Added(inertia, Maths.Multiplied(-mass, new Matrix3(
                a.Y * a.Y + a.Z * a.Z, -a.X * a.Y, -a.X * a.Z,
                -a.X * a.Y, a.X * a.X + a.Z * a.Z, -a.Y * a.Z,
                -a.X * a.Z, -a.Y * a.Z, a.X * a.X + a.Y * a.Y)));
        }

        /// <summary>
        /// Calculates the inertia.
        /// </summary>
        /// <returns>The inertia.</returns>
        /// <param name="tmd">Tmd (ref).</param>
        public static Matrix3 Inertia(ref GenericObject tmd)
        {
            List<WeightedVector> masses = new List<WeightedVector>();
            List<Matrix3> inertias = new List<Matrix3>();

            foreach (GenericObject content in tmd)
            {
                foreach (GenericObject os in content)
                {
                    if (os.Value == "rigidbody" || os.Type == "rigidbody")
                    {
                        float mass = 0;
                        Vector3 R0 = Vector3.Zero;
                        Vector3 inertiaLength = Vector3.Zero;
                        Matrix3 B0 = Matrix3.Identity;

                        GenericObject obj = os.Find("Mass", false);
                        if (obj != null)
                        {
                            mass = TmConverter.ToSingle(obj.Value);
                        }
                        obj = os.Find("R0", false);
                        if (obj != null)
                        {
                            R0 = TmConverter.ToVector3(obj.Value);
                        }
                        obj = os.Find("InertiaLength", false);
                        if (obj != null)
                        {
                            inertiaLength = TmConverter.ToVector3(obj.Value);
                        }
                        obj = os.Find("B0", false);
                        if (obj != null)
                        {
                            B0 = TmConverter.ToMatrix3(obj.Value);
                        }

                        // Massless or negative-mass bodies are left out, so the two lists stay the
                        // same length and in the same order.
                        if (mass > 0)
                        {
                            B0.Normalize();

                            WeightedVector wv = new WeightedVector(mass, R0);
                            // Each rigidbody is treated as a solid box with edge lengths
                            // InertiaLength, giving I = m/12 (b^2 + c^2) per axis. For m = 12 and
                            // lengths (1, 2, 3) the diagonal is (13, 10, 5).
                            float element22 = inertiaLength.Y * inertiaLength.Y + inertiaLength.Z * inertiaLength.Z;
                            float element11 = inertiaLength.X * inertiaLength.X + inertiaLength.Z * inertiaLength.Z;
                            float element00 = inertiaLength.X * inertiaLength.X + inertiaLength.Y * inertiaLength.Y;

                            Matrix3 singleInertia = Maths.Multiply(mass / 12f, new Matrix3(
                                element22, 0, 0,
                                0, element11, 0,
                                0, 0, element00));
                            // The box tensor is rotated into model axes with B * I * B^-1.
                            // Normalize runs first so a scaled B0 does not scale the tensor.
                            singleInertia = B0 * singleInertia * B0.Inverted();

                            inertias.Add(singleInertia);
                            masses.Add(wv);
                        }
                    }
                }
            }

            //Try to calculate the GI of the unpositioned rigidbodies
            return Inertia(masses, inertias);
        }

        /// <summary>
        /// Inertia by body rigidbodies.
        /// </summary>
        /// <returns>The inertia.</returns>
        /// <param name="masses">Masses.</param>
        /// <param name="inertias">Inertias.</param>
        public static Matrix3 Inertia(IEnumerable<WeightedVector> masses, IEnumerable<Matrix3> inertias)
        {
            // Elements are paired by index, so both sequences must be in the same order. Count and
            // ElementAt re-enumerate the input, which costs quadratic time for lazy sequences.
            if (masses.Count() != inertias.Count())
            {
                throw new ArgumentException("The count of the masses and inertias is not the same");
            }

            Matrix3 inert = Matrix3.Zero;

            for (int i = 0, iend = masses.Count(); i < iend; i++)
            {
                WeightedVector wv = masses.ElementAt(i);
                // A negative mass turns InertiaAbout's subtraction into an addition, shifting the
                // body's inertia from its own centre to the origin.
                Matrix3 singleInertia = InertiaAbout(Matrix3.Zero, -wv.Weight, (wv.R0));

                Matrix3 total = Maths.Added(inertias.ElementAt(i), singleInertia);
                Maths.Add(ref inert, total);
            }

            return inert;
        }
        #endregion

        #region Other CG
        /// <summary>
        /// Calculates the CG by the Blacklist fixed body model class.
        /// </summary>
        /// <returns>The CGB.</returns>
        /// <param name="tmd">Tmd.</param>
        public static WeightedVector CGBlacklistFixedBody(ref GenericObject tmd)
        {
            List<GenericObject> fbs = new List<GenericObject>();
            List<GenericObject> hbs = new List<GenericObject>();
            List<GenericObject> rbs = new List<GenericObject>();

            foreach (GenericObject content in tmd)
            {
                if (content.Name == "dynamics" || content.Name == "DynamicObjects")
                {
                    foreach (GenericObject os in content)
                    {
                        // Connection objects are checked before the body types, so an entry
                        // matching both is treated only as a connection.
                        if (DictionaryDatabase.CatConnection.Contains(os.Value) || DictionaryDatabase.CatConnection.Contains(os.Type))
                        {
                            hbs.Add(os);
                        }
                        else if (os.Value == "rigidbody" || os.Type == "rigidbody")
                        {
                            rbs.Add(os);
                        }
                        else if (os.Value == "fixedbody" || os.Type == "fixedbody")
                        {
                            fbs.Add(os);
                        }
                    }
                }
            }

            List<string> fbns = new List<string>();

            foreach (GenericObject fb in fbs)
            {
                foreach (GenericObject jc in hbs)
                {
                    foreach (GenericObject os in jc)
                    {
                        // Any connection that names a fixed body in Body0 or Body1 puts both of
                        // its bodies in the exclusion list, so the rigid body attached to a fixed
                        // body is left out of the CG.
                        if (os.Name == "Body0" || os.Name == "Body1")
                        {
                            if (os.Value == fb.DisplayName)
                            {
                                string body0 = jc.Find("Body0", false).Value;
                                string body1 = jc.Find("Body1", false).Value;


                                if (!fbns.Contains(body0))
                                {
                                    fbns.Add(body0);
                                }
                                if (!fbns.Contains(body1))
                                {
                                    fbns.Add(body1);
                                }
                            }
                        }
                    }
                }
            }

            List<WeightedVector> objects = new List<WeightedVector>();

            foreach (GenericObject rb in rbs)
            {
                // Rigidbodies are matched to connections by DisplayName, so the names must be the
                // same as the connection's Body0 and Body1 strings.
                if (!fbns.Contains(rb.DisplayName))
                {
                    float weight = TmConverter.ToSingle(rb.Find("Mass", false).Value);
                    Vector3 R0 = TmConverter.ToVector3(rb.Find("R0", false).Value);
                    objects.Add(new WeightedVector(weight, R0));
                }
            }

            //Try to calculate the center of gravity
            return CG(objects);
        }

        /// <summary>
        /// Advanceds the CG.
        /// </summary>
        /// <returns>The CG.</returns>
        /// <param name="tmd">Tmd.</param>
        /// <param name="objectNameStartSearch">Object name start search.</param>
        public static WeightedVector AdvancedCG(ref GenericObject tmd, string objectNameStartSearch)
        {

            return CG(ref tmd);
        }
        #endregion

        #region CG calculations
        /// <summary>
        /// Calculates the center of mass by the weighted vector class.
        /// </summary>
        /// <returns>Center of mass.</returns>
        /// <param name="objects">Objects.</param>
        public static WeightedVector CG(IEnumerable<WeightedVector> objects)
        {
            Vector3 CG = new Vector3(0, 0, 0);
            float fMT = 0;

            Vector3 weightedSum = new Vector3(0, 0, 0);

            foreach (WeightedVector wv in objects)
            {
                weightedSum += wv.Weight * wv.R0;
                fMT += wv.Weight;
            }
            // A zero total mass leaves the CG at the origin with weight 0. An empty input returns
            // the same result without writing a message.
            if(fMT != 0)
            {
                CG = (1 / fMT) * weightedSum;
            }
            else if(objects.Count() > 0)
            {
                Console.WriteLine("The total mass of the system is zero.\nDividing by zero is not allowed!\n\nAt: Calculator: CG()", TERMINAL);
            }

            return new WeightedVector(fMT, CG);
        }

        /// <summary>
        /// Sets the CG.
        /// </summary>
        /// <returns>The CG.</returns>
        /// <param name="tmd">Tmd.</param>
        /// <param name="desiredCG">Desired CG.</param>
        public static GenericObject SetCG(ref GenericObject tmd, Vector3 desiredCG)
        {
            List<GenericObject> rigidBodies = new List<GenericObject>();

            foreach (GenericObject content in tmd)
            {
                if (content.Name == "dynamics" || content.Name == "DynamicObjects")
                {
                    foreach (GenericObject os in content)
                    {
                        if (os.Value == "rigidbody" || os.Type == "rigidbody")
                        {
                            rigidBodies.Add(os);
                        }
                    }
                    // Only the first dynamics section is used; any later one is ignored.
                    break;
                }
            }

            return SetCG(ref rigidBodies, desiredCG);
        }

        /// <summary>
        /// Sets the CG. Returns the rigidbody that was moved
        /// </summary>
        /// <returns>The CG.</returns>
        /// <param name="rigidBodies">Rigid bodies.</param>
        /// <param name="desiredCG">Desired CG.</param>
        public static GenericObject SetCG(ref List<GenericObject> rigidBodies, Vector3 desiredCG)
        {
            int rigidAmount = rigidBodies.Count();
            if (rigidAmount == 0)
            {
                return null;
            }

            WeightedVector moved = null;
            // The first rigidbody is the one that gets moved, and every other rigidbody stays
            // fixed. With a single body the array is empty.
            WeightedVector[] others = new WeightedVector[rigidAmount - 1];

            for (int i = 0; i < rigidAmount; i++)
            {
                if (i == 0)
                {
                    moved = new WeightedVector(rigidBodies[i]);
                }
                else
                {
                    others[i - 1] = new WeightedVector(rigidBodies[i]);
                }
            }

            WeightedVector othersCG = CG(others);

            //Calculate the new position of the first rigidbody
            Vector3 val = desiredCG + (othersCG.Weight / moved.Weight) * (desiredCG - othersCG.R0);

            // The position is rounded to three decimals before it is written, so the resulting CG
            // can differ slightly from the one asked for.
            Maths.Round(ref val, 3);


            //Move the first rigidbody
            rigidBodies.First().Move(val, EditUpdateKind.Absolute);

            //Return the first rigidbody
            return rigidBodies.First();
        }

        /// <summary>
        /// Sets the CG. Uses full model analysis
        /// </summary>
        /// <param name="rigidBodies"></param>
        /// <param name="aeroWings"></param>
        /// <param name="airfoils"></param>
        public static void SetCG(ref List<GenericObject> rigidBodies, ref List<GenericObject> aeroWings, ref List<GenericObject> airfoils)
        {
            if (rigidBodies.Count == 0)
            {
                return;
            }

            int aeroWingsCount = aeroWings.Count();

            //Definition Mean Aerodynamic Chord
            List<AeroWing> Wgs = new List<AeroWing>();
            for (int i = 0; i < aeroWings.Count; i++)
            {
                if (aeroWings[i].DisplayName.Contains("Stabilizer") == false)
                {
                    Wgs.Add(new AeroWing(aeroWings[i]));
                }
            }
            Vector3 AC = AeroWing.AerodynamicCenter(Wgs);
            //Move CG to AC
            Vector3? originalxyz = rigidBodies.First().R0();
            SetCG(ref rigidBodies, AC);
            // Only the X coordinate of the computed move is kept. Y and Z go back to their old
            // values, so the CG is only shifted along X towards the aerodynamic centre.
            rigidBodies.First().Move(new Vector3(rigidBodies.First().R0().Value.X, originalxyz.Value.Y, originalxyz.Value.Z), EditUpdateKind.Absolute);
        }

        #endregion

        #region Mass & Wing

        /// <summary>
        /// Returns a single instance of a wighted vector made by three 3D vectors
        /// </summary>
        /// <param name="A">First corner of the triangle</param>
        /// <param name="B">Second corner of the triangle</param>
        /// <param name="C">Third corner of the triangle</param>
        /// <returns></returns>
        public static WeightedVector CentroidOfTriangleWithArea(Vector3 A, Vector3 B, Vector3 C)
        {
            return new WeightedVector(Maths.Area(A, B, C), (A + B + C) / 3f);
        }

        /// <summary>
        /// Calculates the total mass.
        /// </summary>
        /// <returns>The mass.</returns>
        /// <param name="tmd">Tmd itself (ref).</param>
        public static float TotalMass(ref GenericObject tmd)
        {
            float tmass = 0;

            foreach (GenericObject content in tmd)
            {
                foreach (GenericObject os in content)
                {
                    if (os.Value == "rigidbody" || os.Type == "rigidbody")
                    {
                        tmass += TmConverter.ToSingle(os.Find("Mass", false).Value);

                    }
                }
            }

            return tmass;
        }

        /// <summary>
        /// Calculates the total mass by the instance of the weighted vector class class.
        /// </summary>
        /// <returns>The mass.</returns>
        /// <param name="Objects">Objects.</param>
        public static float TotalMass(IEnumerable<WeightedVector> objects)
        {
            float tmass = 0;

            foreach (WeightedVector wv in objects)
            {
                tmass += wv.Weight;
            }

            return tmass;
        }

        /// <summary>
        /// Calculates the total mass of a list.
        /// </summary>
        /// <returns>The mass.</returns>
        /// <param name="objlist">Objlist.</param>
        public static float TotalMass(List<GenericObject> objList)
        {
            if (objList == null || objList.Count <= 0)
            {
                return 0;
            }

            float tmass = 0;

            foreach (GenericObject os in objList)
            {
                tmass += TmConverter.ToSingle(os.Find("Mass", false).Value);
            }

            return tmass;
        }

        /// <summary>
        /// Calculates the total wing span by uses only the main wings
        /// </summary>
        /// <returns>The total wing span main wings only.</returns>
        /// <param name="tmd">Tmd.</param>
        public static float TotalWingSpan(ref GenericObject tmd)
        {
            if (tmd == null)
            {
                return 0f;
            }

            float maxSpan = 0;
            float minSpan = 0;

            foreach (GenericObject content in tmd)
            {
                if (content.Name == "dynamics" || content.Name == "DynamicObjects")
                {
                    foreach (GenericObject os in content)
                    {
                        if (os.Value == "aerowing" || os.Type == "aerowing")
                        {
                            foreach (GenericObject gos in os)
                            {
                                if (gos.Name == "StationY")
                                {
                                    //"-3.4 -2.9 -2.7 -1.6 0 0.2 0.5 2.6 3.4"
                                    List<string> stations = TmConverter.SplitAtSpace(gos.Value);

                                    for (int i = 0; i < stations.Count; i++)
                                    {
                                        float tmpspan = TmConverter.ToSingle(stations[i]);

                                        // Because of the else, a value that raises the maximum
                                        // cannot also lower the minimum. Both limits start at 0,
                                        // so the span always includes y = 0.
                                        if (tmpspan > maxSpan)
                                        {
                                            maxSpan = tmpspan;
                                        }
                                        else if (tmpspan < minSpan)
                                        {
                                            minSpan = tmpspan;
                                        }
                                    }
                                    // Only the first StationY entry of each aerowing is read.
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return maxSpan - minSpan;
        }

        /// <summary>
        /// Calculates the total wing area.
        /// </summary>
        /// <returns>The total wing area.</returns>
        /// <param name="tmd">Tmd.</param>
        public static float TotalWingArea(ref GenericObject tmd)
        {
            float area = 0;

            foreach (GenericObject content in tmd)
            {
                if (content.Name == "dynamics" || content.Name == "DynamicObjects")
                {
                    foreach (GenericObject os in content)
                    {
                        if (os.Value == "aerowing" || os.Type == "aerowing")
                        {
                            area += WingArea(os);
                        }
                    }
                }
            }

            return area;
        }

        /// <summary>
        /// Returns the main aerowings (all aerowings except the stabilizers) of the model.
        /// </summary>
        /// <returns>The main aerowings.</returns>
        /// <param name="tmd">Tmd.</param>
        public static List<GenericObject> MainAeroWings(ref GenericObject tmd)
        {
            List<GenericObject> aerowings = new List<GenericObject>();

            foreach (GenericObject content in tmd)
            {
                if (content.Name == "dynamics" || content.Name == "DynamicObjects")
                {
                    foreach (GenericObject os in content)
                    {
                        if (os.Value == "aerowing" || os.Type == "aerowing")
                        {
                            if (os.DisplayName.Contains("Stabilizer") == false)
                            {
                                aerowings.Add(os);
                            }
                        }
                    }
                }
            }

            return aerowings;
        }
        /// <summary>
        /// Calculates the main wing area.
        /// </summary>
        /// <returns>The main wing area.</returns>
        /// <param name="tmd">Tmd.</param>
        public static float MainWingArea(ref GenericObject tmd)
        {

            return WingArea(MainAeroWings(ref tmd));
        }
        /// <summary>
        /// Calculates wing area of the aerowings.
        /// </summary>
        /// <returns>The wing area.</returns>
        /// <param name="aerowings">Aero wing objects.</param>
        public static float WingArea(IEnumerable<GenericObject> aerowings)
        {
            float area = 0;

            foreach (GenericObject aw in aerowings)
            {
                area += WingArea(aw);
            }

            return area;
        }

        /// <summary>
        /// Calculates wing area of an AeroWing instance.
        /// </summary>
        /// <returns>The wing area.</returns>
        /// <param name="aeroWingObject">Aero wing object.</param>
        public static float WingArea(GenericObject aeroWingObject)
        {
            AeroWing aw = new AeroWing(aeroWingObject);
            return aw.Area;
        }

        /// <summary>
        /// Calculates the wing span of an AeroWing object.
        /// </summary>
        /// <returns>The span.</returns>
        /// <param name="aeroWingObject">Aero wing object.</param>
        public static float WingSpan(GenericObject aeroWingObject)
        {
            AeroWing aw = new AeroWing(aeroWingObject);
            return aw.Span;
        }

        /// <summary>
        /// Calculates the main wing's root chord.
        /// </summary>
        /// <returns>The main wing's root chord.</returns>
        /// <param name="tmd">Tmd.</param>
        public static float MainWingRootChord(ref GenericObject tmd)
        {
            Vector3 leadingEdgeRootSum = new Vector3();
            Vector3 trailingEdgeRootSum = new Vector3();
            int wingsFound = 0;
            bool lWingFound = false;
            bool rWingFound = false;

            foreach (GenericObject content in tmd)
            {
                foreach (GenericObject os in content)
                {
                    if (os.Value == "aerowing" || os.Type == "aerowing")
                    {
                        if (((os.DisplayName.Contains("LeftWing") || os.DisplayName.Contains("Leftwing")) && lWingFound == false) ||
                            ((os.DisplayName.Contains("RightWing") || os.DisplayName.Contains("Rightwing")) && rWingFound == false))
                        {
                            if (os.DisplayName.Contains("LeftWing") || os.DisplayName.Contains("Leftwing"))
                            {
                                lWingFound = true;
                            }
                            if (os.DisplayName.Contains("RightWing") || os.DisplayName.Contains("Rightwing"))
                            {
                                rWingFound = true;
                            }


                            Vector3 leadingEdgeRoot = new Vector3();
                            Vector3 trailingEdgeRoot = new Vector3();

                            GenericObject stationYObj = os.Find("StationY", false);
                            // The stations are sorted by y squared, so the first one is the
                            // station nearest the centreline, which is taken as the root.
                            List<string> stationY = stationYObj.Value.SplitAtSpace().OrderBy(str => str.ToSingle() * str.ToSingle()).ToList();

                            // The root's position in the original, unsorted list gives the index
                            // used for StationZ, StationLE and StationTE, so all four lists must
                            // have the same order and length. Two stations with the same text
                            // would give the first one's index.
                            int indx = os.Find("StationY", false).Value.SplitAtSpace().IndexOf(stationY[0]);
                            float rootZ = os.Find("StationZ", false).Value.SplitAtSpace()[indx].ToSingle();
                            float rootLE = os.Find("StationLE", false).Value.SplitAtSpace()[indx].ToSingle();
                            float rootTE = os.Find("StationTE", false).Value.SplitAtSpace()[indx].ToSingle();

                            leadingEdgeRoot.Y = stationY[0].ToSingle();
                            leadingEdgeRoot.X = rootLE;
                            leadingEdgeRoot.Z = rootZ;
                            trailingEdgeRoot.Y = stationY[0].ToSingle();
                            trailingEdgeRoot.X = rootTE;
                            trailingEdgeRoot.Z = rootZ;

                            leadingEdgeRootSum += leadingEdgeRoot;
                            trailingEdgeRootSum += trailingEdgeRoot;
                            wingsFound++;
                        }
                    }
                }
            }


            // The leading-edge and trailing-edge root points of the left and right wing are
            // summed, so the summed chord is divided by the number of wings found.
            return (leadingEdgeRootSum - trailingEdgeRootSum).Length / Math.Max(wingsFound, 1);
        }

        /// <summary>
        /// Definition Mean Aerodynamic Chord
        /// </summary>
        public static DefinitionMAC CreateDefinitionMAC(GenericObject tmd)
        {

            List<GenericObject> aerowings = MainAeroWings(ref tmd);

            return AeroWing.MeanAerodynamicChord(AeroWing.MakeList(ref aerowings));
        }
        #endregion

        #region Lift Generation
        /// <summary>
        /// Calculates the ClMax of the model.
        /// </summary>
        /// <returns>The Cl max.</returns>
        /// <param name="tmd">Tmd.</param>
        public static float ClMax(ref GenericObject tmd)
        {
            GenericObject mainAirfoil = null;

            foreach (GenericObject content in tmd)
            {
                if (content.Name == "dynamics" || content.Name == "DynamicObjects")
                {
                    foreach (GenericObject os in content)
                    {
                        if (os.Value == "airfoil" || os.Type == "airfoil")
                        {
                            if (os.DisplayName.Contains("Stabilizer") == false && os.DisplayName.Contains("Propeller") == false)
                            {
                                mainAirfoil = os;
                                // The break only leaves the inner loop. Later dynamics sections
                                // can still replace the choice, so the first matching airfoil of
                                // the last such section is used.
                                break;
                            }
                        }
                    }
                }
            }

            if (mainAirfoil == null)
            {
                // When no main airfoil is found, a symmetric NACA0012 section is used.
                mainAirfoil = GenericObject.AirfoilFromName("NACA0012");
            }


            return ClMaxAirfoil(ref mainAirfoil);
        }

        /// <summary>
        /// Uses the highest ClMax of the airfoil instances in the list.
        /// </summary>
        /// <returns>The Cl max.</returns>
        /// <param name="airfoils">Airfoils.</param>
        public static float ClMaxAirfoil(IEnumerable<GenericObject> airfoils)
        {
            // Starting at 0 means an empty list returns 0, which makes ExpectedAirspeed divide by
            // zero.
            float highestCl = 0;

            foreach (GenericObject airfoil in airfoils)
            {
                GenericObject tmp = airfoil;
                float tmpClMax = ClMaxAirfoil(ref tmp);
                if (tmpClMax > highestCl)
                {
                    highestCl = tmpClMax;
                }
            }
            return highestCl;
        }
        /// <summary>
        /// Calculates the ClMax by one instance of an airfoil object.
        /// </summary>
        /// <returns>The Cl max.</returns>
        /// <param name="airfoil">Airfoil.</param>
        public static float ClMaxAirfoil(ref GenericObject airfoil)
        {
            // The defaults are the thin-airfoil lift slope of 2*pi per radian, zero lift at zero
            // angle, and an attached range of 0.2 rad.
            float clAlpha = 2 * (float)Math.PI;
            float cl0 = 0;
            float attachedRange = 0.2f;

            GenericObject obj = airfoil.Find("ClAlpha", false);
            GenericObject aR = airfoil.Find("AttachedRange", false);
            GenericObject cl = airfoil.Find("Cl0", false);

            if (obj != null)
            {
                clAlpha = TmConverter.ToSingle(obj.Value);
            }
            if (aR != null)
            {
                attachedRange = TmConverter.ToSingle(aR.Value);
            }
            if (cl != null)
            {
                cl0 = cl.Value.ToSingle();
            }

            // The maximum lift coefficient is read as the end of the linear lift range. With the
            // defaults it is 0.2 * 2*pi ≈ 1.257.
            float clMax = attachedRange * clAlpha + cl0;

            return clMax;
        }
        #endregion

        #region Expected Airspeed

        /// <summary>
        /// Calculates the airspeed which is necessary to stay horizontally in equilibrium.
        /// </summary>
        /// <returns>The get airspeed.</returns>
        /// <param name="rigidbodies">Rigidbodies.</param>
        /// <param name="aerowings">Aerowings.</param>
        /// <param name="airfoils">Airfoils.</param>
        public static float ExpectedAirspeed(List<GenericObject> rigidbodies, List<GenericObject> aerowings, List<GenericObject> airfoils)
        {
            float aerowingArea = WingArea(aerowings);
            float clmax = ClMaxAirfoil(airfoils);
            return Calculator.ExpectedAirspeed(TotalMass(rigidbodies), aerowingArea, clmax);
        }

        /// <summary>
        /// Calculates the airspeed which is necessary to stay horizontally in equilibrium.
        /// </summary>
        /// <returns>The get airspeed.</returns>
        /// <param name="mass">Mass.</param>
        /// <param name="aerowings">Aerowings.</param>
        /// <param name="airfoils">Airfoils.</param>
        public static float ExpectedAirspeed(float mass, List<GenericObject> aerowings, List<GenericObject> airfoils)
        {
            float aerowingArea = WingArea(aerowings);
            float clmax = ClMaxAirfoil(airfoils);
            return Calculator.ExpectedAirspeed(mass, aerowingArea, clmax);
        }

        /// <summary>
        /// Calculates the airspeed which is necessary to stay horizontally in equilibrium.
        /// </summary>
        /// <returns>The get airspeed.</returns>
        /// <param name="mass">Mass.</param>
        /// <param name="wingArea">main Wing Area.</param>
        /// <param name="airfoils">Airfoils.</param>
        public static float ExpectedAirspeed(float mass, float wingArea, List<GenericObject> airfoils)
        {
            float clmax = ClMaxAirfoil(airfoils);
            return Calculator.ExpectedAirspeed(mass, wingArea, clmax);
        }

        /// <summary>
        /// Calculates the airspeed which is necessary to stay horizontally in equilibrium.
        /// </summary>
        /// <returns>The airspeed.</returns>
        /// <param name="mass">Mass.</param>
        /// <param name="mainWingArea">Main wing area.</param>
        /// <param name="CLmax">CL max.</param>
        public static float ExpectedAirspeed(float mass, float mainWingArea, float CLmax)
        {
            float airdensity = ISA.AirDensitySeaLevel;
            float gravitational_acceleration = 9.807f;
            // The stall speed comes from m g = 0.5 rho V^2 S ClMax at sea-level density. For 1000
            // kg, 16 m^2 and ClMax 1.257 it is about 28.2 m/s. A zero wing area or ClMax gives an
            // infinite result.
            float expectedAirspeed = (float)Math.Sqrt(2f * mass * gravitational_acceleration / (airdensity * CLmax * mainWingArea));

            return expectedAirspeed;
        }
        #endregion

        #region Atmospheric calculations
        /// <summary>
        /// Calculate mach number at see level
        /// </summary>
        /// <returns>mach number as floating point number</returns>
        /// <param name="velocity">Airspeed</param>
        public static float MachNumber(float velocity)
        {
            return MachNumberFromAltitude(velocity, 0);
        }

        /// <summary>
        /// Calculate mach number at given temperature
        /// </summary>
        /// <returns>mach number as float</returns>
        /// <param name="velocity">Airspeed</param>
        /// <param name="temperature">Temperature of the air (in kelvins)</param>
        public static float MachNumberFromTemperature(float velocity, float temperature)
        {
            return velocity / SpeedOfSoundAtTemperature(temperature);
        }

        /// <summary>
        /// Calculate mach number at a given altitude
        /// </summary>
        /// <returns>mach number as float</returns>
        /// <param name="velocity">Airspeed</param>
        /// <param name="altitude">Altitude in meters</param>
        public static float MachNumberFromAltitude(float velocity, float altitude)
        {
            return velocity / SpeedOfSoundAtAltitude(altitude);
        }

        /// <summary>
        /// Calculate the true airspeed from the equivalent airspeed at the given altitude
        /// </summary>
        /// <returns>The true air speed at altitude from equivalent air speed.</returns>
        /// <param name="equivalentAirSpeed">Equivalent air speed.</param>
        /// <param name="altitude">Altitude.</param>
        public static float TrueAirSpeedAtAltitudeFromEquivalentAirSpeed(float equivalentAirSpeed, float altitude)
        {
            float rho0 = ISA.AirDensitySeaLevel;
            float rho = ISA.DensityAt(altitude);
            // EAS to TAS scales by sqrt(rho0/rho). At sea level the ratio is 1 and the two speeds
            // are equal.
            return equivalentAirSpeed * Convert.ToSingle(Math.Sqrt(rho0 / rho));
        }
        /// <summary>
        /// Calculate True Air Speed with IAS and Mach
        /// </summary>
        /// <returns>True air speed in meters per second</returns>
        /// <param name="indicatedAirSpeed">Indicated air speed.</param>
        /// <param name="altitude">Altitude.</param>
        public static float TrueAirSpeedAtAltitude(float indicatedAirSpeed, float altitude)
        {
            //speed of sound for tas conversion (m/s) (for tas conversion!)
            float c0 = SpeedOfSoundAtAltitude(altitude);
            return Calculator.MachNumber(indicatedAirSpeed, altitude) * c0; // in (m/s)
        }

        /// <summary>
        /// Calculates mach number with static air pressure, static air temperatuer and 
        /// </summary>
        /// <returns>The number.</returns>
        /// <param name="indicatedAirSpeed">Indicated air speed.</param>
        /// <param name="altitude">Altitude.</param>
        public static float MachNumber(float indicatedAirSpeed, float altitude)
        {
            // This is the impact pressure from indicated airspeed, using the subsonic pitot
            // relation at sea-level pressure and speed of sound. The exponent 3.5 equals
            // kappa/(kappa - 1) for kappa = 1.4.
            double QC = ISA.PressureSeaLevel * (Math.Pow(1 + 0.2 * Math.Pow(indicatedAirSpeed / Calculator.SpeedOfSoundAtAltitude(0), 2), 3.5) - 1); // (Pa)
            float Px = ISA.PressureAt(altitude);
            double Qct = QC / Px + 1;
            // The first estimate uses the subsonic isentropic inversion M = sqrt(5((qc/p +
            // 1)^(2/7) - 1)).
            float machNumber = Convert.ToSingle(Math.Pow(5f * (Math.Pow(Qct, 2f / 7f) - 1), 0.5));

            float previousMachNumber = float.MaxValue;
            // Above Mach 1 a fixed-point iteration refines the estimate until two estimates differ
            // by less than 0.01 % of the current Mach number. Below Mach 1 the first estimate is
            // the result.
            while (machNumber > 1 && Math.Abs(previousMachNumber - machNumber) > 0.0001 * machNumber)
            {
                previousMachNumber = machNumber;
                // This applies the supersonic pitot relation M = 0.881285 sqrt((qc/p + 1)(1 -
                // 1/(7M^2))^(5/2)).
                machNumber = 0.881285f * Convert.ToSingle(Math.Sqrt(Qct * Math.Pow(1 - 1 / (7 * machNumber * machNumber), 2.5)));
            }

            return machNumber;
        }

        /// <summary>
        /// Not in use
        /// CAS = calibrated air speed
        /// </summary>
        /// <returns>The calibrated airspeed (m/s).</returns>
        /// <param name="impactPressurePitot">Impact pressure pitot (kStatic).</param>
        public static float CalibratedAirspeed(float impactPressurePitot)
        {
            float c0 = Calculator.SpeedOfSoundAtAltitude(0); 
            float p0 = ISA.PressureSeaLevel;

            return c0 * Convert.ToSingle(Math.Sqrt(5 * (Math.Pow(impactPressurePitot / p0 + 1, 2.0 / 7) - 1)));
        }

        /// <summary>
        /// Not in use
        /// calculate the TAS (SAS = static air speed)
        /// </summary>
        /// <returns>True air speed from mach depending on the given air temperature.</returns>
        /// <param name="mach">Mach.</param>
        /// <param name="staticAirTemperature">Static air temperature.</param>
        public static float TrueAirSpeedFromMach(float mach, float staticAirTemperature)
        {
            return Calculator.SpeedOfSoundAtAltitude(0) * mach * Convert.ToSingle(Math.Sqrt(staticAirTemperature / ISA.TemperatureAt(0)));
        }

        /// <summary>
        /// Calculate the speed of sound in m / s at the desired altitude
        /// </summary>
        /// <returns>The speed the sound at altitude.</returns>
        /// <param name="altitude">Altitude in meters.</param>
        public static float SpeedOfSoundAtAltitude(float altitude)
        {
            return Calculator.SpeedOfSoundAtTemperature(ISA.TemperatureAt(altitude));
        }

        /// <summary>
        /// Calculate the speed of sound in m / s at the given temperature 
        /// </summary>
        /// <returns>The speed of sound at a given temperature in m/s.</returns>
        /// <param name="temperature">Temperature in kelvins.</param>
        public static float SpeedOfSoundAtTemperature(float temperature)
        {
            return Convert.ToSingle(Math.Sqrt(Gases.DryAir.Kappa * Gases.DryAir.SpecificGasConstant * temperature));
        }

        /// <summary>
        /// Calculate the Reynold number for a flying object at sea level
        /// </summary>
        /// <returns>The number at altitude.</returns>
        /// <param name="velocity">Velocity (m/s).</param>
        public static float ReynoldsNumber(float velocity)
        {
            return Calculator.ReynoldsNumberFromAltitude(velocity, 1f, 0f);
        }
        /// <summary>
        /// Calculate the Reynold number for a flying object at a given altitude
        /// </summary>
        /// <returns>The number at altitude.</returns>
        /// <param name="velocity">Velocity.</param>
        /// <param name="length">Length of the object (chord length).</param>
        /// <param name="altitude">Altitude in meters.</param>
        public static float ReynoldsNumberFromAltitude(float velocity, float length, float altitude)
        {
            float temperature = ISA.TemperatureAt(altitude);
            float airDensity = ISA.DensityAt(altitude);

            return Convert.ToSingle(velocity * length / Gases.DryAir.KinematicViscosity(airDensity, temperature));
        }

        /// <summary>
        /// Calculates the Lift.
        /// </summary>
        /// <returns>The lift.</returns>
        /// <param name="airdensity">Air density.</param>
        /// <param name="speed">Speed.</param>
        /// <param name="wingArea">Wing area.</param>
        /// <param name="cl">cl</param>
        public static float Lift(float airdensity, float speed, float wingArea, float cl)
        {
            return (airdensity / 2f) * (speed * speed) * wingArea * cl;
        }

        /// <summary>
        /// Calculates the drag.
        /// </summary>
        /// <returns>The drag</returns>
        /// <param name="airdensity">Air density.</param>
        /// <param name="speed">Speed.</param>
        /// <param name="wingArea">Wing area.</param>
        /// <param name="cd">Cd.</param>
        public static float Drag(float airdensity, float speed, float wingArea, float cd)
        {
            return (airdensity / 2f) * (speed * speed) * wingArea * cd;
        }

        public static float Moment(float airdensity, float speed, float wingArea, float cm)
        {
            return (airdensity / 2f) * (speed * speed) * wingArea * cm;
        }

        /// <summary>
        /// Calculates the thrust required.
        /// </summary>
        /// <returns>The thrust required.</returns>
        /// <param name="climbgradient">Climbgradient.</param>
        /// <param name="mass">Mass.</param>
        /// <param name="wingArea">Main wing area.</param>
        /// <param name="speed">Speed (WAS).</param>
        /// <param name="airdensity">Air density at height.</param>
        /// <param name="cl">Cl at speed.</param>
        /// <param name="cd">Cd at speed and </param>
        public static float ThrustRequired(float climbgradient, float mass, float wingArea, float speed, float airdensity, float cl, float cd)
        {
            float drag = Drag(airdensity, speed, wingArea, cd);

            // The required thrust is drag plus the weight component along the flight path. The
            // climb gradient is an angle in radians, and cl is not used.
            return drag + mass * (float)NatureConstants.GravitationalAcceleration * (float)Math.Sin(climbgradient);
        }
        #endregion

        #region Propulsion
        /// <summary>
        /// Returns all propulsives in an aircraft-model
        /// </summary>
        /// <returns>A list of all propulsives</returns>
        /// <param name="tmd">Tmd.</param>
        public static List<GenericObject> Propulsives(ref GenericObject tmd)
        {
            List<GenericObject> propulsionForces = new List<GenericObject>();
            foreach (GenericObject content in tmd)
            {
                if (content.Name == "dynamics" || content.Name == "DynamicObjects")
                {
                    foreach (GenericObject os in content)
                    {
                        if (DictionaryDatabase.CatPropulsion.Contains(os.Value))
                        {
                            propulsionForces.Add(os);
                        }
                    }
                }
            }

            return propulsionForces;
        }

        /// <summary>
        /// Calculates the total thrust of all added RatedPropJets.
        /// </summary>
        /// <returns>The total thrust.</returns>
        /// <param name="tmd">Tmd.</param>
        public static float TotalThrust(ref GenericObject tmd)
        {
            float thrust = 0;

            List<GenericObject> propulsionForces = Propulsives(ref tmd);

            foreach (GenericObject os in propulsionForces)
            {
                // Thrust is only added for propulsion types listed in CatEngineThrust; any other
                // propulsives are skipped.
                if (DictionaryDatabase.CatEngineThrust.Contains(os.Value))
                {
                    thrust += Thrust(os);
                }
            }

            return thrust;
        }

        /// <summary>
        /// Returns the thrust of one jetengine.
        /// </summary>
        /// <returns>The thrust.</returns>
        /// <param name="jetengine">Jetengine.</param>
        public static float Thrust(GenericObject jetengine)
        {
            float thrust = 0;

            foreach (GenericObject gos in jetengine)
            {
                if (gos.Name == "MaximumThrust")
                {
                    thrust += gos.Value.ToSingle();
                }
            }

            return thrust;
        }

        /// <summary>
        /// Calculates the total power of all simulated RatedPropJets.
        /// </summary>
        /// <returns>The total power.</returns>
        /// <param name="tmd">Tmd.</param>
        public static float TotalPower(ref GenericObject tmd)
        {
            float power = 0;

            List<GenericObject> propulsionForces = Propulsives(ref tmd);

            foreach (GenericObject os in propulsionForces)
            {
                if (DictionaryDatabase.CatEnginePower.Contains(os.Value))
                {
                    power += Power(os);
                }
            }

            return power;
        }

        /// <summary>
        /// Calculates the power plant's power.
        /// </summary>
        /// <returns>The power.</returns>
        /// <param name="engine">Power plant.</param>
        public static float Power(GenericObject engine)
        {
            float power = 0;

            foreach (GenericObject gos in engine)
            {

                // Both power entries are added, so an engine that has PowerMax and RatedPower is
                // counted twice.
                if (gos.Name == "PowerMax" || gos.Name == "RatedPower")
                {
                    power += gos.Value.ToSingle();
                }
            }

            return power;
        }

        public static float ArtificialThrust(float power, float velocity)
        {
            return Calculator.Thrust(power, velocity, ARTIFICIALEFFICIENCY);
        }

        public static float ArtificialPower(float thrust, float velocity)
        {
            return Calculator.Power(thrust, velocity, ARTIFICIALEFFICIENCY);
        }
        private const float ARTIFICIALEFFICIENCY = 0.8f;

        /// <summary>
        /// In development. Only to be really used in future versions.
        /// </summary>
        /// <returns>The thrust.</returns>
        /// <param name="power">Power.</param>
        /// <param name="velocity">Velocity.</param>
        /// <param name="efficiency">Propulsion efficiency.</param>
        public static float Thrust(float power, float velocity, float efficiency)
        {
            // Thrust from power is eta P / V, which is infinite when standing still.
            return efficiency * power / velocity;
        }

        /// <summary>
        /// In development. Only to be really used in future versions.
        /// </summary>
        /// <returns>The power.</returns>
        /// <param name="thrust">Thrust.</param>
        /// <param name="velocity">Velocity.</param>
        /// <param name="efficiency">Propulsion efficiency.</param>
        public static float Power(float thrust, float velocity, float efficiency)
        {
            return thrust * velocity / efficiency;
        }

        /// <summary>
        /// In development. Only to be really used in future versions.
        /// </summary>
        /// <returns>The advance ratio RPM.</returns>
        /// <param name="velocity">Velocity.</param>
        /// <param name="diameter">Diameter of the propeller.</param>
        /// <param name="RPM">Rotational speed of the propeller.</param>
        public static float PropellerAdvanceRatioRPM(float velocity, float diameter, float RPM)
        {
            // The advance ratio is V/(nD) with n in revolutions per second.
            return velocity / (diameter * RPM / 60);
        }

        /// <summary>
        /// In development. Only to be really used in future versions.
        /// </summary>
        /// <returns>The efficiency.</returns>
        /// <param name="thrust">Thrust.</param>
        /// <param name="power">Power.</param>
        /// <param name="velocity">Velocity.</param>
        public static float PropulsionEfficiency(float thrust, float power, float velocity)
        {
            return thrust * velocity / power;
        }

        #endregion

        #region TMC

        /// <summary>
        /// In progress, definitly not finished so far.
        /// </summary>
        /// <param name="tmc">Tmc.</param>
        /// <param name="tmd">Tmd.</param>
        /// <param name="wheels">Wheels.</param>
        public static void SetTmcUp(ref GenericObject tmc, ref GenericObject tmd, ref List<GenericObject> wheels)
        {
            if (tmc == null)
            {
                tmc = GenericObject.EmptyTMC();
            }
            // The settings are the parameters of the file's first object.
            GenericObject settings = tmc.GetFirstObject();

            float? spanTemp = Calculator.TotalWingSpan(ref tmd);
            float massTemp = Calculator.TotalMass(ref tmd);
            float mainWingArea = Calculator.MainWingArea(ref tmd);
            float clMax = Calculator.ClMax(ref tmd);
            // The minimum speed is the stall speed at sea level rounded to 0.1 m/s, and the
            // maximum speed is set to five times that.
            float vZero = (float)Math.Round(Calculator.ExpectedAirspeed(massTemp, mainWingArea, clMax), 1);

            if (spanTemp != null)
            {
                settings.FindAndSet("WingSpan", TmConverter.ToString(spanTemp.Value));
                settings.FindAndSet("ModelRadius", TmConverter.ToString(spanTemp.Value));
            }
            settings.FindAndSet("Mass", TmConverter.ToString(massTemp));

            settings.FindAndSet("MinimumSpeed", TmConverter.ToString(vZero));
            settings.FindAndSet("MaximumSpeed", TmConverter.ToString(vZero * 5));

            List<Vector3> contactCoordinates = new List<Vector3>();
            List<float> sizes = new List<float>();

            foreach (GenericObject os in wheels)
            {
                float radius = TmConverter.ToSingle(os.Find("Radius", false).Value);
                Vector3 R0 = TmConverter.ToVector3(os.Find("R0", false).Value);
                // Each contact point is at the bottom of its wheel, one radius below its centre
                // along Z, and its size is half the radius.
                contactCoordinates.Add(R0 + new Vector3(0, 0, -radius));
                sizes.Add(radius * 0.5f);
            }

            string coordinates = "";
            string cgsize = "";

            foreach (Vector3 vector in contactCoordinates)
            {
                // The vector values are written with the invariant float format and no added ".0",
                // unlike the sizes.
                coordinates += " (" + vector.X.ToString(CultureInfo.InvariantCulture) + " " + vector.Y.ToString(CultureInfo.InvariantCulture) + " " + vector.Z.ToString(CultureInfo.InvariantCulture) + ")";
            }
            coordinates += " ";

            foreach (float size in sizes)
            {
                cgsize += " " + TmConverter.ToString(size);
            }
            cgsize += " ";

            // With no wheels the contact entries are left untouched. The span, mass and speed
            // values above have already been written by then.
            if (contactCoordinates.Count <= 0)
            { return; }
            settings.FindAndSet("ContactNumber", contactCoordinates.Count.ToString(), 0);
            settings.FindAndSet("ContactPoint", coordinates, 1);
            settings.FindAndSet("ContactSize", cgsize, 2);
        }
        #endregion

        #region Airfoil digitalizing
        /// <summary>
        /// Skeletons the line. Calculates the skeleton (camber) from a given Contour
        /// </summary>
        /// <returns>The line.</returns>
        /// <param name="contour">The contour of an airfoil normalized to a chord length of 1 m</param>
        public static Vector2[] SkeletonLine(Vector2[] contour)
        {
            int len = contour.Count();
            int index_minor = 0; // index of point which has the minimum X value
            int index_major = 0; // index of point which has the maximum X value

            // A contour is closed when its first and last points coincide; only endpoints lying on
            // x = 1 with a non-zero y get snapped to (1, 0), and other open contours pass through
            // unchanged.
            if (contour[0] != contour[len - 1])
            {
                bool fixedIssue = false;
                if (contour.First().X == 1 && contour.First().Y != 0f)
                {
                    contour[0] = new Vector2(1f, 0f);
                    fixedIssue = true;
                }
                if (contour.Last().X == 1 && contour.Last().Y != 0f)
                {
                    contour[contour.Count() - 1] = new Vector2(1f, 0f);
                    fixedIssue = true;
                }
                if (fixedIssue == true)
                {
                    Console.WriteLine("Calculator::SkeletLine(): contour was not closed!", TERMINAL);
                }
            }

            if (contour[0].X != 1f || contour[0].Y != 0f)
            {
                Console.WriteLine("Calculator::SkeletLine() The first point of the contor point array is not (1, 0)!", TERMINAL);
            }

            if (contour[len - 1].X != 1f || contour[len - 1].Y != 0f)
            {
                Console.WriteLine("Calculator::SkeletLine() The last point of the contor point array is not (1, 0)!", TERMINAL);
            }

            // search the max/min
            for (int i = 0; i < len; i++)
            {
                if (contour[i].X > contour[index_major].X) // search the max.
                {
                    index_major = i;
                }

                // The <= keeps the last point with the minimum X, so with several leading-edge
                // points at the same X the split happens at the later one.
                if (contour[i].X <= contour[index_minor].X) // search the min.
                {
                    index_minor = i;
                }
            }

            if (index_major != 0) // Trailing Edge
            {
                Console.WriteLine("Calculator::SkeletLine() index of trailing edge point is not 0!", TERMINAL);
            }

            // The contour is split at the leading edge and that point goes into both halves. With
            // 9 points and the minimum at index 4, the top half holds indices 0..4 and the bottom
            // half holds 4..8, five points each.
            Vector2[] Contour_p1Top = new Vector2[index_minor + 1];
            Vector2[] Contour_p2Bottom = new Vector2[len - index_minor];

            for (int i = 0; i < Contour_p1Top.Length; i++)
            {
                Contour_p1Top[i] = contour[i];
            }

            for (int i = 0; i < Contour_p2Bottom.Length; i++)
            {
                Contour_p2Bottom[i] = contour[i + index_minor];
            }


            // set larger arrays to top and smaller to bottom
            Vector2[] T_Chamber = Contour_p1Top.Length >= Contour_p2Bottom.Length ? Contour_p1Top : Contour_p2Bottom;
            Vector2[] B_Chamber = Contour_p1Top.Length >= Contour_p2Bottom.Length ? Contour_p2Bottom : Contour_p1Top;
            // When the halves were swapped, both are turned around, so the top still runs from the
            // trailing edge forward and the bottom from the leading edge back.
            if (T_Chamber != Contour_p1Top) { Array.Reverse(T_Chamber); Array.Reverse(B_Chamber); }

            Vector2[] Chamber = new Vector2[T_Chamber.Length];

            float thickness = 0; // thickness of airfoil
            float location_thick = 0;
            float chamber = 0; // max chamber of airfoil
            float location_chamber = 0;
            for (int i = 0; i < T_Chamber.Length; i++) // find minimum distance from top to bottom
            {
                bool x_located = false;
                Vector2 bPoint = new Vector2(); // bottom chamber value of specific location

                for (int j = 0; j < B_Chamber.Length; j++) // search for corresponding position at bottom line
                {
                    if (B_Chamber[j].X == T_Chamber[i].X) // if X is the same as bottom line, corresponding Y value found immediately
                    {
                        bPoint = B_Chamber[j];
                        x_located = true;
                        break;
                    }
                } //for j

                if (!x_located) // no corresponding bottom line X value found, calculate Y value by interpolation
                {
                    // These defaults are used when no bottom point lies to the right of the top X.
                    // They interpolate between the last and the first bottom point.
                    int i_below = B_Chamber.Length - 1;
                    int i_up = 0;

                    for (int j = 0; j < B_Chamber.Length; j++)
                    {
                        if (B_Chamber[j].X > T_Chamber[i].X)
                        {
                            i_below = j - 1;
                            i_up = j;
                            break;
                        }
                    }

                    // linear interpolation of the Y value
                    bPoint.X = T_Chamber[i].X;
                    // Linear interpolation between the two neighbouring bottom points. For
                    // neighbours (0.4, -0.02) and (0.6, -0.04) and a top X of 0.5, this gives
                    // -0.03.
                    bPoint.Y = B_Chamber[i_below].Y + (B_Chamber[i_up].Y - B_Chamber[i_below].Y) /
                                                      (B_Chamber[i_up].X - B_Chamber[i_below].X) * (T_Chamber[i].X - B_Chamber[i_below].X);
                }


                // The camber point is the midpoint of the top point and its bottom partner, so it
                // has the same X as the top point.
                Chamber[i] = (T_Chamber[i] + bPoint) / 2; // center point between two contour points

                float currentThickness = Math.Abs(T_Chamber[i].Y - bPoint.Y); // thickness distance between two contour points
                float currentChamber = Math.Abs(Chamber[i].Y);
                if (currentThickness > thickness)
                {
                    thickness = currentThickness;
                    location_thick = T_Chamber[i].X;
                }

                if (currentChamber > chamber)
                {
                    chamber = currentChamber;
                    location_chamber = Chamber[i].X;
                }
            } //for i

            Console.WriteLine("Calculator::SkeletLine()\nThickness: " + thickness * 100 + "% at " + location_thick * 100 + "%\nChamber: " + chamber * 100 + "% at " + location_chamber * 100 + "%", TERMINAL);

            return Chamber;
        }

        /// <summary>
        /// Solves the airfoil normalized contour by calculus.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <param name="contour">Contour.</param>
        public static GenericObject AnalyseAirfoil(Vector2[] contour, string name)
        {
            Vector2[] skelet = SkeletonLine(contour);
            if (skelet == null)
            {
                // A fallback airfoil is returned when no camber line is available.
                return GenericObject.AirfoilFromName("NACA0009");
            }
            int Len = skelet.Count();
            // Analysis of the camber line

            double alpha = 0;
            double epsilon = 0.01; // calc dCl using this value instead of real dCl for linear fitting near alpha = 0

            double A = 0;
            double B = 0;
            double C = 0;
            double lastTheta = 0;
            for (int i = 0; i < Len - 1; i++)
            {
                // This is the slope of the camber line on this segment. Two points with equal X
                // divide by zero and give an infinite or NaN slope.
                double d = ((double)skelet[i + 1].Y - skelet[i].Y) / ((double)skelet[i + 1].X - skelet[i].X);
                // This maps x in [0, 1] to theta = acos(2x - 1), the thin-airfoil substitution. x
                // = 1 gives 0, x = 0.5 gives pi/2, and x = 0 gives pi. Values outside [-1, 1] give
                // NaN.
                double k = Math.Acos(2.0 * skelet[i + 1].X - 1.0);

                // These sums integrate the slope times dtheta, sin(theta) and sin(2theta)
                // piecewise. Theta starts at 0, which is x = 1, so the camber line is expected to
                // run from the trailing edge forward.
                A += d * (k - lastTheta);
                B += d * (Math.Sin(k) - Math.Sin(lastTheta));
                C += d * (Math.Sin(k * 2) - Math.Sin(lastTheta * 2)) / 2;

                lastTheta = k;
            }

            B = Math.Round(B, ROUND);
            C = Math.Round(C, ROUND);

            // These are the thin-airfoil Fourier coefficients at alpha = 0. A_0eps is the same at
            // alpha + epsilon and gives the finite-difference lift slope. With epsilon = 0.01 the
            // result is close to 2*pi for any camber.
            double A_0 = alpha - (1 / Math.PI) * A;
            double A_1 = (-2 / Math.PI) * B;
            double A_2 = (-2 / Math.PI) * C;

            double A_0eps = alpha + epsilon - (1 / Math.PI) * A;
            double cl_1 = Math.PI * (2 * A_0 + A_1);
            double cl_2 = Math.PI * (2 * A_0eps + A_1);

            // The pitching moment about the quarter chord depends only on A_1 and A_2, so it does
            // not change with alpha.
            double cm = (-Math.PI / 4) * (A_1 + A_2);

            double cmIntAlpha = -cl_1 / 4 + cm;
            double cmIntAlpha1 = -cl_2 / 4 + cm;
            // cl0 is cl_1 with alpha removed. Because alpha is 0 here, both give the same value.
            double cl0 = Math.PI * (2 * (-(1 / Math.PI) * A) + A_1);
            double clAlpha = 0;


            // Lift Gradient
            if (epsilon != 0)
            {
                clAlpha = (cl_2 - cl_1) / epsilon;
            }
            else
            {
                Console.WriteLine("Calculator::AnalyseAirfoil() ClAlpha calculation failed because dCl = 0", TERMINAL);
            }

            double cmAlpha = 0;
            double hNeutral = 0.25;

            if (cl_1 != 0)
            {
                // hNeutral is the chord position where the moment balances. It keeps 0.25 only
                // when cl_1 is exactly zero, as for a symmetric section.
                hNeutral = -cmIntAlpha / cl_1;
            }
            else
            {
                Console.WriteLine("Calculator::AnalyseAirfoil() CmAlpha calculation failed because Cm = 0 or Cl = 0", TERMINAL);
            }
            // This line runs even when the neutral-point step was skipped; it then gives 0 because
            // hNeutral stays 0.25.
            cmAlpha = (0.25 - hNeutral) * (cmIntAlpha1 - cmIntAlpha) / epsilon;
            double xac = (1 / Math.PI) * A - A_1 / 2;

            cl0 = Math.Round(cl0, ROUND);
            cm = Math.Round(cm, ROUND);
            clAlpha = Math.Round(clAlpha, ROUND);
            cmAlpha = Math.Round(cmAlpha, ROUND);
            xac = Math.Round(xac, ROUND);

            // The NACA0009 record is used as a template. Only the entries matched below are
            // overwritten, and any other entries keep the template's values.
            GenericObject airfoil = GenericObject.AirfoilFromName("NACA0009");
            // Output
            foreach (GenericObject os in airfoil)
            {
                if (os.Name == "Name")
                {
                    // Spaces, brackets, dots, commas and percent signs are swapped or removed so
                    // the name can be written as a single token.
                    os.Value = name.Replace(" ", "_").Replace("(", "").Replace(")", "").Replace(".", "dot").Replace(",", "c").Replace("%", "percent");
                }
                else if (os.Name == "Cl0")
                {
                    os.Value = TmConverter.ToString(cl0);
                }
                else if (os.Name == "Cd0")
                {
                    os.Value = "0.01";
                }
                else if (os.Name == "Cm0")
                {
                    os.Value = TmConverter.ToString(cm);
                }
                else if (os.Name == "ClAlpha")
                {
                    os.Value = TmConverter.ToString(clAlpha);
                }
                else if (os.Name == "CdAlpha")
                {
                    os.Value = "0.4";
                }
                else if (os.Name == "CmAlpha")
                {
                    os.Value = TmConverter.ToString(cmAlpha);
                }
                else if (os.Name == "ClFlap")
                {
                    os.Value = "1.5";
                }
                else if (os.Name == "CdFlap")
                {
                    os.Value = "0.0";
                }
                else if (os.Name == "CmFlap")
                {
                    os.Value = "-0.2";
                }
                else if (os.Name == "Cd0Base")
                {
                    os.Value = "0.005";
                }
                else if (os.Name == "ClAlphaBase")
                {
                    os.Value = "1.8";
                }
                else if (os.Name == "CdAlphaBase")
                {
                    os.Value = "1.6";
                }
                else if (os.Name == "CmAlphaBase")
                {
                    os.Value = "-0.45";
                }
                else if (os.Name == "ClFlapBase")
                {
                    os.Value = "0.3";
                }
                else if (os.Name == "AttachedCenter")
                {
                    os.Value = TmConverter.ToString(xac);
                }
                else if (os.Name == "AttachedRange")
                {
                    os.Value = "0.25";
                }
                else if (os.Name == "StallRange")
                {
                    os.Value = "0.25";
                }
                else if (os.Name == "AttachedCenterFlap")
                {
                    os.Value = "-0.12";
                }
            }
            return airfoil;
        }
        #endregion

        #region Integral
        /// <summary>
        /// Calculates the Integral of a function under given conditions.
        /// </summary>
        /// <returns>The integral.</returns>
        /// <param name="f">The constant function value.</param>
        /// <param name="from">From</param>
        /// <param name="to">To</param>
        public static double Integral(double f, double from, double to)
        {
            return f * (to - from);
        }
        /// <summary>
        /// Calculates the Integral of a function under given conditions.
        /// </summary>
        /// <returns>The integral.</returns>
        /// <param name="f">The Delegate function.</param>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        public static double Integral(Func<double, double> f, double from, double to)
        {
            double result = 0;
            // The trapezoidal rule uses 1024 equal steps. Each x is worked out from the start
            // value rather than added up, so rounding errors do not build up.
            double dx = (to - from) / STEPS;
            double lastx = from;
            double lastf = f(lastx);

            for (int i = 0; i < STEPS; ++i)
            {
                double x = from + (i + 1) * dx;
                double fx = f(x);
                result += (x - lastx) * (lastf + fx) / 2;
                lastx = x;
                lastf = fx;
            }

            return result;
        }
        #endregion

        #region Phugoid & Dutch Roll stability
        /// <summary>
        /// Calculate the Phugoid frequency of a flying aircraft
        /// </summary>
        /// <returns>the phugoid frequency</returns>
        /// <param name="airspeed">Airspeed of the aircraft in m/s.</param>
        public static float PhugoidFrequency(float airspeed)
        {
            // Lanchester's approximation for the phugoid is omega = sqrt(2) g / V. At 50 m/s it is
            // about 0.277 rad/s.
            return Convert.ToSingle(Math.Sqrt(2) * NatureConstants.GravitationalAcceleration / airspeed);
        }

        /// <summary>
        /// Calculation for the dampening of the Phugoid oscillations
        /// </summary>
        /// <returns>The dampening.</returns>
        /// <param name="liftCoefficient0">Lift coefficient at angle of zero degrees.</param>
        /// <param name="dragCoefficient0">Drag coefficient at an angle of zero degrees.</param>
        public static float PhugoidDampening(float liftCoefficient0, float dragCoefficient0)
        {
            // The damping ratio is about Cd / (sqrt(2) Cl); a zero lift coefficient divides by
            // zero.
            return Convert.ToSingle((1 / Math.Sqrt(2)) * dragCoefficient0 / liftCoefficient0);
        }
        #endregion

        #region Geo location calculator
        /// <summary>
        /// New propossal to calculate the corners of the ground object texture
        /// </summary>
        /// <returns>The run.</returns>
        /// <param name="planet">Name of the planet.</param>
        /// <param name="center">A set of lattitude and longitude coordinates.</param>
        /// <param name="width">Width in kilometers.</param>
        /// <param name="height">Height in kilometers.</param>
        /// <param name="elev">Elevation in meters.</param>
        public static CalculationResult Run(Spheroid planet, CoordinateSet center, double width, double height, double elev)
        {
            CalculationResult result = new CalculationResult();

            double halfWidth = width * 1000 / 2;
            double halfHeight = height * 1000 / 2;

            //With reference to air level (0, 0) an addtion will be made
            double radiusHere = planet.RadiusAt(center) + elev;

            // The arc angle is distance over radius, all in metres.
            double offsetY = halfHeight / radiusHere;
            // Longitude degrees get shorter towards the poles, so the east-west offset is divided
            // by cos(latitude). This makes Latitude a value in radians and the offsets are arc
            // angles. At the poles the cosine is 0 and the offset is infinite.
            double offsetX = halfWidth / radiusHere / Math.Cos(center.Latitude);

            result.North = center.Latitude + offsetY;
            result.South = center.Latitude - offsetY;

            result.East = center.Longitude + offsetX;
            result.West = center.Longitude - offsetX;
            result.Radius = radiusHere;

            return result;
        }
        #endregion
    }
}
