using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
    public static partial class Win32
    {
        /// <summary>
        /// Creates a new wave message handler
        /// </summary>
        /// <returns>The new wave message handler</returns>
        public static IWaveMessageHandler CreateWaveMessageHandler()
        {
            // Each call creates a new handler, and the caller owns it.
            return new WaveMessageWindow();
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveInAddBuffer(nint hWaveIn, ref WAVEHDR waveHeader, int size);

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveInAddBuffer(nint hWaveIn, nint waveHeader, int size);

        /// <summary>
        /// Sends an input buffer to the given waveform input device.
        /// </summary>
        /// <param name="hWaveIn">Handle to the waveform input device.</param>
        /// <param name="waveHeader">Pointer to a WAVEHDR structure that identifies the buffer.</param>
        /// <param name="size">Size, in bytes, of the WAVEHDR structure.</param>
        public static void WaveInAddBuffer(nint hWaveIn, ref WAVEHDR waveHeader, int size)
        {
            HandleWaveInResult(waveInAddBuffer(hWaveIn, ref waveHeader, size));
        }

        /// <summary>
        /// Sends an input buffer to the given waveform input device.
        /// </summary>
        /// <param name="hWaveIn">Handle to the waveform input device.</param>
        /// <param name="waveHeader">Pointer to a WAVEHDR structure that identifies the buffer.</param>
        /// <param name="size">Size, in bytes, of the WAVEHDR structure.</param>
        public static void WaveInAddBuffer(nint hWaveIn, nint waveHeader, int size)
        {
            HandleWaveInResult(waveInAddBuffer(hWaveIn, waveHeader, size));
        }

        /// <summary>
        /// Sends an input buffer to the given waveform input device.
        /// </summary>
        /// <param name="hWaveIn">Handle to the waveform input device.</param>
        /// <param name="waveHeader">Pointer to a WAVEHDR structure that identifies the buffer.</param>
        /// <param name="size">Size, in bytes, of the WAVEHDR structure.</param>
        public static void WaveInAddBuffer(SafeHandle hWaveIn, SafeHandle waveHeader, int size)
        {
            if (hWaveIn == null) throw new ArgumentNullException("hWaveIn");
            if (waveHeader == null) throw new ArgumentNullException("waveHeader");

            // Like the others, this overload throws through
            // HandleWaveInResult.
            HandleWaveInResult(waveInAddBuffer(hWaveIn.DangerousGetHandle(), waveHeader.DangerousGetHandle(), size));
        }

        /// <summary>
        /// Sends an input buffer to the given waveform input device.
        /// </summary>
        /// <param name="hWaveIn">Handle to the waveform input device.</param>
        /// <param name="waveHeader">Pointer to a WAVEHDR structure that identifies the buffer.</param>
        public static void WaveInAddBuffer(nint hWaveIn, nint waveHeader)
        {
            // The size defaults to the marshaled WAVEHDR size.
            WaveInAddBuffer(hWaveIn, waveHeader, Marshal.SizeOf(typeof(WAVEHDR)));
        }

        /// <summary>
        /// Sends an input buffer to the given waveform input device.
        /// </summary>
        /// <param name="hWaveIn">Handle to the waveform input device.</param>
        /// <param name="waveHeader">Pointer to a WAVEHDR structure which hold the buffer.</param>
        public static void WaveInAddBuffer(SafeHandle hWaveIn, SafeHandle waveHeader)
        {
            if (hWaveIn == null) throw new ArgumentNullException("hWaveIn");
            if (waveHeader == null) throw new ArgumentNullException("waveHeader");

            WaveInAddBuffer(hWaveIn.DangerousGetHandle(), waveHeader.DangerousGetHandle());
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern MMSYSERR waveInClose(nint hDevice);

        internal static bool WaveInClose(nint hDevice)
        {
            // Reports failure as false instead of throwing, which suits handle release code.
            return waveInClose(hDevice) == MMSYSERR.NOERROR;
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveInGetDevCaps(UIntPtr deviceId, out WAVEINCAPS caps, int structSize);

        /// <summary>
        /// The waveInGetDevCaps function retrieves the capabilities of a given waveform input device.
        /// </summary>
        /// <param name="deviceId">Identifier of the waveform input device</param>
        /// <returns>Fills the specified WAVEINCAPS structure with information about the capabilities of the device.</returns>
        public static WAVEINCAPS WaveInGetDevCaps(PRODUCT_ID deviceId)
        {
            WAVEINCAPS result;
            // The identifier is widened to a pointer-sized value because the native parameter can
            // also hold a device handle.
            HandleWaveInResult(waveInGetDevCaps(new UIntPtr((uint)deviceId), out result, Marshal.SizeOf(typeof(WAVEINCAPS))));
            return result;
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveInGetErrorText(MMSYSERR error, StringBuilder buffer, int bufferLength);

        private static string WaveInGetErrorText(MMSYSERR error)
        {
            var buffer = new StringBuilder(256);
            // The capacity is passed as the length, so the native side writes no more than 256
            // characters.
            MustEqual(waveInGetErrorText(error, buffer, buffer.Capacity), MMSYSERR.NOERROR);
            return buffer.ToString();
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveInGetID(nint hWaveIn, out PRODUCT_ID deviceId);

        /// <summary>
        /// The waveInGetID function gets the device identifier for the given waveform input device.
        /// </summary>
        /// <param name="hWaveIn">Handle to an open waveform input device</param>
        /// <returns>Gets the device identifier for the given waveform input device.</returns>
        public static PRODUCT_ID WaveInGetID(nint hWaveIn)
        {
            PRODUCT_ID result;
            HandleWaveInResult(waveInGetID(hWaveIn, out result));
            return result;
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveInOpen(out nint waveIn, PRODUCT_ID deviceId, [MarshalAs(UnmanagedType.LPStruct)]ref WAVEFORMATEX waveFormat, WaveInProc callback, nint hInstance, WAVE_OPEN_FLAGS openFlags);

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveInOpen(out nint waveIn, PRODUCT_ID deviceId, [MarshalAs(UnmanagedType.LPStruct)]ref WAVEFORMATEX waveFormat, nint callback, nint hInstance, WAVE_OPEN_FLAGS openFlags);

        /// <summary>
        /// The waveInOpen function opens the given waveform-audio input device for recording.
        /// </summary>
        /// <param name="deviceId">Identifier of the waveform-audio input device</param>
        /// <param name="format">Format</param>
        /// <param name="callback">Callback</param>
        /// <param name="hInstance">Callback instance data</param>
        /// <param name="openFlags">Flags for opening the device</param>
        public static SafeHandle WaveInOpen(PRODUCT_ID deviceId, ref WAVEFORMATEX format, WaveInProc callback, nint hInstance, WAVE_OPEN_FLAGS openFlags)
        {
            nint result;
            // The open must succeed before the handle is wrapped, so a failed open never yields an
            // owning handle.
            HandleWaveInResult(waveInOpen(out result, deviceId, ref format, callback, hInstance, openFlags));
            // The wrapper owns the handle and closes it when disposed.
            return new SafeWaveInHandle(result, true);
        }

        /// <summary>
        /// The waveInOpen function opens the given waveform-audio input device for recording.
        /// </summary>
        /// <param name="deviceId">Identifier of the waveform-audio input device</param>
        /// <param name="format">Format</param>
        /// <param name="hCallbackInstance">Handle to a window or function to be called when waveform-audio input device buffers are ready to be emptied</param>
        /// <param name="hInstance">Callback instance data</param>
        /// <param name="openFlags">Flags for opening the device</param>
        public static SafeHandle WaveInOpen(PRODUCT_ID deviceId, ref WAVEFORMATEX format, nint hCallbackInstance, nint hInstance, WAVE_OPEN_FLAGS openFlags)
        {
            nint result;
            // Which kind of callback the nint names is chosen by openFlags.
            HandleWaveInResult(waveInOpen(out result, deviceId, ref format, hCallbackInstance, hInstance, openFlags));
            return new SafeWaveInHandle(result, true);
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveInPrepareHeader(nint hWaveIn, [In, MarshalAs(UnmanagedType.LPStruct)]ref WAVEHDR waveHeader, int structSize);

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveInPrepareHeader(nint hWaveIn, nint waveHeader, int structSize);

        /// <summary>
        /// The waveInPrepareHeader function prepares a buffer for waveform-audio input.
        /// </summary>
        /// <param name="hWaveIn">Handle to the waveform-audio input device</param>
        /// <param name="waveHeader">Pointer to a WAVEHDR structure that identifies the buffer to be prepared.</param>
        public static void WaveInPrepareHeader(nint hWaveIn, ref WAVEHDR waveHeader)
        {
            // The size is taken from the instance so it matches the struct being marshaled.
            HandleWaveInResult(waveInPrepareHeader(hWaveIn, ref waveHeader, Marshal.SizeOf(waveHeader)));
        }

        /// <summary>
        /// The waveInPrepareHeader function prepares a buffer for waveform-audio input.
        /// </summary>
        /// <param name="hWaveIn">Handle to the waveform-audio input device</param>
        /// <param name="waveHeader">Pointer to a WAVEHDR structure that identifies the buffer to be prepared.</param>
        /// <param name="size">Size, in bytes, of the WAVEHDR structure.</param>
        public static void WaveInPrepareHeader(nint hWaveIn, nint waveHeader, int size)
        {
            HandleWaveInResult(waveInPrepareHeader(hWaveIn, waveHeader, size));
        }

        /// <summary>
        /// The waveInPrepareHeader function prepares a buffer for waveform-audio input.
        /// </summary>
        /// <param name="hWaveIn">Handle to the waveform-audio input device</param>
        /// <param name="waveHeader">Pointer to a WAVEHDR structure that identifies the buffer to be prepared.</param>
        /// <param name="size">Size, in bytes, of the WAVEHDR structure.</param>
        public static void WaveInPrepareHeader(SafeHandle hWaveIn, SafeHandle waveHeader, int size)
        {
            if (hWaveIn == null) throw new ArgumentNullException("hWaveIn");
            if (waveHeader == null) throw new ArgumentNullException("waveHeader");

            // Both handles are used raw; keeping them alive during the call is the caller's job.
            WaveInPrepareHeader(hWaveIn.DangerousGetHandle(), waveHeader.DangerousGetHandle(), size);
        }

        /// <summary>
        /// The waveInPrepareHeader function prepares a buffer for waveform-audio input.
        /// </summary>
        /// <param name="hWaveIn">Handle to the waveform-audio input device</param>
        /// <param name="waveHeader">Pointer to a WAVEHDR structure that identifies the buffer to be prepared.</param>
        public static void WaveInPrepareHeader(nint hWaveIn, nint waveHeader)
        {
            // The size defaults to the marshaled WAVEHDR size.
            WaveInPrepareHeader(hWaveIn, waveHeader, Marshal.SizeOf(typeof(WAVEHDR)));
        }

        /// <summary>
        /// The waveInPrepareHeader function prepares a buffer for waveform-audio input.
        /// </summary>
        /// <param name="hWaveIn">Handle to the waveform-audio input device</param>
        /// <param name="waveHeader">Pointer to a WAVEHDR structure which hold a buffer to be prepared.</param>
        public static void WaveInPrepareHeader(SafeHandle hWaveIn, SafeHandle waveHeader)
        {
            if (hWaveIn == null) throw new ArgumentNullException("hWaveIn");
            if (waveHeader == null) throw new ArgumentNullException("waveHeader");

            WaveInPrepareHeader(hWaveIn.DangerousGetHandle(), waveHeader.DangerousGetHandle());
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveInReset(nint hWaveIn);

        /// <summary>
        /// The waveInReset function stops input on the given waveform-audio input device and resets the current position to zero.
        /// </summary>
        /// <param name="hWaveIn">Handle to the waveform-audio input device</param>
        public static void WaveInReset(nint hWaveIn)
        {
            // Stops recording and returns queued buffers to the application; failures throw with
            // the device's error text.
            HandleWaveInResult(waveInReset(hWaveIn));
        }

        /// <summary>
        /// The waveInReset function stops input on the given waveform-audio input device and resets the current position to zero.
        /// </summary>
        /// <param name="hWaveIn">Handle to the waveform-audio input device</param>
        public static void WaveInReset(SafeHandle hWaveIn)
        {
            if (hWaveIn == null) throw new ArgumentNullException("hWaveIn");

            // Only a null handle is checked here; an invalid handle reaches the native call and
            // fails there.
            WaveInReset(hWaveIn.DangerousGetHandle());
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveInStart(nint hWaveIn);

        /// <summary>
        /// The waveInStart function starts input on the given waveform-audio input device.
        /// </summary>
        /// <param name="hWaveIn">Handle to the waveform-audio input device</param>
        public static void WaveInStart(nint hWaveIn)
        {
            // Input begins only after this call, so buffers should be added first.
            HandleWaveInResult(waveInStart(hWaveIn));
        }

        /// <summary>
        /// The waveInStart function starts input on the given waveform-audio input device.
        /// </summary>
        /// <param name="hWaveIn">Handle to the waveform-audio input device</param>
        public static void WaveInStart(SafeHandle hWaveIn)
        {
            if (hWaveIn == null) throw new ArgumentNullException("hWaveIn");

            WaveInStart(hWaveIn.DangerousGetHandle());
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveInStop(nint hWaveIn);

        /// <summary>
        /// The waveInStop function stops input on the given waveform-audio input device.
        /// </summary>
        /// <param name="hWaveIn">Handle to the waveform-audio input device</param>
        public static void WaveInStop(nint hWaveIn)
        {
            // Stops input; the buffer being filled is handed back to the application.
            HandleWaveInResult(waveInStop(hWaveIn));
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveInUnprepareHeader(nint hWaveIn, [In, MarshalAs(UnmanagedType.LPStruct)]ref WAVEHDR waveHeaderBuffer, int structSize);

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR waveInUnprepareHeader(nint hWaveIn, nint waveHeader, int size);

        /// <summary>
        /// The waveInUnprepareHeader function cleans up the preparation performed by the waveInPrepareHeader function for the given waveform input header.
        /// </summary>
        /// <param name="hWaveIn">Handle to the waveform-audio input device</param>
        /// <param name="waveHeader">Pointer to a WAVEHDR structure identifying the buffer to be cleaned up</param>
        public static void WaveInUnprepareHeader(nint hWaveIn, ref WAVEHDR waveHeader)
        {
            // A header should be unprepared only after the device has returned it.
            HandleWaveInResult(waveInUnprepareHeader(hWaveIn, ref waveHeader, Marshal.SizeOf(waveHeader)));
        }

        /// <summary>
        /// The waveInUnprepareHeader function cleans up the preparation performed by the waveInPrepareHeader function for the given waveform input header.
        /// </summary>
        /// <param name="hWaveIn">Handle to the waveform-audio input device</param>
        /// <param name="waveHeader">Pointer to a WAVEHDR structure identifying the buffer to be cleaned up</param>
        /// <param name="size">Size, in bytes, of the WAVEHDR structure</param>
        public static void WaveInUnprepareHeader(nint hWaveIn, nint waveHeader, int size)
        {
            HandleWaveInResult(waveInUnprepareHeader(hWaveIn, waveHeader, size));
        }

        /// <summary>
        /// The waveInUnprepareHeader function cleans up the preparation performed by the waveInPrepareHeader function for the given waveform input header.
        /// </summary>
        /// <param name="hWaveIn">Handle to the waveform-audio input device</param>
        /// <param name="waveHeader">Pointer to a WAVEHDR structure identifying the buffer to be cleaned up</param>
        /// <param name="size">Size, in bytes, of the WAVEHDR structure</param>
        public static void WaveInUnprepareHeader(SafeHandle hWaveIn, SafeHandle waveHeader, int size)
        {
            if (hWaveIn == null) throw new ArgumentNullException("hWaveIn");
            if (waveHeader == null) throw new ArgumentNullException("waveHeader");

            // Both handles are passed raw to the pointer overload.
            WaveInUnprepareHeader(hWaveIn.DangerousGetHandle(), waveHeader.DangerousGetHandle(), size);
        }

        /// <summary>
        /// The waveInUnprepareHeader function cleans up the preparation performed by the waveInPrepareHeader function for the given waveform input header.
        /// </summary>
        /// <param name="hWaveIn">Handle to the waveform-audio input device</param>
        /// <param name="waveHeader">Pointer to a WAVEHDR structure identifying the buffer to be cleaned up</param>
        public static void WaveInUnprepareHeader(nint hWaveIn, nint waveHeader)
        {
            // The size defaults to the marshaled WAVEHDR size.
            WaveInUnprepareHeader(hWaveIn, waveHeader, Marshal.SizeOf(typeof(WAVEHDR)));
        }

        /// <summary>
        /// The waveInUnprepareHeader function cleans up the preparation performed by the waveInPrepareHeader function for the given waveform input header.
        /// </summary>
        /// <param name="hWaveIn">Handle to the waveform-audio input device</param>
        /// <param name="waveHeader">Pointer to a WAVEHDR structure identifying the buffer to be cleaned up</param>
        public static void WaveInUnprepareHeader(SafeHandle hWaveIn, SafeHandle waveHeader)
        {
            if (hWaveIn == null) throw new ArgumentNullException("hWaveIn");
            if (waveHeader == null) throw new ArgumentNullException("waveHeader");

            WaveInUnprepareHeader(hWaveIn.DangerousGetHandle(), waveHeader.DangerousGetHandle());
        }
    }
}
