namespace System.Native
{
    public static class AUDIO_FORMATExtends
    {
        public static short GetBitsPerSample(this AUDIO_FORMAT audioFormat)
        {
            // 16 unless the 8-bit mask bit is set.
            return (audioFormat & AUDIO_FORMAT.BitsPerSampleMask08)!=0 ? (short)8 : (short)16; 
        }

        public static CHANNELS GetChannels(this AUDIO_FORMAT audioFormat)
        {
            return (audioFormat & AUDIO_FORMAT.MonoMask) != 0 ? CHANNELS.MONO : CHANNELS.STEREO; 
        }

        public static int GetSamplesPerSecond(this AUDIO_FORMAT audioFormat)
        {
            // 11 gives 11025 and 22 gives 22050. With neither bit set the rate is 44100.
            int factor = (audioFormat & AUDIO_FORMAT.SampleRateMask11) != 0 ? 1 : ((audioFormat & AUDIO_FORMAT.SampleRateMask22) != 0 ? 2 : 4);
            return factor * 11025;
        }
    }
}
