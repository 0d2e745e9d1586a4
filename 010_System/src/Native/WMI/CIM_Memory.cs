/*
 * Abstract memory extent with an address range and error-reporting properties: error data,
 * address, time, access and resolution. Every getter is abstract, so derived classes supply all
 * values. The class adds no state and passes the wrapped management object unchanged to
 * CIM_StorageExtent.
 */
using System;
using System.Runtime.InteropServices;
using System.Management;
using System.Runtime.CompilerServices;
using System.Native.WMI;

namespace System.Native.WMI
{
    [Abstract]
    [Guid("FAF76B64-798C-11D2-AAD1-006008C78BC7")]
    [AMENDMENT]
    internal abstract class CIM_Memory : CIM_StorageExtent
    {
        public abstract byte[] AdditionalErrorData { get; }
        public abstract bool CorrectableError { get; }

        /// <remarks>
        /// Example: "4096"
        /// </remarks>
        public abstract ulong EndingAddress { get; }

        public abstract CIM_ErrorAccess ErrorAccess { get; }
        public abstract ulong ErrorAddress { get; }
        public abstract byte[] ErrorData { get; }
        public abstract CIM_ErrorDataOrder ErrorDataOrder { get; }
        public abstract CIM_ErrorInfo ErrorInfo { get; }
        public abstract ulong ErrorResolution { get; }
        public abstract DateTime ErrorTime { get; }
        public abstract uint ErrorTransferSize { get; }
        public abstract string OtherErrorDescription { get; }
        /// <remarks>
        /// Example: 0
        /// </remarks>
        public abstract ulong StartingAddress { get; }
        public abstract bool SystemLevelAddress { get; }

        /// <summary>
        /// Protected, so only derived classes can construct it; the DisposableValue wrapper is
        /// handed up as-is.
        /// </summary>
        protected CIM_Memory(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject) { }
    }
}
