namespace Lorvolin.Dormenex.GPS {
    /// <summary>
    /// Specifies the selection mode for fix.
    /// </summary>
    [System.Obsolete("GPS API is deprecated")]
    public enum FixSelection {
        /// <summary>
        /// Manual selection
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        FixSelection_Manual,
        /// <summary>
        /// Automatic selection
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        FixSelection_Auto,
        /// <summary>
        /// Unknown
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        FixSelection_Unknown
    }//public enum FixSelection
}//namespace Lorvolin.Dormenex.GPS
