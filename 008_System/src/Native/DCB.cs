using System.Globalization;
using System.Tools;

namespace System.Native
{
    /// <summary>
    /// Mirrors the native serial-port control block field by field; field order and widths define
    /// the layout passed to native code, so fields must not be reordered, added or removed.
    /// </summary>
    public struct DCB
    {
        internal int Size;
        internal CBR BaudRate;
        /// <summary>
        /// Bit-packed options, read and written only through the properties below so that the
        /// two-bit DTR and RTS fields stay consistent.
        /// </summary>
        private DCB_FLAGS Flags;
        private ushort wReserved;
        internal ushort XonLim;
        internal ushort XoffLim;
        internal byte ByteSize;
        internal PARITY Parity;
        internal STOP_BITS StopBits;
        internal sbyte XonChar;
        internal sbyte XoffChar;
        internal sbyte ErrorChar;
        internal sbyte EofChar;
        internal sbyte EvtChar;
        private ushort wReserved1;

        #region Flags Mapping

        [Flags]
        private enum DCB_FLAGS : uint
        {
            Binary = 0x00000001,
            CheckParity = 0x00000002,
            OutxCtsFlow = 0x00000004,
            OutxDsrFlow = 0x00000008,
            DtrDisable = 0x00000000,
            DtrEnable = 0x00000010,
            /// <summary>
            /// High DTR bit set with the low bit clear, giving the two-bit field value 2.
            /// </summary>
            DtrHandShake = 0x00000020,
            DsrSensitivity = 0x00000040,
            TxContinueOnXoff = 0x00000080,
            OutX = 0x00000100,
            InX = 0x00000200,
            ReplaceErrorChar = 0x00000400,
            Null = 0x00000800,
            RtsDisable = 0x00000000,
            RtsEnable = 0x00001000,
            /// <summary>
            /// High RTS bit set with the low bit clear, the same pattern as the DTR handshake value.
            /// </summary>
            RtsHandShake = 0x00002000,
            AbortOnError = 0x00004000,
        }

        public bool Binary
        {
            get { return IsSet(DCB_FLAGS.Binary); }
            set { Set(DCB_FLAGS.Binary, value); }
        }

        public bool CheckParity
        {
            get { return IsSet(DCB_FLAGS.CheckParity); }
            set { Set(DCB_FLAGS.CheckParity, value); }
        }

        public bool OutxCtsFlow
        {
            get { return IsSet(DCB_FLAGS.OutxCtsFlow); }
            set { Set(DCB_FLAGS.OutxCtsFlow, value); }
        }

        public bool OutxDsrFlow
        {
            get { return IsSet(DCB_FLAGS.OutxDsrFlow); }
            set { Set(DCB_FLAGS.OutxDsrFlow, value); }
        }

        public DTR_CONTROL DtrControl
        {
            // Handshake is tested first so that it takes precedence over Enable.
            get { return (DTR_CONTROL)IsSet(DCB_FLAGS.DtrEnable, DCB_FLAGS.DtrHandShake); }
            set { Set(DCB_FLAGS.DtrDisable, DCB_FLAGS.DtrEnable, DCB_FLAGS.DtrHandShake, (int)value); }
        }

        public bool DsrSensitivity
        {
            get { return IsSet(DCB_FLAGS.DsrSensitivity); }
            set { Set(DCB_FLAGS.DsrSensitivity, value); }
        }

        public bool TxContinueOnXoff
        {
            get { return IsSet(DCB_FLAGS.TxContinueOnXoff); }
            set { Set(DCB_FLAGS.TxContinueOnXoff, value); }
        }

        public bool OutX
        {
            get { return IsSet(DCB_FLAGS.OutX); }
            set { Set(DCB_FLAGS.OutX, value); }
        }

        public bool InX
        {
            get { return IsSet(DCB_FLAGS.InX); }
            set { Set(DCB_FLAGS.InX, value); }
        }

        public bool ReplaceErrorChar
        {
            get { return IsSet(DCB_FLAGS.ReplaceErrorChar); }
            set { Set(DCB_FLAGS.ReplaceErrorChar, value); }
        }

        public bool Null
        {
            get { return IsSet(DCB_FLAGS.Null); }
            set { Set(DCB_FLAGS.Null, value); }
        }

        public RTS_CONTROL RtsControl
        {
            get { return (RTS_CONTROL)IsSet(DCB_FLAGS.RtsEnable, DCB_FLAGS.RtsHandShake); }
            // Values other than 0, 1 or 2 clear all three masks, which leaves the field as disable
            // (zero bits).
            set { Set(DCB_FLAGS.RtsDisable, DCB_FLAGS.RtsEnable, DCB_FLAGS.RtsHandShake, (int)value); }
        }

        public bool AbortOnError
        {
            get { return IsSet(DCB_FLAGS.AbortOnError); }
            set { Set(DCB_FLAGS.AbortOnError, value); }
        }

        private bool IsSet(DCB_FLAGS flags)
        {
            // Requires every bit of the mask.
            return (Flags & flags) == flags;
        }

        private int IsSet(DCB_FLAGS flags1, DCB_FLAGS flags2)
        {
            // Returns 2 when the second mask matches, 1 when only the first mask matches, otherwise 0.
            return IsSet(flags2) ? 2 : IsSet(flags1) ? 1 : 0;
        }

        private void Set(DCB_FLAGS flags, bool value)
        {
            Flags = (Flags & ~flags) | (value ? flags : 0);
        }

        /// <summary>
        /// Applied in order 0, 1, 2: each step clears its mask and sets it only for its own value.
        /// For value 1, step three clears the high bit; for value 2, step two clears the low bit
        /// and step three sets the high bit.
        /// </summary>
        private void Set(DCB_FLAGS flags0, DCB_FLAGS flags1, DCB_FLAGS flags2, int value)
        {
            // The Disable mask is zero in both users, so this step never changes Flags.
            Flags = (Flags & ~flags0) | (value == 0 ? flags0 : 0);
            Flags = (Flags & ~flags1) | (value == 1 ? flags1 : 0);
            Flags = (Flags & ~flags2) | (value == 2 ? flags2 : 0);
        }

        #endregion

        public override string ToString()
        {
            // Uses the invariant culture so the text does not change with device locale; EofChar
            // is not printed.
            return string.Format(CultureInfo.InvariantCulture, "{0}:{{BaudRate={1}, Flags={2}, XonLim={3}, XoffLim={4}, ByteSize={5}, Parity={6}, StopBits={7}, XonChar={8}, XoffChar={9}, ErrorChar={10}, EvtChar={11}}}", typeof(DCB).Name, BaudRate, Flags, XonLim, XoffLim, ByteSize, Parity, StopBits, XonChar, XoffChar, ErrorChar, EvtChar);
        }
    }
}
