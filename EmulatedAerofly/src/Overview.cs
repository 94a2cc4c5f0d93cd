/*
 * Gathers an aircraft's mass, centre of gravity, inertia, wing, propulsion and speed figures into
 * one object, whose attributed properties a property grid shows and edits. The three-argument
 * constructor stores mac, keeps tmc and runs SetTmd. SetTmd pulls every figure out of tmd through
 * Calculator, derives ratios and unit conversions from them, and ends with Round. The cg field is
 * shared state: Mass and Weight read and write its weight, and the CG properties read and write
 * its position. A CG edit writes into tmd through Calculator.SetCG, then cg is computed again from
 * tmd. CGMAC reads the mac field, which SetTmd may replace.
 */
using OpenTK;
using System;

namespace EmulatedAerofly
{
    /// <summary>
    /// Property grid source for an aircraft: derived figures are refreshed only by SetTmd, so
    /// editing Mass or Power does not update stall speed, loads or ratios until SetTmd runs again.
    /// </summary>
    public class Overview
    {
        /// <summary>
        /// Holds both the mass (Weight) and the position (R0) that the grid shows. Mass and Weight
        /// change only the weight here. A CG edit replaces the whole value with one recomputed from
        /// tmd, so a mass typed in earlier is overwritten by the weight that CGBlacklistFixedBody
        /// returns.
        /// </summary>
        private WeightedVector cg;
        /// <summary>
        /// Supplies LEMAC and MAC to CGMAC. SetTmd replaces it whenever IsSet is false, so the
        /// figures CGMAC uses follow the latest tmd unless the MAC was set by the user.
        /// </summary>
        private DefinitionMAC mac;
        private GenericObject tmc;
        /// <summary>
        /// Source of every Calculator call in SetTmd, and also the target the CG setter writes the
        /// new position into before cg is read back from it.
        /// </summary>
        private GenericObject tmd;
        /// <summary>
        /// Kept already shifted to the centre of gravity. The four Inertia properties read single
        /// entries of it and format them with three decimals.
        /// </summary>
        private Matrix3 inertia;

        public Overview()
        {
            // Also runs before the body of the three-argument constructor, because that
            // constructor chains with this(), so every field has a value before SetTmd reads any.
            init();
        }

        /// <summary>
        /// mac must be assigned before SetTmd, which reads mac.IsSet.
        /// </summary>
        public Overview(ref GenericObject tmc, ref GenericObject tmd, ref DefinitionMAC mac)
            : this()
        {
            this.mac = mac;
            SetTmc(ref tmc);
            // When tmd is null, the instance keeps the defaults from init, for example Mass 1,
            // wing area 1 and an identity inertia.
            SetTmd(ref tmd);
        }

        /// <summary>
        /// Mass and wing area start at 1 so the ratios stay finite before any tmd is set.
        /// </summary>
        private void init()
        {
            // Mass on the next line stores into cg.Weight, so cg has to exist before that
            // assignment.
            cg = new WeightedVector(1, new Vector3(0, 0, 0));
            Mass = 1;
            Power = 0;
            WingArea = 1;
            // WingMAC is not set here and stays 0 until a tmd with a non-zero span arrives.
            WingSpan = 1;
            // With the identity matrix, the grid shows 1.000 for the XX, YY and ZZ entries and
            // 0.000 for XZ before any tmd is loaded.
            inertia = Matrix3.Identity;
        }

        public void SetTmc(ref GenericObject tmc)
        {
            // Only stores the reference. Nothing in SetTmd or Round reads it.
            this.tmc = tmc;
        }

        /// <summary>
        /// A null tmd keeps the previous figures and only clears the reference.
        /// </summary>
        public void SetTmd(ref GenericObject tmd)
        {
            this.tmd = tmd;
            if (tmd == null)
                return;

            // The centre of gravity must be computed first: its weight is the Mass used by every
            // ratio below, and its position is the point the inertia is shifted to.
            cg = Calculator.CGBlacklistFixedBody(ref tmd);
            inertia = Calculator.Inertia(ref tmd);
            // Shifts the inertia from the reference point to the centre of gravity, so the XX, YY,
            // ZZ and XZ entries read about the CG.
            inertia = Calculator.InertiaAbout(inertia, cg.Weight, cg.R0);
            // Kept unrounded here because StallSpeed on the following lines is computed from it.
            // Round later cuts it to two decimals.
            ClMax = Calculator.ClMax(ref tmd);
            // Overwrites the init value of 1 and can come back as 0. The guards further down
            // handle that case before dividing.
            WingArea = Calculator.TotalWingArea(ref tmd);
            MainWingArea = Calculator.MainWingArea(ref tmd);
            // The total span over all wings, so WingMAC below is total area over total span.
            WingSpan = Calculator.TotalWingSpan(ref tmd);
            // Stall speed uses the main wing area, not the total; a tailplane adds to WingArea but
            // not here.
            StallSpeed = Calculator.ExpectedAirspeed(Mass, MainWingArea, ClMax);
            // FromStandard converts from m/s, so a stall speed of 25 m/s becomes 90 km/h and, on
            // the next line, about 48.6 kt.
            StallSpeedKMH = (float)UnitCalculator.VelocityUnits.KilometersPerHour.FromStandard(StallSpeed);
            StallSpeedKT = (float)UnitCalculator.VelocityUnits.Knots.FromStandard(StallSpeed);
            Power = Calculator.TotalPower(ref tmd);
            // Power is in watts, so 100000 W gives PowerKW = 100. Round later leaves PowerKW as it
            // is but rounds Power and PowerHP.
            PowerKW = (float)UnitCalculator.PowerUnits.KiloWatt.FromStandard(Power);
            PowerHP = (float)UnitCalculator.PowerUnits.HorsePower.FromStandard(Power);
            // Comes from the tmd in newtons and feeds ThrustPerKG and ThrustRatio below. Power and
            // Thrust are separate totals, and each ratio uses only its own.
            Thrust = Calculator.TotalThrust(ref tmd);
            // WingMAC is the plain ratio area / span, for example 16 m² over 10 m gives 1.6 m.
            // With zero span the previous value is kept.
            if (WingSpan != 0)
                WingMAC = WingArea / WingSpan;
            // The wing loading uses the main wing area. With zero area it keeps its previous value
            // instead of becoming infinity.
            if (MainWingArea != 0)
            {
                // For example 1000 kg over a main wing of 16 m² gives 62.5 kg/m². With g about
                // 9.81, the next line gives about 613 N/m².
                WingLoadKG = Mass / MainWingArea;
                WingLoad = WingLoadKG * (float)NatureConstants.GravitationalAcceleration;
            }
            // Mass is never zero after init, but a tmd with zero CG weight would make these
            // divisions yield infinity or NaN.
            PowerPerKG = Power / Mass;
            // Both per-kilogram figures divide by the unrounded CG weight. 100000 W over 1000 kg
            // gives 100 W/kg, and 5000 N over 1000 kg gives 5.0 N/kg.
            ThrustPerKG = Thrust / Mass;
            // Thrust divided by weight, for example 5000 N / (1000 kg * 9.81) gives about 0.51.
            ThrustRatio = Thrust / (Mass * (float)NatureConstants.GravitationalAcceleration);
            // Evaluated at twice the stall speed and scaled by the chord, matching the property
            // descriptions.
            ReynoldsNr = Calculator.ReynoldsNumber(StallSpeed * 2) * WingMAC;
            // Both arguments are fixed, so this result does not depend on the tmd. The property it
            // fills is hidden from the grid.
            PhugoidDampening = Calculator.PhugoidDampening(0.4f, 0.01f);//[0.4;0.01]
            // Uses the unrounded stall speed doubled, the same speed the Reynolds and Mach numbers
            // use. The property is hidden from the grid.
            PhugoidFrequency = Calculator.PhugoidFrequency(StallSpeed * 2);
            // A MAC the user has not set is rebuilt from the wings each time, and stays flagged as
            // not set so a later tmd rebuilds it again.
            if (!mac.IsSet)
            {
                // Replaces only this field. The constructor copied mac out of its ref parameter,
                // so the caller's own variable keeps the earlier MAC.
                mac = Calculator.CreateDefinitionMAC(tmd);
                mac.IsSet = false;
            }
            // Rounding runs last, so the derived values above are computed from unrounded inputs.
            Round();
        }

        /// <summary>
        /// Rounds the stored values in place to their display precision. Mass reads from cg, so it
        /// is rounded through the CG call at the end. PowerKW, Thrust and the inertia matrix are
        /// not rounded here.
        /// </summary>
        private void Round()
        {
            // Math.Round rounds halves to even by default, so 1.4567 becomes 1.46 but an exact
            // 1.125 becomes 1.12.
            ClMax = (float)Math.Round(ClMax, 2);
            // The Mach number is computed here rather than in SetTmd, from the already unrounded
            // StallSpeed, so it must stay before StallSpeed is rounded below.
            MachNr = Calculator.MachNumber(StallSpeed * 2);
            // Rounded to a whole number, for example 1234567.8 becomes 1234568.
            ReynoldsNr = (float)Math.Round(ReynoldsNr);
            MachNr = (float)Math.Round(MachNr, 3);

            // Areas keep four decimals, so 16.123456 m² becomes 16.1235. The span and chord below
            // keep only two.
            WingArea = (float)Math.Round(WingArea, 4);
            MainWingArea = (float)Math.Round(MainWingArea, 4);
            WingSpan = (float)Math.Round(WingSpan, 2);
            WingMAC = (float)Math.Round(WingMAC, 2);
            WingLoad = (float)Math.Round(WingLoad, 2);
            WingLoadKG = (float)Math.Round(WingLoadKG, 2);

            // The km/h and knot values were converted from the unrounded speed, so each is rounded
            // on its own. A speed of 24.996 m/s shows as 25.00 m/s and 89.9856 km/h shows as 90.0.
            StallSpeed = (float)Math.Round(StallSpeed, 2);
            StallSpeedKMH = (float)Math.Round(StallSpeedKMH, 1);
            StallSpeedKT = (float)Math.Round(StallSpeedKT, 1);

            // Three decimals for watts and horsepower, one decimal for the per-kilogram figures
            // and the ratio, so a thrust-to-weight ratio of 0.51 shows as 0.5.
            Power = (float)Math.Round(Power, 3);
            PowerHP = (float)Math.Round(PowerHP, 3);
            PowerPerKG = (float)Math.Round(PowerPerKG, 1);
            ThrustPerKG = (float)Math.Round(ThrustPerKG, 1);
            ThrustRatio = (float)Math.Round(ThrustRatio, 1);

            // Rounds the CG position and weight, so Mass as shown is rounded too.
            Maths.Round(ref cg, 4);
        }

        #region Overview MAIN

        /// <summary>
        /// Writes only cg.Weight. Unlike the CG setter, it does not touch tmd.
        /// </summary>
        [System.ComponentModel.Category("Mass"),
         System.ComponentModel.DisplayName("Mass [kg]"),
         System.ComponentModel.Description("Changes the total mass of the aircraft. Higher masses result in greater inertia and more power consuption for level flight.")]
        public float Mass { get { return cg.Weight; } set { cg.Weight = value; } }
        /// <summary>
        /// A second view of the same cg.Weight, scaled by g. Entering 9810 N with g of 9.81 stores
        /// a mass of 1000 kg.
        /// </summary>
        [System.ComponentModel.Category("Weight"),
         System.ComponentModel.DisplayName("Weight [N]"),
         System.ComponentModel.Description("Force that the aircraft acts onto the ground when standing still.")]
        public float Weight { get { return cg.Weight * (float)NatureConstants.GravitationalAcceleration; } set { cg.Weight = value / (float)NatureConstants.GravitationalAcceleration; } }

        /// <summary>
        /// The center of gravity relative to the CG reference point. CG z-axis up is positive.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public OpenTK.Vector3 CG { get { return cg.R0; } set { cg.R0 = value; Calculator.SetCG(ref tmd, cg.R0); cg = Calculator.CGBlacklistFixedBody(ref tmd); } }

        /// <summary>
        /// Keeps Y and Z and routes the new X through the CG setter, so the change reaches tmd.
        /// Afterwards the getter returns whatever CGBlacklistFixedBody computes from the updated
        /// tmd, not the number that was typed.
        /// </summary>
        [System.ComponentModel.Category("Center of gravity"),
         System.ComponentModel.DisplayName("CGx [m]"),
         System.ComponentModel.Description("Shifts the center of gravity forwards (+) and backwards (-).")]
        public float CGx { get { return cg.R0.X; } set { CG = new Vector3(value, cg.R0.Y, cg.R0.Z); } }

        [System.ComponentModel.Category("Center of gravity"),
         System.ComponentModel.DisplayName("CGy [m]"),
         System.ComponentModel.Description("Shifts the center of gravity left (+) and right (-).")]
        public float CGy { get { return cg.R0.Y; } set { CG = new Vector3(cg.R0.X, value, cg.R0.Z); } }

        /// <summary>
        /// Goes through the same CG setter as CGx, so editing the height also recomputes the weight
        /// from tmd.
        /// </summary>
        [System.ComponentModel.Category("Center of gravity"),
         System.ComponentModel.DisplayName("CGz [m]"),
         System.ComponentModel.Description("Shifts the center of gravity up (+) and down (-).")]
        public float CGz { get { return cg.R0.Z; } set { CG = new Vector3(cg.R0.X, cg.R0.Y, value); } }

        /// <summary>
        /// Measures how far the CG lies behind LEMAC as a percentage of MAC, with x positive
        /// forward. For LEMAC 0.5, CG x 0.2 and MAC 1.2, it gives (0.5 − 0.2) × 100 / 1.2 = 25. The
        /// setter inverts this: 25 % gives x = 0.5 − 25 × 1.2 / 100 = 0.2. With a zero MAC the
        /// getter returns NaN and the setter does nothing.
        /// </summary>
        [System.ComponentModel.Category("Center of gravity"),
         System.ComponentModel.DisplayName("CG % MAC"),
         System.ComponentModel.Description("Center of gravity in respect to the mean aerodynamic chord.")]
        public float CGMAC { get { if (mac.MAC == 0) return float.NaN; return (mac.LEMAC - cg.R0.X) * 100 / mac.MAC; } set { if (mac.MAC == 0) return; CG = new Vector3(mac.LEMAC - value * mac.MAC / 100, cg.R0.Y, cg.R0.Z); } }

        /// <summary>
        /// Returned as text with the current culture's decimal separator and three decimals, so
        /// 1234.5678 shows as 1234.568. It is read-only because the values only change when SetTmd
        /// runs.
        /// </summary>
        [System.ComponentModel.Category("Inertia"),
         System.ComponentModel.DisplayName("Inertia XX [kg m^2]"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("Roll inertia around the center of gravity.")]
        public string InertiaXX { get { return inertia.Column0.X.ToString("0.000"); } }

        [System.ComponentModel.Category("Inertia"),
        System.ComponentModel.DisplayName("Inertia YY [kg m^2]"),
        System.ComponentModel.ReadOnly(true),
        System.ComponentModel.Description("Pitch inertia around the center of gravity.")]
        public string InertiaYY { get { return inertia.Column1.Y.ToString("0.000"); } }

        [System.ComponentModel.Category("Inertia"),
         System.ComponentModel.DisplayName("Inertia ZZ [kg m^2]"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("Yaw inertia around the center of gravity.")]
        public string InertiaZZ { get { return inertia.Column2.Z.ToString("0.000"); } }

        /// <summary>
        /// Column0.Z is the entry in the Z row of the X column. For a symmetric inertia tensor it
        /// equals the XZ product.
        /// </summary>
        [System.ComponentModel.Category("Inertia"),
         System.ComponentModel.DisplayName("Inertia XZ [kg m^2]"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("Product inertia of X and Z - beware that the usual convention requires the z-axis to point down. This is not the case for aerofly!")]
        public string InertiaXZ { get { return inertia.Column0.Z.ToString("0.000"); } }

        /// <summary>
        /// A plain auto-property. Setting it does not update PowerKW or PowerHP, which are separate
        /// stored values.
        /// </summary>
        [System.ComponentModel.Category("Propulsion"),
         System.ComponentModel.DisplayName("Power [W]"),
         System.ComponentModel.Description("Increases the total power of the engine for all combustion or electrical engines.")]
        public float Power { get; set; }

        [System.ComponentModel.Category("Propulsion"),
         System.ComponentModel.DisplayName("Power [kW]"),
         System.ComponentModel.Description("Increases the total power of the engine for all combustion or electrical engines.")]
        public float PowerKW { get; set; }

        [System.ComponentModel.Category("Propulsion"),
         System.ComponentModel.DisplayName("Power [hp]"),
         System.ComponentModel.Description("Increases the total power of the engine for all combustion or electrical engines.")]
        public float PowerHP { get; set; }

        [System.ComponentModel.Category("Propulsion"),
         System.ComponentModel.DisplayName("Thrust [N]"),
         System.ComponentModel.Description("Increases the total power of the engine for all jet-engines.")]
        public float Thrust { get; set; }

        /// <summary>
        /// ReadOnly only affects the grid. SetTmd still assigns it through the public setter.
        /// </summary>
        [System.ComponentModel.Category("Propulsion"),
         System.ComponentModel.DisplayName("Power per kg [W/kg]"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("Value for the aircrafts climb performance.")]
        public float PowerPerKG { get; set; }

        [System.ComponentModel.Category("Propulsion"),
         System.ComponentModel.DisplayName("Thrust per kg [N/kg]"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("Value for the aircrafts climb performance.")]
        public float ThrustPerKG { get; set; }

        [System.ComponentModel.Category("Propulsion"),
         System.ComponentModel.DisplayName("Thrust to weight ratio"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("Value for the aircrafts climb performance. A value greater than 1 means that the aircraft has enough thrust to accelerate straight upwards.")]
        public float ThrustRatio { get; set; }

        /// <summary>
        /// The total over all wings, tailplane included. It is used for WingMAC, while wing loading
        /// and stall speed use MainWingArea.
        /// </summary>
        [System.ComponentModel.Category("Aerodynamic"),
         System.ComponentModel.DisplayName("Wing Area [m²]"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("To change the wing area please edit the wings.")]
        public float WingArea { get; set; }

        [System.ComponentModel.Category("Aerodynamic"),
         System.ComponentModel.DisplayName("Main Wing Area [m²]"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("To change the wing area please edit the wings.")]
        public float MainWingArea { get; set; }

        [System.ComponentModel.Category("Aerodynamic"),
         System.ComponentModel.DisplayName("Wing Span [m]"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("To change the wing span please edit the wings.")]
        public float WingSpan { get; set; }

        [System.ComponentModel.Category("Aerodynamic"),
         System.ComponentModel.DisplayName("Mean Aerodynamic Chord (MAC) [m]"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("The average chord of the main wings.")]
        public float WingMAC { get; set; }

        [System.ComponentModel.Category("Aerodynamic"),
         System.ComponentModel.DisplayName("Wing loading [Pa] = [N/m²]"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("The aircrafts weigth (mass * g) divided by the main wing area.")]
        public float WingLoad { get; set; }

        [System.ComponentModel.Category("Aerodynamic"),
         System.ComponentModel.DisplayName("Wing loading [kg/m²]"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("The aircrafts mass divided by the main wing area.")]
        public float WingLoadKG { get; set; }

        [System.ComponentModel.Category("Aerodynamic"),
         System.ComponentModel.DisplayName("CL max - Maximum Lift Coefficient"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("The greater the value the slower the aircraft can fly without stalling. To change the lift coefficient please edit the StallRange of the airfoil")]
        public float ClMax { get; set; }

        /// <summary>
        /// The only assignment is in Round, before StallSpeed is rounded.
        /// </summary>
        [System.ComponentModel.Category("Aerodynamic"),
         System.ComponentModel.DisplayName("Mach Number"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("Fraction of the velocity divided by the speed of sound. If Mach equals 1 then the aircraft flies at the speed of sound. Compression effects are neglitable below Mach 0.3. (Calculated for twice the stall speed.)")]
        public float MachNr { get; set; }

        /// <summary>
        /// Holds a whole number after Round.
        /// </summary>
        [System.ComponentModel.Category("Aerodynamic"),
         System.ComponentModel.DisplayName("Reynolds Number"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("Compares the inertia forces to the viscosity forces. Airfoils under low Reynolds numbers tend to encounter laminar flow seperation with increased drag. Higher Reynolds numbers usually lead to lower drag coefficients. (Calculated for MAC, twice the stall speed.)")]
        public float ReynoldsNr { get; set; }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("Aerodynamic"),
         System.ComponentModel.DisplayName("AOA oscillation frequency [Hz]"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("Oscillation caused by an abrupt change in elevator input. Frequency is influenced by pitch stability, airspeed and ClAlpha")]
        public float AngleOfAttackOscillationFrequency { get; set; }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("Aerodynamic"),
         System.ComponentModel.DisplayName("AOA oscillation dampening"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("Oscillation caused by an abrupt change in elevator input. Dampening is dependant on the inverse of the frequency of the oscillation and pitch stability as well as airspeed.")]
        public float AngleOfAttackOscillationDampening { get; set; }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("Aerodynamic"),
         System.ComponentModel.DisplayName("Phugoid frequency [Hz]"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("Oscillation caused by the trade off between airspeed and altitude around a trimmed speed. Frequency is influenced by trimmed airspeed.")]
        public float PhugoidFrequency { get; set; }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("Aerodynamic"),
         System.ComponentModel.DisplayName("Phugoid dampening"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("Oscillation caused by the trade off between airspeed and altitude around a trimmed speed. Dampening is petter for worse lift/drag ratio.")]
        public float PhugoidDampening { get; set; }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("Aerodynamic"),
         System.ComponentModel.DisplayName("Spiral tendency"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("")]
        public float SpiralTendency { get; set; }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("Aerodynamic"),
         System.ComponentModel.DisplayName("Dutch roll frequency [Hz]"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("")]
        public float DutchRollFrequency { get; set; }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("Aerodynamic"),
         System.ComponentModel.DisplayName("Dutch roll dampening"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("")]
        public float DutchRollDampening { get; set; }

        /// <summary>
        /// In m/s, rounded to two decimals. The km/h and knot figures are converted from the
        /// unrounded value.
        /// </summary>
        [System.ComponentModel.Category("Speeds"),
         System.ComponentModel.DisplayName("Stall Speed [m/s]"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("Airspeed at which the stall of the airfoil just begins. Depending on the type of stall lower flying speeds are possible. Decrease the mass, increase the wing area or increase the maximum lift coefficient to change the stall speed.")]
        public float StallSpeed { get; set; }

        [System.ComponentModel.Category("Speeds"),
         System.ComponentModel.DisplayName("Stall Speed [km/h]"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("Airspeed at which the stall of the airfoil just begins. Depending on the type of stall lower flying speeds are possible. Decrease the mass, increase the wing area or increase the maximum lift coefficient to change the stall speed.")]
        public float StallSpeedKMH { get; set; }

        [System.ComponentModel.Category("Speeds"),
         System.ComponentModel.DisplayName("Stall Speed [kt]"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("Airspeed at which the stall of the airfoil just begins. Depending on the type of stall lower flying speeds are possible. Decrease the mass, increase the wing area or increase the maximum lift coefficient to change the stall speed.")]
        public float StallSpeedKT { get; set; }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("Flight time"),
         System.ComponentModel.DisplayName("Flight Time [hh:mm:ss]"),
         System.ComponentModel.ReadOnly(true),
         System.ComponentModel.Description("")]
        public TimeSpan FlightTime { get; set; }

        #endregion Overview MAIN

    }
}
