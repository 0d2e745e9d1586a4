namespace Lorvolin.Dormenex.GPS {
    /// <summary>
    /// Specifies the hemisphere for a coordinate.
    /// </summary>
    [System.Obsolete("GPS API is deprecated")]
    public enum Hemisphere {
        /// <summary>
        /// North Latitude
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        North,
        /// <summary>
        /// South Latitude
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        South,
        /// <summary>
        /// East Longitude
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        East,
        /// <summary>
        /// West Longitude
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        West,
    }//public enum Hemisphere
}//namespace Lorvolin.Dormenex.GPS
