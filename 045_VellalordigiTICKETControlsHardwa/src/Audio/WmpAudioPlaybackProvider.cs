using Vellalor.digiTICKET.Controls.Hardware.Audio;
using Vellalor.digiTICKET.Controls.Hardware.Providers;
using System;
using System.Collections.Generic;
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Hardware.OS.Audio {
    /// <summary>
    /// Represents a factory to create new instances of the object <see cref="WmpAudioPlayback"/>.
    /// </summary>
    public class WmpAudioPlaybackProvider : HardwareDeviceProvider<IAudioPlayback> {

        protected override Boolean TryCreateDevices(out IEnumerable<IAudioPlayback> result) {
            // Always reports success with a single player instance, without checking device
            // availability.
            result = new IAudioPlayback[] { new WmpAudioPlayback() }; return true;
        }

    }
}
