/*
 * Discovers DirectShow video input devices and wraps each one as a photo capture device at the
 * configured resolution. The monitor watches the kernel-streaming video interface category. On a
 * device-change message, TryCreateDevice builds a device for the first video input whose path no
 * held device has, compared ignoring case. TryCreateMonitoredDevices builds one device per video
 * input for the initial list, and TryFindDevice always reports no match.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.OS.Imaging
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Native.DeviceManagement;
    using System.Native.DirectShow;
    using System.Runtime.CompilerServices;

    using Vellalor.digiTICKET.Controls.Hardware.Imaging;
    using Vellalor.digiTICKET.Controls.Hardware.Providers;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Attributes;

    /// <summary>
    /// Discovers WDM compliant webcams.
    /// </summary>
    [IsValid(true)]
    public class DirectShowPhotoCaptureProvider : HardwareDeviceProviderWithDeviceMessageMonitor<IPhotoCapture>
    {
        protected override DeviceMessageMonitor CreateMonitor()
        {
            return new DeviceInterfaceMessageMonitor(SystemDeviceInterfaces.KernelStreamingMediaDevices.KernelStreaming.KSCATEGORY_VIDEO);
        }

        protected override bool TryCreateDevice(DeviceChangeEventArgs e, out IPhotoCapture result)
        {
            result = null;

            // Get all current hardware -- if it isn't already in the list create a new device.
            var existingDevicePaths = this.Cast<DirectShowPhotoCapture>().Select(x => x.DevicePath).ToArray();
            DsDevice metadata;
            if (DirectShowPhotoCapture.VideoInputDevices.TryGetFirst(x => !existingDevicePaths.Contains(x.DevicePath, StringComparer.OrdinalIgnoreCase), out metadata))
            {
                result = new DirectShowPhotoCapture(metadata, Resolution);
            }
            return result != null;
        }

        protected override bool TryCreateMonitoredDevices(out IEnumerable<IPhotoCapture> result)
        {
            return DirectShowPhotoCapture.VideoInputDevices.Select(x => new DirectShowPhotoCapture(x, Resolution)).TryGetAny(out result);
        }

        protected override bool TryFindDevice(DeviceChangeEventArgs e, out IPhotoCapture result)
        {
            result = null;
            return false;
        }

        private static System.Drawing.Size Resolution
        {
            get
            {
                // Read from configuration on every use, so a device created later picks up the
                // current setting.
                var size = Configuration.Current.Laptop.Hardware.PhotoCapture.Resolution;
                return new System.Drawing.Size(size.Width, size.Height);
            }
        }
    }
}
