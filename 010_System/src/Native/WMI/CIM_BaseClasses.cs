/*
 * Abstract wrappers give typed, read-only properties to WMI instances of file, controller, desktop
 * monitor, memory-mapped I/O and network connection classes. Each constructor passes its
 * DisposableValue<ManagementBaseObject> up to its base class, which keeps the underlying object.
 * Every property is abstract, so a concrete subclass decides how each one is read from that
 * object. CIM_Controller and Win32_NetworkConnection add no members of their own and only fix
 * where their subclasses sit in the hierarchy.
 */
using System.Management;

namespace System.Native.WMI
{
    /// <summary>WMI CIM_LogicalFile: a named collection of data or code on a file system.</summary>
    internal abstract class CIM_LogicalFile : CIM_LogicalElement
    {
        /// <summary>
        /// The wrapped object goes to CIM_LogicalElement unchanged and no property is read here, so
        /// nothing touches WMI until a subclass getter runs.
        /// </summary>
        protected CIM_LogicalFile(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject)
        {
        }
        public abstract uint AccessMask { get; }
        public abstract bool Archive { get; }
        public abstract bool Compressed { get; }
        public abstract string CompressionMethod { get; }
        public abstract string CreationClassName { get; }
        /// <summary>
        /// WMI stores datetime properties as DMTF strings, so an implementation has to convert
        /// them; GetValue&lt;DateTime&gt; in ManagementBaseObjectExtends does this through
        /// ManagementDateTimeConverter.
        /// </summary>
        public abstract DateTime CreationDate { get; }
        public abstract string CSCreationClassName { get; }
        public abstract string CSName { get; }
        public abstract string Drive { get; }
        public abstract string EightDotThreeFileName { get; }
        public abstract bool Encrypted { get; }
        public abstract string EncryptionMethod { get; }
        public abstract string Extension { get; }
        public abstract string FileName { get; }
        /// <summary>
        /// FileSize and InUseCount are WMI uint64 values, hence ulong; a file larger than 4 GB
        /// would not fit in a uint.
        /// </summary>
        public abstract ulong FileSize { get; }
        public abstract string FileType { get; }
        public abstract string FSCreationClassName { get; }
        public abstract string FSName { get; }
        public abstract bool Hidden { get; }
        public abstract ulong InUseCount { get; }
        public abstract DateTime LastAccessed { get; }
        public abstract DateTime LastModified { get; }
        public abstract string Path { get; }
        public abstract bool Readable { get; }
        public abstract bool System { get; }
        public abstract bool Writeable { get; }
    }

    /// <summary>WMI CIM_Controller: a device that controls the devices attached to it.</summary>
    internal abstract class CIM_Controller : CIM_LogicalDevice
    {
        protected CIM_Controller(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject)
        {
        }
    }

    /// <summary>WMI CIM_DesktopMonitor: a display device.</summary>
    internal abstract class CIM_DesktopMonitor : CIM_LogicalDevice
    {
        protected CIM_DesktopMonitor(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject)
        {
        }
        public abstract uint Bandwidth { get; }
        public abstract ushort DisplayType { get; }
        public abstract bool IsLocked { get; }
        public abstract uint ScreenHeight { get; }
        public abstract uint ScreenWidth { get; }
    }

    /// <summary>WMI CIM_MemoryMappedIO: a memory-mapped I/O range.</summary>
    internal abstract class CIM_MemoryMappedIO : CIM_SystemResource
    {
        protected CIM_MemoryMappedIO(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject)
        {
        }
        public abstract string CreationClassName { get; }
        public abstract string CSCreationClassName { get; }
        public abstract string CSName { get; }
        /// <summary>
        /// StartingAddress and EndingAddress bound the range, and ulong keeps 64-bit addresses
        /// whole.
        /// </summary>
        public abstract ulong EndingAddress { get; }
        public abstract ulong StartingAddress { get; }
    }

    /// <summary>WMI Win32_NetworkConnection: an active or remembered network connection.</summary>
    internal abstract class Win32_NetworkConnection : CIM_LogicalElement
    {
        protected Win32_NetworkConnection(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject)
        {
        }
    }
}
