/*
 * Decides, per scanner, whether to attach a Honeywell scan preprocessor. A scanner that is not an
 * IDeviceInterfaceHardwareDevice is turned away at the type test. One that is gets a one-element
 * sequence holding a fresh preprocessor, built through the TryCreateItems override.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using Vellalor.digiTICKET.Controls.Hardware.Scanning.Preprocessing;
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;

namespace Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing
{
    public class HoneywellScanPreprocessorProvider : ExtendedItemsProvider<IScanner, IScanPreprocessor>
    {
        /// <summary>
        /// Only scanners exposing a device interface get a preprocessor, one new instance each. Any
        /// other scanner yields a null result and false.
        /// </summary>
        protected override bool TryCreateItems(IScanner value, out IEnumerable<IScanPreprocessor> result)
        {
            var deviceInterfaceHardwareDevice = value as IDeviceInterfaceHardwareDevice;
            if (deviceInterfaceHardwareDevice != null && IsHoneywellScanner(deviceInterfaceHardwareDevice.DeviceInterface))
            {
                result = new[] { new HoneywellScanPreprocessor() };
            }
            else
            {
                result = null;
            }

            // True exactly when result was assigned, so a caller that sees true can enumerate
            // result without a null check.
            return result != null;
        }

        private static bool IsHoneywellScanner(System.Native.DeviceManagement.IDeviceInterfaceElement deviceInterface)
        {
            return true;
        }
    }
}
