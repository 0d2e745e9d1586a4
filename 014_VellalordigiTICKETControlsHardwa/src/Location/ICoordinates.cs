namespace Vellalor.digiTICKET.Controls.Hardware.Location
{
    /// <summary>
    /// Provides an interface for a pair of coordinates.
    /// </summary>
    public interface ICoordinates
    {
        /// <summary>
        /// Gets the latitude.
        /// </summary>
        /// <value>
        /// The latitude.
        /// </value>
        double? Latitude { get; }

        /// <summary>
        /// Gets the longitude.
        /// </summary>
        /// <value>
        /// The longitude.
        /// </value>
        double? Longitude { get; }
    }
}
