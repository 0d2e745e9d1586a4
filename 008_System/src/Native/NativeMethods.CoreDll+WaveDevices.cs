/*
 * Wraps the waveIn and waveOut functions for recording and playing audio. Each wrapper calls the
 * native function and hands the returned MMSYSERR code to HandleWaveInResult or
 * HandleWaveOutResult, but WaveOutClose turns the code into a bool and the GetNumDevs and Message
 * calls return the native value unchecked. Several methods come as pairs: a SafeHandle form
 * null-checks its handles and forwards the raw value from DangerousGetHandle to the IntPtr form.
 * Header sizes default to Marshal.SizeOf of WAVEHDR. A header is prepared before use and
 * unprepared afterwards on the same device handle.
 */
using System.Runtime;
using System.Runtime.InteropServices;
using System.Security;

namespace System.Native
{
    public static partial class Win32
    {
        internal static PRODUCT_ID WaveInGetID(IntPtr hWaveIn)
        {
            PRODUCT_ID uDeviceID;
            // uDeviceID is read only after the native result code has been passed to
            // HandleWaveInResult.
            HandleWaveInResult(waveInGetID(hWaveIn, out uDeviceID));
            return uDeviceID;
        }

        internal static int WaveInGetNumDevs()
        {
            return waveInGetNumDevs();
        }

        internal static uint WaveInMessage(PRODUCT_ID deviceId, uint msg, IntPtr param1, IntPtr param2)
        {
            // The device id is cast to int and wrapped in an IntPtr, because this native overload
            // takes a pointer-sized first argument.
            return waveInMessage(new IntPtr((int)deviceId), msg, param1, param2);
        }

        internal static SafeHandle WaveInOpen(PRODUCT_ID deviceId, ref WAVEFORMATEX format, WaveInProc callback, IntPtr hInstance, WAVE_OPEN_FLAGS openFlags)
        {
            IntPtr handle;
            HandleWaveInResult(waveInOpen(out handle, deviceId, ref format, callback, hInstance, openFlags));
            // The raw handle written by waveInOpen is returned inside a SafeWaveInHandle.
            return new SafeWaveInHandle(handle, true);
        }

        internal static SafeHandle WaveInOpen(PRODUCT_ID deviceId, ref WAVEFORMATEX format, IntPtr hCallbackInstance, IntPtr hInstance, WAVE_OPEN_FLAGS openFlags)
        {
            IntPtr handle;
            HandleWaveInResult(waveInOpen(out handle, deviceId, ref format, hCallbackInstance, hInstance, openFlags));
            return new SafeWaveInHandle(handle, true);
        }

        internal static void WaveInPrepareHeader(IntPtr hWaveIn, ref WAVEHDR waveHeader)
        {
            // This overload takes the header size as uint. It is computed from the boxed struct,
            // so it equals the marshalled size of WAVEHDR.
            HandleWaveInResult(waveInPrepareHeader(hWaveIn, ref waveHeader, (uint)Marshal.SizeOf(waveHeader)));
        }

        internal static void WaveInPrepareHeader(SafeHandle hWaveIn, ref WAVEHDR waveHeader)
        {
            if (hWaveIn == null) throw new ArgumentNullException("hWaveIn");
            // Unlike the print-job wrappers, these SafeHandle overloads check only for null, not
            // IsInvalid, before unwrapping.
            WaveInPrepareHeader((IntPtr)hWaveIn.DangerousGetHandle(), ref waveHeader);
        }

        internal static void WaveInPrepareHeader(IntPtr hWaveIn, IntPtr waveHeader, int size)
        {
            HandleWaveInResult(waveInPrepareHeader(hWaveIn, waveHeader, size));
        }

        internal static void WaveInPrepareHeader(SafeHandle hWaveIn, SafeHandle waveHeader, int size)
        {
            if (hWaveIn == null) throw new ArgumentNullException("hWaveIn");
            if (waveHeader == null) throw new ArgumentNullException("waveHeader");
            WaveInPrepareHeader((IntPtr)hWaveIn.DangerousGetHandle(), (IntPtr)waveHeader.DangerousGetHandle(), size);
        }

        internal static void WaveInPrepareHeader(IntPtr hWaveIn, IntPtr waveHeader)
        {
            // The pointer must reference unmanaged memory at least as large as the marshalled
            // WAVEHDR, because that size is what gets passed.
            WaveInPrepareHeader(hWaveIn, waveHeader, Marshal.SizeOf(typeof(WAVEHDR)));
        }

        internal static void WaveInPrepareHeader(SafeHandle hWaveIn, SafeHandle waveHeader)
        {
            if (hWaveIn == null) throw new ArgumentNullException("hWaveIn");
            if (waveHeader == null) throw new ArgumentNullException("waveHeader");
            WaveInPrepareHeader((IntPtr)hWaveIn.DangerousGetHandle(), (IntPtr)waveHeader.DangerousGetHandle());
        }
        internal static void WaveInReset(IntPtr hWaveIn)
        {
            HandleWaveInResult(waveInReset(hWaveIn));
        }

        internal static void WaveInReset(SafeHandle hWaveIn)
        {
            if (hWaveIn == null) throw new ArgumentNullException("hWaveIn");
            WaveInReset((IntPtr)hWaveIn.DangerousGetHandle());
        }


        internal static void WaveInStart(IntPtr hWaveIn)
        {
            HandleWaveInResult(waveInStart(hWaveIn));
        }


        internal static void WaveInStart(SafeHandle hWaveIn)
        {
            if (hWaveIn == null) throw new ArgumentNullException("hWaveIn");
            WaveInStart((IntPtr)hWaveIn.DangerousGetHandle());
        }

        internal static void WaveInStop(IntPtr hWaveIn)
        {
            HandleWaveInResult(waveInStop(hWaveIn));
        }

        internal static void WaveInStop(SafeHandle hWaveIn)
        {
            if (hWaveIn == null) throw new ArgumentNullException("hWaveIn");
            WaveInStop((IntPtr)hWaveIn.DangerousGetHandle());
        }

        internal static void WaveInUnprepareHeader(IntPtr hWaveIn, ref WAVEHDR waveHeader)
        {
            HandleWaveInResult(waveInUnprepareHeader(hWaveIn, ref waveHeader, Marshal.SizeOf(waveHeader)));
        }

        internal static void WaveInUnprepareHeader(SafeHandle hWaveIn, ref WAVEHDR waveHeader)
        {
            // This overload unwraps hWaveIn without a null check of its own, so a null argument
            // fails on the DangerousGetHandle call.
            WaveInUnprepareHeader((IntPtr)hWaveIn.DangerousGetHandle(), ref waveHeader);
        }

        internal static void WaveInUnprepareHeader(IntPtr hWaveIn, IntPtr waveHeader, int size)
        {
            HandleWaveInResult(waveInUnprepareHeader(hWaveIn, waveHeader, size));
        }

        internal static void WaveInUnprepareHeader(SafeHandle hWaveIn, SafeHandle waveHeader, int size)
        {
            if (hWaveIn == null) throw new ArgumentNullException("hWaveIn");
            if (waveHeader == null) throw new ArgumentNullException("waveHeader");
            WaveInUnprepareHeader((IntPtr)hWaveIn.DangerousGetHandle(), (IntPtr)waveHeader.DangerousGetHandle(), size);
        }

        internal static void WaveInUnprepareHeader(IntPtr hWaveIn, IntPtr waveHeader)
        {
            // This uses the same default size as the prepare overload, so a header prepared and
            // unprepared through the two-argument forms gets matching sizes.
            WaveInUnprepareHeader(hWaveIn, waveHeader, Marshal.SizeOf(typeof(WAVEHDR)));
        }

        internal static void WaveInUnprepareHeader(SafeHandle hWaveIn, SafeHandle waveHeader)
        {
            if (hWaveIn == null) throw new ArgumentNullException("hWaveIn");
            if (waveHeader == null) throw new ArgumentNullException("waveHeader");
            WaveInUnprepareHeader((IntPtr)hWaveIn.DangerousGetHandle(), (IntPtr)waveHeader.DangerousGetHandle());
        }

        internal static void WaveOutBreakLoop(IntPtr hWaveOut)
        {
            HandleWaveOutResult(waveOutBreakLoop(hWaveOut));
        }

        internal static bool WaveOutClose(IntPtr hWaveOut)
        {
            // Only MMSYSERR.NOERROR gives true. Any other code gives false and is not passed to
            // HandleWaveOutResult.
            return (waveOutClose(hWaveOut) == MMSYSERR.NOERROR);
        }

        internal static WAVEOUTCAPS WaveOutGetDevCaps(PRODUCT_ID deviceId)
        {
            WAVEOUTCAPS capabilities;
            // The device id is converted to uint for the native call. The buffer size passed is
            // the marshalled size of WAVEOUTCAPS.
            HandleWaveOutResult(waveOutGetDevCaps((uint)deviceId, out capabilities,
                Marshal.SizeOf(typeof(WAVEOUTCAPS))));
            return capabilities;
        }

        internal static WAVEOUTCAPS WaveOutGetDevCaps(IntPtr hWaveOut)
        {
            WAVEOUTCAPS capabilities;
            // This overload passes the handle's numeric value through the device-id parameter,
            // converted via ToInt32 and then uint.
            HandleWaveOutResult(waveOutGetDevCaps((uint)hWaveOut.ToInt32(), out capabilities,
                Marshal.SizeOf(typeof(WAVEOUTCAPS))));
            return capabilities;
        }

        static string WaveOutGetErrorText(MMSYSERR error)
        {
            var sb = new System.Text.StringBuilder(256);
            // The text goes into a 256-character buffer whose capacity is given as its size. The
            // call must return NOERROR, or MustEqual rejects it.
            MustEqual(waveOutGetErrorText(error, sb, sb.Capacity), MMSYSERR.NOERROR);
            return sb.ToString();
        }

        internal static PRODUCT_ID WaveOutGetID(IntPtr hWaveOut)
        {
            PRODUCT_ID uDeviceID;
            HandleWaveOutResult(waveOutGetID(hWaveOut, out uDeviceID));
            return uDeviceID;
        }

        internal static int WaveOutGetNumDevs()
        {
            return waveOutGetNumDevs();
        }

        internal static float WaveOutGetPitch(IntPtr hWaveOut)
        {
            uint value;
            // For example, a raw value of 0x00018000 has a high word of 1 and a low word of 32768,
            // giving 1 + 32768/65536 = 1.5.
            HandleWaveOutResult(waveOutGetPitch(hWaveOut, out value));
            // 16-bit fixed point number: unsigned integer part in the left-hand word, fractional part in the right.
            return (HIWORD(value) + LOWORD(value) / 65536.0f);
        }

        internal static float WaveOutGetPlaybackRate(IntPtr hWaveOut)
        {
            uint maxRate;
            // This is decoded the same way as the pitch, so 0x00020000 reads as a rate of 2.0.
            HandleWaveOutResult(waveOutGetPlaybackRate(hWaveOut, out maxRate));
            // 16-bit fixed point number: unsigned integer part in the left-hand word, fractional part in the right.
            return (HIWORD(maxRate) + LOWORD(maxRate) / 65536.0f);
        }

        internal static MMTIME WaveOutGetPosition(IntPtr hWaveOut)
        {
            MMTIME info;
            HandleWaveOutResult(waveOutGetPosition(hWaveOut, out info, Marshal.SizeOf(typeof(MMTIME))));
            return info;
        }

        internal static uint WaveOutGetVolume(IntPtr hWaveOut)
        {
            uint volume;
            HandleWaveOutResult(waveOutGetVolume(hWaveOut, out volume));
            return volume;
        }

        internal static uint WaveOutMessage(IntPtr hWaveOut, uint msg, IntPtr param1, IntPtr param2)
        {
            return waveOutMessage(hWaveOut, msg, param1, param2);
        }

        /// <summary>
        /// waveOutOpen writes the handle into a block of unmanaged memory, and the value read back
        /// from that block is returned.
        /// </summary>
        internal static IntPtr WaveOutOpen(PRODUCT_ID deviceId, ref WAVEFORMATEX waveFormat, WaveOutProc callback, IntPtr hInstance, WAVE_OPEN_FLAGS openFlags)
        {
            // A pointer-sized unmanaged slot receives the device handle. It is zeroed first, so
            // IntPtr.Zero is read back if the native call leaves it untouched.
            IntPtr waveOut = Marshal.AllocHGlobal(IntPtr.Size);
            try
            {
                Marshal.WriteIntPtr(waveOut, IntPtr.Zero);
                HandleWaveOutResult(waveOutOpen(waveOut, deviceId, ref waveFormat, callback, hInstance, openFlags));
                // The handle is read before the finally block frees the slot. The slot is freed on
                // both success and failure.
                return Marshal.ReadIntPtr(waveOut);
            }
            finally
            {
                Marshal.FreeHGlobal(waveOut);
            }
        }

        internal static SafeHandle WaveOutOpen(PRODUCT_ID deviceId, ref WAVEFORMATEX format, IntPtr hCallbackInstance, IntPtr hInstance, WAVE_OPEN_FLAGS openFlags)
        {
            IntPtr handle = Marshal.AllocHGlobal(IntPtr.Size);
            try
            {
                Marshal.WriteIntPtr(handle, IntPtr.Zero);
                HandleWaveInResult(waveOutOpen(handle, deviceId, ref format, hCallbackInstance, hInstance, openFlags));
                // The value read from the slot is wrapped in a SafeWaveOutHandle before the
                // finally block frees the slot.
                return new SafeWaveOutHandle(Marshal.ReadIntPtr(handle), true);
            }
            finally
            {
                Marshal.FreeHGlobal(handle);
            }
        }

        internal static IntPtr WaveOutOpen(PRODUCT_ID deviceId, ref WAVEFORMATEX waveFormat, IntPtr hInstance, WAVE_OPEN_FLAGS openFlags)
        {
            IntPtr waveOut = Marshal.AllocHGlobal(IntPtr.Size);
            try
            {
                Marshal.WriteIntPtr(waveOut, IntPtr.Zero);
                // null is cast to WaveOutProc to choose the native overload that takes a delegate
                // callback. This opens the device with no callback.
                HandleWaveOutResult(waveOutOpen(waveOut, deviceId, ref waveFormat, (WaveOutProc)null, hInstance, openFlags));
                return Marshal.ReadIntPtr(waveOut);
            }
            finally
            {
                Marshal.FreeHGlobal(waveOut);
            }
        }

        internal static void WaveOutPause(IntPtr hWaveOut)
        {
            HandleWaveOutResult(waveOutPause(hWaveOut));
        }

        internal static void WaveOutPrepareHeader(IntPtr hWaveOut, IntPtr waveHeader)
        {
            HandleWaveOutResult(waveOutPrepareHeader(hWaveOut, waveHeader, Marshal.SizeOf(typeof(WAVEHDR))));
        }

        internal static void WaveOutReset(IntPtr hWaveOut)
        {
            HandleWaveOutResult(waveOutReset(hWaveOut));
        }

        internal static void WaveOutRestart(IntPtr hWaveOut)
        {
            HandleWaveOutResult(waveOutRestart(hWaveOut));
        }

        internal static void WaveOutSetPitch(IntPtr hWaveOut, float value)
        {
            ushort hi = (ushort)value;
            // The integer part goes to hi, and the fraction is scaled by 65535 and truncated. For
            // example, 1.5 gives hi 1 and lo 32767 (32767.5 truncated), which are passed to
            // MAKEDWORD as lo then hi.
            ushort lo = (ushort)((value - hi) * 65535f);
            HandleWaveOutResult(waveOutSetPitch(hWaveOut, MAKEDWORD(lo, hi)));
        }

        internal static void WaveOutSetPlaybackRate(IntPtr hWaveOut, float value)
        {
            ushort hi = (ushort)value;
            // The encoding matches WaveOutSetPitch: for example, 0.25 gives hi 0 and lo 16383.
            ushort lo = (ushort)((value - hi) * 65535f);
            HandleWaveOutResult(waveOutSetPlaybackRate(hWaveOut, MAKEDWORD(lo, hi)));
        }        

        internal static void WaveOutSetVolume(IntPtr hWaveOut, uint value)
        {
            HandleWaveOutResult(waveOutSetVolume(hWaveOut, value));
        }

        internal static void WaveOutUnprepareHeader(IntPtr hWaveOut, IntPtr waveHeader)
        {
            HandleWaveOutResult(waveOutUnprepareHeader(hWaveOut, waveHeader, Marshal.SizeOf(typeof(WAVEHDR))));
        }

        internal static void WaveOutWrite(IntPtr hWaveOut, ref WAVEHDR waveHeader)
        {
            // The size passed is the marshalled size of the boxed header, so the native call sees
            // the full WAVEHDR layout.
            HandleWaveOutResult(waveOutWrite(hWaveOut, ref waveHeader, Marshal.SizeOf(waveHeader)));
        }
    }
}
