/*
 * Holds an IPv4 address as one 32-bit value, laid out sequentially for native calls, with the
 * first dotted octet in the lowest byte. Conversions to and from IPAddress pass through a
 * four-byte array in dotted order.
 */
using System;
using System.Runtime.InteropServices;
using System.Net;

namespace System.Native
{
    #region [[ IN_ADDR ]]
    /// <summary>
    /// Representation of TCP/IP V4 addresses
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct IPAddr
    {
        /// <summary>
        /// Selects the lowest byte, which holds the first octet.
        /// </summary>
        const UInt32 LOOPBACK_MASK = 0x000000FF;
        const UInt32 LOOPBACK_ADDRESS = 0x0100007F;
        const UInt32 BROADCAST_ADDRESS = 0XFFFFFFFF;

        public UInt32 Address;
        public byte Octet1 {
            get { return (byte)(Address); }
        }
        public byte Octet2 {
            get { return (byte)(Address >> 8); }
        }
        public byte Octet3 {
            get { return (byte)(Address >> 16); }
        }
        public byte Octet4 {
            get { return (byte)(Address >> 24); }
        }

        public IPAddr(byte[] bytes) {
            if (bytes == null) throw new ArgumentNullException("bytes");
            if (bytes.Length != 4) throw new ArgumentException("Invalid byte count", "bytes");
            this.Address = (UInt32)bytes[3] << 24 | (UInt32)bytes[2] << 16 | (UInt32)bytes[1] << 8 | (UInt32)bytes[0];
        }

        public bool IsLoopback {
            // Tests only the first octet, so any 127.x.y.z address counts as loopback.
            get { return (Address & LOOPBACK_MASK) == 127; }
        }

        public bool IsBroadcast {
            get { return (Address == BROADCAST_ADDRESS); }
        }

        public override string ToString() {
            byte[] bytes = this.GetAddressBytes();
            return string.Format("{0}.{1}.{2}.{3}", bytes[0], bytes[1], bytes[2], bytes[3]);
        }

        private byte[] GetAddressBytes() {
            return new byte[] { 
                (byte)(Address), 
                (byte)(Address >> 8), 
                (byte)(Address >> 16), 
                (byte)(Address >> 24) };
        }

        public static explicit operator IPAddr(IPAddress value) {
            // An IPv6 address yields 16 bytes, which the constructor rejects with an
            // ArgumentException.
            return new IPAddr(value.GetAddressBytes());
        }

        public static explicit operator IPAddress(IPAddr value) {
            return new IPAddress(value.GetAddressBytes());
        }
    }
    #endregion

}
