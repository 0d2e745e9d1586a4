namespace System.Native.WMI
{
    /// <summary>
    /// Win32_DeviceMemoryAddress represents the address of device memory on the system.
    /// </summary>
    [DynamicAttribute]
    [ProviderAttribute("CIMWin32")]
    [AMENDMENT]
    [System.Runtime.InteropServices.Guid("8502C4CF-5FBB-11D2-AAC1-006008C78BC7")]
    internal class Win32_DeviceMemoryAddress : Win32_SystemMemoryResource
    {
        #region Public properties

        /// <summary>
        /// Caption (short description) of the object.
        /// </summary>
        public override string Caption
        {
            get
            {
                return ManagementObject.GetValue<string>("Caption");
            }
        }

        /// <summary>
        /// Class name of the object.
        /// </summary>
        public override string CreationClassName
        {
            get
            {
                return ManagementObject.GetValue<string>("CreationClassName");
            }
        }

        /// <summary>
        /// Class name of the computing system.
        /// </summary>
        public override string CSCreationClassName
        {
            get
            {
                // WMI matches property names without regard to case, so "CsCreationClassName" and
                // "CsName" read the same values as the schema's CS spellings.
                return ManagementObject.GetValue<string>("CsCreationClassName");
            }
        }

        /// <summary>
        /// Name of the computing system.
        /// </summary>
        public override string CSName
        {
            get
            {
                return ManagementObject.GetValue<string>("CsName");
            }
        }

        /// <summary>
        /// Description of the object.
        /// </summary>
        public override string Description
        {
            get
            {
                return ManagementObject.GetValue<string>("Description");
            }
        }

        /// <summary>
        /// Final address in a range. This property is inherited from CIM_SystemResource.
        /// </summary>
        public override ulong EndingAddress
        {
            get
            {
                // EndingAddress is the final address inside the range, so the range is inclusive.
                // For example, 0xA0000 to 0xBFFFF covers 0xBFFFF - 0xA0000 + 1 = 0x20000 bytes
                // (128 KiB). A range ending at ulong.MaxValue makes that + 1 overflow, so compute
                // sizes in checked context or treat the top address as a special case.
                return ManagementObject.GetValue<ulong>("EndingAddress");
            }
        }

        /// <summary>
        /// Installation date (mm/dd/yy).
        /// </summary>
        public override DateTime InstallDate
        {
            get
            {
                // DateTime cannot be null, so an absent install date arrives as whatever DateTime
                // GetValue returns. Callers must not rely on a null check.
                return ManagementObject.GetValue<DateTime>("InstallDate");
            }
        }

        /// <summary>
        /// Type of memory addressed (this information is only available on Intel based platforms).
        /// </summary>
        public string MemoryType
        {
            // MemoryType is declared here, not overridden. It is reachable only through a
            // Win32_DeviceMemoryAddress reference, never through the base types.
            get
            {
                return ManagementObject.GetValue<string>("MemoryType");
            }
        }

        /// <summary>
        /// Inherited from CIM_ManagedSystemElement. The label by which the object is known.
        /// When subclassed, this property can be overridden to be a key property.
        /// </summary>
        public override string Name
        {
            get
            {
                return ManagementObject.GetValue<string>("Name");
            }
        }

        /// <summary>
        /// Starting address of the range. This property inherits from CIM_SystemResource.
        /// </summary>
        public override ulong StartingAddress
        {
            get
            {
                // Read as ulong so addresses above 4 GB stay whole. Compare it with EndingAddress
                // only as an unsigned value.
                return ManagementObject.GetValue<ulong>("StartingAddress");
            }
        }

        /// <summary>
        /// Current status of the object. Status can be OK, Error, Degraded, Unknown, Pred Fail, Starting, Stopping, Service, Stressed,
        /// NonRecover, No Contact and Lost Comm. This property is inherited from CIM_ManagedSystemElement.
        /// </summary>
        public override string Status
        {
            get
            {
                return ManagementObject.GetValue<string>("Status");
            }
        }

        #endregion

        #region Internal constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="managementObject">Management object to wrap in this instance.</param>
        internal Win32_DeviceMemoryAddress(DisposableValue<System.Management.ManagementBaseObject> managementObject)
            : base(managementObject)
        {
        }

        #endregion
    }
}
