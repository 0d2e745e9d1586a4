using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace System.Native
{
    public static partial class Win32
    {
        #region Waveform Audio Output

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveOutBreakLoop(nint hWaveOut);

        /// <summary>
        /// The waveOutBreakLoop function breaks a loop on the given waveform-audio output device and lets playback continue on to the next block in the driver list.
        /// </summary>
        /// <param name="hWaveOut">Handle to the waveform-audio output device.</param>
        public static void WaveOutBreakLoop(nint hWaveOut)
        {
            // Failures throw with the output device's error text.
            HandleWaveOutResult(waveOutBreakLoop(hWaveOut));
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveOutClose(nint hWaveOut);

        /// <summary>
        /// The waveOutClose function closes the given waveform-audio output device.
        /// </summary>
        /// <param name="hWaveOut">Handle to the waveform-audio output device.</param>
        public static void WaveOutClose(nint hWaveOut)
        {
            // Throws when the device cannot be closed, so callers must first have every buffer
            // returned.
            HandleWaveOutResult(waveOutClose(hWaveOut));
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveOutGetDevCaps(uint deviceId, out WAVEOUTCAPS caps, int structSize);

        /// <summary>
        /// The waveOutGetDevCaps function retrieves the capabilities of a given waveform audio output device.
        /// </summary>
        /// <param name="deviceId">Identifier of the waveform-audio output device.</param>
        /// <returns>Populated WAVEOUTCAPS structure with information about the capabilities of the device.</returns>
        public static WAVEOUTCAPS WaveOutGetDevCaps(PRODUCT_ID deviceId)
        {
            WAVEOUTCAPS result;
            // The identifier is cast to the 32-bit id the native signature expects.
            HandleWaveOutResult(waveOutGetDevCaps((uint)deviceId, out result, Marshal.SizeOf(typeof(WAVEOUTCAPS))));
            return result;
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveOutGetErrorText(MMSYSERR error, StringBuilder buffer, int bufferLength);

        private static string WaveOutGetErrorText(MMSYSERR error)
        {
            var buffer = new StringBuilder(256);
            // The capacity is passed as the length, so the native side writes no more than 256
            // characters.
            MustEqual(waveOutGetErrorText(error, buffer, buffer.Capacity), MMSYSERR.NOERROR);
            return buffer.ToString();
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveOutGetID(nint hWaveOut, out PRODUCT_ID deviceId);

        /// <summary>
        /// The waveOutGetID function gets the device identifier for the given waveform-audio output device.
        /// </summary>
        /// <param name="hWaveOut">Handle to an open waveform-audio output device.</param>
        /// <returns>Device identifier for the given waveform-audio output device.</returns>
        public static PRODUCT_ID WaveOutGetID(nint hWaveOut)
        {
            PRODUCT_ID result;
            // Throws with the device's error text when the handle is not accepted.
            HandleWaveOutResult(waveOutGetID(hWaveOut, out result));
            return result;
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern uint waveOutGetNumDevs();

        /// <summary>
        /// The waveOutGetNumDevs function retrieves the number of waveform output devices present in the system.
        /// </summary>
        /// <returns>Number of device.</returns>
        public static uint WaveOutGetNumDevs()
        {
            // Zero is returned unchanged; it is not checked for failure.
            return waveOutGetNumDevs();
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveOutGetPitch(nint hWaveOut, out uint pitch);

        /// <summary>
        /// The waveOutGetPitch function queries the current pitch setting for a waveform-audio device.
        /// </summary>
        /// <param name="hWaveOut">Handle to an open waveform-audio output device.</param>
        /// <returns>Pitch setting for the given output device.</returns>
        public static uint WaveOutGetPitch(nint hWaveOut)
        {
            uint result;
            // The pitch is returned in its raw packed fixed-point form.
            HandleWaveOutResult(waveOutGetPitch(hWaveOut, out result));
            return result;
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveOutGetPlaybackRate(nint hWaveOut, out uint playbackRate);

        /// <summary>
        /// The waveOutGetPlaybackRate function queries the current playback rate for a waveform-audio device.
        /// </summary>
        /// <param name="hWaveOut">Handle to an open waveform-audio output device.</param>
        /// <returns>Playback rate setting for the given waveform-audio output device.</returns>
        public static uint WaveOutGetPlaybackRate(nint hWaveOut)
        {
            uint result;
            // The playback rate is returned in its raw packed fixed-point form.
            HandleWaveOutResult(waveOutGetPlaybackRate(hWaveOut, out result));
            return result;
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveOutGetPosition(nint hWaveOut, out MMTIME mmTime, int structSize);

        /// <summary>
        /// The waveOutGetPosition function retrieves the current playback position of the given waveform-audio output device.
        /// </summary>
        /// <param name="hWaveOut">Handle to an open waveform-audio output device.</param>
        public static MMTIME WaveOutGetPosition(nint hWaveOut)
        {
            MMTIME result;
            // The caller gets back whatever time format the device filled into the struct.
            HandleWaveOutResult(waveOutGetPosition(hWaveOut, out result, Marshal.SizeOf(typeof(MMTIME))));
            return result;
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveOutGetVolume(nint hWaveOut, out uint volume);

        /// <summary>
        /// The waveOutGetVolume function queries the current volume setting of a waveform-audio output device.
        /// </summary>
        /// <param name="hWaveOut">Handle to an open waveform-audio output device.</param>
        /// <returns>Current volume setting of the given output device.</returns>
        public static MMVOLUME WaveOutGetVolume(nint hWaveOut)
        {
            uint result;
            HandleWaveOutResult(waveOutGetVolume(hWaveOut, out result));
            // The packed 32-bit value is split into left and right channels by the MMVOLUME
            // conversion.
            return (MMVOLUME)result;
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveOutMessage(nint hWaveOut, uint msg, nint param1, nint param2);

        /// <summary>
        /// The waveOutMessage function sends messages to the waveform-audio output device drivers.
        /// </summary>
        /// <param name="hWaveOut">Handle to the open waveform-audio output device</param>
        /// <param name="msg">Message to send to the waveform-audio output device driver</param>
        /// <param name="param1">Parameter 1 in the message sent to the waveform-audio output device driver</param>
        /// <param name="param2">Parameter 2 in the message sent to the waveform-audio output device driver</param>
        public static void WaveOutMessage(nint hWaveOut, uint msg, nint param1, nint param2)
        {
            // Unlike the input and auxiliary variants, this one checks the result as an error code
            // and throws on failure.
            HandleWaveOutResult(waveOutMessage(hWaveOut, msg, param1, param2));
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention=CallingConvention.StdCall, ExactSpelling=true, CharSet=CharSet.Auto)]
        private static extern MMSYSERR waveOutOpen(out nint waveOut, PRODUCT_ID deviceId, ref WAVEFORMATEX waveFormat, WaveOutProc callback, nint hInstance, WAVE_OPEN_FLAGS openFlags);

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveOutOpen(out nint waveOut, PRODUCT_ID deviceId, ref WAVEFORMATEX waveFormat, WAVE_CALLBACK_FLAGS flags, nint hInstance, WAVE_OPEN_FLAGS openFlags);

        /// <summary>
        /// The waveOutOpen function opens the given waveform-audio output device for playback.
        /// </summary>
        /// <param name="deviceId">Identifier of the waveform-audio output device to open.</param>
        /// <param name="waveFormat">Pointer to a WAVEFORMATEX structure that identifies the format of the waveform-audio data to be sent to the device.</param>
        /// <param name="callback">The callback instance data</param>
        /// <param name="hInstance">The callback instance data</param>
        /// <param name="openFlags">Flags for opening the device?</param>
        public static nint WaveOutOpen(PRODUCT_ID deviceId, ref WAVEFORMATEX waveFormat, WaveOutProc callback, nint hInstance, WAVE_OPEN_FLAGS openFlags)
        {
            nint result = new nint();
            // The handle is returned raw, and closing it is the caller's job.
            HandleWaveOutResult(waveOutOpen(out result, deviceId, ref waveFormat, callback, hInstance, openFlags));
            return result;
        }

        /// <summary>
        /// The waveOutOpen function opens the given waveform-audio output device for playback.
        /// </summary>
        /// <param name="deviceId">Identifier of the waveform-audio output device to open.</param>
        /// <param name="waveFormat">Pointer to a WAVEFORMATEX structure that identifies the format of the waveform-audio data to be sent to the device.</param>
        /// <param name="hInstance">Handle to a window or function to be called when waveform-audio output device buffers are ready to be filled</param>
        /// <param name="openFlags">Flags for opening the device?</param>
        public static nint WaveOutOpen(PRODUCT_ID deviceId, ref WAVEFORMATEX waveFormat, nint hInstance, WAVE_OPEN_FLAGS openFlags)
        {
            nint result = new nint();
            // A null delegate selects the first native overload, so no callback is registered.
            HandleWaveOutResult(waveOutOpen(out result, deviceId, ref waveFormat, null, hInstance, openFlags));
            return result;
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveOutPause(nint hWaveOut);

        /// <summary>
        /// The waveOutPause function pauses playback on the specified waveform-audio output device.
        /// </summary>
        /// <param name="hWaveOut">Handle to a waveform-audio output device.</param>
        public static void WaveOutPause(nint hWaveOut)
        {
            // Throws with the device's error text when the pause fails.
            HandleWaveOutResult(waveOutPause(hWaveOut));
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveOutPrepareHeader(nint hWaveOut, ref WAVEHDR waveHeader, int structSize);

        /// <summary>
        /// The waveOutPrepareHeader function prepares a waveform-audio data block for playback.
        /// </summary>
        /// <param name="hWaveOut">Handle to the waveform-audio output device.</param>
        /// <param name="waveHeader">Data block Header.</param>
        public static void WaveOutPrepareHeader(nint hWaveOut, ref WAVEHDR waveHeader)
        {
            // A block must be prepared before it is written to the device.
            HandleWaveOutResult(waveOutPrepareHeader(hWaveOut, ref waveHeader, Marshal.SizeOf(waveHeader)));
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveOutReset(nint hWaveOut);

        /// <summary>
        /// The waveOutReset function stops playback on the given waveform-audio output device and resets the current position to zero.
        /// </summary>
        /// <param name="hWaveOut">Handle to the waveform-audio output device.</param>
        public static void WaveOutReset(nint hWaveOut)
        {
            // Stops playback and hands back pending blocks so they can be unprepared.
            HandleWaveOutResult(waveOutReset(hWaveOut));
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveOutRestart(nint hWaveOut);

        /// <summary>
        /// The waveOutRestart function restarts a paused waveform-audio output stream.
        /// </summary>
        /// <param name="hWaveOut">Handle to a waveform-audio output device.</param>
        public static void WaveOutRestart(nint hWaveOut)
        {
            // Resumes a stream that was paused with WaveOutPause.
            HandleWaveOutResult(waveOutRestart(hWaveOut));
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveOutSetPitch(nint hWaveOut, uint value);

        /// <summary>
        /// The waveOutSetPitch function sets the current pitch setting for a waveform-audio device.
        /// </summary>
        /// <param name="hWaveOut">Handle to an open waveform-audio output device.</param>
        /// <param name="value">New pitch setting for the given waveform-audio output device.</param>
        public static void WaveOutSetPitch(nint hWaveOut, uint value)
        {
            // The value is passed in its raw packed fixed-point form.
            HandleWaveOutResult(waveOutSetPitch(hWaveOut, value));
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveOutSetPlaybackRate(nint hWaveOut, uint value);

        /// <summary>
        /// The waveOutSetPlaybackRate function sets the current playback rate for a waveform-audio output device.
        /// </summary>
        /// <param name="hWaveOut">Handle to an open waveform-audio output device.</param>
        /// <param name="value">New playback rate setting for the given waveform-audio output device.</param>
        public static void WaveOutSetPlaybackRate(nint hWaveOut, uint value)
        {
            // The value is passed in its raw packed fixed-point form.
            HandleWaveOutResult(waveOutSetPlaybackRate(hWaveOut, value));
        } 

        /// <summary>
        /// The waveOutSetVolume function sets the volume level of a waveform-audio output device.
        /// </summary>
        /// <param name="hWaveOut">Handle to an open waveform-audio output device.</param>
        /// <param name="value">New volume setting of the device.</param>
        public static void WaveOutSetVolume(nint hWaveOut, MMVOLUME value)
        {
            // Both channels are packed into one 32-bit value before the call.
            HandleWaveOutResult(waveOutSetVolume(hWaveOut, (uint)value));
        }

        /// <summary>
        /// The waveOutSetVolume function sets the volume level of a waveform-audio output device.
        /// </summary>
        /// <param name="hWaveOut">Handle to an open waveform-audio output device.</param>
        /// <param name="left">New left channel volume setting of the device.</param>
        /// <param name="right">New right channel volume setting of the device.</param>
        public static void WaveOutSetVolume(nint hWaveOut, ushort left, ushort right)
        {
            // Each channel ranges from 0 (silent) to 65535 (full).
            WaveOutSetVolume(hWaveOut, new MMVOLUME { Left = left, Right = right });
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveOutUnprepareHeader(nint hWaveOut, ref WAVEHDR waveHeader, int structSize);

        /// <summary>
        /// The waveOutUnprepareHeader function cleans up the preparation performed by the waveOutPrepareHeader function for the given waveform output header.
        /// </summary>
        /// <param name="hWaveOut">Handle to the waveform-audio output device</param>
        /// <param name="waveHeader">Pointer to a WAVEHDR structure identifying the data block to be cleaned up.</param>
        public static void WaveOutUnprepareHeader(nint hWaveOut, ref WAVEHDR waveHeader)
        {
            // A block should be unprepared only after the device has returned it.
            HandleWaveOutResult(waveOutUnprepareHeader(hWaveOut, ref waveHeader, Marshal.SizeOf(waveHeader)));
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveOutWrite(nint hWaveOut, ref WAVEHDR waveHeader, int structSize);

        /// <summary>
        /// The waveOutWrite function sends a data block to the given waveform-audio output device.
        /// </summary>
        /// <param name="hWaveOut">Handle to the waveform-audio output device.</param>
        /// <param name="waveHeader">Pointer to a WAVEHDR structure containing information about the data block.</param>
        public static void WaveOutWrite(nint hWaveOut, ref WAVEHDR waveHeader)
        {
            // The header must already be prepared and must stay in place until the device is done
            // with it.
            HandleWaveOutResult(waveOutWrite(hWaveOut, ref waveHeader, Marshal.SizeOf(waveHeader)));
        }
        #endregion // Waveform Audio Output
        internal static uint MAKEFOURCC(char c0, char c1, char c2, char c3)
        {
            // The first character goes in the lowest byte. Each character is cut to 8 bits, so
            // only ASCII codes keep their value.
            return (uint)(byte)c0 | (uint)(byte)c1 << 8 | (uint)(byte)c2 << 16 | (uint)(byte)c3 << 24;
        }

        private static void HandleWaveInResult(MMSYSERR result)
        {
            // Any result other than NOERROR is turned into an exception carrying the device's own
            // error text.
            if (result != MMSYSERR.NOERROR)
                throw new InvalidOperationException(WaveInGetErrorText(result));
        }

        private static void HandleWaveOutResult(MMSYSERR result)
        {
            // Any result other than NOERROR is turned into an exception carrying the device's own
            // error text.
            if (result != MMSYSERR.NOERROR)
                throw new InvalidOperationException(WaveOutGetErrorText(result));
        }
    }
}
