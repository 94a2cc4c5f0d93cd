/*
 * Holds a latitude/longitude bounding box as four edge values plus a radius. Its corner properties
 * read or write two edges at once, so setting NorthWestCorner and SouthEastCorner fills all four
 * edges.
 */
namespace EmulatedAerofly
{
    public class CalculationResult
    {
        private double north, south, east, west;
        public CalculationResult()
        {
            north = 0.0;
            south = 0.0;
            east = 0.0;
            west = 0.0;
        }

        public double North { get { return north; } set { north = value; } }
        public double South { get { return south; } set { south = value; } }
        public double East { get { return east; } set { east = value; } }
        public double West { get { return west; } set { west = value; } }
        public double Radius { get; set; }


        /// <summary>
        /// CoordinateSet takes latitude first, so each corner passes its north or south edge as
        /// latitude and its east or west edge as longitude. The getter builds a new struct each
        /// time, so the value it returns is detached from the edges.
        /// </summary>
        public CoordinateSet NorthWestCorner { get { return new CoordinateSet(north, west); } set { North = value.Latitude; West = value.Longitude; } }
        public CoordinateSet SouthWestCorner { get { return new CoordinateSet(south, west); } set { South = value.Latitude; West = value.Longitude; } }
        public CoordinateSet SouthEastCorner { get { return new CoordinateSet(south, east); } set { South = value.Latitude; East = value.Longitude; } }
        public CoordinateSet NorthEastCorner { get { return new CoordinateSet(north, east); } set { North = value.Latitude; East = value.Longitude; } }
    }
}
