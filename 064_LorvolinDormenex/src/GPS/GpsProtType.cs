namespace Lorvolin.Dormenex.GPS {
    /// <summary>
    /// Members take implicit values 0, 1 and 2 in declaration order, so reordering or inserting
    /// members changes the numbers callers see.
    /// </summary>
    [System.Obsolete("GPS API is deprecated")]
    public enum GpsProtType {
        /// <summary>
        /// SiRF protocol
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        GpsProtType_SiRF,
        /// <summary>
        /// NMEA protocol
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        GpsProtType_NMEA,
        /// <summary>
        /// Unknown
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        GpsProtType_Unknown,
    }//public enum GpsProtType
}//namespace Lorvolin.Dormenex.GPS
