/*
 * Supplies printer configurers: for any IPrinterConfiguration it returns a new
 * BluetoothPrinterConfigurer and reports success, without reading the configuration value.
 */
using Vellalor.digiTICKET.Controls.Hardware.Configurer.Printer;
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;
using System;

namespace Vellalor.digiTICKET.Controls.Hardware.OS.Configurer.Printer {
    public class BluetoothPrinterConfigurerProvider : ExtendedItemProvider<IPrinterConfiguration, IPrinterConfigurer> {

        protected override Boolean TryCreateItem(IPrinterConfiguration value, out IPrinterConfigurer result) {
            result = new BluetoothPrinterConfigurer(); return true;
        }

    }
}
