/*
 * Offers at most one photo-capture device: TryCreateDevices asks TryCreateItem to build a
 * McSharedDirectShowPhotoCapture, and wraps it in a one-element sequence when it is kept. When it
 * is not kept, both methods return false and set their out value to null.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Controls.Hardware.Providers;
using Vellalor.digiTICKET.Controls.Hardware.Imaging;
using Vellalor.digiTICKET.Utilities.Attributes;
using Vellalor.digiTICKET.Controls.Hardware.Zebra.Mc65;
using Vellalor.digiTICKET.Controls.Hardware.Zebra.Mc67Na;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Imaging
{
    [IsValidProvider(typeof(IsMc65))]
    [IsValidProvider(typeof(IsMc67Na))]
    public abstract class McSharedDirectShowPhotoCaptureProvider : HardwareDeviceProvider<IPhotoCapture>
    {
        protected override bool TryCreateDevices(out IEnumerable<IPhotoCapture> result)
        {
            IPhotoCapture forResult;
            if (TryCreateItem(out forResult))
            {
                result = new[] { forResult};
            }
            else
            {
                result = null;
            }
            return result != null;
        }

        private static bool TryCreateItem(out IPhotoCapture result)
        {
            result = new McSharedDirectShowPhotoCapture();
            // DeviceState is tested as a flag set, so any state without the Available bit,
            // including zero, discards the new instance and the provider reports no device.
            if ((result.DeviceState & DeviceState.Available) == 0)
            {
                result = null;
            }
            return result != null;
        }
    }
}
