/*
 * Holds the coefficients of one airfoil section and evaluates its lift, drag and pitching-moment
 * coefficients for a given angle of attack and flap angle. Values come either from built-in
 * defaults or from the named child entries of a GenericObject, and SetObject writes them back into
 * such an object by the same names. CalculateAtAlpha blends a linear attached-flow model with a
 * sinusoidal stalled model using a cosine weight. CalculateBestGlideRatio and ToGenericObject
 * build on CalculateAtAlpha and SetObject.
 */
using System;
using System.Linq;

namespace EmulatedAerofly
{
    /// <summary>
    /// Airfoil model.
    /// </summary>
    public class Airfoil
    {
        /// <summary>
        /// Name of airfoil
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Lift coeffisient when angle of attack is 0.
        /// </summary>
        public float Cl0 { get; set; }

        /// <summary>
        /// Drag coeffisient when angle of attack is 0.
        /// </summary>
        public float Cd0 { get; set; }

        /// <summary>
        /// Pitching moment coeffisient when angle of attack is 0.
        /// </summary>
        public float Cm0 { get; set; }

        /// <summary>
        /// Attached-flow slopes: lift and moment grow linearly with alpha and flap angle, while
        /// drag uses alpha squared times CdAlpha squared plus flap angle squared times CdFlap.
        /// </summary>
        public float ClAlpha { get; set; }
        public float CdAlpha { get; set; }
        public float CmAlpha { get; set; }
        public float ClFlap { get; set; }
        public float CdFlap { get; set; }
        public float CmFlap { get; set; }

        /// <summary>
        /// Stalled-model terms and blend window: ClAlphaBase and CmAlphaBase scale sin(2·alpha),
        /// CdAlphaBase scales sin²(alpha), Cd0Base is added drag. AttachedCenter and AttachedRange
        /// place the attached window, AttachedCenterFlap shifts it per unit flap angle, and
        /// StallRange is the width of the blend zone on each side.
        /// </summary>
        public float Cd0Base { get; set; }
        public float ClAlphaBase { get; set; }
        public float CdAlphaBase { get; set; }
        public float CmAlphaBase { get; set; }
        public float ClFlapBase { get; set; }
        public float AttachedCenter { get; set; }
        public float AttachedRange { get; set; }
        public float StallRange { get; set; }
        public float AttachedCenterFlap { get; set; }

        /// <summary>
        /// CalculateAtAlpha passes alpha to Math.Sin, so angle ranges such as AttachedRange 0.09
        /// and StallRange 0.25 are in radians.
        /// </summary>
        public Airfoil()
        {
            Name = "Airfoil";
            Cl0 = 0;
            Cd0 = 0.0065f;
            Cm0 = 0;
            ClAlpha = 5.8f;
            CdAlpha = 0.40f;
            CmAlpha = 0;
            ClFlap = 2.1f;
            CdFlap = 0.005f;
            CmFlap = -0.20f;
            Cd0Base = 0.005f;
            ClAlphaBase = 1.8f;
            CdAlphaBase = 1.8f;
            CmAlphaBase = -0.45f;
            ClFlapBase = 0.3f;
            AttachedCenter = -0;
            AttachedRange = 0.09f;
            StallRange = 0.25f;
            AttachedCenterFlap  = -0.12f;
        }

        /// <summary>
        /// This constructor does not chain to the default one, so any property with no matching
        /// child stays 0 and Name stays null.
        /// </summary>
        public Airfoil(GenericObject airfoilObject)
        {
            foreach (GenericObject g in airfoilObject)
            {
                // val is reset for each child, so a recognised entry whose Type is not "float64"
                // sets its property to 0 rather than being skipped.
                float val = 0;
                if (g.Type == "float64")
                {
                    // The parsed value is rounded to 6 decimal places before being narrowed to
                    // float.
                    val = Convert.ToSingle(Math.Round(TmConverter.ToSingle(g.Value), 6));
                }
                if (g.Name == "Cl0") { Cl0 = val; }
                else if (g.Name == "Cd0") { Cd0 = val; }
                else if (g.Name == "Cm0") { Cm0 = val; }
                else if (g.Name == "ClAlpha") { ClAlpha = val; }
                else if (g.Name == "CdAlpha") { CdAlpha = val; }
                else if (g.Name == "CmAlpha") { CmAlpha = val; }
                else if (g.Name == "ClFlap") { ClFlap = val; }
                else if (g.Name == "CdFlap") { CdFlap = val; }
                else if (g.Name == "CmFlap") { CmFlap = val; }
                else if (g.Name == "Cd0Base") { Cd0Base = val; }
                else if (g.Name == "ClAlphaBase") { ClAlphaBase = val; }
                else if (g.Name == "CdAlphaBase") { CdAlphaBase = val; }
                else if (g.Name == "CmAlphaBase") { CmAlphaBase = val; }
                else if (g.Name == "ClFlapBase") { ClFlapBase = val; }
                else if (g.Name == "AttachedCenter") { AttachedCenter = val; }
                else if (g.Name == "AttachedRange") { AttachedRange = val; }
                else if (g.Name == "StallRange") { StallRange = val; }
                else if (g.Name == "AttachedCenterFlap") { AttachedCenterFlap = val; }
                else if (g.Name == "Name") { Name = g.Value; }
            }
        }

        /// <summary>
        /// Only child entries that already exist are updated; names missing from the object are not
        /// added, and unknown names are left untouched.
        /// </summary>
        public void SetObject(ref GenericObject airfoilObject)
        {
            foreach (GenericObject g in airfoilObject)
            {
                if (g.Name == "Cl0") { g.Value = TmConverter.ToString(Cl0); }
                else if (g.Name == "Cd0") { g.Value = TmConverter.ToString(Cd0); }
                else if (g.Name == "Cm0") { g.Value = TmConverter.ToString(Cm0); }
                else if (g.Name == "ClAlpha") { g.Value = TmConverter.ToString(ClAlpha); }
                else if (g.Name == "CdAlpha") { g.Value = TmConverter.ToString(CdAlpha); }
                else if (g.Name == "CmAlpha") { g.Value = TmConverter.ToString(CmAlpha); }
                else if (g.Name == "ClFlap") { g.Value = TmConverter.ToString(ClFlap); }
                else if (g.Name == "CdFlap") { g.Value = TmConverter.ToString(CdFlap); }
                else if (g.Name == "CmFlap") { g.Value = TmConverter.ToString(CmFlap); }
                else if (g.Name == "Cd0Base") { g.Value = TmConverter.ToString(Cd0Base); }
                else if (g.Name == "ClAlphaBase") { g.Value = TmConverter.ToString(ClAlphaBase); }
                else if (g.Name == "CdAlphaBase") { g.Value = TmConverter.ToString(CdAlphaBase); }
                else if (g.Name == "CmAlphaBase") { g.Value = TmConverter.ToString(CmAlphaBase); }
                else if (g.Name == "ClFlapBase") { g.Value = TmConverter.ToString(ClFlapBase); }
                else if (g.Name == "AttachedCenter") { g.Value = TmConverter.ToString(AttachedCenter); }
                else if (g.Name == "AttachedRange") { g.Value = TmConverter.ToString(AttachedRange); }
                else if (g.Name == "StallRange") { g.Value = TmConverter.ToString(StallRange); }
                else if (g.Name == "AttachedCenterFlap") { g.Value = TmConverter.ToString(AttachedCenterFlap); }
            }
            // Name is written into the first comment slot rather than into a child entry, so
            // Comment must already hold at least one element.
            airfoilObject.Comment[0] = "        //" + Name +"\n        ";
        }

        public OpenTK.Vector4 CalculateAtAlpha(double alpha, double flapAngle)
        {
            double cl=0;
            double cd = 0;
            double cm = 0;

            // With defaults and flapAngle 0 the window is [-0.09, 0.09]; with flapAngle 1 it
            // shifts by -0.12 to [-0.21, -0.03].
            double attachedUpper = AttachedRange-AttachedCenter+AttachedCenterFlap*flapAngle; //Upper bound of attached flow region
            double attachedLower = -AttachedRange-AttachedCenter+AttachedCenterFlap*flapAngle; //Lower bound of attached flow region

            double clAlphaA = ClAlpha;
            double cl0A = Cl0;
            double clFlapA = ClFlap;
            double cdAlphaA = CdAlpha;
            // Same value as cdAlphaA, so the attached drag term is alpha² · CdAlpha².
            double cdAlphaA2 = CdAlpha;
            double cd0A = Cd0;
            double cdFlapA = CdFlap;
            double cmAlphaA = CmAlpha;
            double cm0A = Cm0;
            double cmFlapA = CmFlap;


            double clAlphaB = ClAlphaBase;
            double clFlapB = ClFlapBase;
            double cdAlphaB = CdAlphaBase;
            double cd0B = Cd0Base;
            double cmAlphaB = CmAlphaBase;

            //Linear interpolate section A and B.
            double scale = 1;      //Value from 0 to 1. The closer to 1 the more appilied value of A.
            // scale weights the attached model and 1 - scale the stalled one; outside the window
            // plus StallRange the section is treated as fully stalled.
            if (alpha <= attachedUpper && alpha >= attachedLower) { scale = 1; }   //Attached flow region
            else if (alpha >= attachedUpper+StallRange || alpha <= attachedLower-StallRange) { scale = 0; }   //Fully stalled.
            else if (alpha >= attachedUpper)
            {
                // Cosine ramp from 1 at attachedUpper to 0 at attachedUpper + StallRange; with
                // defaults, alpha 0.215 gives cos(π/2) = 0, so scale 0.5.
                scale = (Math.Cos(Math.PI / StallRange * (alpha-attachedUpper)) + 1) / 2;
            }
            else
            {
                // Here alpha - attachedLower is negative, and since cosine is even the ramp
                // mirrors the upper one.
                scale = (Math.Cos(Math.PI / StallRange * (alpha - attachedLower)) + 1) / 2;
            }
            double scaleInverse = 1-scale;
            cl = (alpha * clAlphaA + cl0A + flapAngle * clFlapA) * scale + (clAlphaB+ flapAngle * clFlapB)*Math.Sin(alpha*2) * scaleInverse;
            // Cd0 sits outside the blend and applies in every regime; at alpha 0 and flap 0 with
            // defaults cd is exactly 0.0065.
            cd = (alpha * alpha * cdAlphaA * cdAlphaA2 + flapAngle * flapAngle * cdFlapA) * scale + (cdAlphaB * Math.Sin(alpha)*Math.Sin(alpha) + cd0B) * scaleInverse+cd0A;
            cm = (alpha * cmAlphaA + cm0A + flapAngle * cmFlapA) * scale + cmAlphaB * Math.Sin(alpha*2) * scaleInverse;

            // X carries the input alpha back so callers get the angle alongside Y = cl, Z = cd, W
            // = cm.
            return new OpenTK.Vector4() { X = (float)alpha, Y = (float)cl, Z = (float)cd, W = (float)cm };
        }

        /// <summary>
        /// With defaults and flapAngle 0 the point is alpha 0.09, giving cl 0.522, cd 0.007796 and
        /// a ratio of about 67.
        /// </summary>
        public float CalculateBestGlideRatio(out float angle,out float cl,out float cd,out float cm,float flapAngle)
        {
            // Evaluates a single angle, the upper end of the attached window that CalculateAtAlpha
            // uses for this flap angle, with no search over alpha.
            OpenTK.Vector4 result = CalculateAtAlpha(AttachedRange - AttachedCenter + AttachedCenterFlap * flapAngle, flapAngle);
            angle = result.X;
            cl = result.Y;
            cd = result.Z;
            cm = result.W;
            return GlideRatio(result);
        }

        private float GlideRatio(OpenTK.Vector4 result)
        {
            // Float division, so a zero cd yields infinity or NaN instead of throwing.
            return result.Y / result.Z;
        }

        /// <summary>
        /// Starts from a template object fetched by name and overwrites its matching entries with
        /// this instance's values.
        /// </summary>
        public GenericObject ToGenericObject()
        {
            GenericObject airfoilObj = GenericObject.AirfoilFromName("NACA0009");
            SetObject(ref airfoilObj);
            return airfoilObj;
        }
    }
}
