/*
 * Computes MD5 digests over an Md5Context in three calls: Md5Init, then Md5Update any number of
 * times, then Md5Final. Md5Init resets the context, sets the standard starting state and fills the
 * shared sine table on first use. Md5Update keeps a 64-bit bit count in two uints and buffers any
 * partial 64-byte block. Md5Final pads the input, appends the length, writes the 16-byte digest
 * and clears the context.
 */
using System;

namespace DriverLicense
{
    /// <summary>
    /// The three MD5 steps (RFC 1321) over Md5Context: state, bit count and the pending block.
    /// </summary>
    internal sealed partial class Md5Hasher
    {
        private static readonly uint[] T = new uint[64];
        private static readonly int[] Shifts = { S11, S12, S13, S14, S21, S22, S23, S24, S31, S32, S33, S34, S41, S42, S43, S44 };

        private static void Md5Init(Md5Context context)
        {
            context.Clear();
            context.state[0] = 0x67452301;
            context.state[1] = 0xefcdab89;
            context.state[2] = 0x98badcfe;
            context.state[3] = 0x10325476;
            if (T[0] == 0)
                for (int i = 0; i < 64; i++)
                    T[i] = (uint)(long)(Math.Abs(Math.Sin(i + 1)) * 4294967296.0);
        }

        private static void Md5Update(Md5Context context, byte[] input, uint offset, uint length)
        {
            uint index = (context.count[0] >> 3) & 0x3F;
            // Adds the bit count to the low word; if the sum wraps below the added value, it
            // carries one into the high word.
            if ((context.count[0] += length << 3) < (length << 3))
                context.count[1]++;
            context.count[1] += length >> 29;
            uint partLength = 64 - index;
            uint i = 0;
            // Fills the rest of the buffer and transforms it, then transforms whole blocks
            // straight from input. Example: with 60 bytes buffered and length 10, partLength is 4,
            // one block is transformed, and the last 6 bytes go to buffer offset 0.
            if (length >= partLength)
            {
                Buffer.BlockCopy(input, (int)offset, context.buffer, (int)index, (int)partLength);
                Transform(context.state, context.buffer, 0);
                for (i = partLength; i + 63 < length; i += 64)
                    Transform(context.state, input, offset + i);
                index = 0;
            }
            Buffer.BlockCopy(input, (int)(offset + i), context.buffer, (int)index, (int)(length - i));
        }

        private static void Md5Final(byte[] digest, Md5Context context)
        {
            byte[] bits = new byte[8];
            // The length is encoded before padding, so the stored bit count covers only the
            // message bytes.
            Encode(bits, context.count, 2);
            uint index = (context.count[0] >> 3) & 0x3F;
            // Pads up to 56 modulo 64, which leaves room for the 8 length bytes. Example: index 60
            // gets 60 padding bytes, giving 120 bytes, or 56 modulo 64.
            Md5Update(context, padding, 0, index < 56 ? 56 - index : 120 - index);
            Md5Update(context, bits, 0, 8);
            Encode(digest, context.state, 4);
            context.Clear();
        }

        private static void Transform(uint[] state, byte[] block, uint offset)
        {
            uint[] x = new uint[16];
            for (int j = 0; j < 16; j++)
                x[j] = BitConverter.ToUInt32(block, (int)offset + j * 4);
            uint a = state[0], b = state[1], c = state[2], d = state[3];
            for (int i = 0; i < 64; i++)
            {
                uint f;
                int g, round = i / 16;
                if (round == 0) { f = (b & c) | (~b & d); g = i; }
                else if (round == 1) { f = (d & b) | (~d & c); g = (5 * i + 1) % 16; }
                else if (round == 2) { f = b ^ c ^ d; g = (3 * i + 5) % 16; }
                else { f = c ^ (b | ~d); g = (7 * i) % 16; }
                uint sum = a + f + T[i] + x[g];
                int s = Shifts[round * 4 + i % 4];
                // Rotates the four registers and adds the shifted sum into b, as MD5 does in each
                // of its 64 steps.
                a = d; d = c; c = b;
                b += (sum << s) | (sum >> (32 - s));
            }
            state[0] += a; state[1] += b; state[2] += c; state[3] += d;
        }

        private static void Encode(byte[] output, uint[] input, int count)
        {
            for (int i = 0; i < count; i++)
                Buffer.BlockCopy(BitConverter.GetBytes(input[i]), 0, output, i * 4, 4);
        }
    }
}
