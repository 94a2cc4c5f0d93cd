using System;
using System.Collections.Generic;
using System.Linq;

namespace EmulatedAerofly
{
    /// <summary>
    /// ICAO Standard Atmosphere Layer
    /// </summary>
    public class AtmosphereLayer
    {
        /// <summary>
        /// Base geopotential altitude in m
        /// </summary>
        public float BaseGeopotentialAltitudeAboveMSL
        {
            get;
            set;
        }
        /// <summary>
        /// Base geometric altitude in m
        /// </summary>
        public float BaseGeometricAltitudeAboveMSL
        {
            get;
            set;

        }
        /// <summary>
        /// Temperature lapse L[i] in K/m
        /// </summary>
        public float ThermalLapseRate
        {
            get;
            set;

        }
        /// <summary>
        /// Temperature T[i] in K
        /// </summary>
        public float BaseTemerature
        {
            get;
            set;
        } 
    }
    public static class ISA
    {
        #region variables
        public static float PressureSeaLevel //in Pa
        {
            get
            {
                return 101325f;
            }
        }
        public static float AirDensitySeaLevel //in kg / m^3
        {
            get
            {
                return 1.225f;
            }
        }
        #endregion
        #region layers
        /// <summary>
        /// ICAO Standard Atmosphere: Troposphere
        /// </summary>
        public static AtmosphereLayer Troposhere = new AtmosphereLayer { BaseGeometricAltitudeAboveMSL = 0, BaseGeopotentialAltitudeAboveMSL = 0, BaseTemerature = 288.15f, ThermalLapseRate = -6.5f / 1000 };
        /// <summary>
        /// ICAO Standard Atmosphere: Tropopause
        /// </summary>
        public static AtmosphereLayer Tropopause = new AtmosphereLayer { BaseGeometricAltitudeAboveMSL = 11000, BaseGeopotentialAltitudeAboveMSL = 11019, BaseTemerature = 216.65f, ThermalLapseRate = 0 };
        /// <summary>
        /// ICAO Standard Atmosphere: Lower Stratosphere
        /// </summary>
        public static AtmosphereLayer StratosphereLower = new AtmosphereLayer { BaseGeometricAltitudeAboveMSL = 20000, BaseGeopotentialAltitudeAboveMSL = 20063, BaseTemerature = 216.65f, ThermalLapseRate = 1f / 1000 };
        /// <summary>
        /// ICAO Standard Atmosphere: Upper Stratosphere
        /// </summary>
        public static AtmosphereLayer StratosphereUpper = new AtmosphereLayer { BaseGeometricAltitudeAboveMSL = 32000, BaseGeopotentialAltitudeAboveMSL = 32162, BaseTemerature = 228.15f, ThermalLapseRate = 2.8f / 1000 };
        /// <summary>
        /// ICAO Standard Atmosphere: Stratopause
        /// </summary>
        public static AtmosphereLayer Stratopause = new AtmosphereLayer { BaseGeometricAltitudeAboveMSL = 47000, BaseGeopotentialAltitudeAboveMSL = 47350, BaseTemerature = 270.65f, ThermalLapseRate = 0 };
        /// <summary>
        /// ICAO Standard Atmosphere: Lower Mesosphere
        /// </summary>
        public static AtmosphereLayer MesosphereLower = new AtmosphereLayer { BaseGeometricAltitudeAboveMSL = 51000, BaseGeopotentialAltitudeAboveMSL = 51413, BaseTemerature = 270.65f, ThermalLapseRate = -2.8f / 1000 };
        /// <summary>
        /// ICAO Standard Atmosphere: Upper Mesosphere
        /// </summary>
        public static AtmosphereLayer MesosphereUpper = new AtmosphereLayer { BaseGeometricAltitudeAboveMSL = 71000, BaseGeopotentialAltitudeAboveMSL = 71802, BaseTemerature = 214.65f, ThermalLapseRate = -2f / 1000 };
        /// <summary>
        /// ICAO Standard Atmosphere: Mesopause
        /// </summary>
        public static AtmosphereLayer Mesopause = new AtmosphereLayer { BaseGeometricAltitudeAboveMSL = 84852, BaseGeopotentialAltitudeAboveMSL = 86000, BaseTemerature = 186.87f, ThermalLapseRate = 0 };
        #endregion
        //information taken from: http://www.ae.msstate.edu/mse/ae3213/Stdatmos.html and http://www.pdas.com/atmos.html
        #region properties
        /// <summary>
        /// Upper bound of the ICAO Standard Atmosphere
        /// </summary>
        public static float MaxHeight
        {
            get
            {
                // The Mesopause base, 84852 m geometric.
                return Mesopause.BaseGeometricAltitudeAboveMSL;
            }
        }
        /// <summary>
        /// ICAO Atmosphere Layers
        /// </summary>
        public static List<AtmosphereLayer> Atmosphere = new List<AtmosphereLayer> { Troposhere, Tropopause, StratosphereLower, StratosphereUpper, Stratopause, MesosphereLower, MesosphereUpper, Mesopause };
        #endregion
        #region Methods
        /// <summary>
        /// Gives the Temperature at a certain geomatric altitude above mean sea level.
        /// </summary>
        /// <param name="altitude">geometric altitude above MSL in m</param>
        /// <returns>Temperature in K</returns>
        public static float TemperatureAt(float altitude)
        {
            float L = 0; //Lapse Rate
            float T = Troposhere.BaseTemerature; //Base temperature of the respective atmospheric layer.
            float h = Troposhere.BaseGeometricAltitudeAboveMSL; // Base altitude above MSL of the respective atmospheric layer.
            // Below sea level the troposphere lapse rate is extrapolated, so -500 m gives 288.15 +
            // 3.25 = 291.4 K.
            if (altitude < 0)
            {
                Console.WriteLine("NatureEnvironment: TemperatureAt(): altitude < 0, ISA is not defined below MSL. Using Troposphere definition.", 5);
                T = Troposhere.BaseTemerature;
                L = Troposhere.ThermalLapseRate;
            }
            else
            {
                // The layer list must stay in ascending altitude order because the search stops at
                // the first layer above the altitude. The last entry is never selected, so
                // altitudes above 71000 m keep extrapolating the layer below it.
                for (int n = 0; n < ISA.Atmosphere.Count - 1; n++)
                {
                    if (altitude >= Atmosphere[n].BaseGeometricAltitudeAboveMSL)
                    {
                        T = Atmosphere[n].BaseTemerature;
                        L = Atmosphere[n].ThermalLapseRate;
                        h = Atmosphere[n].BaseGeometricAltitudeAboveMSL;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            // Example: 5000 m gives 288.15 - 0.0065 * 5000 = 255.65 K.
            return T + L * (altitude - h);
        }
        /// <summary>
        /// Gives the pressure at a certain geometric altitude above mean sea level.
        /// </summary>
        /// <param name="altitude">geometric altitude above MSL in m</param>
        /// <returns>Air pressure in Pa</returns>
        public static float PressureAt(float altitude)
        {
            double pressure = PressureSeaLevel;
            double gMR = NatureConstants.GravitationalAcceleration * NatureConstants.MolarMassEarth / NatureConstants.UniversalGasConstant;
            // The layers TemperatureAt uses are crossed up to the altitude. A layer with lapse rate L
            // scales the pressure by (T_top / T_base)^(-gM/(RL)), an isothermal layer by
            // exp(-gM * dh / (RT)). 11000 m gives about 22630 Pa.
            for (int n = 0; n < Atmosphere.Count - 1; n++)
            {
                float h = Atmosphere[n].BaseGeometricAltitudeAboveMSL;
                float T = Atmosphere[n].BaseTemerature;
                float L = Atmosphere[n].ThermalLapseRate;
                float top = n < Atmosphere.Count - 2 ? Math.Min(altitude, Atmosphere[n + 1].BaseGeometricAltitudeAboveMSL) : altitude;
                pressure *= L == 0 ? Math.Exp(-gMR * (top - h) / T) : Math.Pow((T + L * (top - h)) / T, -gMR / L);
                if (top == altitude) break;
            }
            return Convert.ToSingle(pressure);
        }
        public static float DensityAt(float altitude)
        {
            // The gas law from sea level, with the pressure and temperature of the altitude's
            // layer: rho = rho0 * (p / p0) * (T0 / T). Sea level gives AirDensitySeaLevel.
            return AirDensitySeaLevel * PressureAt(altitude) / PressureSeaLevel * Troposhere.BaseTemerature / TemperatureAt(altitude);
        }
        #endregion
    }
}
