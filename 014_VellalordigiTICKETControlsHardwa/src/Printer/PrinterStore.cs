/*
 * Shared store of printers that can be enumerated directly over its Devices, and that can allocate
 * every printer at once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Controls.Hardware.Providers;

namespace Vellalor.digiTICKET.Controls.Hardware.Printer
{
    public sealed class PrinterStore : HardwareStore<IPrinter>, IEnumerable<IPrinter>
    {
        private static PrinterStore _Default = new PrinterStore();

        private PrinterStore()
        {
        }

        public static PrinterStore Default
        {
            get { return _Default; }
        }

        public IEnumerator<IPrinter> GetEnumerator()
        {
            return Devices.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Allocates every printer that can be allocated; false when none could be.
        /// </summary>
        public bool TryAllocateAll(out IEnumerable<IPrinter> result)
        {
            // ToArray runs each TryAllocate once, right now; a lazy Where would allocate again on
            // every enumeration. Printers that refuse are left out, and the ones returned stay
            // allocated for the caller to release.
            var printers = this.Where(x => x.TryAllocate()).ToArray();
            result = printers;
            return printers.Length > 0;
        }
    }
}
