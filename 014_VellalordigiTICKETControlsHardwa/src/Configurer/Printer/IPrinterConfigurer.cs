using Vellalor.digiTICKET.Decoding.Configuration.Printer;
using System;

namespace Vellalor.digiTICKET.Controls.Hardware.Configurer.Printer
{
    /// <summary>
    /// Provides an interface for a printer configurer.
    /// </summary>
    public interface IPrinterConfigurer
        : IHardwareDevice, IComparable<IPrinterConfigurer>
    {
        /// <summary>
        /// Configures the device.
        /// </summary>
        /// <param name="printerConfiguration">The printer configuration message.</param>
        void Configure(IDecodedPrinterConfiguration printerConfiguration);
    }
}
