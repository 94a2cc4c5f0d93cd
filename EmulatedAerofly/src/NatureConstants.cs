/*
 * Physical constants as read-only static double properties. Each getter recomputes its value on
 * every read, and nothing is stored. ISA.PressureAt combines GravitationalAcceleration,
 * MolarMassEarth and UniversalGasConstant into the barometric exponent g*M/R, so changing any of
 * those three shifts every pressure and density the atmosphere model returns.
 */
using System;

namespace EmulatedAerofly
{
    /// <summary>
    /// Defines natural constants
    /// </summary>
    public static class NatureConstants
    {
        /// <summary>
        /// c
        /// </summary>
        public static double SpeedOfLight
        {
            get
            {
                return 299792458;
            }
        }
        /// <summary>
        /// h
        /// </summary>
        public static double PlanckConstant
        {
            get
            {
                // Built as a mantissa times Math.Pow(10, exponent), like the other scaled
                // constants here, so the double may differ in its last bits from the same number
                // written as a literal.
                return 6.6260695729 * Math.Pow(10, -34);
            }
        }
        /// <summary>
        /// NA
        /// </summary>
        public static double AvogadroConstant
        {
            get
            {
                return 6.0221412927 * Math.Pow(10, 23);
            }
        }
        /// <summary>
        /// kB
        /// </summary>
        public static double BoltzmannConstant
        {
            get
            {
                return 1.380648813 * Math.Pow(10, -23);
            }
        }
        /// <summary>
        /// F
        /// </summary>
        public static double FaradayConstant
        {
            get
            {
                return 9.6485339924 * Math.Pow(10, 4);
            }
        }
        /// <summary>
        /// R
        /// </summary>
        public static double UniversalGasConstant
        {
            get
            {
                // Together with GravitationalAcceleration and MolarMassEarth, this gives g*M/R of
                // about 0.0342 K/m in ISA.PressureAt.
                return 8.314461708068848;
            }
        }
        /// <summary>
        /// Sigma
        /// </summary>
        public static double StefanBoltzmannConstant
        {
            get
            {
                // Derived rather than stored, as pi^2 * kB^4 / (60 * hbar^3 * c^2) with hbar = h /
                // (2 pi). It therefore follows any change to BoltzmannConstant, PlanckConstant or
                // SpeedOfLight, at the cost of four Math.Pow calls per read.
                return Math.Pow(Math.PI, 2) * Math.Pow(BoltzmannConstant, 4) / (60 * Math.Pow((PlanckConstant / (2 * Math.PI)), 3) * Math.Pow(SpeedOfLight, 2));
            }
        }
        /// <summary>
        /// e
        /// </summary>
        public static double ElementaryCharge
        {
            get
            {
                return 1.60217656535 * Math.Pow(10, -19);
            }
        }
        /// <summary>
        /// Atomic Mass Unit
        /// </summary>
        public static double AtomicMassConstant
        {
            get
            {
                return 1.66053892173 * Math.Pow(10, -27);
            }
        }
        /// <summary>
        /// m(e)
        /// </summary>
        public static double ElectronMass
        {
            get
            {
                return 9.109382914 * Math.Pow(10, -31);
            }
        }
        /// <summary>
        /// m(p)
        /// </summary>
        public static double ProtonMass
        {
            get
            {
                return 1.67262177774 * Math.Pow(10, -27);
            }
        }
        /// <summary>
        /// M
        /// </summary>
        public static double MolarMass
        {
            get
            {
                return 1 * Math.Pow(10, -3);
            }
        }
        /// <summary>
        /// G
        /// </summary>
        public static double GravitationConstant
        {
            get
            {
                return 6.673848 * Math.Pow(10, -11);
            }
        }
        /// <summary>
        /// Standard Gravitational Acceleration on Earth. Surface of Earth.
        /// </summary>
        public static double GravitationalAcceleration
        {
            get
            {
                // With the troposphere lapse rate of -0.0065 K/m, the exponent -g*M/(R*L) in
                // ISA.PressureAt comes to about 5.256, which sets the pressure curve up to 11000
                // m.
                return 9.806650161743164;
            }
        }
        /// <summary>
        /// Earth Molar Mass
        /// </summary>
        public static double MolarMassEarth
        {
            get
            {
                return 0.02896440029144287;
            }
        }
    }
}
