using System;
using OpenTK;
using System.Runtime.Serialization;


namespace EmulatedAerofly
{
    #region structs
    /// <summary>
    /// Definition for the mean or median aerodynamic chord (MAC).
    /// </summary>
    [Serializable]
    public struct DefinitionMAC : ISerializable
    {
        #region constructor
        public DefinitionMAC(float lemac, float mac, bool isSet)
        {
            LEMAC = lemac;
            MAC = mac;
            IsSet = isSet;
        }
        #endregion
        #region variables
        /// <summary>
        /// Flag to define wether the settings have changed compared to the default values.
        /// </summary>
        public bool IsSet
        {
            get;
            set;
        }
        /// <summary>
        /// Mean or median aerodynamic chord.
        /// </summary>
        public float MAC
        {
            get;
            set;
        }
        /// <summary>
        /// Position of the leading edge of the mean aerodynamic chord (LEMAC).
        /// </summary>
        public float LEMAC
        {
            get;
            set;
        }
        #endregion
        #region methods
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The key names must match those read in the serialisation constructor; renaming one
            // makes existing serialised data unreadable.
            info.AddValue("IsSet", IsSet);
            info.AddValue("MAC", MAC);
            info.AddValue("LEMAC", LEMAC);
        }
        /// <summary>
        /// Called by the serializer. A missing key throws, so data written without one of these
        /// three entries cannot be read.
        /// </summary>
        public DefinitionMAC(SerializationInfo info, StreamingContext ctxt)
        {
            this.IsSet = (bool)info.GetValue("IsSet", typeof(bool));
            this.MAC = (float)info.GetValue("MAC", typeof(float));
            this.LEMAC = (float)info.GetValue("LEMAC", typeof(float));
        }
        #endregion
    }
    #endregion
}
