/*
 * Checks that WaveEncoder.ReadHeader reads the format and stops exactly where the sample data
 * begins.
 */
using System.IO;
using Xunit;

namespace System.Tests
{
    // 010's WaveEncoder.ReadHeader (System.Native.Audio).
    public class WaveEncoderTests
    {
        [Fact]
        public void ReadHeaderLeavesTheStreamAtTheFirstSample()
        {
            var stream = new MemoryStream(WaveFileTests.Wave(false, 5, 5, 7, 9));
            System.Native.Audio.WaveEncoder.ReadHeader(stream);
            var reader = new BinaryReader(stream);
            // Four 16-bit reads straight after ReadHeader must return the same samples the file
            // was built with. Any bytes left over from the header would shift every value.
            Assert.Equal(new short[] { 5, 5, 7, 9 }, new[] { reader.ReadInt16(), reader.ReadInt16(), reader.ReadInt16(), reader.ReadInt16() });
        }

        [Fact]
        public void ReadHeaderReadsASilentFile()
        {
            var stream = new MemoryStream(WaveFileTests.Wave(false, 0, 0, 0, 0));
            var format = System.Native.Audio.WaveEncoder.ReadHeader(stream);
            Assert.Equal(8000, format.SamplesPerSec);
            // The header must end at byte 44 even when every sample is zero.
            Assert.Equal(44, stream.Position);
        }
    }
}
