/*
 * Makes one scanner for each printer with a built-in reader, over every TPrinterProvider
 * registered in PrinterStore.Default. CreateItems runs once, through the base class's lazy
 * creation, and subscribes to each printer provider's Devices. It builds a scanner for each
 * printer whose reader flag is true. _Scanners maps each printer to its scanner, so
 * OnPrintersChanged can remove and dispose the scanner when its printer leaves, and add one when a
 * printer arrives.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;

namespace Vellalor.digiTICKET.Controls.Hardware.Providers
{
    /// <summary>
    /// A provider of the card readers built into the printers that TPrinterProvider finds in
    /// PrinterStore: one scanner for each printer that has a reader.
    /// </summary>
    public abstract class ScannerAttachedToPrinterProvider<TPrinterProvider> : HardwareItemsProvider<IScanner>
        where TPrinterProvider : HardwareItemsProvider<IPrinter>
    {
        /// <summary>
        /// Holds only printers for which a scanner was actually created.
        /// </summary>
        private readonly Dictionary<IPrinter, IScanner> _Scanners = new Dictionary<IPrinter, IScanner>();

        /// <summary>
        /// Null counts as no reader; only true leads to CreateDevice.
        /// </summary>
        protected abstract bool? GetHasAttachedScannerFromPrinter(IPrinter printer);

        protected abstract IScanner CreateDevice(IPrinter hostDevice);

        protected override IEnumerable<IScanner> CreateItems()
        {
            var result = new List<IScanner>();
            foreach (var provider in PrinterStore.Default.Extensions.OfType<TPrinterProvider>())
            {
                ((INotifyCollectionChanged)provider.Devices).CollectionChanged += OnPrintersChanged;
                foreach (var printer in provider.Devices)
                {
                    IScanner scanner;
                    if (TryCreateScanner(printer, out scanner))
                    {
                        result.Add(scanner);
                    }
                }
            }
            return result;
        }

        private bool TryCreateScanner(IPrinter printer, out IScanner result)
        {
            // CreateDevice returning null counts as failure and adds no map entry.
            result = GetHasAttachedScannerFromPrinter(printer) == true ? CreateDevice(printer) : null;
            if (result != null)
            {
                // The indexer overwrites, so a printer seen again gets its new scanner mapped.
                _Scanners[printer] = result;
            }
            return result != null;
        }

        private void OnPrintersChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Old items are handled before new ones, so a Replace event drops the old printer's
            // scanner before the new printer's is made.
            if (e.OldItems != null)
            {
                foreach (IPrinter printer in e.OldItems)
                {
                    IScanner scanner;
                    if (_Scanners.TryGetValue(printer, out scanner))
                    {
                        _Scanners.Remove(printer);
                        // The scanner is disposed only when it was still in the device list.
                        if (Remove(scanner))
                        {
                            scanner.Dispose();
                        }
                    }
                }
            }

            if (e.NewItems != null)
            {
                foreach (IPrinter printer in e.NewItems)
                {
                    IScanner scanner;
                    if (TryCreateScanner(printer, out scanner))
                    {
                        Add(scanner);
                    }
                }
            }
        }
    }
}
