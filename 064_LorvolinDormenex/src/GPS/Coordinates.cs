namespace Lorvolin.Dormenex.GPS
{
    /// <summary>
    /// A GPS reading: latitude, longitude, altitude and the altitude's unit.
    /// </summary>
    public class Coordinates
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double Altitude { get; set; }

        public string AltUnitType { get; set; }

        public void Reset()
        {
            Latitude = 0;
            Longitude = 0;
            Altitude = 0;
            AltUnitType = null;
        }
    }
}
