/*
 * Converts between the space-separated text used for stored values and floats, ints, vectors,
 * matrices and lists, and adds small string helpers for splitting names and mirroring Left/Right.
 * Most writers go through ToString(float), which formats with the culture-free settings from
 * GetNumberFormatInfo and always leaves a '.' or an exponent in the text. Readers go through
 * SplitAt, which drops empty tokens, and ToSingle, which parses with the invariant culture. Most
 * parsers log to the console and return a zero, identity or null value instead of throwing, while
 * ToIntArray, ToFloatArray and the SplitMap methods can throw. The class keeps no state between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;

using OpenTK;

using System.Reflection;

namespace EmulatedAerofly
{
    public static class TmConverter
    {
        /// <summary>
        /// Builds the format used by ToString(int) and ToString(float): invariant digits and '.',
        /// no group separators, and NaN written as "0". The general format that Convert.ToString
        /// applies does not read the decimal-digit settings; they only matter to format strings
        /// such as N or F.
        /// </summary>
        public static NumberFormatInfo GetNumberFormatInfo()
        {
            int decimalDigits = 6;

            // InvariantInfo is read-only, so a clone is taken before the changes, and every call
            // returns a new instance.
            NumberFormatInfo nfi = (NumberFormatInfo)NumberFormatInfo.InvariantInfo.Clone();
            // NaN is written as "0", and ToString(float) then turns it into "0.0".
            nfi.NaNSymbol = "0";
            nfi.NumberGroupSeparator = "";
            nfi.PercentDecimalDigits = decimalDigits;
            nfi.NumberDecimalDigits = decimalDigits;
            nfi.CurrencyDecimalDigits = decimalDigits;
            nfi.PercentGroupSeparator = "";

            return nfi;
        }

        /// <summary>
        /// Returns the text of a DescriptionAttribute on the enum member, or null when the member
        /// has none or the value names no member, as a combined flags value does, because
        /// Enum.GetName then returns null.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            Type type = value.GetType();
            string name = Enum.GetName(type, value);

            if (name != null)
            {
                FieldInfo field = type.GetField(name);
                if (field != null)
                {
                    if (Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute attr)
                    {
                        return attr.Description;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Allows whitespace, a leading sign and a decimal point but no exponent, so "1E-05", which
        /// ToString(float) can write, does not parse with this style.
        /// </summary>
        public const NumberStyles NumberstyleExport =
            NumberStyles.AllowLeadingWhite
            | NumberStyles.AllowTrailingWhite
            | NumberStyles.AllowLeadingSign
            | NumberStyles.AllowDecimalPoint;

        /// <summary>
        /// NumberStyles.Float is the export style plus AllowExponent, so it accepts "1E-05".
        /// </summary>
        public const NumberStyles NumberstyleImport = NumberStyles.Float;

        /// <summary>
        /// Only these four exact strings count as true; "TRUE", " true", "yes" and null all give
        /// false.
        /// </summary>
        public static bool ToBool(string str)
        {
            if (str == "True" || str == "true" || str == "1" || str == "1.0")
                return true;

            return false;
        }
        /// <summary>
        /// Float style lets "3.0" and "1E3" parse as 3 and 1000, while "3.5" fails. A failure logs
        /// and returns 0, so a bad string and "0" give the same result.
        /// </summary>
        public static int ToInt(string str)
        {
            if (int.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out int value))
            {
                return value;
            }

            Console.WriteLine(
                "TmConverter: ToInt(): Could not convert the string to a int value!\n" +
                "StringValue: \"" + str + "\""
            );
            return 0;
        }
        /// <summary>
        /// Parses with the invariant culture whatever the machine's culture, so "0.5" is one half.
        /// Null or bad text logs and returns 0.
        /// </summary>
        public static float ToSingle(this string str)
        {
            if (float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            {
                return value;
            }

            Console.WriteLine(
                "TmConverter: ToSingle(): Could not convert the string to a float value!\n" +
                "StringValue: \"" + str + "\""
            );
            return 0;
        }

        /// <summary>
        /// The double is narrowed to float first, so it is written at float precision.
        /// </summary>
        public static string ToString(double p) { return ToString(Convert.ToSingle(p)); }

        public static string ToString(bool a) { return a ? "true" : "false"; }
        /// <summary>
        /// Uses the shared format info: invariant digits, a leading '-' for negatives and no group
        /// separators.
        /// </summary>
        public static string ToString(int a) { return Convert.ToString(a, GetNumberFormatInfo()); }
        /// <summary>
        /// Appends ".0" when there is neither a decimal point nor an exponent, so 3 is written as
        /// "3.0" and the value reads back as a float; 0.00001 stays "1E-05".
        /// </summary>
        public static string ToString(float fl)
        {
            string str = Convert.ToString(fl, GetNumberFormatInfo());
            if (!str.Contains(".") && !str.Contains("E"))
                str += ".0";
            return str;
        }
        /// <summary>
        /// Puts a space in front of non-negative values so they line up with negative ones: 1 gives
        /// " 1.0" and -1 gives "-1.0". NaN fails fl &gt;= 0 and gives "0.0" with no space.
        /// </summary>
        public static string ToString(float fl, bool spaceOrMinus)
        {
            string str = ToString(fl);
            if (spaceOrMinus)
                str = (fl >= 0) ? " " + str : str;
            return str;
        }
        /// <summary>
        /// Pads on the left with mostDigits minus the value returned by Maths.LeadingDigits; when
        /// that difference is zero or less, GetEmptySpaces adds nothing.
        /// </summary>
        public static string ToString(float fl, bool spaceOrMinus, int mostDigits)
        {
            return GetEmptySpaces(mostDigits - Maths.LeadingDigits(fl)) + ToString(fl);
        }
        /// <summary>
        /// Writes mostDigits - 1 spaces, the invariant digits of i, then 8 minus the
        /// Maths.LeadingDigits count of trailing spaces.
        /// </summary>
        public static string ToString(int i, bool spaceOrMinus, int mostDigits)
        {
            int has = Maths.LeadingDigits(i);
            return GetEmptySpaces(mostDigits - 1) + i.ToString(CultureInfo.InvariantCulture) + GetEmptySpaces(8 - has);
        }

        /// <summary>
        /// The result starts with a space and every value is followed by one: [1, -2] with
        /// spaceOrMinus gives "  1.0 -2.0 ".
        /// </summary>
        public static string ToString(List<float> flist, bool spaceOrMinus)
        {
            string str = " ";
            foreach (float f in flist)
            {
                str += ToString(f, spaceOrMinus) + " ";
            }
            return str;
        }
        /// <summary>
        /// Uses float.ToString directly rather than ToString(float), so no ".0" is added: {3, 1.5}
        /// gives " 3 1.5 ".
        /// </summary>
        public static string ToString(float[] array)
        {
            StringBuilder builder = new StringBuilder();
            foreach (float f in array)
            {
                builder.Append(" " + f.ToString(CultureInfo.InvariantCulture));
            }
            builder.Append(" ");
            return builder.ToString();
        }

        // Vector, Matrix  

        public static string ToString(Vector2 v)
        {
            return ToString(v.X) + " " + ToString(v.Y);
        }

        /// <summary>
        /// Each component gets its own leading space when it is non-negative, as in ToString(float,
        /// bool).
        /// </summary>
        public static string ToString(Vector2 v, bool spaceOrMinus)
        {
            if (spaceOrMinus)
            {
                string a = v.X >= 0 ? " " : "";
                string b = v.Y >= 0 ? " " : "";
                return a + ToString(v.X) + " " + b + ToString(v.Y);
            }
            return ToString(v);
        }

        public static string ToString(Vector3 v)
        {
            return ToString(v.X) + " " + ToString(v.Y) + " " + ToString(v.Z);
        }

        public static string ToString(Vector3 v, bool spaceOrMinus)
        {
            if (spaceOrMinus)
            {
                string a = v.X >= 0 ? " " : "";
                string b = v.Y >= 0 ? " " : "";
                string c = v.Z >= 0 ? " " : "";
                return a + ToString(v.X) + " " + b + ToString(v.Y) + " " + c + ToString(v.Z);
            }
            return ToString(v);
        }

        /// <summary>
        /// Writes W first, then X, Y and Z, the order ToVector4 reads.
        /// </summary>
        public static string ToString(Vector4 v)
        {
            return ToString(v.W) + " " + ToString(v.X) + " " + ToString(v.Y) + " " + ToString(v.Z);
        }

        /// <summary>
        /// The sign space d belongs to W and goes first, keeping the W, X, Y, Z order of
        /// ToString(Vector4).
        /// </summary>
        public static string ToString(Vector4 v, bool spaceOrMinus)
        {
            if (spaceOrMinus)
            {
                string a = v.X >= 0 ? " " : "";
                string b = v.Y >= 0 ? " " : "";
                string c = v.Z >= 0 ? " " : "";
                string d = v.W >= 0 ? " " : "";
                return d + ToString(v.W) + " " + a + ToString(v.X) + " " + b + ToString(v.Y) + " " + c + ToString(v.Z);
            }
            return ToString(v);
        }

        /// <summary>
        /// Matrices are written with sign spacing on by default.
        /// </summary>
        public static string ToString(Matrix3 m)
        {
            return ToString(m, true);
        }

        /// <summary>
        /// Column0.X, Column1.X, Column2.X make up the first row, so the matrix is written row by
        /// row, with two spaces between rows, in the same order ToMatrix3 reads its rows.
        /// </summary>
        public static string ToString(Matrix3 m, bool spaceOrMinus)
        {
            return
                ToString(m.Column0.X, spaceOrMinus) + " " +
                ToString(m.Column1.X, spaceOrMinus) + " " +
                ToString(m.Column2.X, spaceOrMinus) + "  " +

                ToString(m.Column0.Y, spaceOrMinus) + " " +
                ToString(m.Column1.Y, spaceOrMinus) + " " +
                ToString(m.Column2.Y, spaceOrMinus) + "  " +

                ToString(m.Column0.Z, spaceOrMinus) + " " +
                ToString(m.Column1.Z, spaceOrMinus) + " " +
                ToString(m.Column2.Z, spaceOrMinus);
        }

        public static string ToString(Matrix4 m)
        {
            return ToString(m, true);
        }

        /// <summary>
        /// Writes the X, Y, Z and W rows in turn, the order ToMatrix4 reads them.
        /// </summary>
        public static string ToString(Matrix4 m, bool spaceOrMinus)
        {
            return
                ToString(m.Column0.X, spaceOrMinus) + " " +
                ToString(m.Column1.X, spaceOrMinus) + " " +
                ToString(m.Column2.X, spaceOrMinus) + " " +
                ToString(m.Column3.X, spaceOrMinus) + "  " +

                ToString(m.Column0.Y, spaceOrMinus) + " " +
                ToString(m.Column1.Y, spaceOrMinus) + " " +
                ToString(m.Column2.Y, spaceOrMinus) + " " +
                ToString(m.Column3.Y, spaceOrMinus) + "  " +

                ToString(m.Column0.Z, spaceOrMinus) + " " +
                ToString(m.Column1.Z, spaceOrMinus) + " " +
                ToString(m.Column2.Z, spaceOrMinus) + " " +
                ToString(m.Column3.Z, spaceOrMinus) + "  " +

                ToString(m.Column0.W, spaceOrMinus) + " " +
                ToString(m.Column1.W, spaceOrMinus) + " " +
                ToString(m.Column2.W, spaceOrMinus) + " " +
                ToString(m.Column3.W, spaceOrMinus);
        }

        /// <summary>
        /// Writes each point as "( x y ) ", the form SplitMap2D reads back. A null or empty list
        /// gives null, not an empty string.
        /// </summary>
        public static string ToMap(List<Vector2> list)
        {
            string map = null;
            if (list != null && list.Count > 0)
            {
                map = "";
                foreach (Vector2 v in list)
                    map += "( " + ToString(v.X, true) + " " + ToString(v.Y, true) + " ) ";
            }
            return map;
        }

        //
        // Primitives
        //

        public static Vector2 ToVector2(string v2)
        {
            // Tokens after the second are ignored. Fewer than two tokens, or null input, makes the
            // indexing throw; the catch logs and returns the zero vector.
            try
            {
                List<string> fList = SplitAtSpace(v2);
                return new Vector2(ToSingle(fList[0]), ToSingle(fList[1]));
            }
            catch (Exception e)
            {
                Console.WriteLine(
                    "TmConverter: ToVector(): Could not convert the string to a Vector!\n" +
                    "StringValue: \"" + v2 + "\"\n" +
                    e.Message, 5
                );
                return new Vector2();
            }
        }
        public static Vector3 ToVector3(string v3)
        {
            try
            {
                List<string> fList = SplitAtSpace(v3);
                // Unlike ToVector2, the count must be exactly three; any other count returns Zero
                // without logging.
                if (fList.Count == 3)
                    return new Vector3(ToSingle(fList[0]), ToSingle(fList[1]), ToSingle(fList[2]));
                else
                    return Vector3.Zero;
            }
            catch (Exception e)
            {
                Console.WriteLine(
                    "TmConverter: ToVector(): Could not convert the string to a Vector!\n" +
                    "StringValue: \"" + v3 + "\"\n" +
                    e.Message, 5
                );
                return new Vector3();
            }
        }
        public static Vector4 ToVector4(string v4)
        {
            try
            {
                List<string> fList = SplitAtSpace(v4);
                if (fList.Count == 4)
                    return new Vector4() { W = ToSingle(fList[0]), X = ToSingle(fList[1]), Y = ToSingle(fList[2]), Z = ToSingle(fList[3]) };
                else
                    return Vector4.Zero;
            }
            catch (Exception e)
            {
                Console.WriteLine(
                    "TmConverter: ToVector(): Could not convert the string to a Vector!\n" +
                    "StringValue: \"" + v4 + "\"\n" +
                    e.Message, 5
                );
                return new Vector4();
            }
        }
        public static Matrix3 ToMatrix3(string B0)
        {
            try
            {
                List<string> fList = SplitAtSpace(B0);
                // The three groups of three values become the matrix rows, and the matrix is then
                // inverted. Inverted leaves a singular matrix unchanged.
                if (fList.Count == 9)
                {
                    Vector3 row0 = new Vector3(ToSingle(fList[0]), ToSingle(fList[1]), ToSingle(fList[2]));
                    Vector3 row1 = new Vector3(ToSingle(fList[3]), ToSingle(fList[4]), ToSingle(fList[5]));
                    Vector3 row2 = new Vector3(ToSingle(fList[6]), ToSingle(fList[7]), ToSingle(fList[8]));

                    Matrix3 m = new Matrix3(row0, row1, row2);
                    m = m.Inverted();
                    return m;
                }
                else
                    Console.WriteLine("Matrix has: " + fList.Count + " entries. Required are 9!", 5);
                return Matrix3.Identity;
            }
            catch (Exception e)
            {
                Console.WriteLine(
                    "TmConverter: ToMatrix(): Could not convert the string to a Matrix!\n" +
                    "StringValue: \"" + B0 + "\"\n" +
                    e.Message, 5
                );
                return Matrix3.Identity;
            }
        }

        public static Matrix4 ToMatrix4(string matrix)
        {
            try
            {
                List<string> list = SplitAtSpace(matrix);
                // The sixteen values become four rows and the matrix is inverted. Any other count
                // logs and returns identity.
                if (list.Count == 16)
                {
                    Vector4 row0 = new Vector4(ToSingle(list[0]), ToSingle(list[1]), ToSingle(list[2]), ToSingle(list[3]));
                    Vector4 row1 = new Vector4(ToSingle(list[4]), ToSingle(list[5]), ToSingle(list[6]), ToSingle(list[7]));
                    Vector4 row2 = new Vector4(ToSingle(list[8]), ToSingle(list[9]), ToSingle(list[10]), ToSingle(list[11]));
                    Vector4 row3 = new Vector4(ToSingle(list[12]), ToSingle(list[13]), ToSingle(list[14]), ToSingle(list[15]));

                    Matrix4 m = new Matrix4(row0, row1, row2, row3);
                    m = m.Inverted();
                    return m;
                }
                else
                    Console.WriteLine("Matrix has: " + list.Count + " entries. Required are 12!", 5);
                return Matrix4.Identity;
            }
            catch (Exception e)
            {
                Console.WriteLine(
                    "TmConverter: ToMatrix(): Could not convert the string to a Matrix!\n" +
                    "StringValue: \"" + matrix + "\"\n" +
                    e.Message, 5
                );
                return Matrix4.Identity;
            }
        }

        /// <summary>
        /// int.Parse uses the current culture and throws on a bad token or a null string; nothing
        /// is caught here.
        /// </summary>
        public static int[] ToIntArray(string s)
        {
            return Array.ConvertAll<string, int>(
                s.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), int.Parse
            );
        }

        /// <summary>
        /// Parses with the invariant culture, as ToSingle does, so "0.5" is one half under any
        /// culture. A bad token throws.
        /// </summary>
        public static float[] ToFloatArray(string s)
        {
            return Array.ConvertAll<string, float>(
                s.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), f => float.Parse(f, CultureInfo.InvariantCulture)
            );
        }

        /// <summary>
        /// Collapses double spaces and trims both ends. The string needs at least one non-space
        /// character: an empty or all-space string makes the indexing throw.
        /// </summary>
        private static string ParseString(string s)
        {
            // Replace works left to right without overlap, so four spaces become two and three
            // become two, leaving some runs longer than one space.
            s = s.Replace("  ", " ");
            while (s[s.Length - 1] == ' ')
                s = s.Substring(0, s.Length - 1);

            while (s[0] == ' ')
                s = s.Substring(1, s.Length - 1);

            return s;
        }

        /// <summary>
        /// A count of zero or less gives an empty string, and GetEmptySpaces(3) gives three spaces.
        /// </summary>
        public static string GetEmptySpaces(int count)
        {
            if (count > 0)
            {
                string a = "";
                for (int i = 0; i < count; i++)
                    a += " ";
                return a;
            }
            return "";
        }

        /// <summary>
        /// Negates each token through ToSingle and writes them with ToString(List&lt;float&gt;), so
        /// "1 -2" with spaceOrMinus false gives " -1.0 2.0 ". A bad token becomes 0.0 after
        /// ToSingle logs it.
        /// </summary>
        public static string InvertSign(string str, bool spaceOrMinus)
        {
            List<string> tokens = SplitAtSpace(str);
            List<float> negated = new List<float>();
            foreach (string a in tokens)
            {
                negated.Add(-ToSingle(a));
            }
            return ToString(negated, spaceOrMinus);
        }

        /// <summary>
        /// Swaps Left and Right through temporary spaced markers, so a word that has been swapped
        /// is not swapped back: "LeftWing" becomes " Left Wing" and then "RightWing", while
        /// "RightWing" becomes "LeftWing". Matching is case-sensitive.
        /// </summary>
        public static string StringMirroredLeftRight(string str)
        {
            return str.Replace("Left", " Left ").Replace("Right", " Right ").Replace(" Right ", "Left").Replace(" Left ", "Right");
        }

        /// <summary>
        /// With the flag false this mirrors as the one-argument overload does. With the flag true,
        /// a name without "Left" or "Right" gets "Copy" appended: "Wing" becomes "WingCopy".
        /// </summary>
        public static string StringMirroredLeftRight(string str, bool ifDoesntContainLeftRightUseCopy)
        {
            if (!ifDoesntContainLeftRightUseCopy)
                return str.Replace("Left", " Left ").Replace("Right", " Right ").Replace(" Right ", "Left").Replace(" Left ", "Right");

            if (!(str.Contains("Left") || str.Contains("Right")))
            {
                str += "Copy";
                return str;
            }
            return StringMirroredLeftRight(str, false);
        }

        /// <summary>
        /// Flattens text to one line: newlines become '#', tabs four spaces and carriage returns
        /// are dropped. StringAFToString restores only the newlines.
        /// </summary>
        public static string StringToStringAF(string str)
        {
            return str.Replace("\n", "#").Replace("\t", "    ").Replace("\r", "");
        }

        /// <summary>
        /// Every '#' becomes a newline, including any that was in the text before StringToStringAF
        /// ran.
        /// </summary>
        public static string StringAFToString(string afStr)
        {
            return afStr.Replace("#", "\n");
        }

        /// <summary>
        /// Returns null for a null or empty list; otherwise it concatenates the X values, putting a
        /// space in front of each non-negative one. PosYString does the same with Y.
        /// </summary>
        public static string PosXString(List<Vector2> list)
        {
            string map = null;
            if (list != null && list.Count > 0)
            {
                map = "";
                foreach (Vector2 v in list)
                {
                    if (v.X >= 0)
                        map += " ";
                    map += ToString(v.X);
                }
            }
            return map;
        }

        public static string PosYString(List<Vector2> list)
        {
            string map = null;
            if (list != null && list.Count > 0)
            {
                map = "";
                foreach (Vector2 v in list)
                {
                    if (v.Y >= 0)
                        map += " ";
                    map += ToString(v.Y);
                }
            }
            return map;
        }

        /// <summary>
        /// Splits at '.', removes every space and skips empty segments: "Wing . Flap..Angle" gives
        /// ["Wing", "Flap", "Angle"]. The ref string itself is not changed.
        /// </summary>
        public static List<string> SplitAtPoint(ref string ObjectAndParameterName)
        {
            List<string> strs = new List<string>();
            string s = "";

            foreach (char c in ObjectAndParameterName)
            {
                if (c == '.')
                {
                    if (s.Length > 0)
                        strs.Add(s);
                    s = "";
                }
                else if (c != ' ')
                {
                    s += c;
                }
            }
            if (s.Length > 0)
                strs.Add(s);

            RemoveEmptyEntries(ref strs);
            return strs;
        }

        /// <summary>
        /// Removes null and whitespace-only entries in place, moving i forward only when nothing is
        /// removed so that neighbouring empty entries are all caught.
        /// </summary>
        private static void RemoveEmptyEntries(ref List<string> list)
        {
            int i = 0;
            while (i < list.Count())
            {
                if (string.IsNullOrWhiteSpace(list[i]))
                    list.RemoveAt(i);
                else
                    i++;
            }
        }

        /// <summary>
        /// Returns null for null text and an empty list for empty text. Runs of separators and
        /// leading separators give no empty tokens: "a  b" and " a b" both give ["a", "b"].
        /// </summary>
        public static List<string> SplitAt(char seperator, string text)
        {
            if (text == null)
                return null;

            // Only '\n' is removed here; a leftover '\r' that forms a token by itself is dropped
            // later as whitespace.
            text = text.Replace("\n", "");

            int i = 0;
            List<string> strs = new List<string>();

            foreach (char c in text)
            {
                if (c == seperator)
                {
                    // Moves to a new slot only after the current slot has received a character, so
                    // a second separator in a row does nothing.
                    if (strs.Count > i)
                        i++;
                    continue;
                }
                else
                {
                    // Slots are created lazily on the first character of a token, so a trailing
                    // separator leaves no empty entry.
                    while (i > strs.Count - 1)
                        strs.Add("");
                    strs[i] += c;
                }
            }

            RemoveEmptyEntries(ref strs);
            return strs;
        }

        public static List<string> SplitAtSpace(this string text)
        {
            return SplitAt(' ', text);
        }

        /// <summary>
        /// "( 1 2 3 4 ) ( 5 6 7 8 )" gives two vectors: '(' becomes a space, the text is split at
        /// ')' and each chunk goes to ToVector4, which returns Zero for a chunk without exactly
        /// four values. Null mapping throws in Replace.
        /// </summary>
        public static List<Vector4> SplitMap4D(string mapping)
        {
            List<Vector4> values = new List<Vector4>();
            foreach (string s0 in SplitAt(')', mapping.Replace("(", " ").Replace("  ", " ").Replace(") ", ")")).ToArray())
            {
                values.Add(ToVector4(s0));
            }
            return values;
        }

        public static List<Vector3> SplitMap3D(string mapping)
        {
            List<Vector3> values = new List<Vector3>();
            foreach (string s0 in SplitAt(')', mapping.Replace("(", " ").Replace("  ", " ").Replace(") ", ")")).ToArray())
            {
                values.Add(ToVector3(s0));
            }
            return values;
        }

        /// <summary>
        /// This version skips the space clean-up, which SplitAtSpace does not need because it
        /// ignores runs of spaces; each chunk goes to ToVector2.
        /// </summary>
        public static List<Vector2> SplitMap2D(string mapping)
        {
            List<Vector2> values = new List<Vector2>();
            foreach (string s0 in SplitAt(')', mapping.Replace("(", " ")).ToArray())
            {
                values.Add(ToVector2(s0));
            }
            return values;
        }

        public static string ReverseSpaceSplitted(string floatValuesSeperatedBySpaces, bool format)
        {
            return ReverseSpaceSplitted(floatValuesSeperatedBySpaces, format, false);
        }

        /// <summary>
        /// Reverses the order of the tokens and follows each with a space. "1 -2 3" with both flags
        /// off gives "3 -2 1 ". With format and changeSign on, the values are re-formatted with
        /// sign spacing: "-3.0  2.0 -1.0 ".
        /// </summary>
        public static string ReverseSpaceSplitted(string floatValuesSeperatedBySpaces, bool format, bool changeSign)
        {
            List<string> tkList = TmConverter.SplitAtSpace(floatValuesSeperatedBySpaces);
            List<string> strList = new List<string>();
            for (int i = 0; i < tkList.Count; i++)
            {
                if (format)
                {
                    float f = TmConverter.ToSingle(tkList[i].Replace(" ", ""));
                    if (changeSign)
                        f *= -1;
                    strList.Add(TmConverter.ToString(f, true) + " ");
                }
                else if (!format & changeSign)
                {
                    float f = TmConverter.ToSingle(tkList[i].Replace(" ", ""));
                    if (changeSign)
                        f *= -1;
                    strList.Add(TmConverter.ToString(f, false) + " ");
                }
                else
                {
                    strList.Add(tkList[i] + " ");
                }
            }
            string newValues = "";
            // The tokens were gathered in order, and walking the list backwards produces the
            // reversed string.
            for (int i = strList.Count - 1; i >= 0; i--)
            {
                newValues += strList[i];
            }
            return newValues;
        }

        /// <summary>
        /// Reverses tokens while keeping the spacing they carry. With shiftLeft, each position
        /// takes the token before it, and the first position falls back to itself.
        /// </summary>
        public static string ReverseSpaceSplittedShift(string valuesSeperatedBySpaces, bool shiftLeft)
        {
            List<string> strList = new List<string>();

            string str = "";
            for (int i = 0; i < valuesSeperatedBySpaces.Length; i++)
            {
                char c = valuesSeperatedBySpaces[i];

                // A space ends a token only when a non-space follows, so the spaces after a value
                // stay attached to it. "a b c" gives "a ", "b ", "c".
                if (c == ' ' && i + 1 < valuesSeperatedBySpaces.Length && valuesSeperatedBySpaces[i + 1] != ' ')
                {
                    str += c;
                    strList.Add(str);
                    str = "";
                }
                else if (i == valuesSeperatedBySpaces.Length - 1)
                {
                    str += c;
                    strList.Add(str);
                    str = "";
                }
                else
                {
                    str += c;
                }
            }
            int shift = shiftLeft ? -1 : 0;

            str = " ";
            // Leading spaces form whitespace-only tokens, which are removed before the rebuild.
            for (int i = strList.Count - 1; i >= 0; i--)
            {
                if (string.IsNullOrWhiteSpace(strList[i]))
                    strList.RemoveAt(i);
            }
            // With shiftLeft, "a b c" rebuilds as " b a a": the last token is not used, and index
            // 0, where i - 1 is out of range, uses its own token.
            for (int i = strList.Count - 1; i >= 0; i--)
            {
                if (i + shift <= strList.Count - 1 && i + shift >= 0)
                {
                    str += strList[i + shift];
                }
                else
                {
                    str += strList[i];
                }
            }
            // With shiftLeft, a single trailing space is cut after the rebuild.
            if (shiftLeft && str.Last() == ' ')
                str = str.Substring(0, str.Length - 1);

            return str;
        }

        /// <summary>
        /// Looks only at the first non-space character: "1abc" and "-x" count as numbers, ".5" does
        /// not. An empty string returns true, and a string of only spaces makes str[0] throw.
        /// </summary>
        public static bool IsANumber(string s)
        {
            if (s.Length > 0)
            {
                string str = s.Replace(" ", "");
                return IsANumber(str[0]) || str.StartsWith("-") || str.StartsWith("+");
            }
            return true;
        }

        /// <summary>
        /// Accepts only the ASCII digits 0 to 9, unlike char.IsDigit, which also accepts other
        /// Unicode decimal digits.
        /// </summary>
        public static bool IsANumber(char c)
        {
            return c == '0' || c == '1' || c == '2' || c == '3' || c == '4' || c == '5' || c == '6' || c == '7' || c == '8' || c == '9';
        }

        /// <summary>
        /// Returns 1 for Left, -1 for Right and 0 when neither or both appear, ignoring case:
        /// "LeftRight" gives 0.
        /// </summary>
        public static int IsLeft(string leftOrRight)
        {
            int i = 0;
            if (leftOrRight.ToUpper().Contains("LEFT"))
                i++;
            if (leftOrRight.ToUpper().Contains("RIGHT"))
                i--;
            return i;
        }

        /// <summary>
        /// splitText follows every item, the last included: [1, 2] with ", " gives "1, 2, ". An
        /// empty sequence gives "".
        /// </summary>
        public static string ToString<T>(IEnumerable<T> list, string splitText)
        {
            string str = "";
            foreach (T t in list)
            {
                str += t.ToString() + splitText;
            }
            return str;
        }

        /// <summary>
        /// Compares DisplayName with ==, so the match is exact and case-sensitive; the first match
        /// returns true.
        /// </summary>
        public static bool ListContains(List<GenericObject> list, string DisplayName)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].DisplayName == DisplayName)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Lists of different lengths always differ. Otherwise names are compared by position, so
        /// the same names in another order count as different. The ref lists are not changed.
        /// </summary>
        public static bool ListsNamesAreDifferent(ref List<GenericObject> a, ref List<GenericObject> b)
        {
            if (a.Count != b.Count)
                return true;

            for (int i = 0; i < a.Count; i++)
            {
                // A pair where either entry is null is skipped and counts as matching.
                if (a[i] != null && b[i] != null)
                {
                    if (a[i].DisplayName != b[i].DisplayName)
                        return true;
                }
            }
            return false;
        }
    }
}
