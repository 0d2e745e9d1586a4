namespace System.Native.Audio
{
    /// <summary>
    /// The MPEG audio frame header tables (ISO 11172-3, 13818-3 and MPEG 2.5), indexed by the raw
    /// bit values of the header fields: version 0 = MPEG 2.5, 1 reserved, 2 = MPEG 2, 3 = MPEG 1;
    /// layer 0 reserved, 1 = Layer III, 2 = Layer II, 3 = Layer I.
    /// </summary>
    internal static class Mp3Helper
    {
        private static readonly ushort[] V1L1 = { 0, 32, 64, 96, 128, 160, 192, 224, 256, 288, 320, 352, 384, 416, 448, 0 };
        private static readonly ushort[] V1L2 = { 0, 32, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 384, 0 };
        private static readonly ushort[] V1L3 = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 0 };
        private static readonly ushort[] V2L1 = { 0, 32, 48, 56, 64, 80, 96, 112, 128, 144, 160, 176, 192, 224, 256, 0 };
        private static readonly ushort[] V2L23 = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160, 0 };

        /// <summary>Kilobits per second by [version, layer, bitrate index].</summary>
        public static readonly ushort[,,] MpegBitrates = Bitrates();

        /// <summary>Hertz by [version, sample rate index].</summary>
        public static readonly ushort[,] MpegSampleRates =
        {
            { 11025, 12000, 8000, 0 }, { 0, 0, 0, 0 }, { 22050, 24000, 16000, 0 }, { 44100, 48000, 32000, 0 },
        };

        /// <summary>Samples per frame by [version, layer].</summary>
        public static readonly ushort[,] MpegFrameSamples =
        {
            { 0, 576, 1152, 384 }, { 0, 0, 0, 0 }, { 0, 576, 1152, 384 }, { 0, 1152, 1152, 384 },
        };

        /// <summary>Bytes per slot by layer: Layer I counts in 4-byte slots.</summary>
        public static readonly byte[] MpegSlotSize = { 0, 1, 1, 4 };

        private static ushort[,,] Bitrates()
        {
            var result = new ushort[4, 4, 16];
            ushort[][][] rows =
            {
                new[] { null, V2L23, V2L23, V2L1 }, new ushort[4][], new[] { null, V2L23, V2L23, V2L1 }, new[] { null, V1L3, V1L2, V1L1 },
            };
            for (int version = 0; version < 4; version++)
                for (int layer = 0; layer < 4; layer++)
                    if (rows[version][layer] != null)
                        for (int index = 0; index < 16; index++)
                            result[version, layer, index] = rows[version][layer][index];
            return result;
        }
    }
}
