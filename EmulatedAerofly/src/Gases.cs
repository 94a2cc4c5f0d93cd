using System;

namespace EmulatedAerofly
{
    /// <summary>
    /// Additional class to hold object of type Gas.
    /// </summary>
    public static class Gases
    {
        /// <summary>
        /// Dry air
        /// </summary>
        public static Gas DryAir = new Gas { Kappa = 1.402f, SpecificGasConstant = 287.058f, SutherlandsConstant = 120, ReferenceTemperature = 291.15, ReferenceViscosity = 18.27E-06, MeanFreePath = 1.512041288E-06, HeatCapacityIsobar = 1003.5f, HeatCapacityIsochore = 716.442f };
    }
    /// <summary>
    /// Gas class
    /// </summary>
    public class Gas
    {
        /// <summary>
        /// Poisson's ratio
        /// </summary>
        public float Kappa
        {
            get;
            set;
        }
        /// <summary>
        /// The specific gas constant
        /// </summary>
        public float SpecificGasConstant
        {
            get;
            set;
        }
        /// <summary>
        /// Heat Capacity at Isobar [P] in J/(kg*K)
        /// </summary>
        public float HeatCapacityIsobar
        {
            get;
            set;
        }
        /// <summary>
        /// Heat Capacity at Isochore [V] in J/(kg*K)
        /// </summary>
        public float HeatCapacityIsochore
        {
            get;
            set;
        }
        /// <summary>
        /// Sutherland's constant
        /// </summary>
        public double SutherlandsConstant
        {
            get;
            set;
        }
        /// <summary>
        /// Reference temperature in Kelvin
        /// </summary>
        public double ReferenceTemperature
        {
            get;
            set;
        }
        /// <summary>
        /// Reference viscosity in Pa * s
        /// </summary>
        public double ReferenceViscosity
        {
            get;
            set;
        }
        public double MeanFreePath
        {
            get;
            set;
        }
        /// <summary>
        /// Temperature in K. Sutherland's law, with the exponent 3/2. At ReferenceTemperature it
        /// returns ReferenceViscosity unchanged.
        /// </summary>
        public double DynamicViscosity(float temperature)
        {
            return this.ReferenceViscosity * (this.ReferenceTemperature + this.SutherlandsConstant) / (temperature + this.SutherlandsConstant) * Math.Pow(temperature / this.ReferenceTemperature, 1.5);
        }
        /// <summary>
        /// Density in kg/m^3. A density of zero gives an infinite result.
        /// </summary>
        public double KinematicViscosity(float density, float temperature)
        {
            return this.DynamicViscosity(temperature) / density;
        }
    }
}
