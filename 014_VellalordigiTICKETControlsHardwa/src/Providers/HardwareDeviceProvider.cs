using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Controls.Hardware.Providers
{
    /// <summary>
    /// A provider whose devices are created once, when the store first asks for them.
    /// </summary>
    public abstract class HardwareDeviceProvider<TDevice> : HardwareItemsProvider<TDevice>
        where TDevice : IHardwareDevice, IComparable<TDevice>
    {
        protected abstract bool TryCreateDevices(out IEnumerable<TDevice> result);

        protected override IEnumerable<TDevice> CreateItems()
        {
            IEnumerable<TDevice> result;
            return TryCreateDevices(out result) ? result : new TDevice[0];
        }
    }
}
