/*
 * Abstract read-only view of cache memory that adds cache properties such as associativity, level,
 * line size and read, write and replacement policies to CIM_Memory. It keeps no state of its own;
 * derived classes supply every value, and the management object wrapper goes straight to the base
 * constructor.
 */
using System;
using System.Runtime.InteropServices;
using System.Management;
using System.Runtime.CompilerServices;
using System.Native.WMI;

namespace System.Native.WMI
{
    [AMENDMENT]
    [Guid("FAF76B65-798C-11D2-AAD1-006008C78BC7")]
    internal abstract class CIM_CacheMemory : CIM_Memory
    {
        public abstract CIM_CacheAssociativity Associativity { get; }
        public abstract CIM_CacheType CacheType { get; }
        public abstract uint FlushTimer { get; }
        public abstract CIM_CacheLevel Level { get; }
        public abstract uint LineSize { get; }
        public abstract CIM_CacheReadPolicy ReadPolicy { get; }
        public abstract CIM_CacheReplacementPolicy ReplacementPolicy { get; }
        public abstract CIM_CacheWritePolicy WritePolicy { get; }

        protected CIM_CacheMemory(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject) { }
    }
}
