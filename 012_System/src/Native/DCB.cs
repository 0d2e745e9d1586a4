namespace System.Native
{
    /// <summary>
    /// Represents the data condition block of a serial communication device.
    /// </summary>
    public struct DCB
    {
        #region Fields

        /// <summary>
        /// Native calls expect this to hold the byte size of the struct.
        /// </summary>
        internal Int32 Size;
        internal CBR BaudRate;
        /// <summary>
        /// Packs all one-bit settings and the two-bit DTR and RTS controls into one 32-bit word;
        /// every property below reads or writes it.
        /// </summary>
        private DCB_FLAGS Flags;

        /// <summary>
        /// Reserved; present only so the following fields keep their native offsets.
        /// </summary>
        private UInt16 wReserved;
        internal UInt16 XonLim;
        internal UInt16 XoffLim;
        internal Byte ByteSize;
        internal PARITY Parity;
        internal STOP_BITS StopBits;
        internal SByte XonChar;
        internal SByte XoffChar;
        internal SByte ErrorChar;
        internal SByte EofChar;
        internal SByte EvtChar;
        /// <summary>
        /// Reserved; keeps the struct at its native size.
        /// </summary>
        private UInt16 wReserved1;

        #endregion

        #region Members

        /// <summary>
        /// Gets or sets a value indicating whether to enable binary mode.
        /// </summary>
        public Boolean Binary
        {
            get { return IsSet(DCB_FLAGS.Binary); }
            set { Set(DCB_FLAGS.Binary, value); }
        }

        /// <summary>
        /// Gets or sets if parity checking is enabled.
        /// </summary>
        public Boolean CheckParity
        {
            get { return IsSet(DCB_FLAGS.CheckParity); }
            set { Set(DCB_FLAGS.CheckParity, value); }
        }

        /// <summary>
        /// Gets or sets if CTS transmit flow control is used.
        /// </summary>
        public Boolean OutxCtsFlow
        {
            get { return IsSet(DCB_FLAGS.OutxCtsFlow); }
            set { Set(DCB_FLAGS.OutxCtsFlow, value); }
        }

        /// <summary>
        /// Gets or sets if DSR transmit flow control is used.
        /// </summary>
        public Boolean OutxDsrFlow
        {
            get { return IsSet(DCB_FLAGS.OutxDsrFlow); }
            set { Set(DCB_FLAGS.OutxDsrFlow, value); }
        }

        /// <summary>
        /// Gets or sets the Data Terminal Ready (DTR) flow control.
        /// </summary>
        public DTR_CONTROL DtrControl
        {
            get { return (DTR_CONTROL)IsSet(DCB_FLAGS.DtrEnable, DCB_FLAGS.DtrHandShake); }
            set { Set(DCB_FLAGS.DtrDisable, DCB_FLAGS.DtrEnable, DCB_FLAGS.DtrHandShake, (Int32)value); }
        }

        /// <summary>
        /// Gets or sets if DSR sensitivity is enabled.
        /// </summary>
        public Boolean DsrSensitivity
        {
            get { return IsSet(DCB_FLAGS.DsrSensitivity); }
            set { Set(DCB_FLAGS.DsrSensitivity, value); }
        }

        /// <summary>
        /// Gets or sets if XOFF continues Tx.
        /// </summary>
        public Boolean TxContinueOnXoff
        {
            get { return IsSet(DCB_FLAGS.TxContinueOnXoff); }
            set { Set(DCB_FLAGS.TxContinueOnXoff, value); }
        }

        /// <summary>
        /// Gets or sets if XON/XOFF flow control is used during transmission.
        /// </summary>
        public Boolean OutX
        {
            get { return IsSet(DCB_FLAGS.OutX); }
            set { Set(DCB_FLAGS.OutX, value); }
        }

        /// <summary>
        /// Gets or sets if XON/XOFF flow control is used during reception.
        /// </summary>
        public Boolean InX
        {
            get { return IsSet(DCB_FLAGS.InX); }
            set { Set(DCB_FLAGS.InX, value); }
        }

        /// <summary>
        /// Gets or sets if bytes received with parity errors are replaced with the character specified by the ErrorChar property.
        /// </summary>
        public Boolean ReplaceErrorChar
        {
            get { return IsSet(DCB_FLAGS.ReplaceErrorChar); }
            set { Set(DCB_FLAGS.ReplaceErrorChar, value); }
        }

        /// <summary>
        /// Gets or sets if NULL bytes are discarded.
        /// </summary>
        public Boolean Null
        {
            get { return IsSet(DCB_FLAGS.Null); }
            set { Set(DCB_FLAGS.Null, value); }
        }

        /// <summary>
        /// Gets or sets the Request To Send (RTS) flow control.
        /// </summary>
        public RTS_CONTROL RtsControl
        {
            get { return (RTS_CONTROL)IsSet(DCB_FLAGS.RtsEnable, DCB_FLAGS.RtsHandShake); }
            set { Set(DCB_FLAGS.RtsDisable, DCB_FLAGS.RtsEnable, DCB_FLAGS.RtsHandShake, (Int32)value); }
        }

        /// <summary>
        /// Gets or sets if read and write operations are terminated if an error occurs.
        /// </summary>
        public Boolean AbortOnError
        {
            get { return IsSet(DCB_FLAGS.AbortOnError); }
            set { Set(DCB_FLAGS.AbortOnError, value); }
        }
        #endregion

        #region Utility methods

        /// <summary>
        /// True only when every bit of flags is set.
        /// </summary>
        private Boolean IsSet(DCB_FLAGS flags)
        {
            return (Flags & flags) == flags;
        }

        /// <summary>
        /// Returns 1 if flags1 is fully set, otherwise 2 if flags2 is, otherwise 0; flags1 is
        /// tested first and wins when both match.
        /// </summary>
        private Int32 IsSet(DCB_FLAGS flags1, DCB_FLAGS flags2)
        {
            return IsSet(flags1) ? 1 : IsSet(flags2) ? 2 : 0;
        }

        /// <summary>
        /// Sets the bits when value is true and clears them otherwise; all other bits are left as
        /// they were.
        /// </summary>
        private void Set(DCB_FLAGS flags, Boolean value)
        {
            Flags = value ? Flags |= flags : (Flags & ~flags);
        }

        /// <summary>
        /// Each step sets its flag only when value equals its position (0, 1 or 2) and clears it
        /// otherwise. The steps run in that order. A value outside 0 to 2 clears all three.
        /// </summary>
        private void Set(DCB_FLAGS flags0, DCB_FLAGS flags1, DCB_FLAGS flags2, Int32 value)
        {
            Flags = (value == 0) ? (Flags | flags0) : (Flags & ~flags0);
            Flags = (value == 1) ? (Flags | flags1) : (Flags & ~flags1);
            Flags = (value == 2) ? (Flags | flags2) : (Flags & ~flags2);
        }

        /// <summary>
        /// Returns a human-readable string containing the baud rate and parity information.
        /// </summary>
        /// <returns>A string representation of the <see cref="DCB"/>.</returns>
        public override String ToString()
        {
            // EofChar, Size and the reserved fields are left out of the text.
            return String.Format("{0}:{{BaudRate={1}, Flags={2}, XonLim={3}, XoffLim={4}, ByteSize={5}, Parity={6}, StopBits={7}, XonChar={8}, XoffChar={9}, ErrorChar={10}, EvtChar={11}}}",
                typeof(DCB).Name, BaudRate, Flags, XonLim, XoffLim, ByteSize, Parity, StopBits, XonChar, XoffChar, ErrorChar, EvtChar);
        }

        #endregion

        /// <summary>
        /// Values mirror bit positions in the native DCB flag word, so changing one changes what
        /// the native side receives.
        /// </summary>
        [Flags]
        private enum DCB_FLAGS : UInt32
        {
            Binary             = 0x001,
            CheckParity        = 0x002,

            OutxCtsFlow        = 0x004,
            OutxDsrFlow        = 0x008,

            DtrDisable         = 0x000,
            DtrEnable          = 0x010,
            DtrHandShake       = 0x020,

            DsrSensitivity     = 0x040,
            TxContinueOnXoff   = 0x080,

            OutX               = 0x100,
            InX                = 0x200,
            ReplaceErrorChar   = 0x400,
            Null               = 0x800,

            RtsDisable         = 0x0000,
            RtsEnable          = 0x1000,
            RtsHandShake       = 0x2000,

            AbortOnError       = 0x4000,
        }
    }
}
