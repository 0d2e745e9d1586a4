using System;
using System.Collections.Generic;
using System.Native.DeviceManagement;

namespace Vellalor.digiTICKET.Controls.Hardware.Providers
{
    /// <summary>
    /// A provider whose devices are created at first and then follow the device arrival and
    /// removal messages of its monitor.
    /// </summary>
    public abstract class HardwareDeviceProviderWithDeviceMessageMonitor<TDevice> : HardwareItemsProviderWitDeviceMessageMonitor<TDevice>
        where TDevice : IHardwareDevice, IComparable<TDevice>
    {
        protected abstract bool TryCreateMonitoredDevices(out IEnumerable<TDevice> result);

        protected override IEnumerable<TDevice> CreateItems()
        {
            IEnumerable<TDevice> result;
            return TryCreateMonitoredDevices(out result) ? result : new TDevice[0];
        }

        protected override bool TryFindDevice(DeviceChangeEventArgs e, out TDevice result)
        {
            result = default(TDevice);
            return false;
        }
    }
}
