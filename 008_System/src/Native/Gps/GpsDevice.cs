/*
 * Exposes the static GpsIntermediateDriver's position, device-state and location-completed
 * notifications as instance events of an IGpsDevice. Each event keeps its own delegate and
 * attaches one forwarding handler to the matching driver event when its first subscriber arrives,
 * then detaches it when the last one leaves. The driver therefore references this instance only
 * while someone is listening. The forwarding handlers re-raise the driver's event arguments
 * unchanged, with this instance as sender. Dispose detaches the forwarding handlers that are still
 * attached but leaves the local subscriber lists as they are.
 */
using System;
using System.Baseclasses;
using System.Native.Gps;

namespace System.Native.Gps
{
    internal class GpsDevice : Disposable, IGpsDevice
    {
        #region Events

        private EventHandler<GpsPositionEventArgs> _PositionChanged;

        public event EventHandler<GpsPositionEventArgs> PositionChanged
        {
            add
            {
                // Checked before the add, so the driver receives one forwarding handler however
                // many subscribers this instance has.
                if (_PositionChanged == null)
                    GpsIntermediateDriver.PositionChanged += OnPositionChanged;
                _PositionChanged += value;
            }
            remove
            {
                _PositionChanged -= value;

                // Checked after the removal, so the driver link is dropped only once the last
                // local subscriber has gone.
                if (_PositionChanged == null)
                    GpsIntermediateDriver.PositionChanged -= OnPositionChanged;
            }
        }

        private void OnPositionChanged(object sender, GpsPositionEventArgs e)
        {
            if (_PositionChanged != null)
            {
                // The sender is replaced with this instance, so subscribers see the device rather
                // than the driver.
                _PositionChanged(this, e);
            }
        }
        #endregion

        #region Events

        private EventHandler<GpsStateEventArgs> _DeviceStateChanged;


        public event EventHandler<GpsStateEventArgs> DeviceStateChanged
        {
            add
            {
                if (_DeviceStateChanged == null)
                    GpsIntermediateDriver.DeviceStateChanged += OnDeviceStateChanged;
                _DeviceStateChanged += value;
            }
            remove
            {
                _DeviceStateChanged -= value;

                if (_DeviceStateChanged == null)
                    GpsIntermediateDriver.DeviceStateChanged -= OnDeviceStateChanged;
            }
        }

        private void OnDeviceStateChanged(object sender, GpsStateEventArgs e)
        {
            if (_DeviceStateChanged != null)
            {
                _DeviceStateChanged(this, e);
            }
        }
        #endregion

        #region Events

        private EventHandler<GpsPositionEventArgs> _GetLocationCompleted;


        public event EventHandler<GpsPositionEventArgs> GetLocationCompleted
        {
            add
            {
                if (_GetLocationCompleted == null)
                    GpsIntermediateDriver.GetLocationCompleted += OnGetLocationCompleted;
                _GetLocationCompleted += value;
            }
            remove
            {
                _GetLocationCompleted -= value;

                if (_GetLocationCompleted == null)
                    GpsIntermediateDriver.GetLocationCompleted -= OnGetLocationCompleted;
            }
        }

        private void OnGetLocationCompleted(object sender, GpsPositionEventArgs e)
        {
            if (_GetLocationCompleted != null)
            {
                _GetLocationCompleted(this, e);
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // The null checks mirror the accessors: a forwarding handler is attached exactly when
            // its local delegate is non-null.
            if (_PositionChanged != null)
                GpsIntermediateDriver.PositionChanged -= OnPositionChanged;
            if (_DeviceStateChanged != null)
                GpsIntermediateDriver.DeviceStateChanged -= OnDeviceStateChanged;
            if (_GetLocationCompleted != null)
                GpsIntermediateDriver.GetLocationCompleted -= OnGetLocationCompleted;
        }
    }
}
