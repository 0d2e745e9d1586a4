/*
 * Derives byte arrays of a requested length by MD5 hashing through Md5Hasher. The string overload
 * encodes its input with Encoding.Default and forwards to the byte overload.
 */
namespace DriverLicense
{
    using System;
    using System.Text;

    internal sealed class KeyDeriver
    {
        private Md5Hasher hasher;
        private int iterations;

        public KeyDeriver(int Iterations)
        {
            this.hasher = new Md5Hasher();
            this.iterations = Iterations;
        }

        public byte[] GetBytes(string Source, int Count)
        {
            return this.GetBytes(Encoding.Default.GetBytes(Source), Count);
        }

        /// <summary>
        /// Every ComputeHash call hashes the original Source, and the output is filled with that
        /// 16-byte digest, copying as much as fits on each pass. Example: Count 32 gives two full
        /// copies, and Count 20 gives one copy plus the first 4 bytes of another.
        /// </summary>
        public byte[] GetBytes(byte[] Source, int Count)
        {
            byte[] hash = Source;
            int last = this.iterations - 1;
            for (int i = 1; i <= last; i++)
            {
                hash = this.hasher.ComputeHash(Source);
            }
            byte[] result = new byte[Count - 1 + 1];
            int offset = 0;
            while (offset < (Count - 1))
            {
                hash = this.hasher.ComputeHash(Source);
                int length = Math.Min(hash.Length, Count - offset);
                Array.Copy(hash, 0, result, offset, length);
                offset += length;
            }
            return result;
        }
    }
}
