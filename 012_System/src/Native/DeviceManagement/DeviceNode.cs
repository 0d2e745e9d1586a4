/*
 * Models a node of the Plug and Play device tree, identified by a DevInst number. Almost every
 * public property is read through RegistryProperties or Properties, which are lazy dictionaries
 * whose lookups call the virtual TryGetRegistryProperty and TryGetProperty, so subclasses can
 * reroute all of them; GetRegistryProperty then converts the raw value to the requested type. The
 * device ID, depth, power data, class description, parent and children are each computed once, on
 * first access, by OnDemand wrappers set up in the protected constructor. Parent and child
 * navigation reuses the instance that asked for its parent. TryCreateDeviceInfoElement finds this
 * node inside a device information set and builds a richer element for it.
 */
using System.Collections.Generic;
using System.Native.DeviceManagement.Headers;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Reflection;

namespace System.Native.DeviceManagement
{
    using DevInst = UInt32;
    public class DeviceNode
    {
        private OnDemand<string> _SetupClassDescription;

        public string DeviceDesc { get { return GetRegistryProperty<string>(DRP.DeviceDesc); } }
        public string[] HardwareIds { get { return GetRegistryProperty<string[]>(DRP.HardwareIds); } }
        public string[] CompatibleIds { get { return GetRegistryProperty<string[]>(DRP.CompatibleIds); } }
        public string Service { get { return GetRegistryProperty<string>(DRP.Service); } }
        /// <summary>
        /// This is virtual so that DeviceInfoElement can return the GUID it already holds instead
        /// of reading the registry.
        /// </summary>
        public virtual Guid SetupClassGuid { get { return GetRegistryProperty<Guid>(DRP.ClassGuid); } }
        public virtual string SetupClassName { get { return GetRegistryProperty<string>(DRP.Class); } }
        public string SetupClassDescription { get { return _SetupClassDescription.Value; } }
        public string Driver { get { return GetRegistryProperty<string>(DRP.Driver); } }
        public int ConfigFlags { get { return GetRegistryProperty<int>(DRP.ConfigFlags); } }
        public string Mfg { get { return GetRegistryProperty<string>(DRP.Mfg); } }
        public string FriendlyName { get { return GetRegistryProperty<string>(DRP.FriendlyName); } }
        public string LocationInformation { get { return GetRegistryProperty<string>(DRP.LocationInformation); } }
        public string PhysicalDeviceObjectName { get { return GetRegistryProperty<string>(DRP.PhysicalDeviceObjectName); } }
        public int Capabilities { get { return GetRegistryProperty<int>(DRP.Capabilities); } }
        public string UINumber { get { return GetRegistryProperty<string>(DRP.UINumber); } }
        public string[] UpperFilters { get { return GetRegistryProperty<string[]>(DRP.UpperFilters); } }
        public string LowerFilters { get { return GetRegistryProperty<string>(DRP.LowerFilters); } }
        //SPDRP_BUSTYPEGUID (R)
        public Guid BusTypeGuid { get { return GetRegistryProperty<Guid>(DRP.BusTypeGuid); } }
        //SPDRP_LEGACYBUSTYPE
        public int LegacyBusType { get { return GetRegistryProperty<int>(DRP.LegacyBusType); } }
        //SPDRP_BUSNUMBER
        public int BusNumber { get { return GetRegistryProperty<int>(DRP.BusNumber); } }
        public string EnumeratorName { get { return GetRegistryProperty<string>(DRP.EnumeratorName); } }
        //SPDRP_SECURITY
        public string Security { get { return GetRegistryProperty<string>(DRP.Security); } }
        //SPDRP_SECURITY_SDS
        public string SecuritySds { get { return GetRegistryProperty<string>(DRP.SecuritySds); } }
        //SPDRP_DEVTYPE
        public string DeviceType { get { return GetRegistryProperty<string>(DRP.DeviceType); } }
        //SPDRP_EXCLUSIVE
        public string Exclusive { get { return GetRegistryProperty<string>(DRP.Exclusive); } }
        //SPDRP_CHARACTERISTICS
        public string Characteristics { get { return GetRegistryProperty<string>(DRP.Characteristics); } }
        //SPDRP_ADDRESS
        public int Address { get { return GetRegistryProperty<int>(DRP.Address); } }
        //SPDRP_UI_NUMBER_DESC_FORMAT
        public string UINumberDescFormat { get { return GetRegistryProperty<string>(DRP.UINumberDescFormat); } }
        //SPDRP_DEVICE_POWER_DATA
        internal byte[] DevicePowerData { get { return GetRegistryProperty<byte[]>(DRP.DevicePowerData); } }
        //SPDRP_REMOVAL_POLICY
        public int RemovalPolicy { get { return GetRegistryProperty<int>(DRP.RemovalPolicy); } }
        //SPDRP_REMOVAL_POLICY_HW_DEFAULT
        public int RemovalPolicyHwDefault { get { return GetRegistryProperty<int>(DRP.RemovalPolicyHwDefault); } }
        //SPDRP_REMOVAL_POLICY_OVERRIDE
        public string RemovalPolicyOverride { get { return GetRegistryProperty<string>(DRP.RemovalPolicyOverride); } }
        //SPDRP_INSTALL_STATE
        public int InstallState { get { return GetRegistryProperty<int>(DRP.InstallState); } }
        //SPDRP_LOCATION_PATHS
        public string[] LocationPaths { get { return GetRegistryProperty<string[]>(DRP.LocationPaths); } }
        /// <summary>
        /// Reading asks the configuration manager for the node's status; setting enables or
        /// disables the node only when its current state differs.
        /// </summary>
        public bool IsEnabled { get { return GetIsEnabled(); } set { SetIsEnabled(value); } }

        internal IReadOnlyDictionary<DRP, object> RegistryProperties { get; private set; }
        public IReadOnlyDictionary<DEVPKEY, object> Properties { get; private set; }
        private OnDemand<string> _DeviceId;
        public string DeviceId { get { return _DeviceId.Value; } }
        private OnDemand<uint> _Depth;
        public uint Depth { get { return _Depth.Value; } }
        public DeviceNodeStatus Status { get { return GetStatus(); } }
        /// <summary>
        /// The setter is used only by the internal constructor; DeviceInfoElement overrides the
        /// getter to read from its SP_DEVINFO_DATA.
        /// </summary>
        public virtual DevInst DevInst { get; private set; }
        private OnDemand<DeviceNode> _Parent;
        /// <summary>
        /// Assigning a parent stores it only if no parent is known yet or a different instance is
        /// given, and only then runs OnParentSet.
        /// </summary>
        public DeviceNode Parent { get { return _Parent.Value; } set { if (!_Parent.ValueKnown || _Parent.Value != value) { _Parent.Value = value; OnParentSet(value); } } }
        private OnDemand<IReadOnlyList<DeviceNode>> _Children;
        public IReadOnlyList<DeviceNode> Children { get { return _Children.Value; } }
        /// <summary>
        /// Holds the node that created this one through GetParent; GetChildren reuses it so that
        /// the child keeps a single wrapper instance.
        /// </summary>
        private DeviceNode _KnownChild;
        private OnDemand<CM_POWER_DATA> _PowerData;
        internal CM_POWER_DATA PowerData { get { return _PowerData.Value; } }

        /// <summary>
        /// Each OnDemand wrapper and lazy dictionary is bound to its getter here, so nothing is
        /// queried until a property is first read. Derived constructors run this before they set
        /// their own data.
        /// </summary>
        protected DeviceNode()
        {
            _DeviceId = new OnDemand<string>(GetDeviceId);
            _Depth = new OnDemand<uint>(GetDepth);
            RegistryProperties = new LazyReadOnlyDelegateDictionary<DRP, object>(TryGetRegistryProperty);
            Properties = new LazyReadOnlyDelegateDictionary<Headers.DEVPKEY, object>(TryGetProperty);
            _PowerData = new OnDemand<CM_POWER_DATA>(GetPowerData);
            _SetupClassDescription = new OnDemand<string>(GetSetupClassDescription);
            _Parent = new OnDemand<DeviceNode>(GetParent);
            _Children = new OnDemand<IReadOnlyList<DeviceNode>>(GetChildren);
        }
        internal DeviceNode(DevInst devInst)
            : this()
        {
            DevInst = devInst;
        }

        /// <summary>
        /// Opens a device information set filtered by interface class, scans it for the element
        /// whose device ID equals this node's, and builds an element for that index. The chain
        /// stops at the first failed step and returns false. The finally block disposes the set
        /// handle if one was opened and is still valid and open.
        /// </summary>
        internal bool TryCreateDeviceInfoElement<TDeviceInfo>(Guid interfaceClassGuid, out TDeviceInfo deviceInfo)
            where TDeviceInfo : DeviceInfoElement
        {
            var filter = new DeviceInfoSetFilter(interfaceClassGuid);
            SafeHandle deviceInfoSet = null;
            deviceInfo = default(TDeviceInfo);
            try
            {
                uint index;
                return DeviceManager.TryCreateDeviceInformationSet(filter, out deviceInfoSet)
                    && TryGetMemberIndex(deviceInfoSet, DeviceId, out index)
                    && DeviceInfoElementProvider.TryCreateDeviceInfoElement(filter, deviceInfoSet, index, out deviceInfo);
            }
            finally
            {
                if (deviceInfoSet != null && !deviceInfoSet.IsInvalid && !deviceInfoSet.IsClosed)
                {
                    deviceInfoSet.Dispose();
                }
            }
        }
        /// <summary>
        /// Looks up the description for SetupClassGuid, which DeviceInfoElement overrides; returns
        /// null when the lookup fails.
        /// </summary>
        private string GetSetupClassDescription()
        {
            string value;
            if (!DeviceManager.TryGetSetupClassDescription(SetupClassGuid, out value))
                value = null;
            return value;
        }
        /// <summary>
        /// DevicePowerData is the raw registry buffer. It is copied into an unmanaged block sized
        /// for CM_POWER_DATA and then marshaled back into the struct. When there is no data, a
        /// default CM_POWER_DATA is returned.
        /// </summary>
        private CM_POWER_DATA GetPowerData()
        {
            var bytes = DevicePowerData;
            if (bytes == null)
            {
                return new CM_POWER_DATA();
            }
            using (var ptr = Win32.Alloc<CM_POWER_DATA>())
            {
                Win32.Copy(bytes, 0, ptr, bytes.Length);
                return Win32.PtrToStruct<CM_POWER_DATA>(ptr);
            }
        }
        private void OnParentSet(DeviceNode value)
        {
            if (value._Children.ValueKnown)
            {
                foreach (var item in this.Children)
                    item.Parent = value;
            }
        }

        /// <summary>
        /// A node counts as enabled when its status can be read and its problem code is not
        /// DISABLED; if the status cannot be read, the result is false.
        /// </summary>
        private bool GetIsEnabled()
        {
            CM_PROB problem;
            DN status;
            return ConfigurationManager.TryGetStatus(DevInst, out status, out problem)
                && problem != CM_PROB.DISABLED;
        }
        private void SetIsEnabled(bool value)
        {
            if (GetIsEnabled() != value)
            {
                if (value)
                {
                    ConfigurationManager.TryEnableDevice(DevInst);
                }
                else
                {
                    ConfigurationManager.TryDisableDevice(DevInst, CM_DISABLE.UI_NOT_OK);
                }
            }
        }
        /// <summary>
        /// Returns null when the ID cannot be read, and OnDemand caches that null like any other
        /// result.
        /// </summary>
        private string GetDeviceId()
        {
            string value;
            if (!ConfigurationManager.TryGetDeviceId(DevInst, out value))
                value = null;
            return value;
        }
        /// <summary>
        /// A failed depth query yields 0, which cannot be told apart from a real depth of 0.
        /// </summary>
        private uint GetDepth()
        {
            uint value;
            if (!ConfigurationManager.TryGetDepth(DevInst, out value))
                value = 0;
            return value;
        }
        /// <summary>
        /// A failed status read does not throw here; instead, the failure is wrapped in the
        /// returned DeviceNodeStatus as an InvalidOperationException.
        /// </summary>
        private DeviceNodeStatus GetStatus()
        {
            DeviceNodeStatus value;
            DN status;
            CM_PROB problem;
            if (ConfigurationManager.TryGetStatus(DevInst, out status, out problem))
                value = new DeviceNodeStatus(status, problem);
            else
                value = new DeviceNodeStatus(new InvalidOperationException("Unable to get device node status"));
            return value;
        }
        /// <summary>
        /// The base lookup goes by DevInst through the configuration manager; DeviceInfoElement
        /// overrides it to go through its device information set.
        /// </summary>
        protected virtual bool TryGetRegistryProperty(DRP key, out object value)
        {
            RegistryValueKind type;
            var r = ConfigurationManager.TryGetDevNodeRegistryProperty(DevInst, key, out type, out value);
            return r;
        }
        protected virtual bool TryGetProperty(DEVPKEY key, out object value)
        {
            var r = ConfigurationManager.TryGetDevNodeProperty(DevInst, key, out value);
            return r;
        }
        /// <summary>
        /// The new parent records this node as its known child, so reading the parent's Children
        /// returns this same instance among freshly created siblings. Returns null when no parent
        /// can be obtained.
        /// </summary>
        private DeviceNode GetParent()
        {
            DeviceNode value;
            DevInst parentDevInst;
            if (ConfigurationManager.TryGetParent(DevInst, out parentDevInst))
            {
                value = new DeviceNode(parentDevInst);
                value._KnownChild = this;
            }
            else
            {
                value = null;
            }
            return value;
        }
        /// <summary>
        /// Builds the list of child nodes from the configuration manager's DevInst list,
        /// substituting _KnownChild for the matching DevInst. If the query fails, the result is an
        /// empty list, not null.
        /// </summary>
        private IReadOnlyList<DeviceNode> GetChildren()
        {
            List<DeviceNode> list = new List<DeviceNode>();
            IEnumerable<DevInst> devInsts;
            if (ConfigurationManager.TryGetChildren(DevInst, out devInsts))
            {
                DeviceNode node;
                foreach (var item in devInsts)
                {
                    if (_KnownChild != null && _KnownChild.DevInst.Equals(item))
                        node = _KnownChild;
                    else
                        node = new DeviceNode(item);
                    list.Add(node);
                }
            }
            return list.AsReadOnlyList();
        }
        private T GetRegistryProperty<T>(DRP property)
        {
            return GetRegistryProperty(property, default(T));
        }
        /// <summary>
        /// Conversion runs in this order: a null stored value gives default(T), not defaultValue;
        /// an assignable type is cast directly; a byte[] or a string becomes a Guid through the
        /// Guid constructors; anything else goes through Convert.ChangeType. For example, a 16-byte
        /// binary value read for BusTypeGuid becomes a Guid, and an int requested as long is
        /// widened by ChangeType. defaultValue is returned only when the lookup itself fails.
        /// </summary>
        private T GetRegistryProperty<T>(DRP property, T defaultValue)
        {
            T value;
            object candidate;
            if (RegistryProperties.TryGetValue(property, out candidate))
            {
                if (candidate == null)
                    value = default(T);
                else
                {
                    var requested = typeof(T);
                    var provided = candidate.GetType();
                    if (requested.IsAssignableFrom(provided))
                        value = (T)candidate;
                    else if (requested == typeof(Guid) && provided == typeof(byte[]))
                        value = (T)(object)new Guid((byte[])candidate);
                    else if (requested == typeof(Guid) && provided == typeof(string))
                        value = (T)(object)new Guid(((string)candidate));
                    else
                        value = (T)Convert.ChangeType(candidate, typeof(T));
                }
            }
            else
            {
                value = defaultValue;
            }
            return value;
        }

        /// <summary>
        /// Walks the set from index 0 until TryGetDeviceInfoData fails, comparing each element's
        /// device ID with the one given; if the third element matches, result is 2. When nothing
        /// matches, the method returns false, and result holds the number of elements scanned.
        /// </summary>
        private static bool TryGetMemberIndex(SafeHandle deviceInfoSet, string deviceId, out uint result)
        {
            bool r = false;
            result = 0;
            SP_DEVINFO_DATA info;
            while (DeviceManager.TryGetDeviceInfoData(deviceInfoSet, result, out info))
            {
                string tmp;
                if (ConfigurationManager.TryGetDeviceId(info.DevInst, out tmp) && tmp == deviceId)
                {
                    r = true;
                    break;
                }
                result++;
            }
            return r;
        }
    }
}
