namespace System.Native.WMI
{
    /// <summary>
    /// Win32_SystemMemoryResource is the base class for all system memory definitions.
    /// </summary>
    [AMENDMENT]
    [Abstract]
    [System.Runtime.InteropServices.Guid("8502C4CE-5FBB-11D2-AAC1-006008C78BC7")]
    internal abstract class Win32_SystemMemoryResource : CIM_MemoryMappedIO
    {
        #region Protected constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="managementObject">Management object to wrap in this instance.</param>
        protected Win32_SystemMemoryResource(DisposableValue<System.Management.ManagementBaseObject> managementObject)
            : base(managementObject)
        {
        }

        #endregion
    }
}
