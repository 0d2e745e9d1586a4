/*
 * Chooses the SVG renderer for the configured printer. It allocates all printers from the printer
 * store, releases each after reading its name, and returns the first renderer from this store
 * whose supported names include a printer's name. Every other renderer it fetched is disposed.
 * ConfiguredRenderer throws the error when no match is found.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Collections.Generic;
using Vellalor.digiTICKET.Controls.Hardware;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Printing.SvgRendering
{
    public class SvgRendererStore : ExtensibleStore<ISvgRenderer>
    {
        private static SvgRendererStore _Default;

        /// <summary>
        /// Created on first use and reused afterwards.
        /// </summary>
        private static SvgRendererStore Default
        {
            get
            {
                if (_Default == null)
                    _Default = new SvgRendererStore();
                return _Default;
            }
        }

        public static ISvgRenderer ConfiguredRenderer
        {
            get { return GetConfiguredRenderer(); }
        }

        private static ISvgRenderer GetConfiguredRenderer()
        {
            ISvgRenderer device;
            Exception ex;
            if (!TryGetConfiguredRenderer(out ex, out device)) throw ex;
            return device;
        }

        /// <summary>
        /// Printers are checked in order and the first match wins. A match clears any error from
        /// earlier printers, and later printers are then only released. Example: printer A has no
        /// renderer and sets an error, printer B matches, the error is cleared and B's renderer is
        /// returned. Without any match, the error names the last printer checked.
        /// </summary>
        internal static bool TryGetConfiguredRenderer(out Exception error, out ISvgRenderer device)
        {
            device = null;
            error = null;
            IEnumerable<IPrinter> printers;
            if (!PrinterStore.Default.TryAllocateAll(out printers))
                error = new ValidationException("There are currently no printing devices setup on your device");
            else
            {
                var results = Default.GetItems().ToArray();
                foreach (var printer in printers)
                {
                    var name = printer.Name;
                    // Released before matching, so every allocated printer is freed even after a
                    // renderer has been found.
                    printer.TryUnallocate();
                    if (device != null) continue;
                    if (results.TryGetFirst(x => x.SupportedPrinterNames.Contains(name), out device))
                    {
                        error = null;
                        continue;
                    }
                    error = new ValidationException(string.Format("There are currently no rendering devices setup for your printer '{0}", name));
                }
                // Copied to a local because an out parameter cannot be captured by the lambda
                // below.
                var renderer = device;
                foreach (var result in results.Where(x => !ReferenceEquals(x, renderer)))
                    result.Dispose();
            }
            return device != null;
        }
    }
}
