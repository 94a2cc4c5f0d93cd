namespace EmulatedAerofly
{
    /// <summary>
    /// Name lists of the simulator's file format: object classes by category and parameter names
    /// by meaning.
    /// </summary>
    public static class DictionaryDatabase
    {
        /// <summary>
        /// Classes of connection objects that join the bodies named in Body0 and Body1.
        /// </summary>
        public static string[] CatConnection = new string[]
        {
            "hinge",
            "joint",
            "balljoint",
            "fixedjoint",
            "sliderjoint",
            "spring"
        };

        /// <summary>
        /// Classes of propulsion objects.
        /// </summary>
        public static string[] CatPropulsion = new string[]
        {
            "engine",
            "motor",
            "electricmotor",
            "turboprop",
            "jetengine",
            "turbofan",
            "propeller"
        };

        /// <summary>
        /// Propulsion classes whose power is read from PowerMax or RatedPower.
        /// </summary>
        public static string[] CatEnginePower = new string[]
        {
            "engine",
            "motor",
            "electricmotor",
            "turboprop"
        };

        /// <summary>
        /// Propulsion classes whose thrust is read from MaximumThrust.
        /// </summary>
        public static string[] CatEngineThrust = new string[]
        {
            "jetengine",
            "turbofan"
        };

        /// <summary>
        /// 3D vector parameters that hold an object's position.
        /// </summary>
        public static string[] ParamPosition = new string[]
        {
            "R0",
            "Position"
        };

        /// <summary>
        /// Parameters that list geometry names.
        /// </summary>
        public static string[] ParamRefGeometry = new string[]
        {
            "GeometryList",
            "Geometry"
        };
    }
}
