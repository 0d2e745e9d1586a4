namespace Lorvolin.Dormenex.GPS {
    /// <summary>
    /// Specifies the status of fix.
    /// </summary>
    [System.Obsolete("GPS API is deprecated")]
    public enum FixStatus {
        /// <summary>
        /// Not connected
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        FixStatus_Notconnected,
        /// <summary>
        /// Connected
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        FixStatus_Connected,
        /// <summary>
        /// Searching
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        FixStatus_Search
    }//public enum FixStatus
}//namespace Lorvolin.Dormenex.GPS
