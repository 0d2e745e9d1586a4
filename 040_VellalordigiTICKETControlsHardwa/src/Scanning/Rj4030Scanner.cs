/*
 * A magnetic stripe reader reached through an Rj4030Printer connection. It switches the reader on
 * and off by writing commands to the printer, and it cleans up the card data the printer returns.
 * TurnMcrOn uses IsMultiSwipe to choose continuous or single reading and passes a zero timeout,
 * which GetTurnMcrOn encodes as NO_TIMEOUT. Both CompareTo forms hand off to
 * DeviceIsPrimaryCompareTo.
 */
using System;
using Vellalor.digiTICKET.Controls.Hardware.Brother.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Scanning
{
    class Rj4030Scanner : BluetoothScannerAttachedToPrinterDeviceBase<Rj4030Printer>, IComparable<IScanner>
    {
        internal const string DEVICE_NAME = "Rj4030Printer";
        internal const string SCANNER_NAME = "Rj4030Scanner";

        private const string TRACK3_PREFIX = "T3:";
        private const string TRACK2_PREFIX = "T2:";
        private const string TRACK1_PREFIX = "T1:";
        private const FormatTracksOptions TRACKS_OPTIONS = FormatTracksOptions.RemoveSsSfCharacterValidation |
                                                           FormatTracksOptions.RemovedEndSentinelValidation;

        public bool IsMultiSwipe { get; set; }

        protected override string Name => SCANNER_NAME;
        public Rj4030Scanner(Rj4030Printer printer) : base(printer)
        {
            // Defaults to true, so TurnMcrOn asks for the continuous reading mode.
            IsMultiSwipe = true;
        }

        int IComparable<IScanner>.CompareTo(IScanner other)
        {
            return ((IScanner)this).DeviceIsPrimaryCompareTo(other);
        }
        protected override bool TryNormalizeScanData(byte[] value, out byte[] result)
        {
            result = null;
            // Data that contains the timeout message is rejected and result stays null, because &&
            // skips the prefix removal. Otherwise the T1:, T2: and T3: prefixes are stripped using
            // TRACKS_OPTIONS and the printer's encoding.
            return !value.Contains(RasterCommands.Dynamic.MCR_TIME_OUT_MESSAGE, this.Printer.Encoding) &&
                MagStripeDataNormalizer.TryRemoveTrackPrfixes(value, TRACK1_PREFIX,TRACK2_PREFIX, TRACK3_PREFIX, TRACKS_OPTIONS, this.Printer.Encoding, out result);
        }

        protected override int CompareTo(IScanner other)
        {
            return ((IScanner)this).DeviceIsPrimaryCompareTo(other);
        }
        protected override void TurnMcrOn()
        {
            this.Printer.Write(RasterCommands.Dynamic.GetTurnMcrOn(this.IsMultiSwipe, TimeSpan.Zero));
        }
        protected override void TurnMcrOff()
        {
            this.Printer.Write(RasterCommands.Dynamic.GetTurnMcrOff());
        }
    }
}
