/*
 * Wraps a DEVINST device-instance handle as a node of the Plug and Play device tree, exposing its
 * registry properties, device properties, status, power data and tree links. The constructor only
 * stores the handle and wires each lazily obtained value to a private producer method. Nothing is
 * read from the native side until a property is first used. Registry-backed properties go through
 * the _RegistryProperties dictionary and the conversion rules of GetRegistryProperty. Parent and
 * child nodes are built on demand, and a parent built from a child keeps that child object so both
 * directions of the tree stay consistent. Static helpers locate nodes through cfgmgr32, list
 * device-interface symbolic links, and turn CONFIGRET failure codes into exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Native.DeviceManagement.Headers;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace System.Native.DeviceManagement
{
    /// <summary>
    /// Node objects are created only through the internal constructors, either by the static
    /// TryGetValue and TryGetRoot helpers or by other nodes while walking the tree.
    /// </summary>
    public class DeviceNode : IDeviceNode
    {
        /// <summary>
        /// Each OnDemand field holds a producer delegate set in the constructor, and is read
        /// through its Value property.
        /// </summary>
        OnDemand<IReadOnlyList<IDeviceNode>> _Children;
        OnDemand<uint> _Depth;
        OnDemand<string> _DeviceId;
        /// <summary>
        /// The child node from which this node was created as a parent. GetChildren reuses it in
        /// place of a fresh wrapper for the same DEVINST.
        /// </summary>
        IDeviceNode _KnownChild;
        /// <summary>
        /// Settable through SetParent, so a caller that already knows the parent can skip the
        /// native lookup in GetParent.
        /// </summary>
        OnDemand<IDeviceNode> _Parent;
        OnDemand<CM_POWER_DATA> _PowerData;
        /// <summary>
        /// Backs every DRP-based property. Lookups call TryGetRegistryProperty through the delegate
        /// dictionary, keyed by the DRP value.
        /// </summary>
        IReadOnlyDictionary<DRP, object> _RegistryProperties;
        OnDemand<IReadOnlyList<IDeviceNode>> _Siblings;

        /// <summary>
        /// DevInst is assigned first because every producer delegate registered below reads it when
        /// it later runs.
        /// </summary>
        internal DeviceNode(DEVINST devInst)
        {
            DevInst = devInst;
            _DeviceId = new OnDemand<string>(GetDeviceId);
            _Depth = new OnDemand<uint>(() => DevInst.GetDepth());

            // The delegate passed here is the virtual TryGetRegistryProperty, so a subclass
            // override changes where every registry-backed property gets its data.
            _RegistryProperties = new LazyReadOnlyDelegateDictionary<DRP, object>(TryGetRegistryProperty);
            DevNodeProperties = new LazyReadOnlyDelegateDictionary<PKEY, object>(TryGetProperty);

            _PowerData = new OnDemand<CM_POWER_DATA>(GetPowerData);

            _Parent = new OnDemand<IDeviceNode>(GetParent);
            _Children = new OnDemand<IReadOnlyList<IDeviceNode>>(GetChildren);
            _Siblings = new OnDemand<IReadOnlyList<IDeviceNode>>(GetSiblings);
        }
        /// <summary>
        /// Chains to the main constructor and then replaces the lazy parent lookup with the given
        /// node. The given parent's Children list may then hold a different object for this device.
        /// </summary>
        internal DeviceNode(DEVINST devInst, IDeviceNode parent)
            : this(devInst)
        {
            SetParent(parent);
        }

        /// <summary>
        /// Raw power-data bytes. GetPowerData turns them into a CM_POWER_DATA structure.
        /// </summary>
        internal byte[] DevicePowerData => GetRegistryProperty<byte[]>(DRP.DevicePowerData);
        internal IDeviceNode ParentNode => Parent;
        internal CM_POWER_DATA PowerData => _PowerData.Value;

        /// <summary>
        /// List of the other child device instances of the parent.
        /// </summary>
        public IReadOnlyList<IDeviceNode> Siblings => _Siblings.Value;

        /// <summary>
        /// Bus address that it may expect.
        /// </summary>
        public int Address => GetRegistryProperty<int>(DRP.Address);

        /// <summary>
        /// Bus number.
        /// </summary>
        public int BusNumber => GetRegistryProperty<int>(DRP.BusNumber);

        /// <summary>
        /// GUID for the bus type.
        /// </summary>
        public Guid BusTypeGuid => GetRegistryProperty<Guid>(DRP.BusTypeGuid);

        /// <summary>
        /// Flags indicating the capabilities of the devnode.
        /// </summary>
        public int Capabilities => GetRegistryProperty<int>(DRP.Capabilities);

        /// <summary>
        /// Flags indicating the characteristics of the device(Example: LegacyNamespace).
        /// </summary>
        public string Characteristics => GetRegistryProperty<string>(DRP.Characteristics);

        /// <summary>
        /// List of child device instances
        /// </summary>
        public IReadOnlyList<IDeviceNode> Children => _Children.Value;

        /// <summary>
        /// First value is a compatible ID. Any remaining value is a hardware ID.
        /// </summary>
        public string[] CompatibleIds => GetRegistryProperty<string[]>(DRP.CompatibleIds);

        /// <summary>
        /// Flags indicating configuration-specific information(i.e. CONFIGFLAG_FAILEDINSTALL)
        /// </summary>
        public int ConfigFlags => GetRegistryProperty<int>(DRP.ConfigFlags);

        /// <summary>
        /// Depth of this node in the device tree, as reported by DevInst.GetDepth and then kept in
        /// _Depth.
        /// </summary>
        public uint Depth => _Depth.Value;

        /// <summary>
        /// Device-description provided by the device's setup class installer.
        /// </summary>
        public string DeviceDesc => GetRegistryProperty<string>(DRP.DeviceDesc);

        /// <summary>
        /// Gets the Plug and Play device identifier.
        /// </summary>
        public string DeviceId => _DeviceId.Value;

        /// <summary>
        /// Device-type indicator. May contain a string specific to the device class.
        /// </summary>
        public string DeviceType => GetRegistryProperty<string>(DRP.DeviceType);

        /// <summary>
        /// Handle to devnode.
        /// </summary>
        public DEVINST DevInst { get; private set; }

        /// <summary>
        /// Device Interafced Properties
        /// </summary>
        public IReadOnlyDictionary<PKEY, object> DevNodeProperties { get; private set; }

        /// <summary>
        /// Driver key value from the registry property store, or null when the property is absent.
        /// </summary>
        public string Driver => GetRegistryProperty<string>(DRP.Driver);

        /// <summary>
        /// Name of the device's enumerator.
        /// </summary>
        public string EnumeratorName => GetRegistryProperty<string>(DRP.EnumeratorName);

        /// <summary>
        /// Flag indicating whether the device is exclusive.
        /// </summary>
        public string Exclusive => GetRegistryProperty<string>(DRP.Exclusive);

        /// <summary>
        /// User-supplied name of the device, if any.
        /// </summary>
        public string FriendlyName => GetRegistryProperty<string>(DRP.FriendlyName);

        /// <summary>
        /// List of hardware identifiers.
        /// </summary>
        public string[] HardwareIds => GetRegistryProperty<string[]>(DRP.HardwareIds);

        /// <summary>
        /// Install state of the device.
        /// </summary>
        public int InstallState => GetRegistryProperty<int>(DRP.InstallState);



        /// <summary>
        /// Unlike most members, this is not cached. Each get queries the handle again, and each set
        /// goes straight to DevInst.SetIsEnabled.
        /// </summary>
        public bool IsEnabled
        {
            // Reads the live enabled state, so a value set through the setter shows up on the next
            // read.
            get { return DevInst.GetIsEnabled(); }
            set { DevInst.SetIsEnabled(value); }
        }

        /// <summary>
        /// Legacy type of the bus on which the device resides(i.e. BUS_TYPE_PCI)
        /// </summary>
        public int LegacyBusType => GetRegistryProperty<int>(DRP.LegacyBusType);

        /// <summary>
        /// Location text from the registry property store, or null when the property is absent.
        /// </summary>
        public string LocationInformation => GetRegistryProperty<string>(DRP.LocationInformation);

        /// <summary>
        /// List of textual descriptions for the location of the device in the device tree.
        /// </summary>
        public string[] LocationPaths => GetRegistryProperty<string[]>(DRP.LocationPaths);


        /// <summary>
        /// Lower-level filter drivers for the device.
        /// </summary>
        public string LowerFilters => GetRegistryProperty<string[]>(DRP.LowerFilters) is string[] filters ? string.Join(",", filters) : null;

        /// <summary>
        /// Device manufacturer's name.
        /// </summary>
        public string Mfg => GetRegistryProperty<string>(DRP.Mfg);

        /// <summary>
        /// Resolved on first use by GetParent unless SetParent or the two-argument constructor
        /// supplied it. It is null at the root, where no parent can be found.
        /// </summary>
        public IDeviceNode Parent => _Parent.Value;

        /// <summary>
        /// Name of the device object associated with the device.
        /// </summary>
        public string PhysicalDeviceObjectName => GetRegistryProperty<string>(DRP.PhysicalDeviceObjectName);

        /// <summary>
        /// Current removal policy of the device.
        /// </summary>
        public int RemovalPolicy => GetRegistryProperty<int>(DRP.RemovalPolicy);

        /// <summary>
        /// Default removal policy of the device.
        /// </summary>
        public int RemovalPolicyHwDefault => GetRegistryProperty<int>(DRP.RemovalPolicyHwDefault);

        /// <summary>
        /// Override removal policy of the device.
        /// 
        /// A system operator might set this value to override the default removal policy of a removable device that does not otherwise contain a preferred removal policy.
        /// 
        /// Ordinarily, this value does not exist in the registry.
        /// </summary>
        public string RemovalPolicyOverride => GetRegistryProperty<string>(DRP.RemovalPolicyOverride);

        /// <summary>
        /// Device's security descriptor
        /// </summary>
        public string Security => GetRegistryProperty<byte[]>(DRP.Security) is byte[] descriptor ? Convert.ToBase64String(descriptor) : null;

        /// <summary>
        /// Used in conjunction with SPDRP_SECURITY. It provides a string form of the device's
        /// security descriptor.
        /// </summary>
        public string SecuritySds => GetRegistryProperty<string>(DRP.SecuritySds);

        /// <summary>
        /// Service name of the driver that is loaded for the device object.
        /// </summary>
        public string Service => GetRegistryProperty<string>(DRP.Service);

        /// <summary>
        /// Builds a new DeviceClass from the ClassGuid property on every access. The GUID
        /// conversion rules of GetRegistryProperty decide how a stored byte array or string becomes
        /// a Guid.
        /// </summary>
        public virtual DeviceClass SetupClass => new DeviceClass(GetRegistryProperty<Guid>(DRP.ClassGuid));

        /// <summary>
        /// Not cached. Each read asks the native side again through GetStatus.
        /// </summary>
        public DeviceNodeStatus Status => GetStatus();

        /// <summary>
        /// The UINumber DeviceDesc or FormatDesc field 
        /// 
        /// Bus driver reports the value of a device instance's UINumber to PnP, so 
        /// system and device manufacturer tools can provide more specific user feedback. 
        /// (Some drivers encode bus-specific slot information into UINumber.)
        /// 
        /// PnP sets this value from UINumber.
        /// </summary>
        public string UINumber => GetRegistryProperty<string>(DRP.UINumber);

        /// <summary>
        ///32-bit value of which the low word contains a formatted UINumber.
        /// 
        /// 16.16: DeviceDescUINumberDescFormat or 16.16: FormatDescUINumberDescFormat
        /// 
        /// The low word of this value contains an ASCII string resource identifier. 
        /// The high word contains the location of the format string within the resource, as a zero-based string index.
        /// </summary>
        public string UINumberDescFormat => GetRegistryProperty<string>(DRP.UINumberDescFormat);

        /// <summary>
        /// Upper-level filter drivers for the device.
        /// </summary>
        public string[] UpperFilters => GetRegistryProperty<string[]>(DRP.UpperFilters);

        /// <summary>
        /// Overwrites the lazy value, so a later read of Parent returns this node without calling
        /// GetParent.
        /// </summary>
        public void SetParent(IDeviceNode value)
        {
            _Parent.Value = value;
        }

        /// <summary>
        /// Lists the native children of this device and wraps each one. The result is an empty list
        /// when TryGetChildren fails or the device has no children.
        /// </summary>
        IReadOnlyList<IDeviceNode> GetChildren()
        {
            var childNodes = new List<IDeviceNode>();
            DEVINST[] instances;
            if (DevInst.TryGetChildren(out instances))
                foreach (var child in instances)
                {
                    IDeviceNode childNode;
                    // When this node was created by GetParent from one of its children, that same
                    // child object is reused. This keeps a child's Parent.Children holding the
                    // child itself, which GetSiblings depends on.
                    if(_KnownChild != null && _KnownChild.DevInst.Equals(child))
                    {
                        childNode = _KnownChild;
                    }
                    else
                    {
                        // Other children get fresh nodes with no parent set, so their Parent is
                        // looked up lazily and yields a new parent object.
                        childNode = new DeviceNode(child);
                    }
                    childNodes.Add(childNode);
                }

            return childNodes.AsReadOnlyList();
        }

        /// <summary>
        /// Returns the Plug and Play device instance identifier, or null when the native lookup
        /// fails.
        /// </summary>
        string GetDeviceId()
        {
            string value;
            if (!DevInst.TryGetDeviceId(out value))
            {
                // The out value is reset explicitly, so a failed lookup always gives null whatever
                // TryGetDeviceId left in it.
                value = null;
            }
            return value;
        }

        /// <summary>
        /// Builds a new node for the native parent and records this node as its known child. It
        /// returns null when TryGetParent fails, as at the root of the tree.
        /// </summary>
        IDeviceNode GetParent()
        {
            IDeviceNode result;
            DEVINST parent;

            if (DevInst.TryGetParent(out parent))
            {
                // Setting _KnownChild lets the parent's Children return this exact object rather
                // than a duplicate wrapper.
                result = new DeviceNode(parent)
                {
                    _KnownChild = this
                };
            }
            else
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Copies the raw power-data bytes into native memory allocated for a CM_POWER_DATA and
        /// reads them back as the structure. A missing property gives a default structure rather
        /// than an exception.
        /// </summary>
        CM_POWER_DATA GetPowerData()
        {
            var data = DevicePowerData;
            CM_POWER_DATA result;
            if (data != null)
            {
                // The allocation is disposed by the using block right after the structure is read
                // out, so the returned value does not depend on it.
                using (var iref = Win32.Alloc<CM_POWER_DATA>())
                {
                    // The copy length is the length of the registry byte array, not the size of
                    // the structure.
                    MarshalSafe.Copy(data, 0, iref, data.Length);
                    result = MarshalSafe.ToStruct<CM_POWER_DATA>(iref);
                }
            }
            else
            {
                result = default(CM_POWER_DATA);
            }
            return result;
        }

        /// <summary>
        /// Shortcut for properties with no special fallback. Here a missing property and a stored
        /// null both give default(T).
        /// </summary>
        T GetRegistryProperty<T>(DRP property)
        {
            return GetRegistryProperty<T>(property, default(T));
        }

        /// <summary>
        /// Reads one registry property and converts it to T. A missing key gives defaultValue, but
        /// a key that is present with a null value gives default(T).
        /// </summary>
        T GetRegistryProperty<T>(DRP property, T defaultValue)
        {
            T result;

            if (_RegistryProperties.TryGetValue(property, out var value))
            {
                if (value == null)
                {
                    result = default(T);
                }
                else
                {
                    Type type = typeof(T);
                    Type valueType = value.GetType();
                    // The value is returned as is when it is already a T or a subtype of it. For
                    // example, a string[] requested as string[] is returned unchanged.
                    if (type.IsAssignableFrom(valueType))
                    {
                        result = (T)value;
                    }
                    else if (type == typeof(Guid) && valueType == typeof(byte[]))
                    {
                        // A stored binary GUID is rebuilt from its bytes. The Guid(byte[])
                        // constructor throws unless the array is exactly 16 bytes long.
                        result = (T)(object)new Guid((byte[])value);
                    }
                    else if (type == typeof(Guid) && valueType == typeof(string))
                    {
                        // A stored string is parsed with the Guid(string) constructor, which
                        // throws FormatException for text that is not a GUID.
                        result = (T)(object)new Guid((string)value);
                    }
                    else
                    {
                        // Any other pair goes through Convert.ChangeType. For example, a stored
                        // uint read as int is converted, or an OverflowException is thrown when it
                        // exceeds int.MaxValue. A value that cannot be converted throws
                        // InvalidCastException.
                        result = (T)Convert.ChangeType(value, typeof(T));
                    }
                }
            }
            else
            {
                result = defaultValue;
            }
            return result;
        }

        /// <summary>
        /// Returns the parent's children other than this node, or an empty list when there is no
        /// parent.
        /// </summary>
        IReadOnlyList<IDeviceNode> GetSiblings()
        {
            IDeviceNode parent = Parent;
            // The filter uses Equals against this object. It removes this node only when the
            // parent's Children list holds this same instance, as it does when the parent came
            // from GetParent.
            return parent != null ? parent.Children.Where(x => !x.Equals(this)).AsReadOnlyList() : new IDeviceNode[0].AsReadOnlyList();
        }

        /// <summary>
        /// Wraps the native status flags and problem number. When they cannot be read, it returns a
        /// status that carries an InvalidOperationException instead of throwing.
        /// </summary>
        DeviceNodeStatus GetStatus()
        {
            DN status;
            CM_PROB problemNumber;

            return DevInst.TryGetStatus(out status, out problemNumber) ? new DeviceNodeStatus(status, problemNumber) : new DeviceNodeStatus(new InvalidOperationException("Unable to get device node status"));
        }

        /// <summary>
        /// Source for DevNodeProperties. It is virtual so a subclass can supply property values
        /// without a native handle.
        /// </summary>
        protected virtual bool TryGetProperty(PKEY key, out object value)
        {
            return DevInst.TryGetProperty(key, out value);
        }

        /// <summary>
        /// Source for all DRP-based properties. The registry value kind reported by the native call
        /// is discarded, so conversion relies only on the runtime type of the value.
        /// </summary>
        protected virtual bool TryGetRegistryProperty(DRP key, out object value)
        {
            RegistryValueKind type;
            return DevInst.TryGetRegistryProperty(key, out type, out value);
        }

        /// <summary>
        /// Uses this node's DeviceId and asks only for interfaces in the PRESENT state.
        /// </summary>
        internal bool TryGetSymbolicLinkNames(Guid interfaceClassGuid, out string[] result)
        {
            return TryGetSymbolicLinkNames(interfaceClassGuid, DeviceId, CM_GET_DEVICE_INTERFACE_LIST.PRESENT, out result);
        }

        /// <summary>
        /// Same as the overload above, but the caller chooses the interface-list state.
        /// </summary>
        internal bool TryGetSymbolicLinkNames(Guid interfaceClassGuid, CM_GET_DEVICE_INTERFACE_LIST state, out string[] result)
        {
            return TryGetSymbolicLinkNames(interfaceClassGuid, DeviceId, state, out result);
        }

        /// <summary>
        /// Turns a CONFIGRET code into an exception. SUCCESS returns normally and every other
        /// listed code throws.
        /// </summary>
        internal static void Handle(CONFIGRET result)
        {
            switch (result)
            {
                case CONFIGRET.SUCCESS:
                    break;
                case CONFIGRET.DEFAULT:
                    throw new IOException("Default");
                case CONFIGRET.OUT_OF_MEMORY:
                    throw new IOException("Out of memory");
                case CONFIGRET.INVALID_POINTER:
                    throw new IOException("Invalid pointer");
                case CONFIGRET.INVALID_FLAG:
                    throw new IOException("Invalid flag");
                case CONFIGRET.INVALID_DEVNODE:
                    throw new IOException("Invalid device node");
                case CONFIGRET.INVALID_RES_DES:
                    throw new IOException("Invalid resource descriptor");
                case CONFIGRET.INVALID_LOG_CONF:
                    throw new IOException("Invalid log configuration");
                case CONFIGRET.INVALID_ARBITRATOR:
                    throw new IOException("Invalid arbitrator");
                case CONFIGRET.INVALID_NODELIST:
                    throw new IOException("Invalid node list");
                case CONFIGRET.DEVNODE_HAS_REQS:
                    throw new IOException("Device node has requests");
                case CONFIGRET.INVALID_RESOURCEID:
                    throw new IOException("Invalid resource id");
                case CONFIGRET.DLVXD_NOT_FOUND:
                    throw new IOException("DLVXD not found");
                case CONFIGRET.NO_SUCH_DEVNODE:
                    throw new IOException("No such device node");
                case CONFIGRET.NO_MORE_LOG_CONF:
                    throw new IOException("No more log configurations");
                case CONFIGRET.NO_MORE_RES_DES:
                    throw new IOException("No more resource descriptors");
                case CONFIGRET.ALREADY_SUCH_DEVNODE:
                    throw new IOException("Already such device node");
                case CONFIGRET.INVALID_RANGE_LIST:
                    throw new IOException("Invalid range list");
                case CONFIGRET.INVALID_RANGE:
                    throw new IOException("Invalid range");
                case CONFIGRET.FAILURE:
                    throw new IOException("General failure");
                case CONFIGRET.NO_SUCH_LOGICAL_DEV:
                    throw new IOException("No such logical device");
                case CONFIGRET.CREATE_BLOCKED:
                    throw new IOException("Create was blocked");
                case CONFIGRET.NOT_SYSTEM_VM:
                    throw new IOException("Not system VM");
                case CONFIGRET.REMOVE_VETOED:
                    throw new IOException("Remove vetoed");
                case CONFIGRET.APM_VETOED:
                    throw new IOException("Apm vetoed");
                case CONFIGRET.INVALID_LOAD_TYPE:
                    throw new IOException("Invalid load type");
                case CONFIGRET.BUFFER_SMALL:
                    throw new IOException("Buffer too small");
                case CONFIGRET.NO_ARBITRATOR:
                    throw new IOException("No arbitrator");
                case CONFIGRET.NO_REGISTRY_HANDLE:
                    throw new IOException("No registry handle");
                case CONFIGRET.REGISTRY_ERROR:
                    throw new IOException("Registry error");
                case CONFIGRET.INVALID_DEVICE_ID:
                    throw new IOException("Invalid device id");
                case CONFIGRET.INVALID_DATA:
                    throw new IOException("Invalid data");
                case CONFIGRET.INVALID_API:
                    throw new IOException("Invalid api");
                case CONFIGRET.DEVLOADER_NOT_READY:
                    throw new IOException("Device loader not ready");
                case CONFIGRET.NEED_RESTART:
                    throw new IOException("Restart needed");
                case CONFIGRET.NO_MORE_HW_PROFILES:
                    throw new IOException("No more hardware profiles");
                case CONFIGRET.DEVICE_NOT_THERE:
                    throw new IOException("Device not found");
                case CONFIGRET.NO_SUCH_VALUE:
                    throw new IOException("No such value");
                case CONFIGRET.WRONG_TYPE:
                    throw new IOException("Invalid type");
                case CONFIGRET.INVALID_PRIORITY:
                    throw new IOException("Invalid priority");
                case CONFIGRET.NOT_DISABLEABLE:
                    throw new IOException("Cannot disable");
                case CONFIGRET.FREE_RESOURCES:
                    throw new IOException("Free resources");
                case CONFIGRET.QUERY_VETOED:
                    throw new IOException("Query vetoed");
                case CONFIGRET.CANT_SHARE_IRQ:
                    throw new IOException("Can't schar IRQ");
                case CONFIGRET.NO_DEPENDENT:
                    throw new IOException("No dependent");
                case CONFIGRET.SAME_RESOURCES:
                    throw new IOException("Same resources");
                case CONFIGRET.NO_SUCH_REGISTRY_KEY:
                    throw new IOException("Registry key not found");
                case CONFIGRET.INVALID_MACHINENAME:
                    throw new IOException("Invalid machine name");
                case CONFIGRET.REMOTE_COMM_FAILURE:
                    throw new IOException("Remote COMM failure");
                case CONFIGRET.MACHINE_UNAVAILABLE:
                    throw new IOException("Machine unavailable");
                case CONFIGRET.NO_CM_SERVICES:
                    throw new IOException("No configuration management services");
                case CONFIGRET.ACCESS_DENIED:
                    throw new IOException("Access denied");
                case CONFIGRET.CALL_NOT_IMPLEMENTED:
                    // This code is reported as NotImplementedException rather than IOException.
                    throw new NotImplementedException();
                case CONFIGRET.INVALID_PROPERTY:
                    throw new IOException("Invalid priority");
                case CONFIGRET.DEVICE_INTERFACE_ACTIVE:
                    throw new IOException("Device interface active");
                case CONFIGRET.NO_SUCH_DEVICE_INTERFACE:
                    throw new IOException("Unable to locate device interface");
                case CONFIGRET.INVALID_REFERENCE_STRING:
                    throw new IOException("Invalid reference string");
                case CONFIGRET.INVALID_CONFLICT_LIST:
                    throw new IOException("Invalid conflict list");
                case CONFIGRET.INVALID_INDEX:
                    throw new IOException("Invalid index");
                case CONFIGRET.INVALID_STRUCTURE_SIZE:
                    throw new IOException("Invalid structure size");
                // Codes outside the listed set are reported as an argument error naming the result
                // parameter.
                default:
                    throw new ArgumentOutOfRangeException("result");
            }
        }

        /// <summary>
        /// Returns true only when CM_Locate_DevNode reports SUCCESS. Any other code, including a
        /// missing device, gives false without throwing.
        /// </summary>
        internal static bool TryGetDevInst(string deviceInstanceId, CM_LOCATE_DEVNODE flags, out DEVINST result)
        {
            return cfgmgr32.CM_Locate_DevNode(out result, deviceInstanceId, flags) == CONFIGRET.SUCCESS;
        }

        /// <summary>
        /// Passes a null instance id, for which CM_Locate_DevNode returns the root node of the
        /// device tree.
        /// </summary>
        internal static bool TryGetRoot(CM_LOCATE_DEVNODE flags, out IDeviceNode result)
        {
            return TryGetValue(null, flags, out result);
        }

        /// <summary>
        /// Uses the usual two-step pattern. It first asks for the required list size, then fills a
        /// buffer of that size, and returns false if either call fails.
        /// </summary>
        static bool TryGetSymbolicLinkNames(Guid interfaceClassGuid, string deviceInstanceId, CM_GET_DEVICE_INTERFACE_LIST state, out string[] result)
        {
            bool lresult = false;
            result = null;
            int bufferLength;
            if (cfgmgr32.CM_Get_Device_Interface_List_Size(out bufferLength, interfaceClassGuid, deviceInstanceId, state) == CONFIGRET.SUCCESS)
            {
                var buffer = new byte[bufferLength];
                if (cfgmgr32.CM_Get_Device_Interface_List(interfaceClassGuid, deviceInstanceId, buffer, bufferLength, state) == CONFIGRET.SUCCESS)
                {

                    // The buffer is decoded as ASCII, one character per byte. It is a list of
                    // NUL-terminated strings ending in an extra NUL. Trailing NULs are trimmed
                    // before splitting, so "A\0B\0\0" becomes { "A", "B" }. A buffer of only NULs
                    // gives a single empty string.
                    result = Encoding.ASCII.GetString(buffer).TrimEnd(new char[] { '\0' }).Split(new char[] { '\0' });
                    lresult = true;
                }
            }
            return lresult;
        }

        /// <summary>
        /// Locates a device by instance id and wraps it in a node with no parent set. The result is
        /// null and false when the lookup fails.
        /// </summary>
        internal static bool TryGetValue(string deviceInstanceId, CM_LOCATE_DEVNODE flags, out IDeviceNode result)
        {
            DEVINST devInst;
            // The node is built without a parent, so its Parent is found lazily through GetParent
            // on first use.
            result = TryGetDevInst(deviceInstanceId, flags, out devInst) ? new DeviceNode(devInst) : null;
            return result != null;
        }
    }
}
