using System.Runtime.InteropServices;

namespace System.Native
{
    /// <summary>
    /// Represents a Waveform-Audio/Multimedia version
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MMVERSION
    {
        /// <summary>
        /// Packed 16-bit version with the major number in the high byte and the minor in the low
        /// byte. For example, 0x0103 reads as major 1, minor 3.
        /// </summary>
        ushort _Data;


        /// <summary>
        /// Gets hte MAJOR number of the version
        /// </summary>
        public byte Major
        {
            get
            {
                return Win32.HIBYTE(_Data);
            }
        }

        /// <summary>
        /// Gets hte MINOR number of the version
        /// </summary>
        public byte Minor
        {
            get
            {
                return Win32.LOBYTE(_Data);
            }
        }
    }
}
