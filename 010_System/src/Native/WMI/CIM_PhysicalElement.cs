/*
 * Abstract base for physical hardware elements. It declares read-only identity and state
 * properties such as manufacturer, model, serial number, version and power state, and every
 * derived class must implement them. Its only behaviour is passing the wrapped management object
 * to its own base constructor.
 */
namespace System.Native.WMI
{
    [AbstractAttribute]
    [AMENDMENT]
    [System.Runtime.InteropServices.Guid("FAF76B61-798C-11D2-AAD1-006008C78BC7")]
    internal abstract class CIM_PhysicalElement : CIM_ManagedSystemElement
    {
        public abstract string CreationClassName { get; }
        public abstract string Manufacturer { get; }
        public abstract string Model { get; }
        public abstract string OtherIdentifyingInfo { get; }
        public abstract string PartNumber { get; }
        public abstract bool PoweredOn { get; }
        public abstract string SerialNumber { get; }
        public abstract string SKU { get; }
        public abstract string Tag { get; }
        public abstract string Version { get; }

        protected CIM_PhysicalElement(DisposableValue<Management.ManagementBaseObject> managementObject) : base(managementObject)
        {
            
        }
    }
}
