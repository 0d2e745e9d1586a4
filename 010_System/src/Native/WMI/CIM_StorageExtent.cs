using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Management;
using System.Native.WMI;

namespace System.Native.WMI
{
    /// <summary>
    /// Declares only abstract properties, and the wrapped management object goes unchanged to the
    /// base.
    /// </summary>
    [AMENDMENT]
    [Abstract]
    [Guid("8502C538-5FBB-11D2-AAC1-006008C78BC7")]
    internal abstract class CIM_StorageExtent : CIM_LogicalDevice
    {
        /// <summary>
        /// Identifies whether the extent's underlying media or storage can be read from and/or written to.
        /// </summary>
        /// <remarks>
        /// Access is defined in the Propertys_Access.Describes the user\'s rights to read and/or write data to a StorageExtent.
        /// </remarks>
        public abstract CIM_StorageAccess Access { get; }

        /// <remarks>
        /// Information or data is typically stored or retrieved in fixed-size storage blocks. 
        /// However,this size may not be the actual block size of the underlying media.
        /// </remarks>
        public abstract ulong BlockSize { get; }

        /// <remarks>
        /// Example: Hamming code is used for Memory devices 
        /// </remarks>
        public abstract string ErrorMethodology { get; }

        /// <summary>
        /// Counted in BlockSize units, so 2048 blocks of 512 make 1,048,576. As noted above, that
        /// block size may differ from the media's own.
        /// </summary>
        public abstract ulong NumberOfBlocks { get; }

        public abstract string Purpose { get; }

        protected CIM_StorageExtent(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject) { }
    }
}
