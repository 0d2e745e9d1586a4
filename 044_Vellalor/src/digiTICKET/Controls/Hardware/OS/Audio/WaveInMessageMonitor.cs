/*
 * Turns audio device interface notifications into a short burst of polling. After each arrival or
 * removal it records the wave-in device count, then checks it again once a second for up to 60
 * seconds, raising arrival or removal on the base class whenever the count rises or falls.
 * _Interval doubles as an armed flag for the one-shot timer: StartTimer sets it and the callback
 * clears it. _TimeoutOn is a tick-count deadline that every new notification pushes forward.
 */
using System;
using System.Native.Audio;
using System.Native.DeviceManagement;
using static System.Native.DeviceManagement.SystemDeviceInterfaces.KernelStreamingMediaDevices;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Controls.Hardware.OS.Audio
{
    internal class WaveInMessageMonitor : DeviceInterfaceMessageMonitor
    {
        #region ===== FIELDS ========================================================================
        private int _Interval;
        private int _LastDeviceCount;
        private readonly TimeSpan _MonitorInterval = TimeSpan.FromMilliseconds(1000);
        private TimeSpan _MonitorTimeout = TimeSpan.FromSeconds(60);
        private SafeTimer _MonitorTimer;
        private uint _TimeoutOn;
        #endregion ----------------------------------------------------------------------------------

        #region ===== CONSTRUCTORS ==================================================================

        public WaveInMessageMonitor()
            : base(KernelStreaming.KSCATEGORY_AUDIO)
        {
            _MonitorTimer = new SafeTimer(OnMonitorAlert);
        }

        protected override void OnDeviceArrival(DeviceChangeEventArgs eventArgs)
        {
            base.OnDeviceArrival(eventArgs);
            // Resets the baseline count and the 60-second window, so polling runs for a full
            // minute after the latest notification.
            StartMonitoring();
        }

        protected override void OnDeviceRemoveComplete(DeviceChangeEventArgs eventArgs)
        {
            base.OnDeviceRemoveComplete(eventArgs);
            StartMonitoring();
        }

        private void OnMonitorAlert(object state)
        {
            int deviceCount = WaveInDevice.DeviceCount;
            if (deviceCount > _LastDeviceCount)
            {
                // Calls the base handlers, not this class's overrides, so a change found by
                // polling is reported without restarting the polling window.
                base.OnDeviceArrival(new DeviceChangeEventArgs());
            }
            else if (deviceCount < _LastDeviceCount)
            {
                base.OnDeviceRemoveComplete(new DeviceChangeEventArgs());
            }
            _LastDeviceCount = deviceCount;
            // Cleared before re-arming; otherwise StartTimer's compare-exchange would see a
            // nonzero value and never schedule the next poll.
            System.Threading.Interlocked.Exchange(ref _Interval, 0);
            if ((uint) Environment.TickCount < _TimeoutOn)
            {
                StartTimer();
            }
        }

        private void StartMonitoring()
        {
            _LastDeviceCount = WaveInDevice.DeviceCount;
            _TimeoutOn = (uint) Environment.TickCount + (uint) _MonitorTimeout.TotalMilliseconds;
            StartTimer();
        }

        private void StartTimer()
        {
            // Only the caller that moves _Interval from 0 to 1000 arms the timer. With a period of
            // Infinite it fires once, so repeated notifications never stack pending polls.
            if (System.Threading.Interlocked.CompareExchange(ref _Interval, (int) _MonitorInterval.TotalMilliseconds, 0) == 0)
            {
                _MonitorTimer.Change(_Interval, System.Threading.Timeout.Infinite);
            }
        }
        #endregion

        #region ===== INTERFACE: IDisposable =========================================================

        protected override void Dispose(bool disposing)
        {
            if (_MonitorTimer != null)
            {
                _MonitorTimer.Dispose();
                _MonitorTimer = null;
            }
            base.Dispose(disposing);
        }
        #endregion ----------------------------------------------------------------------------------
    }
}
