namespace Lorvolin.Dormenex.GPS {
    /// <summary>
    /// Specifies a unit to measure a distance.
    /// </summary>
    [System.Obsolete("GPS API is deprecated")]
    public enum DistanceUnit {
        /// <summary>
        /// Kilometers
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        Kilometers,
        /// <summary>
        /// Meters
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        Meters,
        /// <summary>
        /// Miles
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        Miles,
        /// <summary>
        /// Feet
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        Feet
    } //public enum DistanceUnit
}//namespace Lorvolin.Dormenex.GPS
