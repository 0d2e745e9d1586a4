namespace Lorvolin.Dormenex.GPS {
    /// <summary>
    /// Specifies the mode of fix.
    /// </summary>
    [System.Obsolete("GPS API is deprecated")]
    public enum FixMode {
        /// <summary>
        /// No fix
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        FixMode_Nofix = 1,
        /// <summary>
        /// 2D
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        FixMode_2D,
        /// <summary>
        /// 3D
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        FixMode_3D,
        /// <summary>
        /// Unknown
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]        
        FixMode_Unknown
    }//public enum FixMode
}//namespace Lorvolin.Dormenex.GPS
