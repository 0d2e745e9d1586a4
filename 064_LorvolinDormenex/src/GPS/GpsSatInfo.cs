namespace Lorvolin.Dormenex.GPS {
    /// <summary>
    /// Include the status of satellite information.
    /// The information is received from a GPS device.
    /// </summary>
    [System.Obsolete("GPS API is deprecated")]
    public struct GpsSatInfo{
        /// <summary>
        /// A value that indicates a channel number
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        public int PRN;
        /// <summary>
        /// A value that indicates a elevation
        /// </summary>        
        [System.Obsolete("GPS API is deprecated")]
        public int Elevation;
        /// <summary>
        /// A value that indicates an azimuth
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        public int Azimuth;
        /// <summary>
        /// A value that indicates a carrier-to-noise ratio
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        public int SNR;
        /// <summary>
        /// Whether or not the satellite is in use
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        public bool used;
    }
}//namespace Lorvolin.Dormenex.GPS
