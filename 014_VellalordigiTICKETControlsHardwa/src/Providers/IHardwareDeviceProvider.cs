/*
 * Contracts for handing out devices. The non-generic interface allocates as IHardwareDevice. The
 * generic one adds typed allocation, a read-only list and change notification. A store is a
 * provider that also lists the providers it gathers.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Vellalor.digiTICKET.Controls.Hardware.Providers
{
    public interface IHardwareDeviceProvider
    {
        bool CanAllocate { get; }

        bool TryAllocate(out IHardwareDevice result);

        bool TryAllocateAll(out IEnumerable<IHardwareDevice> result);
    }

    public interface IHardwareDeviceProvider<TDevice> : IHardwareDeviceProvider, IReadOnlyList<TDevice>, INotifyCollectionChanged
        where TDevice : IHardwareDevice, IComparable<TDevice>
    {
        bool TryAllocate(out TDevice result);

        bool TryAllocateAll(out IEnumerable<TDevice> result);
    }

    public interface IHardwareDeviceStore<TDevice> : IHardwareDeviceProvider<TDevice>
        where TDevice : IHardwareDevice, IComparable<TDevice>
    {
        /// <summary>
        /// A mutable list, so providers can be added to or removed from the store.
        /// </summary>
        IList<IHardwareDeviceProvider<TDevice>> Providers { get; }
    }
}
