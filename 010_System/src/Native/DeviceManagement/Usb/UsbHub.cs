/*
 * Exposes a USB hub's descriptor fields, capability flags, port list and parent device as typed
 * properties. Bit-level properties read the hub characteristics word from the hub descriptor
 * inside the node information that the base class supplies. Capability flags come from a separate
 * extended-capabilities read. The constructor hands three lookups (capabilities, port array and
 * parent element) to OnDemand objects, and the matching properties return their Value, so none of
 * these lookups runs in the constructor. Subclasses choose the device interface class the parent
 * is searched in through UsbParentInterfaceClassGuid.
 */
namespace System.Native.DeviceManagement.Usb
{
    #region Referenced Namespaces

    using System.Native.DeviceManagement.Usb.Headers;
    using System.Runtime.InteropServices;
    #endregion

    /// <summary>
    /// TParent is the type the parent element is cast to; a parent that is not a TParent makes
    /// GetUsbParent throw.
    /// </summary>
    internal abstract class UsbHub<TParent> : UsbDeviceInterfaceElement, IUsbHub, IUsbChild<TParent> where TParent : class, IUsbDeviceInterfaceElement
    {
        #region OnDemand Properties

        private OnDemand<USB_HUB_CAPABILITIES_EX> _HubCapabilities;

        private OnDemand<IUsbDeviceInterfaceElement[]> _Ports;

        private OnDemand<TParent> _UsbParent;

        #endregion

        #region Synthesized Properties

        /// <summary>
        /// Interface class whose device set GetUsbParent searches for this hub's parent node; each
        /// subclass supplies it.
        /// </summary>
        protected abstract Guid UsbParentInterfaceClassGuid { get; }

        /// <summary>
        /// When the capabilities read fails this holds the default structure, so every flag-based
        /// property below reports false.
        /// </summary>
        private USB_HUB_CAPABILITIES_EX HubCapabilities
        {
            get
            {
                return this._HubCapabilities.Value;
            }
        }

        private USB_HUB_CAP_FLAGS HubCapFlags
        {
            get
            {
                return (this.HubCapabilities.CapabilityFlags);
            }
        }

        /// <summary>
        /// The hub descriptor's characteristics bit field; the Has/Is properties and MaxThinkTime
        /// each test bits of it as laid out in the USB hub descriptor.
        /// </summary>
        private ushort HubCharacteristics
        {
            get
            {
                return (this.HubDescriptor.HubCharacteristics);
            }
        }

        private USB_HUB_DESCRIPTOR HubDescriptor
        {
            get
            {
                return (this.HubInformation.HubDescriptor);
            }
        }

        private USB_HUB_INFORMATION HubInformation
        {
            get
            {
                return (this.NodeInformation.HubInformation);
            }
        }

        protected USB_HUB_NODE NodeType
        {
            get
            {
                return (this.NodeInformation.NodeType);
            }
        }

        /// <summary>
        /// Explicit implementation for the non-generic IUsbChild, returning the same object as
        /// UsbParent, upcast.
        /// </summary>
        IUsbDeviceInterfaceElement IUsbChild.UsbParent
        {
            get
            {
                return ((IUsbDeviceInterfaceElement)this.UsbParent);
            }
        }

        #endregion

        #region Reflective Properties

        public TParent UsbParent
        {
            get
            {
                return this._UsbParent.Value;
            }
        }

        #endregion

        #region Computed Properties

        public bool HasOcpm
        {
            get
            {
                // Bits 4:3 give the over-current protection mode, and a clear bit 4 means
                // protection exists: 0x0008 (bits 4:3 = 01) yields true, while 0x0010 yields
                // false.
                return ((this.HubCharacteristics >> 4 & 1) == 0);
            }
        }

        public bool IsArmedWakeOnConnect
        {
            get
            {
                return (!((this.HubCapFlags & USB_HUB_CAP_FLAGS.HubIsArmedWakeOnConnect) == 0));
            }
        }

        public bool IsBusPowered
        {
            get
            {
                return Convert.ToBoolean(this.HubInformation.HubIsBusPowered);
            }
        }

        public bool IsHighSpeed
        {
            get
            {
                return (!((this.HubCapFlags & USB_HUB_CAP_FLAGS.HubIsHighSpeed) == 0));
            }
        }

        public bool IsHighSpeedCapable
        {
            get
            {
                return (!((this.HubCapFlags & USB_HUB_CAP_FLAGS.HubIsHighSpeedCapable) == 0));
            }
        }

        public bool IsLpsmGanged
        {
            get
            {
                // Only bit 0 of the power switching field is tested: clear means ganged, set means
                // individual, and IsLpsmIndividual is its negation, so exactly one of the two is
                // true.
                return ((this.HubCharacteristics & 1) == 0);
            }
        }

        public bool IsLpsmIndividual
        {
            get
            {
                return (!this.IsLpsmGanged);
            }
        }

        public bool IsMultiTransactionTranslation
        {
            get
            {
                return (!((this.HubCapFlags & USB_HUB_CAP_FLAGS.HubIsMultiTt) == 0));
            }
        }

        public bool IsMultiTransactionTranslationCapable
        {
            get
            {
                return (!((this.HubCapFlags & USB_HUB_CAP_FLAGS.HubIsMultiTtCapable) == 0));
            }
        }

        public bool IsOcpmGlobal
        {
            get
            {
                // Global mode needs protection present and bit 3 clear: bits 4:3 = 00 gives true
                // here and false for IsOcpmIndividual, 01 gives the reverse, and with bit 4 set
                // both are false.
                return (this.HasOcpm && (this.HubCharacteristics >> 3 & 1) == 0);
            }
        }

        public bool IsOcpmIndividual
        {
            get
            {
                return (this.HasOcpm && (!this.IsOcpmGlobal));
            }
        }

        public bool IsPartOfCompoundDevice
        {
            get
            {
                // Bit 2 set marks the hub as part of a compound device.
                return ((this.HubCharacteristics >> 2 & 1) != 0);
            }
        }

        public bool IsRoot
        {
            get
            {
                return (!((this.HubCapFlags & USB_HUB_CAP_FLAGS.HubIsRoot) == 0));
            }
        }

        public byte MaxControllerCurrentRequirement
        {
            get
            {
                return (this.HubDescriptor.HubControlCurrent);
            }
        }

        public ushort MaxThinkTime
        {
            get
            {
                // Bits 6:5 select the transaction translator think time, in full-speed bit times,
                // in steps of 8: 00 gives 8, 01 gives 16, 10 gives 24 and 11 gives 32. The mask
                // keeps the factor at most 4, so the cast cannot overflow.
                return (unchecked((ushort)(8 * ((this.HubCharacteristics >> 5 & 3) + 1))));
            }
        }

        public byte NumberOfPorts
        {
            get
            {
                return (this.HubDescriptor.NumberOfPorts);
            }
        }

        public bool PortIndicatorSupported
        {
            get
            {
                // Bit 7 set means port indicators are supported.
                return ((this.HubCharacteristics >> 7 & 1) != 0);
            }
        }

        public IUsbDeviceInterfaceElement[] Ports
        {
            get
            {
                return this._Ports.Value;
            }
        }

        public TimeSpan PowerOnToPowerGood
        {
            get
            {
                // The descriptor counts in 2 ms units, so a stored value of 50 becomes 100 ms.
                return (TimeSpan.FromMilliseconds(this.HubDescriptor.PowerOnToPowerGood * 2));
            }
        }

        public byte[] RemoveAndPowerMask
        {
            get
            {
                return (this.HubDescriptor.RemoveAndPowerMask);
            }
        }
		
        #endregion

        #region Reflective Methods

        private USB_HUB_CAPABILITIES_EX GetHubCapabilities()
        {
            USB_HUB_CAPABILITIES_EX hubCapabilities;

            // TryRead passes this element to the manager's reader; on failure the default
            // structure is returned instead of an error.
            if (DeviceInterfaceElementExtends.TryRead(this, UsbDeviceManager.TryGetHubCapabilitiesEx, out hubCapabilities))
            {
                return hubCapabilities;
            }
            else
            {
                return default(USB_HUB_CAPABILITIES_EX);
            }
        }

        private IUsbDeviceInterfaceElement[] GetPorts()
        {
            IUsbDeviceInterfaceElement[] ports;

            // A hub reporting zero ports skips the read entirely; both that case and a failed read
            // give an empty array.
            if (this.NumberOfPorts > 0 && DeviceInterfaceElementExtends.TryRead(this, UsbDeviceManager.GetPorts, NumberOfPorts, out ports))
            {
                return ports;
            }
            else
            {
                return (new IUsbDeviceInterfaceElement[0]);
            }
        }

        private TParent GetUsbParent()
        {
            TParent usbParent;
            // Builds the device set for the parent interface class; the set is disposed on leaving
            // the block.
            using (IDeviceInfoSet usbParentInterfaceClass = DeviceInfoSet.Create(UsbParentInterfaceClassGuid))
            {
                uint memberIndex;
                // The parent node's device id must be a member of that set; if it is not, no
                // parent exists and the lookup throws.
                if (usbParentInterfaceClass.TryGetMemberIndex(base.ParentNode.DeviceId, out memberIndex) == false)
                {
                    throw (new InvalidOperationException());
                }
                // The as cast yields null for an element that is not a TParent, which the check
                // below turns into the same exception.
                usbParent = (usbParentInterfaceClass[(int)memberIndex] as TParent);
            }
            if (usbParent == null)
            {
                throw (new InvalidOperationException());
            }
            return usbParent;
        }
        #endregion

        /// <summary>
        /// Only registers the three lookups; the parent, the capabilities and the ports are
        /// resolved later, through the OnDemand objects, when their properties are read.
        /// </summary>
        internal UsbHub(DeviceInterfaceElementContext context) : base(context)
        {
            this._UsbParent = new OnDemand<TParent>(this.GetUsbParent);
            this._HubCapabilities = new OnDemand<USB_HUB_CAPABILITIES_EX>(this.GetHubCapabilities);
            this._Ports = new OnDemand<IUsbDeviceInterfaceElement[]>(this.GetPorts);
        }
    }
}
