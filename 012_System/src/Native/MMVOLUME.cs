using System.Runtime.InteropServices;

namespace System.Native
{
    /// <summary>
    /// Represents a (Waveform-Audio/Multimedia) Volume
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MMVOLUME
    {
        /// <summary>
        /// Gets or sets the Left channel
        /// </summary>
        public ushort Left
        {
            get
            {
                return Win32.LOWORD(_Data);
            }
            set
            {
                // Setting one channel rebuilds the whole packed value from the new value and the
                // other channel's current value, so the other channel is kept.
                _Data = Win32.MAKEDWORD(value, this.Right);
            }
        }

        /// <summary>
        /// Gets or sets the Right channel
        /// </summary>
        public ushort Right
        {
            get
            {
                return Win32.HIWORD(_Data);
            }
            set
            {
                _Data = Win32.MAKEDWORD(this.Left, value);
            }
        }

        /// <summary>
        /// makes an unsigned int from the analogue
        /// </summary>
        public static explicit operator uint(MMVOLUME value)
        {
            // Both conversions pass the packed 32-bit value through unchanged.
            return value._Data;
        }

        /// <summary>
        /// makes an instance of the analogue from an unsigned int
        /// </summary>
        public static explicit operator MMVOLUME(uint value)
        {
            return new MMVOLUME { _Data = value };
        }

        /// <summary>
        /// Left is the low word and right the high word. For example, 0xFFFF0000 is left 0, right
        /// 0xFFFF.
        /// </summary>
        private uint _Data;
    }
}
