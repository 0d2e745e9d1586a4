using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Bluetooth;
using System.Native;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections.ReadOnly;
using Vellalor.digiTICKET.Utilities.Comparers;
using Vellalor.digiTICKET.Utilities.Threading;

using ObservableList = Vellalor.digiTICKET.Utilities.Collections.ObservableList<Vellalor.digiTICKET.Controls.Hardware.Providers.Bluetooth.CachedBluetoothDeviceInfo>;

namespace Vellalor.digiTICKET.Controls.Hardware.Providers.Bluetooth
{
    /// <summary>
    /// This is the only way that Bluetooth devices can be found
    /// and confirm that they are authenticated
    /// </summary>
    internal class BluetoothDeviceMonitor
    {
        /// <summary>
        /// The object for synchronization
        /// </summary>
        private object _SyncRoot = new object();

        /// <summary>
        /// The cached authenticated devices
        /// </summary>
        private OnDemand<ReadOnlyObservableList<CachedBluetoothDeviceInfo>> _AuthenticatedDevices;

        /// <summary>
        /// The internal cache of authenticated devices.  This is the
        /// <seealso cref="ObservableList"/> object that the timer uses
        /// to add and remove items.  The <seealso cref="_AuthenticatedDevices"/>
        /// wraps this object in a read only version
        /// </summary>
        private OnDemand<ObservableList> _AuthenticatedDevicesInternal;

        /// <summary>
        /// When a new connection to a Bluetooth device takes place, the
        /// Link notify event is first sent followed by the disconnect event.
        /// This flag remembers the link notify event so that the list is
        /// refreshed when the following disconnect event is received
        /// </summary>
        private bool _ReceivedLinkNotify;

        /// <summary>
        /// The comparer we use to know if devices are the same or different
        /// </summary>
        private IEqualityComparer<CachedBluetoothDeviceInfo> _Comparer;

        /// <summary>
        /// The timer to refresh the device list
        /// </summary>
        private SafeTimer _RefreshTimer;

        /// <summary>
        /// These are the only Bluetooth devices that we should ever be talking to directly
        /// </summary>
        public ReadOnlyObservableList<CachedBluetoothDeviceInfo> AuthenticatedDevices
        {
            // The first read builds the list, which also subscribes to the pairing events, so
            // nothing is monitored until this property or Refresh is first used.
            get { return _AuthenticatedDevices.Value; }
        }

        /// <summary>
        /// Default constructor should only be statically called due to singleton pattern
        /// </summary>
        private BluetoothDeviceMonitor()
        {
            // Both lists are lazy; the read-only wrapper reads the inner list, so the inner one is
            // created whenever the wrapper is.
            _AuthenticatedDevicesInternal = new OnDemand<ObservableList>(GetAuthenticatedDevices);
            _AuthenticatedDevices = new OnDemand<ReadOnlyObservableList<CachedBluetoothDeviceInfo>>(() => new ReadOnlyObservableList<CachedBluetoothDeviceInfo>(_AuthenticatedDevicesInternal.Value));
            // Created without a due time, so the timer stays idle until WaitRefresh arms it.
            _RefreshTimer = new SafeTimer(x => Refresh(), null);
            _Comparer = EquatableComparer<CachedBluetoothDeviceInfo>.Default;
        }

        /// <summary>
        /// Matches on the numeric form of the address. Throws InvalidOperationException if the
        /// device is not in the cached paired list.
        /// </summary>
        public CachedBluetoothDeviceInfo GetCachedBluetoothDeviceInfo(BT_ADDR address)
        {
            var addressLong = address.ToInt64();

            CachedBluetoothDeviceInfo r;
            if (!AuthenticatedDevices.TryGetFirst(x => x.DeviceAddress.ToInt64() == addressLong, out r))
            {
                throw new InvalidOperationException();
            }

            return r;
        }

        /// <summary>
        /// Refresh the list of authenticated devices
        /// </summary>
        public void Refresh()
        {
            DebugX.WriteLine(string.Format("{0}.Refresh()", GetType().FriendlyName()));
            // The lock keeps a timer-driven refresh and a direct call from editing the shared list
            // at the same time.
            lock (_SyncRoot)
            {
                var cache = _AuthenticatedDevicesInternal.Value;
                var discoveredDevices = DiscoverDevices();

                // Removals come before additions and each set is copied to an array first, so the
                // list is not changed while Except is still enumerating it.
                foreach (var d in cache.Except(discoveredDevices, _Comparer).ToArray())
                {
                    DebugX.WriteLine(string.Format("{0}.CheckForRemove Remove {1}", GetType().FriendlyName(), d));
                    cache.Remove(d);
                }

                // Only devices that are new are added, so existing entries keep their IsAllocated
                // flag and list observers see changes only for real differences.
                foreach (var d in discoveredDevices.Except(cache, _Comparer).ToArray())
                {
                    DebugX.WriteLine(string.Format("{0}.CheckForRemove Add {1}", GetType().FriendlyName(), d));
                    cache.Add(d);
                }
            }
        }

        /// <summary>
        /// Subscribes to the Bluetooth events and fetches all the authenticated
        /// devices.  This method fires once
        /// </summary>
        private ObservableList GetAuthenticatedDevices()
        {
            // This runs once, through the lazy list, so the handlers are attached a single time
            // for the life of the singleton.
            BluetoothEventMonitor.Default.LinkKeyNotify += OnLinkKeyNotify;
            BluetoothEventMonitor.Default.LinkKeyRevoked += OnLinkKeyRevoked;
            BluetoothEventMonitor.Default.Disconnection += OnDisconnection;
            
            // The device list is read after subscribing, so a pairing change that arrives during
            // the read still schedules a refresh.
            return new ObservableList(DiscoverDevices().ToList());
        }

        /// <summary>
        /// Called when we received a link key notification.  We set a flag
        /// so that the list is refreshed on the next disconnect event.
        /// </summary>
        private void OnLinkKeyNotify(object sender, BluetoothLinkKeyEventArgs e)
        {
            _ReceivedLinkNotify = true;
        }

        /// <summary>
        /// When we receive the link key revoked event, the Windows driver has 
        /// removed the device.  NOTE: Unlike the link key notify event, we get
        /// this event after the Windows driver has removed the device.  So we 
        /// just need to refresh our list of devices
        /// </summary>
        private void OnLinkKeyRevoked(object sender, BluetoothLinkKeyEventArgs e)
        {
            WaitRefresh();
        }

        /// <summary>
        /// If we received the link key notify event, we reset the flag
        /// and refresh the list of devices
        /// </summary>
        private void OnDisconnection(object sender, BluetoothDisconnectionEventArgs e)
        {
            DebugX.WriteLine("OnDisconnection ReceivedNotify=" + _ReceivedLinkNotify);
            // A disconnect alone does not refresh; only one that follows a link key notification
            // does, and the flag is cleared so the next plain disconnect is ignored.
            if (_ReceivedLinkNotify)
            {
                _ReceivedLinkNotify = false;
                WaitRefresh();
            }
        }

        /// <summary>
        /// Wait a second to refresh.  We use a timer because we don't want
        /// to try to discover devices in the middle of other operations.
        /// </summary>
        private void WaitRefresh()
        {
            DebugX.WriteLine("WaitRefresh");
            // Restarting the one-shot timer on each event means a burst of events within a second
            // leads to a single refresh. A period of -1 stops it from repeating.
            _RefreshTimer.Change(TimeSpan.FromMilliseconds(1000), TimeSpan.FromMilliseconds(-1));
        }

        private static IEnumerable<CachedBluetoothDeviceInfo> DiscoverDevices()
        {
            // The array is built at once, so Refresh compares one fixed set of devices rather than
            // enumerating the native call twice.
            return Win32
                .BthEnumerateAddressesAndCODs(TimeSpan.Zero, true, false)
                .Select(x => new CachedBluetoothDeviceInfo(x))
                .ToArray();
        }

        /// <summary>
        /// The singleton object
        /// </summary>
        public static readonly BluetoothDeviceMonitor Default = new BluetoothDeviceMonitor();
    }
}
