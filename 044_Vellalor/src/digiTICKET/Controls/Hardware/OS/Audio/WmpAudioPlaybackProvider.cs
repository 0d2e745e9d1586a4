/*
 * Always reports success with a single new playback device, without checking any hardware.
 */
using System.Collections.Generic;

using Vellalor.digiTICKET.Controls.Hardware.Audio;
using Vellalor.digiTICKET.Controls.Hardware.OS.Audio;
using Vellalor.digiTICKET.Controls.Hardware.Providers;

namespace Vellalor.digiTICKET.Controls.Hardware.OS.Audio
{
    public class WmpAudioPlaybackProvider : HardwareDeviceProvider<IAudioPlayback>
    {
        protected override bool TryCreateDevices(out IEnumerable<IAudioPlayback> result)
        {
            result = new[] { new WmpAudioPlayback() };
            return true;
        }
    }
}
