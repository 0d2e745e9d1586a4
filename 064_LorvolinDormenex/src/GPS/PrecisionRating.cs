namespace Lorvolin.Dormenex.GPS {
    /// <summary>
    /// The horizontal precision ratings of the GPS device.
    /// Unknown (0), Ideal (1), Excellent (2), Good (3), Moderate (4), Fair (5), Poor (6).
    /// </summary>
    [System.Obsolete("GPS API is deprecated")]
    public enum PrecisionRating {
        /// <summary>
        /// Unknown
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        Unknown,
        /// <summary>
        /// Ideal
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        Ideal,
        /// <summary>
        /// Excellent
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        Excellent,
        /// <summary>
        /// Good
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        Good,
        /// <summary>
        /// Moderate
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        Moderate,
        /// <summary>
        /// Fair
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        Fair,
        /// <summary>
        /// Poor
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        Poor
    }//public enum PrecisionRating
}//namespace Lorvolin.Dormenex.GPS
