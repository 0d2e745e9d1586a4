using System.Collections.Generic;
using Vellalor.belsaTro.Controls.Hardware.Scanning;
using Vellalor.belsaTro.Controls.Hardware.Scanning.Preprocessing;
using Vellalor.belsaTro.Utilities.Extensibility.Composition;
using Vellalor.belsaTro.Utilities.Extensibility.Providers;

namespace Vellalor.belsaTro.Controls.Hardware.Honeywell.Scanning.Preprocessing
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

            return result != null;
        }

        private static bool IsHoneywellScanner(System.Native.DeviceManagement.IDeviceInterfaceElement deviceInterface)
        {
            return true;
        }
    }
}
