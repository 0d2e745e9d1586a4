namespace Lorvolin.Dormenex.GPS{
    /// <summary>
    /// Specifies the direction along the compass.
    /// </summary>
    [System.Obsolete("GPS API is deprecated")]
    public enum Direction {
        /// <summary>
        /// North
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        North,
        /// <summary>
        /// North - Northeast
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        NorthNortheast,
        /// <summary>
        /// Northeast
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        Northeast,
        /// <summary>
        /// East - Northeast
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        EastNortheast,
        /// <summary>
        /// East
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        East,
        /// <summary>
        /// East - Southeast
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        EastSoutheast,
        /// <summary>
        /// Southeast
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        Southeast,
        /// <summary>
        /// South - Southeast
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        SouthSoutheast,
        /// <summary>
        /// South
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        South,
        /// <summary>
        /// South - Southwest
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        SouthSouthwest,
        /// <summary>
        /// Southwest
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        Southwest,
        /// <summary>
        /// West - Southwest
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        WestSouthwest,
        /// <summary>
        /// West
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        West,
        /// <summary>
        /// West - Northwest
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        WestNorthwest,
        /// <summary>
        /// Northwest
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        Northwest,
        /// <summary>
        /// North - Northwest
        /// </summary>
        [System.Obsolete("GPS API is deprecated")]
        NorthNorthwest
    }//enum Direction
}//namespace Lorvolin.Dormenex.GPS
