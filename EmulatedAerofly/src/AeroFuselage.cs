using OpenTK;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EmulatedAerofly
{
    /// <summary>
    /// This class contains a list of stations that make up the fuselage.
    /// The sections of the fuselage are linearly interpolated with the Width and Height.
    /// </summary>
    public class AeroFuselage : List<AeroFuselageStation>
    {
        /// <summary>
        /// The maximum number of stations that should be generated automatically.
        /// </summary>
        public static int MaxCount = 16;

        /// <summary>
        /// Initializes to an empty list.
        /// </summary>
        public AeroFuselage() : base()
        {
        }

        /// <summary>
        /// Reads the stations and their positions and characteristics from a .sim file.
        /// Asigns values to all stations.
        /// </summary>
        /// <param name="aerofuselage">A GenericObject that must have the Name to be aerofuselage.</param>
        public AeroFuselage(GenericObject aerofuselage)
        {
            //Count number of stations.
            int count = 0;
            // The StationX parameter alone fixes the station count; every other parameter is
            // checked against it.
            foreach (GenericObject p in aerofuselage)
            {
                if (p.Name == "StationX")
                {
                    count = TmConverter.SplitAtSpace(p.Value).Count;
                    for (int i = 0; i < count; i++)
                    {
                        Add(new AeroFuselageStation());
                    }

                    // Only the first StationX parameter is used to size the list.
                    break;
                }
            }

            //Assingning Fuselage Station Values.
            List<Exception> exceptions = new List<Exception>();
            // The errors collected below are thrown together at the end, so no fuselage is built
            // from fewer than two stations or from lists of other lengths.
            if (count < 2)
            {
                exceptions.Add(new ArgumentException("Less than two Station y coordinates were found.\nA wing needs at least two stations to be valid."));
            }
            else //Assigning all values to the stations.
            {
                foreach (GenericObject para in aerofuselage)
                {
                    if (para.Name == "StationX")
                    {
                        List<string> valueStrings = TmConverter.SplitAtSpace(para.Value);
                        for (int i = 0; i < count; i++)
                        {
                            this[i].X = TmConverter.ToSingle(valueStrings[i]);
                        }
                    }
                    else if (para.Name == "StationY")
                    {
                        List<string> valueStrings = TmConverter.SplitAtSpace(para.Value);
                        if (valueStrings.Count != count)
                        {
                            exceptions.Add(new ArgumentException("StationY.Count = " + valueStrings.Count + " is not equal to StationX.Count = " + count));
                        }
                        if (valueStrings.Count < count)
                        {
                            // A shorter list would index past its end, so this stops the whole
                            // parameter loop; parameters after this one are not read either.
                            break;
                        }

                        // A longer list is reported above but still read, and its extra values are
                        // ignored.
                        for (int i = 0; i < count; i++)
                        {
                            this[i].Y = TmConverter.ToSingle(valueStrings[i]);
                        }
                    }
                    else if (para.Name == "StationZ")
                    {
                        List<string> valueStrings = TmConverter.SplitAtSpace(para.Value);
                        if (valueStrings.Count != count)
                        {
                            exceptions.Add(new ArgumentException("StationZ.Count = " + valueStrings.Count + " is not equal to StationX.Count = " + count));
                        }
                        if (valueStrings.Count < count)
                        {
                            break;
                        }

                        for (int i = 0; i < count; i++)
                        {
                            this[i].Z = TmConverter.ToSingle(valueStrings[i]);
                        }
                    }
                    else if (para.Name == "StationWidth")
                    {
                        List<string> valueStrings = TmConverter.SplitAtSpace(para.Value);
                        if (valueStrings.Count != count)
                        {
                            exceptions.Add(new ArgumentException("StationWidth.Count = " + valueStrings.Count + " is not equal to StationX.Count = " + count));
                        }
                        if (valueStrings.Count < count)
                        {
                            break;
                        }

                        for (int i = 0; i < count; i++)
                        {
                            this[i].Width = TmConverter.ToSingle(valueStrings[i]);
                        }
                    }
                    else if (para.Name == "StationHeight")
                    {
                        List<string> valueStrings = TmConverter.SplitAtSpace(para.Value);
                        if (valueStrings.Count != count)
                        {
                            exceptions.Add(new ArgumentException("StationHeight.Count = " + valueStrings.Count + " is not equal to StationX.Count = " + count));
                        }
                        if (valueStrings.Count < count)
                        {
                            break;
                        }

                        for (int i = 0; i < count; i++)
                        {
                            this[i].Height = TmConverter.ToSingle(valueStrings[i]);
                        }
                    }
                    else if (para.Name == "StationShape")
                    {
                        List<string> valueStrings = TmConverter.SplitAtSpace(para.Value);
                        if (valueStrings.Count != count)
                        {
                            exceptions.Add(new ArgumentException("StationShape.Count = " + valueStrings.Count + " is not equal to StationX.Count = " + count));
                        }
                        if (valueStrings.Count < count)
                        {
                            break;
                        }

                        for (int i = 0; i < count; i++)
                        {
                            // Shape is parsed as an integer, unlike the float parameters above.
                            this[i].Shape = TmConverter.ToInt(valueStrings[i]);
                        }
                    }
                }
            }
            if (exceptions.Count > 0)
            {
                throw new AggregateException("Aerofuselage stations are not defined properly.", exceptions);
            }
        }

        /// <summary>
        /// The X values of all stations, separated by spaces.
        /// </summary>
        public string StationXs
        {
            get
            {
                string output = "";
                for (int i = 0; i < Count; i++)
                {
                    // No separator is added after the last value, so two stations at 1.5 and 0.2
                    // give "1.5 0.2".
                    output += TmConverter.ToString(this[i].X) + ((i < Count - 1) ? " " : "");
                }
                return output;
            }
        }
        public string StationYs
        {
            get
            {
                string output = "";
                for (int i = 0; i < Count; i++)
                {
                    output += TmConverter.ToString(this[i].Y) + ((i < Count - 1) ? " " : "");
                }
                return output;
            }
        }
        public string StationZs
        {
            get
            {
                string output = "";
                for (int i = 0; i < Count; i++)
                {
                    output += TmConverter.ToString(this[i].Z) + ((i < Count - 1) ? " " : "");
                }
                return output;
            }
        }
        public string StationWidths
        {
            get
            {
                string output = "";
                for (int i = 0; i < Count; i++)
                {
                    output += TmConverter.ToString(this[i].Width) + ((i < Count - 1) ? " " : "");
                }
                return output;
            }
        }
        public string StationHeights
        {
            get
            {
                string output = "";
                for (int i = 0; i < Count; i++)
                {
                    output += TmConverter.ToString(this[i].Height) + ((i < Count - 1) ? " " : "");
                }
                return output;
            }
        }
        public string StationShapes
        {
            get
            {
                string output = "";
                for (int i = 0; i < Count; i++)
                {
                    output += this[i].Shape.ToString() + ((i < Count - 1) ? " " : "");
                }
                return output;
            }
        }

        /// <summary>
        /// The centerline of this fuselage referring to the r0 vectors.
        /// </summary>
        public List<Vector3> CenterLine
        {
            get
            {
                List<Vector3> centerLine = new List<Vector3>();
                foreach (AeroFuselageStation stat in this)
                {
                    centerLine.Add(stat.R0);
                }
                return centerLine;
            }
            set
            {
                // The new centerline must have exactly one point per station, since points are
                // assigned by index.
                if (Count != value.Count)
                {
                    throw new ArgumentException();
                }

                for (int i = 0; i < Count; i++)
                {
                    this[i].R0 = value[i];
                }
            }
        }

        /// <summary>
        /// Creates a list of strings from the values of the stations that are left aligned and have the same length.
        /// </summary>
        /// <param name="aerofuselage">The aerofuselage object whose station parameters are overwritten.</param>
        public void SetObject(ref GenericObject aerofuselage)
        {
            // Each string starts with a space so the written value is separated from the parameter
            // name.
            string x = " ";
            string y = " ";
            string z = " ";
            string w = " ";
            string h = " ";
            string sh = " ";

            printToStrings(ref x, ref y, ref z, ref w, ref h, ref sh);

            insertToParameters(aerofuselage, x, y, z, w, h, sh);
        }
        private void printToStrings(ref string x, ref string y, ref string z, ref string w, ref string h, ref string sh)
        {
            foreach (AeroFuselageStation station in this)
            {
                // The widest integer part of the five float values sets the leading padding for
                // all values of this station, so they line up across parameters.
                List<int> ldLengths = new List<int>() { Maths.LeadingDigits(station.X), Maths.LeadingDigits(station.Y), Maths.LeadingDigits(station.Z), Maths.LeadingDigits(station.Height), Maths.LeadingDigits(station.Width) };
                ldLengths.Sort();
                int maxNumDigits = ldLengths.Last();

                string xv = TmConverter.ToString(station.X, true, maxNumDigits);
                string yv = TmConverter.ToString(station.Y, true, maxNumDigits);
                string zv = TmConverter.ToString(station.Z, true, maxNumDigits);
                string wv = TmConverter.ToString(station.Width, true, maxNumDigits);
                string hv = TmConverter.ToString(station.Height, true, maxNumDigits);
                string shv = TmConverter.ToString(station.Shape, true, maxNumDigits);

                // The column width is the longest formatted value of this station, and every
                // parameter is padded to it so each station fills one aligned column.
                List<int> lengths = new List<int>() { xv.Length, yv.Length, zv.Length, zv.Length, wv.Length, hv.Length, shv.Length };
                lengths.Sort();
                int max = lengths.Last();

                // The trailing space separates this column from the next station's column.
                x = x + xv + TmConverter.GetEmptySpaces(max - xv.Length) + " ";
                y = y + yv + TmConverter.GetEmptySpaces(max - yv.Length) + " ";
                z = z + zv + TmConverter.GetEmptySpaces(max - zv.Length) + " ";
                w = w + wv + TmConverter.GetEmptySpaces(max - wv.Length) + " ";
                h = h + hv + TmConverter.GetEmptySpaces(max - hv.Length) + " ";
                sh = sh + shv + TmConverter.GetEmptySpaces(max - shv.Length) + " ";
            }
        }
        private static void insertToParameters(GenericObject aerofuselage, string x, string y, string z, string w, string h, string sh)
        {
            foreach (GenericObject operand in aerofuselage)
            {
                if (operand.Name == "StationX")
                {
                    operand.Value = x + " ";
                    // These padding strings go into the fourth comment slot; their lengths vary by
                    // parameter name.
                    operand.Comment[3] = "     ";
                }
                else if (operand.Name == "StationY")
                {
                    operand.Value = y + " ";
                    operand.Comment[3] = "     ";
                }
                else if (operand.Name == "StationZ")
                {
                    operand.Value = z + " ";
                    operand.Comment[3] = "     ";
                }
                else if (operand.Name == "StationWidth")
                {
                    operand.Value = w + " ";
                    operand.Comment[3] = " ";
                }
                else if (operand.Name == "StationHeight")
                {
                    operand.Value = h + " ";
                    operand.Comment[3] = "";
                }
                else if (operand.Name == "StationShape")
                {
                    operand.Value = sh + " ";
                    operand.Comment[3] = "  ";
                }
            }
        }

        /// <summary>
        /// Adds the station, interpolating the width and height of the aerofuselage appropriatly.
        /// If it is outside of the ends of the aerofuselage the new station takes the values of the one next to it.
        /// </summary>
        /// <param name="r0">The position of the new station.</param>
        /// <param name="obj">The aerofuselage object the station is inserted into.</param>
        /// <returns>The index of the new station.</returns>
        public static int InsertStationAt(Vector3 r0, ref GenericObject obj, float? width = null, float? height = null)
        {
            // The stations are read fresh from the object, and the object is rewritten at the end,
            // so the caller's GenericObject is the only state changed.
            AeroFuselage fuselage = new AeroFuselage(obj);

            int index = -1;
            // The constructor throws for fewer than two stations, so both ends and the outer
            // branches below have their stations.
            AeroFuselageStation before = fuselage[0];
            AeroFuselageStation after = fuselage[fuselage.Count - 1];

            // Stations run from large X to small X, so this tests whether r0 lies anywhere within
            // the fuselage span.
            if (isBetween(ref r0, ref before, ref after))
            {
                for (int i = 0; i < fuselage.Count - 1; i++)
                {
                    AeroFuselageStation tempBefore = fuselage[i];
                    AeroFuselageStation tempAfter = fuselage[i + 1];
                    if (isBetween(ref r0, ref tempBefore, ref tempAfter))
                    {
                        before = tempBefore;
                        after = tempAfter;

                        index = i + 1;
                        break;
                    }
                }
            }
            else
            {
                // A point ahead of the first station goes in at index 0 and extrapolates from the
                // first two stations.
                if (r0.X > before.X)
                {
                    index = 0;
                    after = fuselage[1];
                }
                else if (r0.X <= after.X)
                {
                    // A point at or behind the last station is appended and extrapolates from the
                    // last two stations.
                    index = fuselage.Count;
                    before = fuselage[fuselage.Count - 2];
                }
            }

            AeroFuselageStation stat = new AeroFuselageStation();
            stat.X = r0.X;

            // Given values are used only when both width and height are supplied; otherwise all
            // four values are interpolated.
            if (!height.HasValue || !width.HasValue)
            {
                // Linear factor along X. With before.X = 4, after.X = 2 and r0.X = 3, the factor
                // is 0.5 and the new values lie halfway. Outside the span the factor is negative
                // or above 1, so the values extrapolate. If the two stations share an X, the
                // factor is infinite or NaN.
                float factor = (1f / (after.X - before.X) * (r0.X - before.X));
                stat.Y = before.Y + ((after.Y - before.Y) * factor);
                stat.Z = before.Z + ((after.Z - before.Z) * factor);
                stat.Width = before.Width + ((after.Width - before.Width) * factor);
                stat.Height = before.Height + ((after.Height - before.Height) * factor);
            }
            else
            { 
                /*
                 * These are activated when the user knows what the values should be regardless of the position in x.
                 * Like with the wings but the stations always have a y=0 plane-of-symmetry.
                 */
                stat.Y = r0.Y;
                stat.Z = r0.Z;
                stat.Height = (float)height;
                stat.Width = (float)width;
            }
            // The new station always copies the shape of the station before it.
            stat.Shape = before.Shape;

            // Add and Insert at Count do the same thing; both paths leave the new station at
            // index.
            if (fuselage.Count == index)
            {
                fuselage.Add(stat);
            }
            else
            {
                fuselage.Insert(index, stat);
            }

            fuselage.SetObject(ref obj);
            return index;
        }
        /// <summary>
        /// The test is half-open: r0 at a.X is outside and r0 at b.X is inside. It works for either
        /// ordering of a and b.
        /// </summary>
        private static bool isBetween(ref Vector3 r0, ref AeroFuselageStation a, ref AeroFuselageStation b)
        {
            return (r0.X > a.X && r0.X <= b.X) || (r0.X <= a.X && r0.X > b.X);
        }

        /// <summary>
        /// Add a station.
        /// Avoids adding two stations in the same plane.
        /// </summary>
        /// <param name="station">The station.</param>
        /// <returns>Weather or not the station has been added.</returns>
        public bool AddStation(AeroFuselageStation station)
        {
            foreach (AeroFuselageStation current in this)
            {
                // X values are compared with tolerance, so two near-equal planes count as one.
                if (Maths.AreAboutEqual(current.X, station.X))
                {
                    return false;
                }
            }
            Add(station);
            return true;
        }

        /// <summary>
        /// Sorts the list by the x coordinates.
        /// </summary>
        public void Sort()
        {
            // Comparing b to a sorts in descending X, which is the order Debug treats as correct.
            base.Sort((AeroFuselageStation a, AeroFuselageStation b) => b.X.CompareTo(a.X));
        }

        /// <summary>
        /// Integrates the volume over each segment in the fuselage.
        /// </summary>
        /// <returns>The volume in meters cubed.</returns>
        public float Volume()
        {
            float volume = 0;
            for (int i = 1; i < Count; i++)
            {
                volume += VolumeBetweenTwoStations(i - 1, i);
            }
            return volume;
        }

        /// <summary>
        /// Gets the trapezoidal volume between two following stations.
        /// </summary>
        /// <param name="i1">Earlier index to use.</param>
        /// <param name="i2">Later index to use.</param>
        /// <returns>The volume between the two stations.</returns>
        private float VolumeBetweenTwoStations(int i1, int i2)
        {
            // The sign is dropped below, so the result does not depend on station order.
            float length = this[i1].X - this[i2].X;
            // Averaging the two end areas gives the trapezoid rule: areas 2 and 4 over a length of
            // 0.5 give 1.5.
            float area = (this[i1].CrossArea() + this[i2].CrossArea()) / 2;
            return Math.Abs(length * area);
        }

        /// <summary>
        /// Integrates the surface area of the fuselage perimeter.
        /// </summary>
        /// <returns>The surface area.</returns>
        public float SurfaceArea()
        {
            if (Count < 2)
            {
                return 0;
            }
            // Each segment is split into 100 slices, with the circumference interpolated linearly
            // at each slice start.
            int steps = 100;

            float area = 0;

            float prevX = this[0].X;
            float prevCirc = this[0].Circumference();
            for (int i = 1; i < Count; i++)
            {
                float circ = this[i].Circumference();
                float laterX = this[i].X;

                float dX = (prevX - laterX) / steps;
                // Only segments that decrease in X contribute area; segments in the wrong order,
                // or with equal X, add nothing.
                if (dX > 0)
                {
                    for (int j = 0; j < steps; j++)
                    {
                        float x = prevX - (j * dX);
                        // With circumferences 2 and 4 over one unit of length, the slices sum to
                        // about 2.99, a left Riemann sum of the exact 3.
                        float currentCirc = prevCirc + (((circ - prevCirc) / (laterX - prevX)) * (x - prevX));
                        area += dX * currentCirc;
                    }
                }

                prevCirc = circ;
                prevX = laterX;
            }

            return area;
        }

        /// <summary>
        /// Tries to reduce the count to an appropriate length by removing unnecessary stations.
        /// </summary>
        public void ReduceStationCount()
        {
            // Levels are tried in increasing severity, stopping once the count fits. Level 3 does
            // nothing.
            for (int i = 0; (Count > MaxCount) && (i < 4); i++)
            {
                ReduceStationCount(i);
            }
        }

        /// <summary>
        /// Tries to reduce the count to an appropriate length by removing unnecessary stations.
        /// </summary>
        public void ReduceStationCount(int level)
        {
            if (level == 0)
            {
                reduceStationCountDoublicates();
            }
            else if (level == 1)
            {
                reduceStationCountSimilar();
            }
            else if (level == 2)
            {
                reduceStationCountByLeastSignificantChange();
            }
        }

        /// <summary>
        /// Removes all stations that equal the ones next to them.
        /// </summary>
        private void reduceStationCountDoublicates()
        {
            if (Count <= 2)
            {
                return;
            }

            // AeroFuselageStation defines no == operator, so stations are compared by reference.
            // Removing backward keeps the indices still to be visited valid.
            for (int i = 0; i < this.Count(); i++)
            {
                for (int j = this.Count() - 1; j >= 0; j--)
                {
                    if (j != i)
                    {
                        if (this[j] == this[i])
                        {
                            RemoveAt(j);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes all stations that lie within the same plane along x and have a similar curvature.
        /// </summary>
        private void reduceStationCountSimilar()
        {
            if (Count <= 2)
            {
                return;
            }

            int id = 1;
            while (id < this.Count() - 1)
            {
                bool advance = true;
                // Neighbours are compared for exact float equality, Y with the next station and Z
                // with the previous one.
                if (this[id].Y == this[id + 1].Y && this[id].Z == this[id - 1].Z)
                {
                    //Width
                    float wSlopeF = (this[id].Width - this[id - 1].Width) / (this[id].X - this[id - 1].X);
                    float wSlopeL = (this[id + 1].Width - this[id].Width) / (this[id + 1].X - this[id].X);

                    // Height slopes on both sides of the station are compared alongside the width
                    // slopes.
                    float hSlopeF = (this[id].Height - this[id - 1].Height) / (this[id].X - this[id - 1].X);
                    float hSlopeL = (this[id + 1].Height - this[id].Height) / (this[id + 1].X - this[id].X);

                    if (Maths.AreAboutEqual(wSlopeF, wSlopeL) && Maths.AreAboutEqual(hSlopeF, hSlopeL) && this.Count() > 2)
                    {
                        RemoveAt(id);
                        // After a removal the same index is examined again, now holding the next
                        // station.
                        advance = false;

                    }
                }
                if (advance)
                {
                    id++;
                }
            }
        }

        /// <summary>
        /// Removes the stations that change the shape the least until the count is no longer above MaxCount.
        /// </summary>
        private void reduceStationCountByLeastSignificantChange()
        {
            if (Count <= 2)
            {
                return;
            }

            while (Count > MaxCount)
            {
                List<Tuple<int, float>> sigs = new List<Tuple<int, float>>();
                // The full volume is recomputed on every pass, because each removal changes it.
                float volume = Volume();

                for (int j = 1; j < this.Count() - 1; j++)
                {
                    Vector3 center = this[j].R0;
                    Vector3 prev = this[j - 1].R0;
                    Vector3 after = this[j + 1].R0;

                    Vector3 dirPrev = (center - prev).Normalized();
                    Vector3 dirAfter = (after - center).Normalized();
                    // The value is near 1 when the centerline goes straight through the station.
                    float dotprod = Math.Abs(Vector3.Dot(dirPrev, dirAfter));

                    float volBefore = VolumeBetweenTwoStations(j, j + 1) + VolumeBetweenTwoStations(j, j - 1);
                    float volAfter = VolumeBetweenTwoStations(j + 1, j - 1);

                    // A small change in volume from dropping the station gives a large factor. A
                    // change of zero gives infinity, unless the volume is also zero, which gives
                    // NaN and is mapped to 0 below.
                    float factor = volume / Math.Abs(volAfter - volBefore);

                    if (float.IsNaN(factor))
                    {
                        factor = 0;
                    }

                    sigs.Add(new Tuple<int, float>(j, dotprod * factor));
                }

                // Sorted by descending score, so the station whose removal changes the shape least
                // is removed first.
                sigs.Sort((Tuple<int, float> a, Tuple<int, float> b) => b.Item2.CompareTo(a.Item2));

                int rem = sigs[0].Item1;
                RemoveAt(rem);

                // This index fix-up is discarded, because sigs is rebuilt on the next pass.
                sigs.RemoveAt(0);
                for (int i = 0; i < sigs.Count; i++)
                {
                    if (sigs[i].Item1 > rem)
                    {
                        sigs[i] = new Tuple<int, float>(sigs[i].Item1 - 1, sigs[i].Item2);
                    }
                }
            }
        }

        /// <summary>
        /// Checks the stations for wrong order, stations that are too close and invalid values.
        /// </summary>
        /// <param name="file">The file the object belongs to.</param>
        /// <param name="obj">The aerofuselage object.</param>
        /// <returns>The messages found.</returns>
        public List<DebugMessage> Debug(GenericObject file, GenericObject obj)
        {
            List<DebugMessage> messages = new List<DebugMessage>();

            float delta = 1e-5f;

            // Order and spacing are checked for two or more stations.
            if (Count > 1)
            {
                for (int i = 1; i < Count; i++)
                {
                    float distance = this[i - 1].X - this[i].X;
                    if (distance < 0)
                    {
                        messages.Add(new DebugMessage("Aerofuselage", file, obj, "Station " + (i - 1) + " and station " + i + " are in the wrong order.\nStations should be ordered so that X values decrease towards the right.", DebugCategory.Critical));
                    }

                    // Too close means within 1e-5 m, and delta is passed by reference.
                    if (Maths.AreDeltaEqual(distance, 0, ref delta))
                    {
                        messages.Add(new DebugMessage("Aerofuselage", file, obj, "Station " + (i - 1) + " and station " + i + " are too close together (" + TmConverter.ToString(distance) + "m)\nConsider removing one of these stations.", DebugCategory.Infomation));
                    }
                }
            }

            for (int i = 0; i < Count; i++)
            {
                if (this[i].Width < 0f)
                {
                    messages.Add(new DebugMessage("Aerofuselage", file, obj, "The width is negative for Station id = " + i, DebugCategory.Mistake));
                }

                if (this[i].Height < 0f)
                {
                    messages.Add(new DebugMessage("Aerofuselage", file, obj, "The height is negative for Station id = " + i, DebugCategory.Mistake));
                }

                // Only 0 and 1 are treated as known shapes; any other value is flagged as unknown,
                // not as a mistake.
                if (this[i].Shape != 0 && this[i].Shape != 1)
                {
                    messages.Add(new DebugMessage("Aerofuselage", file, obj, "The shape is neither 0 nor 1 for Station id = " + i, DebugCategory.Unknown));
                }
            }

            return messages;
        }
    }
}
