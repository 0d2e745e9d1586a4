using Vellalor.digiTICKET.Decoding.Configuration.Printer;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;

namespace Vellalor.digiTICKET.Controls.Hardware.Configurer.Printer
{
    /// <summary>
    /// Applies a scanned printer configuration with the first configurer that a provider offers
    /// for it. False when no provider offers one.
    /// </summary>
    public sealed class PrinterConfigurerStore : ExtensibleStore<IDecodedPrinterConfiguration, IPrinterConfigurer>, IHardwareConfigurer<IDecodedPrinterConfiguration>
    {
        private static readonly PrinterConfigurerStore _Default = new PrinterConfigurerStore();

        private PrinterConfigurerStore()
        {
        }

        public static PrinterConfigurerStore Default
        {
            get { return _Default; }
        }

        public bool TryConfigure(IDecodedPrinterConfiguration value)
        {
            IPrinterConfigurer configurer;
            if (!this.TryGetItem(value, out configurer))
            {
                return false;
            }

            configurer.Configure(value);
            return true;
        }
    }
}
