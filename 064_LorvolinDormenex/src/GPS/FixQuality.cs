namespace Lorvolin.Dormenex.GPS {
    /// <summary>
    /// Specifies the quality of fix.
    /// </summary>
    [System.Obsolete("GPS API is deprecated")]
    public enum FixQuality {
        /// <summary>
        /// No Fix
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        FixQuality_Nofix,
        /// <summary>
        /// GPS 
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        FixQuality_Gps,
        /// <summary>
        /// Differential GPS
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        FixQuality_Dgps,
        /// <summary>
        /// Unknown
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        FixQuality_Unknown
    }//public enum FixQuality
}//namespace Lorvolin.Dormenex.GPS
