using System;
using Vellalor.digiTICKET.Controls.Hardware.Providers;

namespace Vellalor.digiTICKET.Controls.Hardware.Scanning
{
    public sealed class ScannerStore : HardwareStore<IScanner>
    {
        private static ScannerStore _Default = new ScannerStore();

        private ScannerStore()
        {
        }

        public static ScannerStore Default
        {
            get { return _Default; }
        }

        /// <summary>
        /// How long a polling scanner waits for a read before it reports a timeout.
        /// </summary>
        public static TimeSpan PollingDuration
        {
            get { return TimeSpan.FromSeconds(30); }
        }
    }
}
