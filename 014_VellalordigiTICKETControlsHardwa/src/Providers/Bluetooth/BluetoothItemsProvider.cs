/*
 * Builds the device list from the Bluetooth monitor's paired devices, keeping only those the
 * subclass accepts through IsDeviceValid and CreateDevice. The first successful CreateItems call
 * subscribes to the paired list. After that, devices are added and removed as pairings come and
 * go, and a removed pairing is matched to its devices by Bluetooth address. Dispose unsubscribes
 * before the base dispose runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Native;
using System.Net.Bluetooth;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Providers.Bluetooth
{
    /// <summary>
    /// A provider of the paired Bluetooth devices that a subclass accepts by their class of
    /// device and service records. Devices follow the paired list as pairings come and go.
    /// </summary>
    public abstract class BluetoothItemsProvider<TDevice> : HardwareItemsProvider<TDevice>
        where TDevice : IHardwareDevice, IComparable<TDevice>
    {
        /// <summary>
        /// Ensures that repeated CreateItems calls subscribe to the paired list only once.
        /// </summary>
        private bool _IsMonitoring;

        protected abstract bool IsDeviceValid(CachedBluetoothDeviceInfo deviceInfo, IReadOnlyDictionary<BluetoothService, ServiceRecordCollection> serviceRecords);

        protected abstract BT_ADDR GetBluetoothAddress(TDevice device);

        protected abstract TDevice CreateDevice(CachedBluetoothDeviceInfo deviceInfo);

        protected override IEnumerable<TDevice> CreateItems()
        {
            IEnumerable<CachedBluetoothDeviceInfo> pairedDevices;
            try
            {
                pairedDevices = BluetoothDeviceMonitor.Default.AuthenticatedDevices;
            }
            catch (Exception exception)
            {
                // Without the Bluetooth stack (or its radio) there are no paired devices to offer;
                // that is logged, not shown, since every Bluetooth provider meets it.
                ExceptionHandler.Handle(exception, ErrorImportance.Ignore);
                // Monitoring stays unset on this path, so a later CreateItems call tries to
                // subscribe again.
                return new TDevice[0];
            }

            if (!_IsMonitoring)
            {
                ((INotifyCollectionChanged)pairedDevices).CollectionChanged += OnPairedDevicesChanged;
                _IsMonitoring = true;
            }

            var result = new List<TDevice>();
            // The loop runs over a copy, so a pairing change during device creation does not alter
            // the sequence being walked.
            foreach (var deviceInfo in pairedDevices.ToArray())
            {
                TDevice device;
                if (TryCreateDevice(deviceInfo, out device))
                {
                    result.Add(device);
                }
            }
            return result;
        }

        private bool TryCreateDevice(CachedBluetoothDeviceInfo deviceInfo, out TDevice result)
        {
            // A pairing yields a device only when the subclass accepts it and CreateDevice returns
            // non-null.
            result = IsDeviceValid(deviceInfo, deviceInfo.InstalledServices) ? CreateDevice(deviceInfo) : default(TDevice);
            return result != null;
        }

        private void OnPairedDevicesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (CachedBluetoothDeviceInfo deviceInfo in e.OldItems)
                {
                    // Addresses are compared as 64-bit numbers; every device with that address is
                    // dropped.
                    var address = deviceInfo.DeviceAddress.ToInt64();
                    // The matches are copied before Remove, which changes the provider being
                    // enumerated.
                    foreach (var device in this.Where(x => GetBluetoothAddress(x).ToInt64() == address).ToArray())
                    {
                        // Only a device this provider actually removed is disposed.
                        if (Remove(device))
                        {
                            device.Dispose();
                        }
                    }
                }
            }

            // Removals are handled before additions, so a replaced pairing drops its old device
            // before the new one is added.
            if (e.NewItems != null)
            {
                foreach (CachedBluetoothDeviceInfo deviceInfo in e.NewItems)
                {
                    TDevice device;
                    if (TryCreateDevice(deviceInfo, out device))
                    {
                        Add(device);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribes from the monitor's current paired list whether or not disposing is set.
            if (_IsMonitoring)
            {
                ((INotifyCollectionChanged)BluetoothDeviceMonitor.Default.AuthenticatedDevices).CollectionChanged -= OnPairedDevicesChanged;
                _IsMonitoring = false;
            }
            base.Dispose(disposing);
        }
    }
}
