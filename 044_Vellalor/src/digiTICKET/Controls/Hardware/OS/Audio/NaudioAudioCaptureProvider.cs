/*
 * Supplies an audio capture device only while the wave-in device count is above zero. The monitor
 * from CreateMonitor signals device changes, and on each one TryCreateDevice either refreshes the
 * first existing device or builds a new one when none exists. TryCreateMonitoredDevices builds the
 * starting list, which holds at most one device.
 */
using System.Collections.Generic;
using System.Native;
using System.Native.Audio;
using System.Native.DeviceManagement;

using Vellalor.digiTICKET.Controls.Hardware.Audio;
using Vellalor.digiTICKET.Controls.Hardware.OS.Audio;
using Vellalor.digiTICKET.Controls.Hardware.Providers;

namespace Vellalor.digiTICKET.Controls.Hardware.OS.Audio
{
    public class NaudioAudioCaptureProvider : HardwareDeviceProviderWithDeviceMessageMonitor<IAudioCapture>
    {
        #region Methods

        protected override DeviceMessageMonitor CreateMonitor()
        {
            return new WaveInMessageMonitor();
        }

        protected override bool TryCreateDevice(DeviceChangeEventArgs e, out IAudioCapture result)
        {
            result = null;

            if (WaveInDevice.DeviceCount > 0)
            {
                // With a device already present, the change only refreshes that device's state and
                // result stays null, so the method returns false.
                if (this.Count > 0)
                {
                    this[0].RefreshDeviceState();
                }
                else
                {
                    result = new NaudioAudioCapture();
                }
            }

            return (null != result);
        }

        protected override bool TryCreateMonitoredDevices(out IEnumerable<IAudioCapture> result)
        {
            List<IAudioCapture> devices = new List<IAudioCapture>();

            if (WaveInDevice.DeviceCount > 0)
            {
                devices.Add(new NaudioAudioCapture());
            }

            result = devices;

            return (devices.Count > 0);
        }

        #endregion
    }
}
