/*
 * Represents a USB host controller node. Its descriptive data is read through OnDemand wrappers
 * that the constructor builds around private Get methods: driver key name, root hub name, power,
 * bandwidth, bus statistics and controller info. Each Get method calls the inherited TryRead with
 * a UsbDeviceManager query and falls back to a default struct, or null for strings, when the read
 * reports failure. Vendor id, device id, revision, root port count, flavor and feature flags are
 * all fields of the one controller-info struct. RootHub depends on RootHubName, because a root hub
 * is looked up among Children only when a name is known.
 */
using System;
using System.Linq;
using System.Native.DeviceManagement.Usb.Headers;

namespace System.Native.DeviceManagement.Usb
{
	internal class UsbHostController : UsbDeviceInterfaceElement, IUsbHostController, IUsbDeviceInterfaceElement, IDeviceInterfaceElement, IDeviceInfoElement, IDeviceNode
	{
		/// <summary>
		/// Each OnDemand field wraps one Get method bound in the constructor, and the matching
		/// property reads it through Value.
		/// </summary>
		private OnDemand<USB_BANDWIDTH_INFO> _BandwidthInfo;

		private OnDemand<USB_BUS_STATISTICS_0> _BusStatistics0;

		private OnDemand<USB_CONTROLLER_INFO_0> _ControllerInfo0;

		private OnDemand<string> _DriverKeyName;

		private OnDemand<USB_POWER_INFO> _PowerInfo;

		private OnDemand<IUsbRootHub> _RootHub;

		private OnDemand<string> _RootHubName;

		internal USB_BANDWIDTH_INFO BandwidthInfo
		{
			get
			{
				return this._BandwidthInfo.Value;
			}
		}

		internal USB_BUS_STATISTICS_0 BusStatistics0
		{
			get
			{
				return this._BusStatistics0.Value;
			}
		}

		/// <summary>
		/// Derived from ControllerInfo0, so when the controller-info read fails this is the enum's
		/// default value.
		/// </summary>
		internal USB_CONTROLLER_FLAVOR ControllerFlavor
		{
			get
			{
				return this.ControllerInfo0.ControllerFlavor;
			}
		}

		internal USB_CONTROLLER_INFO_0 ControllerInfo0
		{
			get
			{
				return this._ControllerInfo0.Value;
			}
		}

		internal USB_HC_FEATURE FeatureFlags
		{
			get
			{
				return this.ControllerInfo0.FeatureFlags;
			}
		}

		internal USB_POWER_INFO PowerInfo
		{
			get
			{
				return this._PowerInfo.Value;
			}
		}

		/// <summary>
		/// Prefixes the root hub name with the Win32 device namespace prefix; for example the name
		/// HUB1 gives \\?\HUB1. The result is null when the name read failed or returned an empty
		/// string.
		/// </summary>
		internal string RootHubDevicePath
		{
			get
			{
				return string.IsNullOrEmpty(this.RootHubName) ? null : ("\\\\?\\" + this.RootHubName);
			}
		}

		/// <summary>
		/// Every wrapper is created here, before any property can be read, because each property
		/// dereferences its wrapper.
		/// </summary>
		internal UsbHostController(DeviceInterfaceElementContext context) : base(context)
		{
			this._DriverKeyName = new OnDemand<string>(new Func<string>(this.GetHostControllerDriverKeyName));
			this._RootHubName = new OnDemand<string>(new Func<string>(this.GetRootHubName));
			this._PowerInfo = new OnDemand<USB_POWER_INFO>(new Func<USB_POWER_INFO>(this.GetPowerInfo));
			this._BandwidthInfo = new OnDemand<USB_BANDWIDTH_INFO>(new Func<USB_BANDWIDTH_INFO>(this.GetBandwidthInfo));
			this._BusStatistics0 = new OnDemand<USB_BUS_STATISTICS_0>(new Func<USB_BUS_STATISTICS_0>(this.GetBusStatistics0));
			this._ControllerInfo0 = new OnDemand<USB_CONTROLLER_INFO_0>(new Func<USB_CONTROLLER_INFO_0>(this.GetControllerInfo0));
			this._RootHub = new OnDemand<IUsbRootHub>(new Func<IUsbRootHub>(this.GetRootHub));
		}

		public string DriverKeyName
		{
			get
			{
				return this._DriverKeyName.Value;
			}
		}

		/// <summary>
		/// This and the other controller-info properties return 0 when the read failed, since
		/// GetControllerInfo0 then returns a zeroed struct.
		/// </summary>
		public uint HcDeviceId
		{
			get
			{
				return this.ControllerInfo0.DeviceId;
			}
		}

		public uint NumberOfRootPorts
		{
			get
			{
				return this.ControllerInfo0.NumberOfRootPorts;
			}
		}

		public uint Revision
		{
			get
			{
				return this.ControllerInfo0.Revision;
			}
		}

		public IUsbRootHub RootHub
		{
			get
			{
				return this._RootHub.Value;
			}
		}

		public string RootHubName
		{
			get
			{
				return this._RootHubName.Value;
			}
		}

		public uint VendorId
		{
			get
			{
				return this.ControllerInfo0.VendorId;
			}
		}

		private USB_BANDWIDTH_INFO GetBandwidthInfo()
		{
			USB_BANDWIDTH_INFO result;
			// A failed read yields a zeroed struct rather than an error, so callers cannot tell a
			// failure from genuine zero values.
			if (!this.TryRead(new TryReadDelegate<USB_BANDWIDTH_INFO>(UsbDeviceManager.TryGetBandwidthInfo), out result))
			{
				result = default(USB_BANDWIDTH_INFO);
			}
			return result;
		}

		private USB_BUS_STATISTICS_0 GetBusStatistics0()
		{
			USB_BUS_STATISTICS_0 result;
			if (!this.TryRead(new TryReadDelegate<USB_BUS_STATISTICS_0>(UsbDeviceManager.TryGetBusStatistics0), out result))
			{
				result = default(USB_BUS_STATISTICS_0);
			}
			return result;
		}

		private USB_CONTROLLER_INFO_0 GetControllerInfo0()
		{
			USB_CONTROLLER_INFO_0 result;
			if (!this.TryRead(new TryReadDelegate<USB_CONTROLLER_INFO_0>(UsbDeviceManager.TryGetControllerInfo0), out result))
			{
				result = default(USB_CONTROLLER_INFO_0);
			}
			return result;
		}

		private string GetHostControllerDriverKeyName()
		{
			string value;
			// Returns null when the read fails.
			return (!this.TryRead(new TryReadDelegate<string>(UsbDeviceManager.TryGetControllerDriverKeyName), out value)) ? null : value;
		}

		private USB_POWER_INFO GetPowerInfo()
		{
			USB_POWER_INFO result;
			// Power information is requested only for the SystemWorking power state.
			if (!this.TryRead(new TryReadDelegate<WDMUSB_POWER_STATE, USB_POWER_INFO>(UsbDeviceManager.TryGetPowerInfo), WDMUSB_POWER_STATE.SystemWorking, out result))
			{
				result = default(USB_POWER_INFO);
			}
			return result;
		}

		private IUsbRootHub GetRootHub()
		{
			// With no root hub path, null is returned without touching Children. Otherwise Single
			// throws if Children holds no root hub or more than one.
			return string.IsNullOrEmpty(this.RootHubDevicePath) ? null : this.Children.OfType<IUsbRootHub>().Single<IUsbRootHub>();
		}

		private string GetRootHubName()
		{
			string value;
			return (!this.TryRead(new TryReadDelegate<string>(UsbDeviceManager.TryGetRootHubName), out value)) ? null : value;
		}
	}
}
