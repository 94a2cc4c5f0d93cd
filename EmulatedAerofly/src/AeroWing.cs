using OpenTK;
using System;
using System.Linq;
using System.Collections.Generic;

namespace EmulatedAerofly
{
    /// <summary>
    /// Represents the wing of the aircraft. 
    /// It is a list of AeroWingStation that defines the spanwise cross-section of the wing.
    /// The class defines methods to sort, to reduce the number of stations, to analyse the geometry 
    /// and to export the wing to the GenericObject.
    /// </summary>
    public class AeroWing : List<AeroWingStation>
    {
        #region Constructors

        /// <summary>
        /// Creates an empty AeroWing.
        /// </summary>
        public AeroWing()
        {
        }

        /// <summary>
        /// Create an AeroWing from the station definitions of a wing object.
        /// </summary>
        /// <param name="wing"></param>
        public AeroWing(GenericObject wing)
        {
            // Parse the parameters out of the wing and into the AeroWingStation
            int count = 0;
            // Only the first StationY entry sets the number of stations; all other arrays are
            // checked against it.
            foreach(GenericObject go in wing)
            {
                if(go.Name == "StationY")
                {
                    count = TmConverter.SplitAtSpace(go.Value).Count;
                    for(int i = 0; i < count; i++)
                    {
                        Add(new AeroWingStation());
                    }
                    break;
                }
            }

            // The collected exceptions are never thrown or returned here; Debug repeats this
            // parsing in order to report them.
            List<Exception> exceptions = new List<Exception>();
            if(count < 2)
            {
                exceptions.Add(new ArgumentException("Less than two Station y coordinates were found.\n" +
                    "A wing needs at least two stations to be valid."));
            }
            else
            {
                // Entries are applied in file order. If a StationY appears more than once, the
                // last one wins, and it throws if it has fewer values than the first.
                foreach(GenericObject go in wing)
                {
                    if(go.Name == "StationY")
                    {
                        List<string> values = TmConverter.SplitAtSpace(go.Value);
                        for(int i = 0; i < count; i++)
                        {
                            this[i].Y = TmConverter.ToSingle(values[i]);
                        }
                    }
                    if(go.Name == "StationLE")
                    {
                        List<string> values = TmConverter.SplitAtSpace(go.Value);
                        if(values.Count != count)
                        {
                            exceptions.Add(new ArgumentException("StationLE.Count = "
                                 + values.Count + " is not equal to StationY.Count = " + count));
                        }
                        // A short array stops parsing of all later entries. A longer array is
                        // reported, and only its first count values are used.
                        if(values.Count < count)
                        {
                            break;
                        }
                        for(int i = 0; i < count; i++)
                        {
                            this[i].LE = TmConverter.ToSingle(values[i]);
                        }
                    }
                    if(go.Name == "StationTE")
                    {
                        List<string> values = TmConverter.SplitAtSpace(go.Value);
                        if(values.Count != count)
                        {
                            exceptions.Add(new ArgumentException("StationTE.Count = "
                            + values.Count + " is not equal to StationY.Count = " + count));
                        }
                        if(values.Count < count)
                        {
                            break;
                        }
                        for(int i = 0; i < count; i++)
                        {
                            this[i].TE = TmConverter.ToSingle(values[i]);
                        }
                    }
                    if(go.Name == "StationZ")
                    {
                        List<string> values = TmConverter.SplitAtSpace(go.Value);
                        if(values.Count != count)
                        {
                            exceptions.Add(new ArgumentException("StationZ.Count = "
                            + values.Count + " is not equal to StationY.Count = " + count));
                        }
                        if(values.Count < count)
                        {
                            break;
                        }
                        for(int i = 0; i < count; i++)
                        {
                            this[i].Z = TmConverter.ToSingle(values[i]);
                        }
                    }
                    if(go.Name == "StationFlap")
                    {
                        List<string> values = TmConverter.SplitAtSpace(go.Value);
                        if(values.Count != count)
                        {
                            exceptions.Add(new ArgumentException("StationFlap.Count = "
                            + values.Count + " is not equal to StationY.Count = " + count));
                        }
                        if(values.Count < count)
                        {
                            break;
                        }
                        for(int i = 0; i < count; i++)
                        {
                            this[i].Flap = TmConverter.ToInt(values[i]);
                        }
                    }
                    if(go.Name == "StationFlapFraction")
                    {
                        List<string> values = TmConverter.SplitAtSpace(go.Value);
                        if(values.Count != count)
                        {
                            exceptions.Add(new ArgumentException("StationFlapFraction.Count = "
                            + values.Count + " is not equal to StationY.Count = " + count));
                        }
                        if(values.Count < count)
                        {
                            break;
                        }
                        for(int i = 0; i < count; i++)
                        {
                            this[i].FlapFraction = TmConverter.ToSingle(values[i]);
                        }
                    }
                    if(go.Name == "StationIncidence")
                    {
                        List<string> values = TmConverter.SplitAtSpace(go.Value);
                        if(values.Count != count)
                        {
                            exceptions.Add(new ArgumentException("StationIncidence.Count = "
                            + values.Count + " is not equal to StationY.Count = " + count));
                        }
                        if(values.Count < count)
                        {
                            break;
                        }
                        for(int i = 0; i < count; i++)
                        {
                            this[i].Incidence = TmConverter.ToSingle(values[i]);
                        }
                    }
                }
            }
        }

        #endregion

        #region Convert from / to TMObject

        /// <summary>
        /// Parse an enumerable of wings into a list of AeroWings.
        /// </summary>
        /// <param name="listOfWings"> Full list of wings in the configuration aircraft. </param>
        /// <returns>
        /// Returns a list of AeroWings, one for each wing.
        /// </returns>
        public static List<AeroWing> MakeList(ref List<GenericObject> listOfWings)
        {
            List<AeroWing> listOfMyWings = new List<AeroWing>();
            foreach(GenericObject wing in listOfWings)
            {
                listOfMyWings.Add(new AeroWing(wing));
            }
            return listOfMyWings;
        }

        // TM wing station elements
        public string StationYsAsStrings
        {
            get
            {
                string s = "";
                for(int i = 0; i < Count; i++)
                {
                    // The values are joined with single spaces and have no trailing space, unlike
                    // the padded output of printToStrings.
                    s += TmConverter.ToString(this[i].Y) + (i < Count - 1 ? " " : "");
                }

                return s;
            }
        }
        public string StationLEsAsStrings
        {
            get
            {
                string s = "";
                for(int i = 0; i < Count; i++)
                {
                    s += TmConverter.ToString(this[i].LE) + (i < Count - 1 ? " " : "");
                }
                return s;
            }
        }
        public string StationTEsAsStrings
        {
            get
            {
                string s = "";
                for(int i = 0; i < Count; i++)
                {
                    s += TmConverter.ToString(this[i].TE) + (i < Count - 1 ? " " : "");
                }
                return s;
            }
        }
        public string StationZsAsStrings
        {
            get
            {
                string s = "";
                for(int i = 0; i < Count; i++)
                {
                    s += TmConverter.ToString(this[i].Z) + (i < Count - 1 ? " " : "");
                }
                return s;
            }
        }
        public string StationIncidencesAsStrings
        {
            get
            {
                string s = "";
                for(int i = 0; i < Count; i++)
                {
                    s += TmConverter.ToString(this[i].Incidence) + (i < Count - 1 ? " " : "");
                }
                return s;
            }
        }
        public string StationFlapsAsStrings
        {
            get
            {
                string s = "";
                for(int i = 0; i < Count; i++)
                {
                    s += this[i].Flap.ToString() + (i < Count - 1 ? " " : "");
                }
                return s;
            }
        }
        public string StationFlapFractionsAsStrings
        {
            get
            {
                string s = "";
                for(int i = 0; i < Count; i++)
                {
                    s += (TmConverter.ToString(this[i].FlapFraction) + (i < Count - 1 ? " " : ""));
                }
                return s;
            }
        }

        /// <summary>
        /// Takes apart the wing *this* into all desired parameters of a TM-file and inserts them
        /// into the wing object *wing*.
        /// </summary>
        /// <param name="wing">Variable to set into.</param>
        /// <param name="calculateWingAreaAndSpan"></param>
        public void SetObject(ref GenericObject wing, bool calculateWingAreaAndSpan)
        {
            string le = " ", te = " ", y = " ", z = " ", inc = " ", ff = " ", f = " ";
            printToStrings(ref le, ref te, ref y, ref z, ref inc, ref ff, ref f);
            insertToParameters(wing, le, te, y, z, inc, ff, f, calculateWingAreaAndSpan);
        }

        /// <summary>
        /// Prints the important parts of the wing *this* into strings, that can be
        /// inserted into a TM-file.
        /// </summary>
        /// <param name="leadingEdges"></param>
        /// <param name="trailingEdges"></param>
        /// <param name="ys"></param>
        /// <param name="zs"></param>
        /// <param name="incidences"></param>
        /// <param name="flapFraction"></param>
        /// <param name="flap"></param>
        private void printToStrings(ref string leadingEdges, ref string trailingEdges, ref string ys,
            ref string zs, ref string incidences, ref string flapFraction, ref string flap)
        {
            foreach(AeroWingStation station in this)
            {
                // Find the value that needs the largest number of leading digits
                List<int> leadingDigits = new List<int>
                {
                    Maths.LeadingDigits(station.LE),
                    Maths.LeadingDigits(station.TE),
                    Maths.LeadingDigits(station.Y),
                    Maths.LeadingDigits(station.Z),
                    Maths.LeadingDigits(station.Incidence),
                    Maths.LeadingDigits(station.FlapFraction)
                };
                // The largest leading-digit count among this station's values is used, so all of
                // its numbers get the same number of integer digits.
                leadingDigits.Sort();
                int maxLeadingDigits = leadingDigits.Last();


                string LE = TmConverter.ToString(station.LE, true, maxLeadingDigits);
                string TE = TmConverter.ToString(station.TE, true, maxLeadingDigits);
                string Y = TmConverter.ToString(station.Y, true, maxLeadingDigits);
                string Z = TmConverter.ToString(station.Z, true, maxLeadingDigits);
                string Incidence = TmConverter.ToString(station.Incidence, true, maxLeadingDigits);
                string FlapFraction = TmConverter.ToString(station.FlapFraction, true, maxLeadingDigits);
                string Flap = TmConverter.ToString(station.Flap, true, maxLeadingDigits);

                List<int> maxLengths = new List<int>
                {
                    LE.Length, TE.Length, Y.Length, Z.Length , Z.Length, Incidence.Length, FlapFraction.Length, Flap.Length
                };

                maxLengths.Sort();
                int maxLength = maxLengths.Last();

                // Each station's values are padded to the width of its longest entry, so every row
                // lines up in columns. The strings start with " " from SetObject and end with a
                // trailing space.
                leadingEdges += LE + TmConverter.GetEmptySpaces(maxLength - LE.Length) + " ";
                trailingEdges += TE + TmConverter.GetEmptySpaces(maxLength - TE.Length) + " ";
                ys += Y + TmConverter.GetEmptySpaces(maxLength - Y.Length) + " ";
                zs += Z + TmConverter.GetEmptySpaces(maxLength - Z.Length) + " ";
                incidences += Incidence + TmConverter.GetEmptySpaces(maxLength - Incidence.Length) + " ";
                flapFraction += FlapFraction + TmConverter.GetEmptySpaces(maxLength - FlapFraction.Length) + " ";
                flap += Flap + TmConverter.GetEmptySpaces(maxLength - Flap.Length) + " ";
            }
        }

        /// <summary>
        /// Inserts the parameters into the wing object *wing*.
        /// </summary>
        /// <param name="wing"></param>
        /// <param name="LE"></param>
        /// <param name="TE"></param>
        /// <param name="Y"></param>
        /// <param name="Z"></param>
        /// <param name="Inc"></param>
        /// <param name="FF"></param>
        /// <param name="F"></param>
        /// <param name="calculateWingAreaAndSpan"></param>
        private void insertToParameters(GenericObject wing, string LE, string TE,
            string Y, string Z, string Inc, string FF, string F, bool calculateWingAreaAndSpan)
        {
            foreach(GenericObject parameter in wing)
            {
                switch(parameter.Name)
                {
                    case "StationLE":
                        parameter.Value = LE;
                        // Comment[3] is overwritten with a run of spaces whose length differs
                        // between the keys, apparently to balance their different name lengths.
                        // This assumes every Comment has at least four elements.
                        parameter.Comment[3] = "          ";
                        break;
                    case "StationTE":
                        parameter.Value = TE;
                        parameter.Comment[3] = "          ";
                        break;
                    case "StationY":
                        parameter.Value = Y;
                        parameter.Comment[3] = "           ";
                        break;
                    case "StationZ":
                        parameter.Value = Z;
                        parameter.Comment[3] = "           ";
                        break;
                    case "StationFlap":
                        parameter.Value = F;
                        parameter.Comment[3] = "         ";
                        break;
                    case "StationFlapFraction":
                        parameter.Value = FF;
                        parameter.Comment[3] = "";
                        break;
                    case "StationIncidence":
                        parameter.Value = Inc;
                        parameter.Comment[3] = "   ";
                        break;
                    case "Span":
                        if (calculateWingAreaAndSpan)
                            parameter.Value = TmConverter.ToString(Span);
                        break;
                    case "Area":
                        if (calculateWingAreaAndSpan)
                            parameter.Value = TmConverter.ToString(Area);
                        break;
                }
            }
        }

        #endregion

        #region Wing element functions

        /// <summary>
        /// Create a new stationheight at height *r0* in an aircraft TMObject.
        /// Only works for able to cast to type List&lt;AeroWingStation&gt; wings.
        /// </summary>
        /// <param name="r0"> Height of the new station </param>
        /// <param name="obj"> The wing to change </param>
        /// <param name="LE"> Specify a leading edge </param>
        /// <param name="TE"> Specify a trailing edge </param>
        /// <param name="vertical"> specifies the orientation of the wing </param>
        public static int InsertStationAt(Vector3 r0, ref GenericObject obj,
            Vector3? LE, Vector3? TE, bool vertical)
        {
            // Reparses obj, so only data already in the file takes part. At least two stations
            // must parse, otherwise wing[0] and wing[Count - 1] below do not exist or are equal.
            AeroWing wing = new AeroWing(obj);

            // The newly crated element will be in between these two stations.
            AeroWingStation prevStation = wing[0];
            AeroWingStation nextStation = wing[wing.Count - 1];

            // index where to insert the new element
            // Set to -1 to default insert at the end of the wing.
            int index = -1;

            // Dynamic inserting into the list
            if(isBetween(ref r0, ref prevStation, ref nextStation, vertical))
            {
                // Find the correct neighbours to create a new wing height
                for(int i = 0; i < wing.Count - 1; i++)
                {
                    AeroWingStation a = wing[i];
                    AeroWingStation b = wing[i + 1];

                    if(isBetween(ref r0, ref a, ref b, vertical))
                    {
                        // Set the neighbours and save the correct index
                        index = i + 1;
                        prevStation = a;
                        nextStation = b;
                        break;
                    }
                }
            }
            else
            {
                if(!vertical)
                {
                    if(r0.Y <= prevStation.Y) // the new element is an outlier on the left, or at the first station
                    {
                        index = 0;
                        nextStation = wing[1];
                    }
                    else if(r0.Y > nextStation.Y) // the new element is an outlier on the right
                    {
                        index = wing.Count;
                        prevStation = wing[wing.Count - 2];
                    }
                }
                else
                {
                    if(r0.Z <= prevStation.Z) // the new element is an outlier at the bottom, or at the first station
                    {
                        index = 0;
                        nextStation = wing[1];
                    }
                    else if(r0.Z > nextStation.Z) // the new element is an outlier on the top
                    {
                        index = wing.Count;
                        prevStation = wing[wing.Count - 2];
                    }
                }
            }

            /**
             * Now interpolate between the previous and the next station and push 
             * the resulting height-value at the desired y value (which is y=r0.Y)
             * into the aircraft.
             */

            AeroWingStation newItem = new AeroWingStation();
            float percentage = 0f;
            if(!vertical)
            {
                newItem.Y = r0.Y;
                // Fraction of the way from prev to next. For example, prev 2, next 6 and r0 3 give
                // 0.25. Outliers give values below 0 or above 1, so they are extrapolated. Equal
                // coordinates give a division by zero.
                percentage = (1.0f / (nextStation.Y - prevStation.Y)) * (r0.Y - prevStation.Y);
            }
            else
            {
                newItem.Z = r0.Z;
                percentage = (1.0f / (nextStation.Z - prevStation.Z)) * (r0.Z - prevStation.Z);
            }
            newItem.Incidence = prevStation.Incidence + (nextStation.Incidence - prevStation.Incidence) * percentage;
            newItem.FlapFraction = prevStation.FlapFraction + (nextStation.FlapFraction - prevStation.FlapFraction) * percentage;
            // Flap is taken from prev as it stands, because an integer flap id cannot be
            // interpolated.
            newItem.Flap = prevStation.Flap;

            // Only do a basic interpolation if LE and TE weren't defined
            if(!LE.HasValue || !TE.HasValue)
            {
                newItem.LE = prevStation.LE + (nextStation.LE - prevStation.LE) * percentage;
                newItem.TE = prevStation.TE + (nextStation.TE - prevStation.TE) * percentage;
                if(!vertical)
                {
                    newItem.Z = prevStation.Z + (nextStation.Z - prevStation.Z) * percentage;
                }
                else
                {
                    newItem.Y = prevStation.Y + (nextStation.Y - prevStation.Y) * percentage;
                }
            }
            // Else assign them to LE and TE respectively.
            else
            {
                newItem.LE = LE.Value.X;
                newItem.TE = TE.Value.X;
                if(!vertical)
                {
                    newItem.Z = r0.Z;
                }
                else
                {
                    newItem.Y = r0.Y;
                }
            }

            // Inset into the wing
            wing.Insert(index, newItem);

            // Writes the updated stations back into obj; the return value is the list position of
            // the new station.
            wing.SetObject(ref obj, true);

            return index;
        }

        /// <summary>
        /// Checks weter the intermediate height is between the
        /// two given wing heights *a1* and *b1*. The information is gained at aircraft TMObject.
        /// Only works able to cast to type List&lt;AeroWingStation&gt; wings.
        /// </summary>
        /// <param name="r0">
        /// The height of the new wing height we want to insert into the
        /// aircraft.
        /// </param>
        /// <param name="a1"> Adjacent station of the new height </param>
        /// <param name="b1"> Other adjacent station of the new height </param>
        /// <param name="vertical">
        /// Specifies the orientation of the two stations we want to check.
        /// Meaning if we check the vertical orientation, set vertical to *true*, else *false*. 
        /// </param>
        private static bool isBetween(ref Vector3 r0, ref AeroWingStation a1,
            ref AeroWingStation b1, bool vertical)
        {
            bool condition;
            if(!vertical)
            {
                // Half-open test: the value is excluded at the first station and included at the
                // second. In either orientation, r0 exactly on station a counts as outside.
                condition = ((r0.Y > a1.Y) && (r0.Y <= b1.Y))
                    || ((r0.Y <= a1.Y) && (r0.Y > b1.Y));
            }
            else
            {
                condition = ((r0.Z > a1.Z) && (r0.Z <= b1.Z))
                    || ((r0.Z <= a1.Z) && (r0.Z > b1.Z));
            }
            return condition;
        }
        #endregion // Wing element functions

        #region Span-plane functions

        /// <summary>
        /// Adds a new station into the definition of the wing, unless a station already exists at the
        /// same spanwise position.
        /// </summary>
        /// <param name="station">Station to add to the wing definition.</param>
        /// <param name="direction">Spanwise direction</param>
        public bool AddStation(AeroWingStation station, Vector3 direction)
        {
            foreach(AeroWingStation s in this)
            {
                // Uses exact vector equality; any direction other than UnitY, including -UnitY,
                // compares by Z.
                if(direction == Vector3.UnitY)
                {
                    if(Maths.AreAboutEqual(station.Y, s.Y))
                    {
                        return false;
                    }
                }
                else
                {
                    if(Maths.AreAboutEqual(station.Z, s.Z))
                    {
                        return false;
                    }
                }
            }

            Add(station);
            return true;
        }

        /// <summary>
        /// Sorts this AeroWing along the Y-Axis, or along the Z-Axis for other directions.
        /// </summary>
        /// <param name="direction"> the orientation of the wing </param>
        public void Sort(Vector3 direction)
        {
            if(direction == Vector3.UnitY)
            {
                Sort((a, b) => a.Y.CompareTo(b.Y));
            }
            else
            {
                Sort((a, b) => a.Z.CompareTo(b.Z));
            }
        }

        /// <summary>
        /// Finds the index of the station which has the corresponding leading or trailing edge *vertex*
        /// </summary>
        /// <param name="vertex"></param>
        /// <returns></returns>
        public int Find(Vector3 vertex)
        {
            for(int i = 0; i < Count; i++)
            {
                // Exact float comparison of Vector3 values, so a vertex that is only approximately
                // equal returns -1.
                if(this[i].LEPoint == vertex || this[i].TEPoint == vertex)
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion // Span-plane functions

        #region Analytical functions

        /// <summary>
        /// Get the length of this wing.
        /// </summary>
        public float Span
        {
            get
            {
                // With fewer than two stations Y starts at 1, so Span returns 1 and not 0.
                float Z = 0; float Y = 1;
                if(Count >= 2)
                {
                    // The straight distance from the first to the last station in the Y-Z plane.
                    // For example, dY = 3 and dZ = 4 give 5. Intermediate kinks are not followed.
                    Y = (this[Count - 1].Y - this[0].Y);
                    Z = (this[Count - 1].Z - this[0].Z);
                }
                return Convert.ToSingle(Math.Sqrt((Z * Z) + (Y * Y))); // Pythagoras
            }
        }

        /// <summary>
        /// Calculates the Area Spanned by the Wingprofile
        /// </summary>
        public float Area
        {
            get
            {
                float A = 0;
                for(int i = 1; i < Count; i++)
                {
                    A += AreaBetweenTwoStations(i, i - 1);
                }
                return A;
            }
        }


        /// <summary>
        /// sets the indices of the adjacent wing stations *indexRoot* and *indexTip* for a given height *y*
        /// of the wing
        /// </summary>
        /// <param name="y"></param>
        /// <param name="indexRoot"></param>
        /// <param name="indexTip"></param>
        public void FindAdjacentStations(float y, out int indexRoot, out int indexTip)
        {
            // If y lies outside the open range First.Y..Last.Y, including exactly at an end, the
            // whole-wing end stations are returned. Stations must be sorted by ascending Y,
            // otherwise nothing inside is found and the ends are returned as well.
            indexRoot = 0;
            indexTip = Count - 1;
            if(y > this.First().Y && y < this.Last().Y)
            {
                for(int i = 0; i < Count - 1; i++)
                {
                    if(y >= this[i].Y && y <= this[i + 1].Y)
                    {
                        indexRoot = i;
                        indexTip = i + 1;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Gives the maximal span from a bunch of wings.
        /// </summary>
        /// <param name="aerowings"></param>
        /// <returns></returns>
        public static float MaxSpan(IEnumerable<AeroWing> aerowings)
        {
            float maximum = 0;
            float minimum = 0;
            foreach(AeroWing wing in aerowings)
            {
                // Starts from 0 in both directions, so a wing lying entirely on one side still
                // measures from Y = 0. For example, stations from 2 to 8 give a span of 8. An
                // empty wing throws.
                if(wing.Last().Y > maximum)
                {
                    maximum = wing.Last().Y;
                }
                if(wing.First().Y < minimum)
                {
                    minimum = wing.First().Y;
                }
            }
            return maximum - minimum;
        }

        /// <summary>
        /// returns the collective area of the wings
        /// </summary>
        /// <param name="aerowings"></param>
        /// <returns></returns>
        public static float WingArea(IEnumerable<AeroWing> aerowings)
        {
            float sum = 0;
            foreach(AeroWing wing in aerowings)
            {
                sum += wing.Area;
            }
            return sum;
        }

        /// <summary>
        /// Calculates the area between to stations of the wing with indices i1 and i2
        /// </summary>
        /// <param name="i1"></param>
        /// <param name="i2"></param>
        /// <returns></returns>
        public float AreaBetweenTwoStations(int i1, int i2)
        {
            float dy = this[i1].Y - this[i2].Y, dz = this[i1].Z - this[i2].Z;
            float chord1 = this[i2].LE - this[i2].TE, chord2 = this[i1].LE - this[i1].TE;
            // Trapezoid area: segment length in the Y-Z plane times the mean chord (LE - TE). For
            // example, length 2 with chords 3 and 1 gives 4. Negative chords give a negative area.
            float A = Convert.ToSingle(Math.Sqrt((dy * dy) + (dz * dz)) * (chord1 + chord2) / 2);
            return A;
        }

        /// <summary>
        /// Gives the aspect ratio of the aerowing.
        /// </summary>
        /// <param name="wingSpan"></param>
        /// <param name="wingArea"></param>
        /// <returns></returns>
        public static float? AspectRatio(float? wingSpan, float wingArea)
        {
            // Returns null when the span is unknown or the area is zero, where the non-nullable
            // overload below would return Infinity or NaN.
            if(wingSpan == null)
                return null;
            if(wingArea == 0)
                return null;
            float ar = (float)(wingSpan * wingSpan) / wingArea;
            return ar;
        }
        /// <summary>
        /// Calculates the planform aspect ratio.
        /// </summary>
        /// <param name="wingSpan"></param>
        /// <param name="wingArea"></param>
        /// <returns></returns>
        public static float AspectRatio(float wingSpan, float wingArea)
        {
            float spanSquared = wingSpan * wingSpan;
            float aspectratio = spanSquared / wingArea;
            return aspectratio;
        }
        /// <summary>
        /// Tip chord divided by root chord
        /// </summary>
        /// <param name="tipChord"></param>
        /// <param name="rootChord"></param>
        /// <returns></returns>
        public static float TaperRatio(float tipChord, float rootChord)
        {
            return tipChord / rootChord;
        }

        /// <summary>
        /// Calculates the taper ratio between two wing stations
        /// </summary>
        /// <param name="index"></param>
        public float TaperRatio(int index)
        {
            // Valid indices are 0..Count-2, because the ratio uses the next station. A zero chord
            // at index gives Infinity or NaN.
            if(index < 0 || index > Count - 2)
                throw new ArgumentException();
            AeroWingStation curr = this[index];
            AeroWingStation next = this[index + 1];
            return next.Chord / curr.Chord;
        }

        /// <summary>
        /// Calculate the definition of the Mean Arerodynamic Chord definition
        /// of a wing at the given height y
        /// </summary>
        /// <param name="y"></param>
        /// <returns></returns>
        public DefinitionMAC DefinitionMACAt(float y)
        {
            int indexRoot = 0;
            int indexTip = 0;

            FindAdjacentStations(y, out indexRoot, out indexTip);

            // ratio is 0 at the root station and 1 at the tip, and the values are interpolated
            // from root towards tip. If y is outside the wing, the ends are used and the result is
            // extrapolated.
            float ratio = (this[indexRoot].Y - y) / (this[indexRoot].Y - this[indexTip].Y);
            DefinitionMAC MAC = new DefinitionMAC(this[indexRoot].LE + (this[indexTip].LE - this[indexRoot].LE) * ratio,
                                          this[indexRoot].Chord + (this[indexTip].Chord - this[indexRoot].Chord) * ratio,
                                          false);
            return MAC;
        }

        /// <summary>
        /// Gets the LE position of the wing at height y.
        /// </summary>
        /// <param name="y"></param>
        /// <returns></returns>
        public float LeadingEdgeAt(float y)
        {
            FindAdjacentStations(y, out int indexRoot, out int indexTip);

            // Linear interpolation of LE along Y between the adjacent stations. Equal Y on both
            // stations gives a division by zero.
            float ratio = (this[indexRoot].LE - this[indexTip].LE) / (this[indexRoot].Y - this[indexTip].Y);
            return this[indexRoot].LE + ratio * (y - this[indexRoot].Y);
        }
        #endregion

        #region Mean aerodynamic chord and aerodynamic centre

        /// <summary>
        /// Returns the MAC of the entire configuration.
        /// </summary>
        /// <param name="wings">Wings of the configuration.</param>
        /// <returns></returns>
        public static DefinitionMAC MeanAerodynamicChord(IEnumerable<AeroWing> wings)
        {
            DefinitionMAC MAC = new DefinitionMAC();
            int count = wings.Count();
            foreach(AeroWing wing in wings)
            {
                DefinitionMAC wingMAC = wing.MeanAerodynamicChord();
                // Each wing contributes 1/count. For two wings with MAC 2 and 4, the result is MAC
                // 3.
                MAC.LEMAC += wingMAC.LEMAC / count;
                MAC.MAC += wingMAC.MAC / count;
            }
            return MAC;
        }
        /// <summary>
        /// Calculates the definition of the mean aerodynamic chord of a wing.
        /// </summary>
        /// <returns></returns>
        public DefinitionMAC MeanAerodynamicChord()
        {
            DefinitionMAC MAC = new DefinitionMAC();
            // Averages the Count - 1 segments. For 3 stations with segment MACs of 2 and 2, the
            // result is 2.
            int count = this.Count() - 1;
            for(int i = 0; i < Count - 1; i++)
            {
                DefinitionMAC wingMAC = MeanAerodynamicChord(i);
                MAC.LEMAC += wingMAC.LEMAC / count;
                MAC.MAC += wingMAC.MAC / count;
            }
            return MAC;
        }

        /// <summary>
        /// Calculates the definition of the mean aerodynamic chord of the wing at the given station (station, station+1)
        /// </summary>
        /// <param name="station"></param>
        /// <returns></returns>
        public DefinitionMAC MeanAerodynamicChord(int station)
        {
            WeightedVector aerodynamicCentre = AerodynamicCenter(this[station], this[station + 1]);
            return DefinitionMACAt(aerodynamicCentre.R0.Y);
        }


        #region Aerodynamic centre (the most complicaated thing ever since trigonometry)

        /// <summary>
        /// Gets the aerodynamic centre of multiple wings
        /// </summary>
        /// <param name="wings"></param>
        /// <returns></returns>
        public static Vector3 AerodynamicCenter(IEnumerable<AeroWing> wings)
        {
            WeightedVector totalAeroCenter = new WeightedVector();
            foreach(AeroWing wing in wings)
            {
                totalAeroCenter += AerodynamicCenter(wing);
            }
            // The sum is already the area-weighted mean of the wings' centres.
            return totalAeroCenter.R0;
        }

        /// <summary>
        /// Gets the aerodynamic centre of a wing
        /// </summary>
        /// <param name="wing"></param>
        /// <returns></returns>
        public static WeightedVector AerodynamicCenter(AeroWing wing)
        {
            WeightedVector result = new WeightedVector();
            for(int i = 0; i < wing.Count - 1; i++)
            {
                result += AerodynamicCenter(wing[i], wing[i + 1]);
            }
            return result;
        }

        /// <summary>
        /// Gets the aerodynamic centre of a trapezoid with the stations *s1* and *s2* as the ends.
        /// </summary>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <returns></returns>
        public static WeightedVector AerodynamicCenter(AeroWingStation s1, AeroWingStation s2)
        {
            // Get the aerodynamic centres of the two triangles
            WeightedVector result = Calculator.CentroidOfTriangleWithArea(s1.LEPoint, s1.TEPoint, s2.TEPoint) +
                                    Calculator.CentroidOfTriangleWithArea(s2.LEPoint, s2.TEPoint, s1.LEPoint);

            // Get the quarts chord point in between them;
            float distance = Convert.ToSingle(Math.Sqrt((((s2.Y - s1.Y) * (s2.Y - s1.Y)) + ((s2.Z - s1.Z) * (s2.Z - s1.Z)))));
            // The mean chord of the two stations, used when distance is 0.
            float chord = (s1.LE - s1.TE + s2.LE - s2.TE) / 2;

            // Trapezoid area divided by its span length gives the mean chord. For example, area 6
            // over span 3 gives chord 2, and the shift below adds 0.5 in X.
            if(distance != 0)
                // Multiply by the weight.
                chord = result.Weight / distance;

            // Get the quater point of the chord, store it in the result
            result.R0 += new Vector3(chord / 4, 0, 0);
            return result;
        }
        #endregion
        #endregion

        #region Data Reduction

        /// <summary>
        /// The maximum number of stations allowed in the file.
        /// </summary>
        public static int MaxCount = 16;

        /// <summary>
        /// Reduces the count of the wings stations in order to speed-up the calculations and
        /// stream-line input files.
        /// </summary>
        public void ReduceStationCount()
        {
            // The order matters. Duplicates and zero-length segments go unconditionally first,
            // then each further pass runs only while Count is still above MaxCount. The last pass
            // is the one that removes geometry.
            reduceStationCountDoublicates();
            reduceStationCountAllZeroSpan();

            if(Count > MaxCount)
                reduceStationCountSimilar();

            if(Count > MaxCount)
                reduceStationCountAbsurd();

            if(Count > MaxCount)
                reduceStationCountByLeastSignificantChange();
        }

        /// <summary>
        /// removes the element in position *i* and stores the information of the flap
        /// </summary>
        /// <param name="i"></param>
        private void SaveRemoveAt(int i)
        {
            // Indices out of range are ignored without any error.
            if(i >= 0 && i < this.Count)
            {
                AeroWingStation removed = this[i];
                // A removed station with a non-zero flap passes its Flap and FlapFraction to the
                // previous station, so the flapped surface stays on the record. Station 0 has no
                // predecessor, and its flap data is lost.
                if(i > 0)
                {
                    if(removed.Flap != 0)
                    {
                        AeroWingStation prev = this[i - 1];
                        prev.Flap = removed.Flap;
                        prev.FlapFraction = removed.FlapFraction;
                    }
                }
                this.RemoveAt(i);
            }
        }

        /// <summary>
        /// Removes stations step by step until the limit of stations is not exceeded anymore.  
        /// Select the station that differs the most from the average incidents
        /// </summary>
        private void reduceStationCountAbsurd()
        {
            float threshold = 0.4f;
            float avgInc = 0;
            
            // calculate the average station incidents
            foreach (AeroWingStation item in this)
            {
                avgInc += item.Incidence;
            }
            // Divides by Count; an empty wing gives NaN, and then no station ever exceeds the
            // threshold.
            avgInc /= this.Count;

            while (this.Count > MaxCount)
            {
                int removeElement = -1;
                // Ends are never removed. On each pass the last interior station whose incidence
                // differs from the average by more than 0.4 is taken, and the average is not
                // recomputed after removals.
                for (int i = 1; i < this.Count - 1; i++)
                {
                    // calculate the difference between the station incidence 
                    // and the average station incidence
                    float diff = this[i].Incidence - avgInc;
                    if (diff > threshold || diff < -threshold)
                    {
                        removeElement = i;
                    }
                }
                // Stops once no interior station is an outlier, even if Count is still above
                // MaxCount.
                if (removeElement < 0)
                    break;
                SaveRemoveAt(removeElement);
            }
        }

        /// <summary>
        /// Removes the stations that are duplicate.
        /// </summary>
        private void reduceStationCountDoublicates()
        {
            if(this.Count <= 2)
                return;
            for(int i = 0; i < this.Count; i++)
            {
                for(int j = this.Count - 1; j >= 0; j--)
                {
                    if(j != i)
                    {
                        if(this.Count > MaxCount)
                        {
                            // AeroWingStation's == operator compares the stored values.
                            // Removal stops as soon as Count reaches MaxCount.
                            if(this[j] == this[i])
                            {
                                SaveRemoveAt(j);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the wing stations with similar sections.
        /// </summary>
        private void reduceStationCountSimilar()
        {
            if(this.Count <= 2)
                return;

            int j, step; Func<int, bool> condition;

            // The middle station's Y sign decides the walk direction, so the scan starts from the
            // end of the wing whose |Y| is smallest.
            if(this[(this.Count / 2)].Y < 0) // Start from back for the left wing pair
            {
                j = Count - 2; step = -1;
                condition = a => a > 0;
            }
            else // start from the front for the right wing pair
            {
                j = 1; step = +1;
                condition = a => a < this.Count - 1;
            }

            while(condition(j))
            {
                bool IncrementJ = true;
                // A station is removable only when its LE equals both neighbours exactly and the
                // Y/Z slope is the same on both sides. Equal Z values give a division by zero,
                // producing ±Infinity or NaN; NaN never equals anything, so such a station stays.
                if(this[j].LE == this[j + 1].LE && this[j].LE == this[j - 1].LE)
                {
                    float slope1 = (this[j].Y - this[j - 1].Y) / (this[j].Z - this[j - 1].Z);
                    float slope2 = (this[j + 1].Y - this[j].Y) / (this[j + 1].Z - this[j].Z);
                    // Flap is compared with the previous station only, so a flap change towards
                    // the next station does not protect j.
                    if(slope1 == slope2 &&
                        this[j].Flap == this[j - 1].Flap && Count > 2)
                    {
                        SaveRemoveAt(j);
                        // After a removal j is not advanced, because the next station has moved
                        // into slot j.
                        IncrementJ = false;
                    }
                }
                if(IncrementJ)
                {
                    j = j + step;
                }
                if(Count <= MaxCount)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Removes the wing stations that have no distance to their predecessor.
        /// </summary>
        private void reduceStationCountAllZeroSpan()
        {
            // Segments shorter than 1e-4 in the Y-Z plane are dropped, and the later station of
            // each pair is the one removed. i stays put after a removal so that the new neighbour
            // is checked against the same predecessor.
            float treshold = 1e-4f;
            int i = 1;
            while(i < Count)
            {
                float dy = this[i].Y - this[i - 1].Y;
                float dz = this[i].Z - this[i - 1].Z;
                if(Maths.AreDeltaEqual(Convert.ToSingle(Math.Sqrt(Math.Pow(dy, 2) + Math.Pow(dz, 2))), 0, ref treshold))
                {
                    SaveRemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Removes the wing stations with the least significant value.
        /// </summary>
        private void reduceStationCountByLeastSignificantChange()
        {
            // The ends are never candidates, so a wing of two or fewer stations cannot be reduced
            // further.
            if(Count <= 2)
                return;
            while(Count > MaxCount)
            {
                List<Tuple<int, float>> significances = new List<Tuple<int, float>>();
                for(int i = 1; i < Count - 1; i++)
                {
                    // Only stations whose Flap matches both neighbours are candidates, so flap
                    // boundaries are never removed here.
                    if(this[i].Flap == this[i - 1].Flap && this[i].Flap == this[i + 1].Flap)
                    {
                        Vector3 LE = this[i].LEPoint;
                        Vector3 LE_PREV = this[i - 1].LEPoint;
                        Vector3 LE_NEXT = this[i + 1].LEPoint;

                        Vector3 TE = this[i].TEPoint;
                        Vector3 TE_PREV = this[i - 1].TEPoint;
                        Vector3 TE_NEXT = this[i + 1].TEPoint;

                        Vector3 DIR_LE_PREV = (LE - LE_PREV).Normalized();
                        Vector3 DIR_LE_NEXT = (LE_NEXT - LE).Normalized();

                        Vector3 DIR_TE_PREV = (TE - TE_PREV).Normalized();
                        Vector3 DIR_TE_NEXT = (TE_NEXT - TE).Normalized();

                        // Each dot product is close to 1 when a point lies on the straight line
                        // through its neighbours. The mean over LE and TE is in the range 0..1, or
                        // NaN if two points coincide.
                        float linearity = 0.5f * (Math.Abs(Vector3.Dot(DIR_LE_NEXT, DIR_LE_PREV))
                                                + Math.Abs(Vector3.Dot(DIR_TE_NEXT, DIR_TE_PREV)));


                        float areaBetweenNextAndPrev = AreaBetweenTwoStations(i, i + 1) + AreaBetweenTwoStations(i, i - 1);
                        // The ratio grows as the sum of the two inner areas approaches the single
                        // area from i-1 to i+1. For example, 4 + 6 against 9.9 gives 10 / 0.1 =
                        // 100. A zero difference gives Infinity, which is clamped to MaxValue
                        // below; 0/0 gives NaN, which is set to 0.
                        float AreaDisparity = areaBetweenNextAndPrev / Math.Abs(areaBetweenNextAndPrev - AreaBetweenTwoStations(i + 1, i - 1));
                        if(float.IsNaN(AreaDisparity))
                            AreaDisparity = 0f;
                        if(float.IsInfinity(AreaDisparity))
                            AreaDisparity = float.MaxValue;

                        if(this[i].Flap != this[i - 1].Flap)
                            AreaDisparity = 0f;
                        // A change of more than 10 % in FlapFraction relative to this station
                        // zeroes the score. When this station's FlapFraction is 0 the division
                        // gives Infinity or NaN, and the comparison turns out true or false
                        // accordingly.
                        if(Math.Abs(this[i].FlapFraction - this[i - 1].FlapFraction) / this[i].FlapFraction > 0.1)
                            AreaDisparity = 0f;

                        float significance = linearity * AreaDisparity;
                        significances.Add(new Tuple<int, float>(i, significance));
                    }
                }
                // Sorted in descending order, so the station with the highest linearity times area
                // disparity is removed first. A nearly straight LE and TE and an outer trapezoid
                // close to the sum of the two inner ones give the largest value.
                significances.Sort((a, b) => b.Item2.CompareTo(a.Item2));

                // significances is empty when no interior station has the same Flap as both
                // neighbours; the wing then stays above MaxCount.
                if(significances.Count == 0)
                    break;
                int indexToRemove = significances[0].Item1;
                SaveRemoveAt(indexToRemove);
                significances.RemoveAt(0);

                // After one removal, every stored index above the removed station moves down by
                // one. The list is rebuilt on the next pass of the while loop anyway.
                for(int i = 0; i < significances.Count; i++)
                {
                    if(significances[i].Item1 > indexToRemove)
                        significances[i] = new Tuple<int, float>(significances[i].Item1 - 1, significances[i].Item2);
                }
            }
        }
        #endregion

        #region Debug
        /// <summary>
        /// Flags stations whose LE is smaller than TE, adjacent stations closer than 1e-5 apart,
        /// and pairs where both Y and Z decrease, then re-parses obj into this wing as the
        /// constructor does, replacing the stations it held.
        /// </summary>
        public List<DebugMessage> Debug(GenericObject file, GenericObject obj)
        {
            List<DebugMessage> debug = new List<DebugMessage>();

            /**
             * Axis either runs from LE to TE or from TE to LE, but not sometimes the one and sometimes
             * the other way around
             */
            for(int i = 0; i < this.Count; i++)
            {
                if(this[i].LE < this[i].TE)
                {
                    debug.Add(new DebugMessage("Aerowing", file, obj,
                        "The leading edge value (LE) is smaller than the trailing edge value (TE) " +
                        "for station id = " + i, DebugCategory.Mistake));
                }
            }

            float treshold = 1e-5f;
            // With exactly two stations no spacing or order check runs.
            if(this.Count > 2)
            {
                for(int i = 1; i < this.Count; i++)
                {
                    float dy = this[i].Y - this[i - 1].Y;
                    float dz = this[i].Z - this[i - 1].Z;
                    float dl = Convert.ToSingle(Math.Sqrt(Math.Pow(dy, 2) + Math.Pow(dz, 2)));
                    if(Maths.AreDeltaEqual(dl, 0, ref treshold))
                    {
                        debug.Add(new DebugMessage("Aerowing", file, obj,
                            "The distance between the stations " + (i - 1) + " and " + i + " is too short (" + TmConverter.ToString(dl)
                            + "m).\nConsider removing one of them.", DebugCategory.Mistake));
                    }
                    // Only a step where both Y and Z decrease is reported; a step where just one
                    // of them decreases passes without a message.
                    if(dy < 0 && dz < 0)
                    {
                        debug.Add(new DebugMessage("Aerowing", file, obj,
                            "The stations " + (i - 1) + " and " + i + " are the wrong way around.\n" +
                            "Station should be sorted by increasing Y-values and Z-values.", DebugCategory.Mistake));

                    }
                }
            }

            /**
             * Try to run the old constructor. If exceptions are thrown, debug this wing.
             */
            int count = 0;
            foreach(GenericObject go in obj)
            {
                if(go.Name == "StationY")
                {
                    count = TmConverter.SplitAtSpace(go.Value).Count;
                    this.Clear();
                    for(int i = 0; i < count; i++)
                    {
                        this.Add(new AeroWingStation());
                    }

                    break;
                }
            }

            List<Exception> exceptions = new List<Exception>();
            if(this.Count < 2)
            {
                exceptions.Add(new ArgumentException("Less than two Station y coordinates were found.\n" +
                    "A wing needs at least two stations to be valid."));
            }
            else
            {
                foreach(GenericObject go in obj)
                {
                    if(go.Name == "StationY")
                    {
                        List<string> values = TmConverter.SplitAtSpace(go.Value);
                        for(int i = 0; i < count; i++)
                        {
                            this[i].Y = TmConverter.ToSingle(values[i]);
                        }
                    }
                    if(go.Name == "StationLE")
                    {
                        List<string> values = TmConverter.SplitAtSpace(go.Value);
                        if(values.Count != count)
                        {
                            exceptions.Add(new ArgumentException("StationLE.Count = "
                                 + values.Count + " is not equal to StationY.Count = " + count));
                        }
                        if(values.Count < count)
                        {
                            break;
                        }
                        for(int i = 0; i < count; i++)
                        {
                            this[i].LE = TmConverter.ToSingle(values[i]);
                        }
                    }
                    if(go.Name == "StationTE")
                    {
                        List<string> values = TmConverter.SplitAtSpace(go.Value);
                        if(values.Count != count)
                        {
                            exceptions.Add(new ArgumentException("StationTE.Count = "
                            + values.Count + " is not equal to StationY.Count = " + count));
                        }
                        if(values.Count < count)
                        {
                            break;
                        }
                        for(int i = 0; i < count; i++)
                        {
                            this[i].TE = TmConverter.ToSingle(values[i]);
                        }
                    }
                    if(go.Name == "StationZ")
                    {
                        List<string> values = TmConverter.SplitAtSpace(go.Value);
                        if(values.Count != count)
                        {
                            exceptions.Add(new ArgumentException("StationZ.Count = "
                            + values.Count + " is not equal to StationY.Count = " + count));
                        }
                        if(values.Count < count)
                        {
                            break;
                        }
                        for(int i = 0; i < count; i++)
                        {
                            this[i].Z = TmConverter.ToSingle(values[i]);
                        }
                    }
                    if(go.Name == "StationFlap")
                    {
                        List<string> values = TmConverter.SplitAtSpace(go.Value);
                        if(values.Count != count)
                        {
                            exceptions.Add(new ArgumentException("StationFlap.Count = "
                            + values.Count + " is not equal to StationY.Count = " + count));
                        }
                        if(values.Count < count)
                        {
                            break;
                        }
                        for(int i = 0; i < count; i++)
                        {
                            this[i].Flap = TmConverter.ToInt(values[i]);
                        }
                    }

                    if(go.Name == "StationFlapFraction")
                    {
                        List<string> values = TmConverter.SplitAtSpace(go.Value);
                        if(values.Count != count)
                        {
                            exceptions.Add(new ArgumentException("StationFlapFraction.Count = "
                            + values.Count + " is not equal to StationY.Count = " + count));
                        }
                        if(values.Count < count)
                        {
                            break;
                        }
                        for(int i = 0; i < count; i++)
                        {
                            this[i].FlapFraction = TmConverter.ToSingle(values[i]);
                        }
                    }

                    if(go.Name == "StationIncidence")
                    {
                        List<string> values = TmConverter.SplitAtSpace(go.Value);
                        if(values.Count != count)
                        {
                            exceptions.Add(new ArgumentException("StationIncidence.Count = "
                            + values.Count + " is not equal to StationY.Count = " + count));
                        }
                        if(values.Count < count)
                        {
                            break;
                        }
                        for(int i = 0; i < count; i++)
                        {
                            this[i].Incidence = TmConverter.ToSingle(values[i]);
                        }
                    }
                }
            }
            if(exceptions.Count > 0)
            {
                foreach(Exception exception in exceptions)
                {
                    // obj.Parent.Parent must be non-null here, otherwise building the message
                    // throws instead of reporting the parse problem.
                    debug.Add(new DebugMessage("AerowingStationList", obj.Parent.Parent, obj,
                        "Aerowing Stations are not defined properly.\n" + exception.Message,
                        DebugCategory.Critical));
                }
            }

            return debug;
        }
        #endregion
        #region mirror

        /// <summary>
        /// Mirror the wing.
        /// </summary>
        public void Mirror()
        {
            Reverse();
            for(int i = 0; i < Count; i++)
            {
                // Reversing first keeps the mirrored stations in ascending Y order after the sign
                // flip. For example, Y 0, 2, 5 becomes -5, -2, 0.
                this[i].Y *= -1;
            }
            // Flaps are defined by the flapped surface
            // Here flaps are placed on the left wing, so they have to be moved one station down on the mirrored wing.
            for(int i = 0; i < Count - 1; i++)
            {
                // Each flap value moves one station towards the start, because the reversed order
                // makes the flapped surface begin at the other station of each pair.
                this[i].Flap = this[i + 1].Flap;
                this[i].FlapFraction = this[i + 1].FlapFraction;
            }
            // The last element is redundant because there is no wing right of this station
            this[Count - 1].Flap = this[Count - 2].Flap;
            this[Count - 1].FlapFraction = this[Count - 2].FlapFraction;
        }
        #endregion
    }
}
