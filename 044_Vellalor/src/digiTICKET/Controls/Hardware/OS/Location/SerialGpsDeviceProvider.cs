/*
 * Offers one serial GPS device for each available serial port name as this provider's location
 * devices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Controls.Hardware.Location;
using Vellalor.digiTICKET.Controls.Hardware.Providers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Controls.Hardware.OS.Location
{
    [IsValid(false)]
    public partial class SerialGpsDeviceProvider : HardwareDeviceProvider<ILocationProvider>
    {
        protected override Boolean TryCreateDevices(out IEnumerable<ILocationProvider> result)
        {
            // With no port names, the method returns false and a null result. Otherwise the Select
            // is lazy, so each enumeration builds new SerialGpsDevice objects.
            String[] portNames = PortNames.ToArray();
            if (portNames.Length > 0)
                result = portNames.Select(x => new SerialGpsDevice(x));
            else
                result = null;
            return result != null;
        }
    }
}
