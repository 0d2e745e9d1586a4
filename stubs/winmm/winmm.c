/*
 * Stand-in for the winmm device count that the System layer's WaveInDevice.DeviceCount
 * P/Invokes when the audio capture store (044 NaudioAudioCaptureProvider) looks for a recorder.
 * Linux has no waveIn devices: the count is 0, so the store stays empty and voice note recording
 * is not offered. Only this entry point; Mono maps "winmm.dll" here by a <dllmap> in
 * Vellalor.System.dll.config.
 *
 *   gcc -shared -fPIC -o libwinmm.so winmm.c
 */
unsigned int waveInGetNumDevs(void)
{
    return 0;
}
