/*
 * Offers the hardware layer one swipe scanner backed by the PcmCom applet; the attribute names
 * PcmAppletClass, the COM type that the scanner creates only when Start is called.
 */
using System.Collections.Generic;
using PcmCom;
using Vellalor.digiTICKET.Controls.Hardware.Providers;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Controls.Hardware.InterAct.Scanning
{
    [IsComComponentRegistered(typeof(PcmAppletClass))]
    public class InterActScannerProvider : HardwareDeviceProvider<IScanner>
    {
        /// <summary>
        /// Creates one InterAct swipe pad instance.
        /// </summary>
        protected override bool TryCreateDevices(out IEnumerable<IScanner> result)
        {
            // Only the scanner object is built here; no COM applet exists until Start runs.
            result = new IScanner[]
                         {
                             new InterActScanner()
                         };

            // Creation always reports success with exactly one device.
            return true;
        }
    }
}
