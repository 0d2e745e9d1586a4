/*
 * Reads sample size, channel layout and sample rate from AUDIO_FORMAT flag bits; each result tests
 * one mask, and a clear mask selects the larger value.
 */
namespace System.Native
{
    public static class AUDIO_FORMATExtends
    {
        public static short GetBitsPerSample(this AUDIO_FORMAT audioFormat)
        {
            return (audioFormat & AUDIO_FORMAT.BitsPerSampleMask08) != 0 ? (short)8 : (short)16;
        }

        public static CHANNELS GetChannels(this AUDIO_FORMAT audioFormat)
        {
            return (audioFormat & AUDIO_FORMAT.MonoMask) != 0 ? CHANNELS.MONO : CHANNELS.STEREO;
        }
        public static int GetSamplesPerSecond(this AUDIO_FORMAT audioFormat)
        {
            // The 11 mask gives 1 × 11025, otherwise the 22 mask gives 2 × 11025 = 22050,
            // otherwise 4 × 11025 = 44100.
            return ((audioFormat & AUDIO_FORMAT.SampleRateMask11) != 0 ? 1 : (audioFormat & AUDIO_FORMAT.SampleRateMask22) != 0 ? 2 : 4) * 11025;
        }
    }
}
