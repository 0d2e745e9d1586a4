namespace Lorvolin.Dormenex.GPS {
    /// <summary>
    /// Specifies a unit to measure a speed.
    /// </summary>
    [System.Obsolete("GPS API is deprecated")]
    public enum SpeedUnit {
        /// <summary>
        /// Knots
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        Knots,
        /// <summary>
        /// Miles per hour
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        MilesPerHour,
        /// <summary>
        /// Kilometers per hour 
        /// </summary>        
        [System.Obsolete("GPS API is deprecated")]
        KilometerPerHour
    }//public enum SpeedUnit
}//namespace Lorvolin.Dormenex.GPS
