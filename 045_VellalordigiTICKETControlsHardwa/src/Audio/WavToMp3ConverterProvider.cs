/*
 * Supplies WavToMp3Converter instances as audio converter devices, keeping only converters whose
 * DeviceState includes the Available flag. TryCreateItem builds a converter and discards it when
 * unavailable, and TryCreateDevices yields at most one converter, subscribing to its state
 * changes. When a subscribed converter loses Available, the handler unsubscribes it, removes it
 * and tries to add a fresh one with the same subscription. OnDeviceRemoved unsubscribes removed
 * converters so they stop calling back.
 */
using Vellalor.digiTICKET.Controls.Hardware.Audio;
using Vellalor.digiTICKET.Controls.Hardware.Providers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;
using System;
using System.Collections.Generic;
using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Controls.Hardware.OS.Audio {

    /// <summary>
    /// Represents a factory to create new instances of the object  <see cref="WavToMp3Converter"/> .
    /// </summary>
    public class WavToMp3ConverterProvider : HardwareDeviceProvider<IAudioConverter> {
        protected override void OnDeviceRemoved(IAudioConverter device) {
            device.DeviceStateChanged -= OnDeviceStateChanged;
        }

        private void OnDeviceStateChanged(Object sender, ValueChangedFromEventArgs<HardwareStates> e) {
            // A change that still includes Available, such as InUse combined with Available,
            // leaves the device in place.
            if ((e.Value & HardwareStates.Available) == HardwareStates.None) {
                IAudioConverter device = ((IAudioConverter)sender);
                device.DeviceStateChanged -= OnDeviceStateChanged;
                this.Remove(device);
                IAudioConverter instance;
                if (TryCreateItem(out instance)) {
                    instance.DeviceStateChanged += OnDeviceStateChanged;
                    this.Add(instance);
                }
            }
        }

        protected override bool TryCreateDevices(out IEnumerable<IAudioConverter> result) {
            IAudioConverter iresult;
            if (TryCreateItem(out iresult)) {
                iresult.DeviceStateChanged += OnDeviceStateChanged;
                result = new IAudioConverter[] { iresult };
            } else {
                result = null;
            }
            // False leaves result null when the converter was unavailable.
            return result != null;
        }

        private static Boolean TryCreateItem(out IAudioConverter result) {
            result = new WavToMp3Converter();
            if ((result.DeviceState & HardwareStates.Available) == HardwareStates.None) {
                result = null;
            }
            return result != null;
        }
    }
}
