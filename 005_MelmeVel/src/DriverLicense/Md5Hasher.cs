/*
 * Implements MD5 as a HashAlgorithm. Md5Context holds the four-word state, a two-word count and a
 * 64-byte block buffer. HashCore feeds data to Md5Update, and HashFinal writes the 16-byte result
 * into digest through Md5Final. The S constants are MD5's per-round rotation amounts, and padding
 * is 0x80 followed by 63 zero bytes. Both the constructor and Initialize reset the context through
 * Md5Init, so one instance can hash repeatedly.
 */
namespace DriverLicense
{
    using System;
    using System.Security.Cryptography;

    internal sealed partial class Md5Hasher : HashAlgorithm
    {
        private readonly Md5Context context;
        private readonly byte[] digest;
        private const int S11 = 7;
        private const int S12 = 12;
        private const int S13 = 0x11;
        private const int S14 = 0x16;
        private const int S21 = 5;
        private const int S22 = 9;
        private const int S23 = 14;
        private const int S24 = 20;
        private const int S31 = 4;
        private const int S32 = 11;
        private const int S33 = 0x10;
        private const int S34 = 0x17;
        private const int S41 = 6;
        private const int S42 = 10;
        private const int S43 = 15;
        private const int S44 = 0x15;
        private static byte[] padding;

        public Md5Hasher()
        {
            this.context = new Md5Context();
            this.digest = new byte[0x10];
            Md5Init(this.context);
        }

        static Md5Hasher()
        {
            padding = new byte[0x40];
            padding[0] = 0x80;
        }

        public override void Initialize()
        {
            Md5Init(this.context);
        }

        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            checked
            {
                // The checked casts turn a negative start or size into an OverflowException
                // instead of a wrapped uint.
                Md5Update(this.context, array, (uint)ibStart, (uint)cbSize);
            }
        }

        protected override byte[] HashFinal()
        {
            Md5Final(this.digest, this.context);
            // Returns the shared digest array itself, so a later HashFinal overwrites bytes that
            // an earlier caller may still hold.
            return this.Hash;
        }

        public override byte[] Hash
        {
            get
            {
                return this.digest;
            }
        }

        public override int HashSize
        {
            get
            {
                // 16 digest bytes × 8 = 128 bits.
                return (checked(this.digest.Length * 8));
            }
        }

        private sealed class Md5Context
        {
            public readonly uint[] state = new uint[4];
            public readonly uint[] count = new uint[2];
            public readonly byte[] buffer = new byte[0x40];

            public void Clear()
            {
                Array.Clear(this.state, 0, this.state.Length);
                Array.Clear(this.count, 0, this.count.Length);
                Array.Clear(this.buffer, 0, this.buffer.Length);
            }
        }
    }
}
