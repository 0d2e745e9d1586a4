/*
 * Exposes the magnetic stripe reader of a Zebra RW-420 as a polled UsbScanner. It gives the base
 * class ASCII encoding, the USB IDs to match, and an open command that starts a stripe read. It
 * also gives a close command that cancels the read, with both commands built through
 * Rw420McrCommandBuilder. Its NormalizeScanData override strips the track markers from scanned
 * data.
 */
using System;
using System.Text;
using Vellalor.digiTICKET.Controls.Hardware;
using Vellalor.digiTICKET.Controls.Hardware.Exceptions;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.Scanning
{
    /// <summary>
    /// Scanner implementation for a Zebra Rw420 printer.
    /// </summary>
    internal class Rw420Scanner : UsbScanner
    {

        #region Command

        private const String BEEP_COMMAND = "! U\r\nBEEP 1\r\nBEEP 1\r\n";

        #endregion Command


        /// <summary>
        /// These IDs are shared with Rw420ScannerProvider, which reports the same pair.
        /// </summary>
        internal const String NAME = "Rw420Scanner";
        internal const ushort PRODUCT_ID = 0x3E;
        internal const ushort VENDOR_ID = 0x0A5F;


        #region Scanner Properties

        protected override Encoding Encoding
        {
            get { return Encoding.ASCII; }
        }


        protected override Int32 MaxAllocationCount
        {
            get { return 1; }
        }


        public override Boolean MustPoll
        {
            get { return true; }
        }


        public override String Name
        {
            get { return NAME; }
        }


        protected override Byte[] OnCloseCommand
        {
            get { return Encoding.GetBytes(Rw420McrCommandBuilder.CancelCommandText); }
        }


        protected override Byte[] OnDataReadCommand
        {
            get { return null; }
        }


        /// <summary>
        /// Built fresh on each read with builder defaults, so only ReadMcrTimeout varies; the
        /// command always asks for all three tracks, a single read, and data sent as soon as a card
        /// is scanned.
        /// </summary>
        protected override Byte[] OnOpenCommand
        {
            get 
            {
                Rw420McrCommandBuilder builder;

                builder = new Rw420McrCommandBuilder();
                builder.ReadTimeout = ReadMcrTimeout;
                
                return Encoding.GetBytes(builder.CommandText); 
            }
        }


        protected override ushort ProductId
        {
            get { return PRODUCT_ID; }
        }


        protected override ushort VendorId
        {
            get { return VENDOR_ID; }
        }

        #endregion Scanner Properties


        #region Constructor

        public Rw420Scanner(String devicePath) : base(devicePath)
        {
        }

        #endregion Constructor


        /// <summary>
        /// The prefixes "T1:", "T2:" and "T3:" match the builder's default 'T' and ':' delimiters
        /// with track numbers shown, which the open command always uses.
        /// </summary>
        protected override Byte[] NormalizeScanData(Byte[] value)
        {
            return MagStripeDataNormalizer.RemoveTrackPrfixes(value, "T1:", "T2:", "T3:", FormatTracksOptions.SeparateWithNewLine | FormatTracksOptions.RemoveBlanks, Encoding);
        }

    }
}
