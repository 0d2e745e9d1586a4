namespace System.Native.DirectShow.Interfaces
{
    /// <summary>
    /// The CameraControlFlags are used to get the camera settings.
    /// </summary>
    internal enum CameraControlFlags
    {
        /// <summary>
        /// Camera setting will be performed automatic.
        /// </summary>
        Auto = 0x0001,
        /// <summary>
        /// Camera setting can be changed manually.
        /// </summary>
        Manual = 0x0002
    }
}
