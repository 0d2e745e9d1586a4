/*
 * Wraps Winsock service lookup, window procedure calls, the winmm auxiliary, mixer, wave-in,
 * wave-out and PlaySound functions, and comctl32 tooltip messages in overloads that check the
 * native result. Many wrappers pass the native return code to MustEqual with the codes they
 * accept, or to HandleWaveInResult or HandleWaveOutResult, which throw InvalidOperationException
 * carrying the winmm error text; the close wrappers return false instead of throwing. Most
 * overloads that take a SafeHandle reject null and then forward DangerousGetHandle to the IntPtr
 * form, and Int32 ids are cast to IntPtr so one native entry takes either an id or a handle.
 * PlaySound keeps one pinned GCHandle across calls under a lock. The tooltip helpers reach a
 * WinForms ToolTip's native window through a property value read with GetValue and then send TTM
 * messages to it.
 */
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using static System.Native.WSA_ERROR;

namespace System.Native
{
    public static partial class Win32
    {
        #region Sockets

        #region WSALookupServiceNext

        /// <summary>
        /// Advances a Winsock service lookup by one result into the caller's buffer. MustEqual
        /// accepts both SUCCESS and NO_MORE, and only SUCCESS yields true, so a caller can loop
        /// until this returns false when the results run out. bufferLength is passed by ref, so any
        /// value the native call writes back reaches the caller.
        /// </summary>
        internal static Boolean WSALookupServiceNext(
            Runtime.InteropServices.SafeHandle hLookup,
            LUP flags, ref Int32 bufferLength, Runtime.InteropServices.SafeHandle buffer)
        {
            if (hLookup == null)
                throw new ArgumentNullException(nameof(hLookup));

            // Both SafeHandles are unwrapped to raw pointers for the native overload, which
            // returns a result code rather than a Boolean; that code is checked against the two
            // allowed values before it is compared.
            var result = MustEqual(
                WSALookupServiceNext(hLookup.DangerousGetHandle(), flags, ref bufferLength, buffer.DangerousGetHandle()),
                SUCCESS, NO_MORE);

            return result == SUCCESS;
        }

        #endregion
        #region WSASetService

        /// <summary>
        /// Hands regInfo, the operation and its flags to the native WSASetService_ entry. Here
        /// SUCCESS is the only code MustEqual is given, unlike the lookup above, which also allows
        /// NO_MORE.
        /// </summary>
        internal static void WSASetService(ref WSAQUERYSET regInfo,
            WSAESETSERVICEOP essOperation, WSAESETSERVICEOP_FLAGS controlFlags)
        {
            MustEqual(WSASetService_(ref regInfo, essOperation, controlFlags), SUCCESS);
        }

        #endregion

        #endregion
        #region User32

        #region CallWindowProc

        /// <summary>
        /// Forwards a message to the window procedure at prevWndFunc and returns its result, which
        /// lets a replaced window procedure still receive the messages the new one passes on.
        /// </summary>
        public static IntPtr CallWindowProc(IntPtr prevWndFunc, IntPtr hWnd, Int32 msg, IntPtr wParam, IntPtr lParam)
        {
            return CallWindowProc_(prevWndFunc, hWnd, msg, wParam, lParam);
        }

        /// <summary>
        /// Unpacks a WinForms Message into the five native arguments and writes the called
        /// procedure's return value into msg.Result, so the caller's Message carries the result
        /// once this returns.
        /// </summary>
        public static void CallWindowProc(IntPtr prevWndFunc, ref Message msg)
        {
            msg.Result = CallWindowProc(prevWndFunc, msg.HWnd, msg.Msg, msg.WParam, msg.LParam);
        }

        #endregion
        #region DefWindowProc

        /// <summary>
        /// Follows the same pattern as the Message overload of CallWindowProc, but sends the
        /// message to the default window procedure through the raw-argument DefWindowProc overload.
        /// </summary>
        public static void DefWindowProc(ref Message msg)
        {
            msg.Result = DefWindowProc(msg.HWnd, msg.Msg, msg.WParam, msg.LParam);
        }

        #endregion

        #endregion
        #region Winmm

        #region auxGetDevCaps

        /// <summary>
        /// Fills an AUXCAPS for one auxiliary device. The struct size from Marshal.SizeOf tells the
        /// native call how much it may write, and any code other than NOERROR goes to MustEqual.
        /// </summary>
        internal static AUXCAPS AuxGetDevCaps(UInt32 deviceId)
        {
            var result = default(AUXCAPS);
            MustEqual(auxGetDevCaps(deviceId, ref result, Marshal.SizeOf(typeof(AUXCAPS))), MMSYSERR.NOERROR);
            return result;
        }

        #endregion
        #region auxGetNumDevs

        internal static Int32 AuxGetNumDevs()
        {
            // The last error is cleared first, as .NET Framework does not clear it for the call.
            ClearLastError();
            Int32 count = auxGetNumDevs();
            // A return of 0 can mean either that there are no devices or that the call failed. The
            // zero case is therefore accepted only if the last Win32 error, cleared just before
            // the call, is still 0.
            if (count == 0)
                MustEqual(Marshal.GetLastWin32Error(), 0);

            return count;
        }

        #endregion
        #region auxGetVolume

        /// <summary>
        /// Reads the device volume into an out UInt32 and returns it as the packed native word,
        /// without splitting it into channels.
        /// </summary>
        internal static UInt32 AuxGetVolume(UInt32 deviceId)
        {
            UInt32 result;
            MustEqual(auxGetVolume(deviceId, out result), MMSYSERR.NOERROR);
            return result;
        }

        #endregion
        #region auxOutMessage

        /// <summary>
        /// Passes the message and both parameters straight through and returns the raw native
        /// result unchecked, so the caller must interpret any error code.
        /// </summary>
        internal static UInt32 AuxOutMessage(UInt32 deviceId, UInt32 msg, IntPtr param1, IntPtr param2)
        {
            return auxOutMessage(deviceId, msg, param1, param2);
        }

        #endregion
        #region auxSetVolume

        /// <summary>
        /// Writes the packed volume word to the device; any result other than NOERROR goes to
        /// MustEqual.
        /// </summary>
        public static void AuxSetVolume(UInt32 deviceId, UInt32 volume)
        {
            MustEqual(auxSetVolume(deviceId, volume), MMSYSERR.NOERROR);
        }

        #endregion

        #region HandleWaveInResult

        /// <summary>
        /// Turns any winmm code other than NOERROR into an InvalidOperationException whose message
        /// is the text WaveInGetErrorText gives for that code. If looking up the text itself fails,
        /// MustEqual sees that failure first.
        /// </summary>
        private static void HandleWaveInResult(MMSYSERR result)
        {
            if (result != MMSYSERR.NOERROR)
            {
                throw new InvalidOperationException(WaveInGetErrorText(result));
            }
        }

        #endregion
        #region HandleWaveOutResult

        /// <summary>
        /// Works like HandleWaveInResult, but looks the message text up through
        /// WaveOutGetErrorText.
        /// </summary>
        private static void HandleWaveOutResult(MMSYSERR result)
        {
            if (result != MMSYSERR.NOERROR)
            {
                throw new InvalidOperationException(WaveOutGetErrorText(result));
            }
        }

        #endregion

        #region MAKEFOURCC

        /// <summary>
        /// Builds a FOURCC from four characters through its constructor; the byte overload below
        /// passes the same four codes as raw bytes.
        /// </summary>
        public static FOURCC MAKEFOURCC(char a1, char a2, char a3, char a4)
        {
            return new FOURCC(a1, a2, a3, a4);
        }
        public static FOURCC MAKEFOURCC(byte a1, byte a2, byte a3, byte a4)
        {
            return new FOURCC(a1, a2, a3, a4);
        }

        #endregion

        #region mixerClose

        /// <summary>
        /// A failing close does not throw here. The result only says whether mixerClose returned
        /// NOERROR, so the caller decides what a failed close means.
        /// </summary>
        internal static Boolean MixerClose(IntPtr hMixer)
        {
            return mixerClose(hMixer) == MMSYSERR.NOERROR;
        }

        #endregion
        #region mixerGetControlDetails

        /// <summary>
        /// Fills pmxcd for the mixer object hMixer. The flags tell the native call how to read
        /// hMixer, and the Int32 and SafeHandle overloads below reach the same native entry.
        /// </summary>
        internal static void MixerGetControlDetails(IntPtr hMixer,
            ref MIXERCONTROLDETAILS pmxcd, MIXER_OBJECTF flags)
        {
            MustEqual(mixerGetControlDetails(hMixer, ref pmxcd, flags), MMSYSERR.NOERROR);
        }

        /// <summary>
        /// The mixer id is cast to IntPtr because the native call takes either an id or a handle in
        /// the same argument, and the flags tell the two apart.
        /// </summary>
        internal static void MixerGetControlDetails(Int32 mixerId,
            ref MIXERCONTROLDETAILS pmxcd, MIXER_OBJECTF flags)
        {
            MustEqual(mixerGetControlDetails((IntPtr)mixerId,
                ref pmxcd, flags), MMSYSERR.NOERROR);
        }

        /// <summary>
        /// Null is rejected before DangerousGetHandle. The raw handle then goes through the IntPtr
        /// overload, so the NOERROR check happens there.
        /// </summary>
        internal static void MixerGetControlDetails(
            Runtime.InteropServices.SafeHandle hMixer,
            ref MIXERCONTROLDETAILS pmxcd, MIXER_OBJECTF flags)
        {
            if (hMixer == null)
                throw new ArgumentNullException(nameof(hMixer));

            MixerGetControlDetails(hMixer.DangerousGetHandle(), ref pmxcd, flags);
        }

        #endregion
        #region mixerGetDevCaps

        /// <summary>
        /// The handle is converted through Int32 and UInt32 to the UIntPtr form of the native
        /// parameter. A failure goes through HandleWaveInResult, which throws with the text for the
        /// returned code.
        /// </summary>
        internal static MIXERCAPS MixerGetDevCaps(IntPtr hMixer)
        {
            MIXERCAPS result;
            HandleWaveInResult(mixerGetDevCaps((UIntPtr)(UInt32)hMixer.ToInt32(), out result, Marshal.SizeOf(typeof(MIXERCAPS))));
            return result;
        }

        /// <summary>
        /// Same as the handle overload, with the device id converted through UInt32 to UIntPtr.
        /// </summary>
        internal static MIXERCAPS MixerGetDevCaps(Int32 deviceId)
        {
            MIXERCAPS result;
            HandleWaveInResult(mixerGetDevCaps((UIntPtr)(UInt32)deviceId, out result, Marshal.SizeOf(typeof(MIXERCAPS))));
            return result;
        }

        #endregion
        #region mixerGetID

        /// <summary>
        /// The native call writes an unsigned id, and the value is returned cast to Int32.
        /// </summary>
        internal static Int32 MixerGetID(IntPtr hDevice, MIXER_OBJECTF flags)
        {
            UInt32 mixerId;
            MustEqual(mixerGetID(hDevice, out mixerId, flags), MMSYSERR.NOERROR);
            return (Int32)mixerId;
        }

        /// <summary>
        /// Rejects null, then resolves the id from the raw handle through the IntPtr overload.
        /// </summary>
        internal static Int32 MixerGetID(Runtime.InteropServices.SafeHandle hDevice, MIXER_OBJECTF flags)
        {
            if (hDevice == null)
                throw new ArgumentNullException(nameof(hDevice));

            return MixerGetID(hDevice.DangerousGetHandle(), flags);
        }

        #endregion
        #region mixerGetLineControls

        /// <summary>
        /// Fills mixerLineControls for hMixer. This group of six overloads pairs IntPtr, Int32 id
        /// and SafeHandle targets with either MIXER_OBJECTF or MIXER_GETLINECONTROLSF flags, and
        /// each one ends in MustEqual against NOERROR.
        /// </summary>
        internal static void MixerGetLineControls(IntPtr hMixer,
            ref MIXERLINECONTROLS mixerLineControls, MIXER_OBJECTF flags)
        {
            MustEqual(mixerGetLineControls(hMixer, ref mixerLineControls, flags), MMSYSERR.NOERROR);
        }

        /// <summary>
        /// The id is cast to IntPtr so it travels in the same argument as a handle.
        /// </summary>
        internal static void MixerGetLineControls(Int32 mixerId,
                ref MIXERLINECONTROLS mixerLineControls, MIXER_OBJECTF flags)
        {
            MustEqual(mixerGetLineControls((IntPtr)mixerId, ref mixerLineControls, flags), MMSYSERR.NOERROR);
        }

        internal static void MixerGetLineControls(
            Runtime.InteropServices.SafeHandle hMixer,
            ref MIXERLINECONTROLS mixerLineControls, MIXER_OBJECTF flags)
        {
            if (hMixer == null)
                throw new ArgumentNullException(nameof(hMixer));

            MixerGetLineControls(hMixer.DangerousGetHandle(), ref mixerLineControls, flags);
        }

        /// <summary>
        /// Same as the MIXER_OBJECTF form, but the flags are typed as MIXER_GETLINECONTROLSF for
        /// the native call.
        /// </summary>
        internal static void MixerGetLineControls(IntPtr hMixer,
            ref MIXERLINECONTROLS mixerLineControls, MIXER_GETLINECONTROLSF flags)
        {
            MustEqual(mixerGetLineControls(
                hMixer, ref mixerLineControls, flags), MMSYSERR.NOERROR);
        }

        internal static void MixerGetLineControls(Int32 mixerId,
                ref MIXERLINECONTROLS mixerLineControls, MIXER_GETLINECONTROLSF flags)
        {
            MustEqual(mixerGetLineControls((IntPtr)mixerId,
                ref mixerLineControls, flags), MMSYSERR.NOERROR);
        }

        internal static void MixerGetLineControls(
            Runtime.InteropServices.SafeHandle hMixer,
            ref MIXERLINECONTROLS mixerLineControls, MIXER_GETLINECONTROLSF flags)
        {
            if (hMixer == null)
                throw new ArgumentNullException(nameof(hMixer));

            MixerGetLineControls(hMixer.DangerousGetHandle(), ref mixerLineControls, flags);
        }

        #endregion
        #region mixerGetLineInfo

        /// <summary>
        /// Fills pmxl. The MIXER_GETLINEINFOF overloads and the MIXER_OBJECTF overloads below
        /// differ only in the flag type given to the native entry.
        /// </summary>
        internal static void MixerGetLineInfo(IntPtr hMixer, ref MIXERLINE pmxl, MIXER_GETLINEINFOF flags)
        {
            MustEqual(mixerGetLineInfo(hMixer, ref pmxl, flags), MMSYSERR.NOERROR);
        }

        internal static void MixerGetLineInfo(
            Runtime.InteropServices.SafeHandle hMixer, ref MIXERLINE pmxl, MIXER_GETLINEINFOF flags)
        {
            if (hMixer == null)
                throw new ArgumentNullException(nameof(hMixer));

            MixerGetLineInfo(hMixer.DangerousGetHandle(), ref pmxl, flags);
        }

        internal static void MixerGetLineInfo(IntPtr hMixer, ref MIXERLINE pmxl, MIXER_OBJECTF flags)
        {
            MustEqual(mixerGetLineInfo(hMixer, ref pmxl, flags), MMSYSERR.NOERROR);
        }

        /// <summary>
        /// The mixer id is cast to IntPtr, as in the other id overloads.
        /// </summary>
        internal static void MixerGetLineInfo(Int32 mixerId, ref MIXERLINE pmxl, MIXER_OBJECTF flags)
        {
            MustEqual(mixerGetLineInfo((IntPtr)mixerId, ref pmxl, flags), MMSYSERR.NOERROR);
        }

        internal static void MixerGetLineInfo(
            Runtime.InteropServices.SafeHandle hMixer, ref MIXERLINE pmxl, MIXER_OBJECTF flags)
        {
            if (hMixer == null)
                throw new ArgumentNullException(nameof(hMixer));

            MixerGetLineInfo(hMixer.DangerousGetHandle(), ref pmxl, flags);
        }

        #endregion
        #region mixerGetNumDevs

        /// <summary>
        /// The native count is unsigned; it is cast to Int32 without any result check.
        /// </summary>
        internal static Int32 MixerGetNumDevs()
        {
            return (Int32)mixerGetNumDevs();
        }

        #endregion
        #region mixerMessage

        /// <summary>
        /// The mixer index is cast to IntPtr and sent with the raw parameters, and the native
        /// result is returned unchecked.
        /// </summary>
        internal static UInt32 MixerMessage(Int32 mixerIndex, UInt32 msg, IntPtr param1, IntPtr param2)
        {
            return mixerMessage((IntPtr)mixerIndex, msg, param1, param2);
        }

        internal static UInt32 MixerMessage(IntPtr hMixer, UInt32 msg, IntPtr param1, IntPtr param2)
        {
            return mixerMessage(hMixer, msg, param1, param2);
        }

        #endregion
        #region mixerOpen

        /// <summary>
        /// Opens a mixer and wraps the native handle in SafeMixerHandle, with true as the second
        /// constructor argument. A failing open reaches MustEqual before any handle is wrapped. The
        /// callback and instance are passed as UInt32 values.
        /// </summary>
        internal static Runtime.InteropServices.SafeHandle MixerOpen(UInt32 mixerId,
            UInt32 callback, UInt32 instance, UInt32 open)
        {
            IntPtr hMixer = default(IntPtr);
            MustEqual(mixerOpen(out hMixer, mixerId, callback, instance, open), MMSYSERR.NOERROR);
            return new SafeMixerHandle(hMixer, true);
        }

        #endregion
        #region mixerSetControlDetails

        /// <summary>
        /// Writes pmxcd back to the mixer object named by hMixer and flags. Any result other than
        /// NOERROR goes to MustEqual.
        /// </summary>
        internal static void MixerSetControlDetails(IntPtr hMixer,
            ref MIXERCONTROLDETAILS pmxcd, MIXER_OBJECTF flags)
        {
            MustEqual(mixerSetControlDetails(hMixer, ref pmxcd, flags), MMSYSERR.NOERROR);
        }

        /// <summary>
        /// The id is cast to IntPtr for the same native argument that takes handles.
        /// </summary>
        internal static void MixerSetControlDetails(Int32 mixerId,
            ref MIXERCONTROLDETAILS pmxcd, MIXER_OBJECTF flags)
        {
            MustEqual(mixerSetControlDetails((IntPtr)mixerId, ref pmxcd, flags), MMSYSERR.NOERROR);
        }

        internal static void MixerSetControlDetails(
            Runtime.InteropServices.SafeHandle hMixer,
            ref MIXERCONTROLDETAILS pmxcd, MIXER_OBJECTF flags)
        {
            if (hMixer == null)
                throw new ArgumentNullException(nameof(hMixer));

            MixerSetControlDetails(hMixer.DangerousGetHandle(), ref pmxcd, flags);
        }

        #endregion


        #region PlaySound

        /// <summary>
        /// Guards soundDataHandle, so that two concurrent callers cannot both read the same
        /// previous handle and free it twice, or overwrite each other's pin.
        /// </summary>
        private static readonly object soundDataLock = new object();
        /// <summary>
        /// Pin for the array most recently passed to PlaySound. It stays allocated until the next
        /// call replaces it, so the last sound's array remains pinned after playback.
        /// </summary>
        private static GCHandle soundDataHandle;

        /// <summary>
        ///     Plays a sound asynchronously
        /// </summary>
        /// <param name="soundData">A byte array representation of a sound. Must be a valid array element.</param>
        public static void PlaySound(Byte[] soundData)
        {
            if (soundData == null)
                throw new ArgumentNullException(nameof(soundData));

            // SND.MEMORY makes the array itself the sound source, and SND.ASYNC returns at once
            // while the sound plays, so the array stays pinned until the next call replaces the
            // playing sound.
            lock (soundDataLock)
            {
                // The previous handle is freed only after the new sound has been started, since
                // until then the earlier sound may still be reading its own array.
                var previous = soundDataHandle;
                // Pinning keeps the garbage collector from moving the array while native code
                // reads it. The array itself, not the handle, is what the native call receives.
                soundDataHandle = GCHandle.Alloc(soundData, GCHandleType.Pinned);
                PlaySound(soundData,
                          IntPtr.Zero,
                          SND.ASYNC | SND.MEMORY);
                // On the first call, previous is a default GCHandle, which is not allocated, so
                // nothing is freed.
                if (previous.IsAllocated)
                    previous.Free();
            }
        }

        #endregion

        #region waveInAddBuffer

        /// <summary>
        /// Queues a buffer for recording, passing the size of the struct given. winmm expects a
        /// header to be prepared with waveInPrepareHeader before it is added.
        /// </summary>
        internal static void WaveInAddBuffer(IntPtr hWaveIn, ref WAVEHDR waveHeader)
        {
            HandleWaveInResult(waveInAddBuffer(hWaveIn, ref waveHeader, Marshal.SizeOf(waveHeader)));
        }

        /// <summary>
        /// Pointer form: the caller supplies the size of the header that waveHeader points at.
        /// </summary>
        internal static void WaveInAddBuffer(IntPtr hWaveIn, IntPtr waveHeader, Int32 size)
        {
            HandleWaveInResult(waveInAddBuffer(hWaveIn, waveHeader, size));
        }

        /// <summary>
        /// Rejects a null device or header before unwrapping both to raw pointers.
        /// </summary>
        internal static void WaveInAddBuffer(Runtime.InteropServices.SafeHandle hWaveIn,
            Runtime.InteropServices.SafeHandle waveHeader, Int32 size)
        {
            if (hWaveIn == null)
                throw new ArgumentNullException(nameof(hWaveIn));
            if (waveHeader == null)
                throw new ArgumentNullException(nameof(waveHeader));

            HandleWaveInResult(waveInAddBuffer(hWaveIn.DangerousGetHandle(), waveHeader.DangerousGetHandle(), size));
        }

        /// <summary>
        /// Treats waveHeader as pointing at a WAVEHDR and passes that struct's marshalled size.
        /// </summary>
        internal static void WaveInAddBuffer(IntPtr hWaveIn, IntPtr waveHeader)
        {
            WaveInAddBuffer(hWaveIn, waveHeader, Marshal.SizeOf(typeof(WAVEHDR)));
        }

        internal static void WaveInAddBuffer(
            Runtime.InteropServices.SafeHandle hWaveIn,
            Runtime.InteropServices.SafeHandle waveHeader)
        {
            if (hWaveIn == null)
                throw new ArgumentNullException(nameof(hWaveIn));
            if (waveHeader == null)
                throw new ArgumentNullException(nameof(waveHeader));

            WaveInAddBuffer(hWaveIn.DangerousGetHandle(), waveHeader.DangerousGetHandle());
        }

        #endregion
        #region waveInClose

        /// <summary>
        /// Closing returns whether waveInClose gave NOERROR rather than throwing.
        /// </summary>
        internal static Boolean WaveInClose(IntPtr hDevice)
        {
            return waveInClose(hDevice) == MMSYSERR.NOERROR;
        }

        #endregion
        #region waveInGetDevCaps

        /// <summary>
        /// The PRODUCT_ID is converted through UInt32 to UIntPtr, the native parameter form that
        /// carries either a device id or a handle.
        /// </summary>
        internal static WAVEINCAPS WaveInGetDevCaps(PRODUCT_ID deviceId)
        {
            WAVEINCAPS result;
            HandleWaveInResult(waveInGetDevCaps((UIntPtr)(UInt32)deviceId, out result, Marshal.SizeOf(typeof(WAVEINCAPS))));
            return result;
        }

        internal static WAVEINCAPS WaveInGetDevCaps(IntPtr hWaveIn)
        {
            WAVEINCAPS result;
            HandleWaveInResult(waveInGetDevCaps((UIntPtr)(UInt32)hWaveIn.ToInt32(), out result, Marshal.SizeOf(typeof(WAVEINCAPS))));
            return result;
        }

        /// <summary>
        /// Forwards the raw handle of hWaveIn to the IntPtr overload.
        /// </summary>
        internal static WAVEINCAPS WaveInGetDevCaps(Runtime.InteropServices.SafeHandle hWaveIn)
        {
            return WaveInGetDevCaps(hWaveIn.DangerousGetHandle());
        }

        #endregion
        #region waveInGetErrorText

        /// <summary>
        /// Reads the error text into a 256-character buffer whose capacity is passed as its length.
        /// A failure here goes to MustEqual rather than HandleWaveInResult, which calls back into
        /// this method.
        /// </summary>
        private static String WaveInGetErrorText(MMSYSERR error)
        {
            var strBuilder = new StringBuilder(256);
            MustEqual(waveInGetErrorText(error, strBuilder, strBuilder.Capacity), MMSYSERR.NOERROR);
            return strBuilder.ToString();
        }

        #endregion
        #region waveInGetID

        /// <summary>
        /// Returns the device id behind an open wave-in handle; a failing call throws through
        /// HandleWaveInResult.
        /// </summary>
        internal static PRODUCT_ID WaveInGetID(IntPtr hWaveIn)
        {
            PRODUCT_ID wavId;
            HandleWaveInResult(waveInGetID(hWaveIn, out wavId));
            return wavId;
        }

        #endregion
        #region waveInGetNumDevs

        /// <summary>
        /// Returns the native device count unchecked.
        /// </summary>
        internal static Int32 WaveInGetNumDevs() { return waveInGetNumDevs(); }

        #endregion
        #region waveInMessage

        /// <summary>
        /// The PRODUCT_ID is converted through UInt32 and Int32 to IntPtr, so a device id reaches
        /// the native argument that also takes handles. The result is returned unchecked.
        /// </summary>
        internal static UInt32 WaveInMessage(PRODUCT_ID deviceId, UInt32 msg, IntPtr param1, IntPtr param2)
        {
            return waveInMessage((IntPtr)(Int32)(UInt32)deviceId, msg, param1, param2);
        }

        #endregion
        #region waveInOpen

        /// <summary>
        /// Opens a recording device with a delegate callback and, on success, wraps the handle in
        /// SafeWaveInHandle. Because the delegate is handed to native code, the caller must keep it
        /// alive for as long as the device may call it.
        /// </summary>
        internal static Runtime.InteropServices.SafeHandle WaveInOpen(PRODUCT_ID deviceId,
            ref WAVEFORMATEX format, WaveInProc callback, IntPtr hInstance, WAVE_OPEN_FLAGS openFlags)
        {
            IntPtr hWaveIn;
            HandleWaveInResult(waveInOpen(out hWaveIn, deviceId, ref format, callback, hInstance, openFlags));
            return new SafeWaveInHandle(hWaveIn, true);
        }

        /// <summary>
        /// Same as the delegate overload, but the callback is given as an IntPtr whose meaning
        /// depends on openFlags.
        /// </summary>
        internal static Runtime.InteropServices.SafeHandle WaveInOpen(PRODUCT_ID deviceId,
            ref WAVEFORMATEX format, IntPtr hCallbackInstance, IntPtr hInstance, WAVE_OPEN_FLAGS openFlags)
        {
            IntPtr hWaveIn;
            HandleWaveInResult(waveInOpen(out hWaveIn, deviceId, ref format, hCallbackInstance, hInstance, openFlags));
            return new SafeWaveInHandle(hWaveIn, true);
        }

        #endregion
        #region waveInPrepareHeader

        /// <summary>
        /// Prepares a header for recording, passing its struct size as a UInt32. Each header has to
        /// pass through this step before WaveInAddBuffer accepts it.
        /// </summary>
        internal static void WaveInPrepareHeader(IntPtr hWaveIn, ref WAVEHDR waveHeader)
        {
            HandleWaveInResult(waveInPrepareHeader(hWaveIn, ref waveHeader, (UInt32)Marshal.SizeOf(waveHeader)));
        }

        internal static void WaveInPrepareHeader(Runtime.InteropServices.SafeHandle hWaveIn, ref WAVEHDR waveHeader)
        {
            if (hWaveIn == null)
                throw new ArgumentNullException(nameof(hWaveIn));

            WaveInPrepareHeader(hWaveIn.DangerousGetHandle(), ref waveHeader);
        }

        /// <summary>
        /// Pointer form with an explicit size; failures throw through HandleWaveInResult.
        /// </summary>
        internal static void WaveInPrepareHeader(IntPtr hWaveIn, IntPtr waveHeader, Int32 size)
        {
            HandleWaveInResult(waveInPrepareHeader(hWaveIn, waveHeader, size));
        }

        internal static void WaveInPrepareHeader(
            Runtime.InteropServices.SafeHandle hWaveIn,
            Runtime.InteropServices.SafeHandle waveHeader, Int32 size)
        {
            if (hWaveIn == null)
                throw new ArgumentNullException(nameof(hWaveIn));
            if (waveHeader == null)
                throw new ArgumentNullException(nameof(waveHeader));

            WaveInPrepareHeader(hWaveIn.DangerousGetHandle(), waveHeader.DangerousGetHandle(), size);
        }

        /// <summary>
        /// Uses the marshalled size of WAVEHDR for a header given by pointer.
        /// </summary>
        internal static void WaveInPrepareHeader(IntPtr hWaveIn, IntPtr waveHeader)
        {
            WaveInPrepareHeader(hWaveIn, waveHeader, Marshal.SizeOf(typeof(WAVEHDR)));
        }

        internal static void WaveInPrepareHeader(
            Runtime.InteropServices.SafeHandle hWaveIn,
            Runtime.InteropServices.SafeHandle waveHeader)
        {
            if (hWaveIn == null)
                throw new ArgumentNullException(nameof(hWaveIn));
            if (waveHeader == null)
                throw new ArgumentNullException(nameof(waveHeader));

            WaveInPrepareHeader(hWaveIn.DangerousGetHandle(), waveHeader.DangerousGetHandle());
        }

        #endregion
        #region waveInReset

        /// <summary>
        /// Resets the recording device; a failure throws with the wave-in error text.
        /// </summary>
        internal static void WaveInReset(IntPtr hWaveIn)
        {
            HandleWaveInResult(waveInReset(hWaveIn));
        }

        internal static void WaveInReset(Runtime.InteropServices.SafeHandle hWaveIn)
        {
            if (hWaveIn == null)
                throw new ArgumentNullException(nameof(hWaveIn));

            WaveInReset(hWaveIn.DangerousGetHandle());
        }

        #endregion
        #region waveInStart

        /// <summary>
        /// Starts recording into the buffers already queued with WaveInAddBuffer.
        /// </summary>
        internal static void WaveInStart(IntPtr hWaveIn)
        {
            HandleWaveInResult(waveInStart(hWaveIn));
        }

        internal static void WaveInStart(Runtime.InteropServices.SafeHandle hWaveIn)
        {
            if (hWaveIn == null)
                throw new ArgumentNullException(nameof(hWaveIn));

            WaveInStart(hWaveIn.DangerousGetHandle());
        }

        #endregion
        #region waveInStop

        /// <summary>
        /// Stops recording on the device; a failure throws through HandleWaveInResult.
        /// </summary>
        internal static void WaveInStop(IntPtr hWaveIn)
        {
            HandleWaveInResult(waveInStop(hWaveIn));
        }

        internal static void WaveInStop(Runtime.InteropServices.SafeHandle hWaveIn)
        {
            if (hWaveIn == null)
                throw new ArgumentNullException(nameof(hWaveIn));

            WaveInStop(hWaveIn.DangerousGetHandle());
        }

        #endregion
        #region waveInUnprepareHeader

        /// <summary>
        /// Unprepares a header so its buffer returns to the caller, passing the size of the struct
        /// given.
        /// </summary>
        internal static void WaveInUnprepareHeader(
            IntPtr hWaveIn, ref WAVEHDR waveHeader)
        {
            HandleWaveInResult(waveInUnprepareHeader(hWaveIn, ref waveHeader, Marshal.SizeOf(waveHeader)));
        }

        internal static void WaveInUnprepareHeader(
            Runtime.InteropServices.SafeHandle hWaveIn,
            ref WAVEHDR waveHeader)
        {
            WaveInUnprepareHeader(hWaveIn.DangerousGetHandle(), ref waveHeader);
        }

        /// <summary>
        /// Pointer form with an explicit header size.
        /// </summary>
        internal static void WaveInUnprepareHeader(
            IntPtr hWaveIn,
            IntPtr waveHeader, Int32 size)
        {
            HandleWaveInResult(waveInUnprepareHeader(hWaveIn, waveHeader, size));
        }

        internal static void WaveInUnprepareHeader(
            Runtime.InteropServices.SafeHandle hWaveIn,
            Runtime.InteropServices.SafeHandle waveHeader,
            Int32 size)
        {
            if (hWaveIn == null)
                throw new ArgumentNullException(nameof(hWaveIn));
            if (waveHeader == null)
                throw new ArgumentNullException(nameof(waveHeader));

            WaveInUnprepareHeader(hWaveIn.DangerousGetHandle(), waveHeader.DangerousGetHandle(), size);
        }

        internal static void WaveInUnprepareHeader(
            IntPtr hWaveIn,
            IntPtr waveHeader)
        {
            WaveInUnprepareHeader(hWaveIn, waveHeader, Marshal.SizeOf(typeof(WAVEHDR)));
        }

        internal static void WaveInUnprepareHeader(
            Runtime.InteropServices.SafeHandle hWaveIn,
            Runtime.InteropServices.SafeHandle waveHeader)
        {
            if (hWaveIn == null)
                throw new ArgumentNullException(nameof(hWaveIn));
            if (waveHeader == null)
                throw new ArgumentNullException(nameof(waveHeader));

            WaveInUnprepareHeader(hWaveIn.DangerousGetHandle(), waveHeader.DangerousGetHandle());
        }


        #endregion

        #region WaveOutBreakLoop

        /// <summary>
        /// Ends a playback loop on the device; failures throw through HandleWaveOutResult.
        /// </summary>
        internal static void WaveOutBreakLoop(IntPtr hWaveOut)
        {
            HandleWaveOutResult(waveOutBreakLoop(hWaveOut));
        }

        #endregion
        #region WaveOutClose

        /// <summary>
        /// Returns whether waveOutClose gave NOERROR instead of throwing.
        /// </summary>
        internal static Boolean WaveOutClose(IntPtr hWaveOut)
        {
            return waveOutClose(hWaveOut) == MMSYSERR.NOERROR;
        }

        #endregion
        #region WaveOutGetDevCaps

        /// <summary>
        /// Unlike the wave-in form, the device id is passed as a plain UInt32. The struct size
        /// tells the native call how much to fill.
        /// </summary>
        internal static WAVEOUTCAPS WaveOutGetDevCaps(PRODUCT_ID deviceId)
        {
            WAVEOUTCAPS loutCaps;
            HandleWaveOutResult(waveOutGetDevCaps((UInt32)deviceId, out loutCaps, Marshal.SizeOf(typeof(WAVEOUTCAPS))));
            return loutCaps;
        }

        internal static WAVEOUTCAPS WaveOutGetDevCaps(IntPtr hWaveOut)
        {
            WAVEOUTCAPS loutCaps;
            HandleWaveOutResult(waveOutGetDevCaps((UInt32)hWaveOut.ToInt32(), out loutCaps, Marshal.SizeOf(typeof(WAVEOUTCAPS))));
            return loutCaps;
        }

        #endregion
        #region WaveOutGetErrorText

        /// <summary>
        /// Works like WaveInGetErrorText: the text is read into a 256-character buffer, and a
        /// failed lookup goes to MustEqual.
        /// </summary>
        private static String WaveOutGetErrorText(MMSYSERR error)
        {
            var strBuilder = new StringBuilder(256);
            MustEqual(waveOutGetErrorText(error, strBuilder, strBuilder.Capacity), MMSYSERR.NOERROR);
            return strBuilder.ToString();
        }

        #endregion
        #region WaveOutGetID

        /// <summary>
        /// Returns the device id behind an open wave-out handle.
        /// </summary>
        internal static PRODUCT_ID WaveOutGetID(IntPtr hWaveOut)
        {
            PRODUCT_ID wavId;
            HandleWaveOutResult(waveOutGetID(hWaveOut, out wavId));
            return wavId;
        }

        #endregion
        #region WaveOutGetNumDevs

        /// <summary>
        /// Returns the native device count unchecked.
        /// </summary>
        internal static Int32 WaveOutGetNumDevs() { return waveOutGetNumDevs(); }

        #endregion
        #region WaveOutGetPitch

        /// <summary>
        /// The native value holds the whole part in HIWORD and the fraction in LOWORD, which is
        /// divided by 65535. For example, 0x00018000 gives 1 + 32768/65535, about 1.5.
        /// </summary>
        internal static Single WaveOutGetPitch(IntPtr hWaveOut)
        {
            UInt32 dwPitch;
            HandleWaveOutResult(waveOutGetPitch(hWaveOut, out dwPitch));
            return (Single)(HIWORD(dwPitch) + (Single)LOWORD(dwPitch) / 65535);
        }

        #endregion
        #region WaveOutGetPlaybackRate

        /// <summary>
        /// Uses the same encoding as WaveOutGetPitch: 0x00020000 gives 2.0, and 0x00004000 gives
        /// about 0.25.
        /// </summary>
        internal static Single WaveOutGetPlaybackRate(IntPtr hWaveOut)
        {
            UInt32 dwPlaybackRate;
            HandleWaveOutResult(waveOutGetPlaybackRate(hWaveOut, out dwPlaybackRate));
            return (Single)(HIWORD(dwPlaybackRate) + (Single)LOWORD(dwPlaybackRate) / 65535);
        }

        #endregion
        #region WaveOutGetPosition

        /// <summary>
        /// Fills an MMTIME with the current playback position, passing that struct's marshalled
        /// size.
        /// </summary>
        internal static MMTIME WaveOutGetPosition(IntPtr hWaveOut)
        {
            MMTIME mmTime;
            HandleWaveOutResult(waveOutGetPosition(hWaveOut, out mmTime, Marshal.SizeOf(typeof(MMTIME))));
            return mmTime;
        }

        #endregion
        #region WaveOutGetVolume

        /// <summary>
        /// Returns the packed volume word as the native call gives it.
        /// </summary>
        internal static UInt32 WaveOutGetVolume(IntPtr hWaveOut)
        {
            UInt32 deviceVolume;
            HandleWaveOutResult(waveOutGetVolume(hWaveOut, out deviceVolume));
            return deviceVolume;
        }

        #endregion
        #region WaveOutMessage

        /// <summary>
        /// Passes the message straight through and returns the raw result unchecked.
        /// </summary>
        internal static UInt32 WaveOutMessage(IntPtr hWaveOut, UInt32 msg, IntPtr param1, IntPtr param2)
        {
            return waveOutMessage(hWaveOut, msg, param1, param2);
        }

        #endregion
        #region WaveOutOpen

        /// <summary>
        /// Opens a playback device with a delegate callback and returns the raw handle, not a
        /// SafeHandle, so the caller must close it with WaveOutClose. The delegate has to stay
        /// alive while the device may call it.
        /// </summary>
        internal static IntPtr WaveOutOpen(PRODUCT_ID deviceId,
            ref WAVEFORMATEX waveFormat, WaveOutProc callback, IntPtr hInstance, WAVE_OPEN_FLAGS openFlags)
        {
            IntPtr hWaveOut = default(IntPtr);
            HandleWaveOutResult(waveOutOpen(out hWaveOut, deviceId, ref waveFormat, callback, hInstance, openFlags));
            return hWaveOut;
        }

        /// <summary>
        /// Same open, with the callback given as an IntPtr; the handle comes back wrapped in
        /// SafeWaveOutHandle.
        /// </summary>
        internal static Runtime.InteropServices.SafeHandle WaveOutOpen(PRODUCT_ID deviceId,
            ref WAVEFORMATEX format, IntPtr hCallbackInstance, IntPtr hInstance, WAVE_OPEN_FLAGS openFlags)
        {
            var result = default(IntPtr);
            HandleWaveInResult(waveOutOpen(out result, deviceId, ref format, hCallbackInstance, hInstance, openFlags));
            return new SafeWaveOutHandle(result, true);
        }

        /// <summary>
        /// Opens without a callback by passing default(WaveOutProc), which is null, and returns the
        /// raw handle.
        /// </summary>
        internal static IntPtr WaveOutOpen(PRODUCT_ID deviceId,
            ref WAVEFORMATEX waveFormat, IntPtr hInstance, WAVE_OPEN_FLAGS openFlags)
        {
            IntPtr hWaveOut = default(IntPtr);
            HandleWaveOutResult(waveOutOpen(out hWaveOut, deviceId, ref waveFormat, default(WaveOutProc), hInstance, openFlags));
            return hWaveOut;
        }

        #endregion
        #region WaveOutPause

        /// <summary>
        /// Pauses playback; a failure throws with the wave-out error text.
        /// </summary>
        internal static void WaveOutPause(IntPtr hWaveOut)
        {
            HandleWaveOutResult(waveOutPause(hWaveOut));
        }

        #endregion
        #region WaveOutPrepareHeader

        /// <summary>
        /// Prepares the WAVEHDR that waveHeader points at, using that struct's marshalled size.
        /// winmm requires this step before WaveOutWrite.
        /// </summary>
        internal static void WaveOutPrepareHeader(IntPtr hWaveOut, IntPtr waveHeader)
        {
            HandleWaveOutResult(waveOutPrepareHeader(hWaveOut, waveHeader, Marshal.SizeOf(typeof(WAVEHDR))));
        }

        #endregion
        #region WaveOutReset

        /// <summary>
        /// Resets playback on the device.
        /// </summary>
        internal static void WaveOutReset(IntPtr hWaveOut)
        {
            HandleWaveOutResult(waveOutReset(hWaveOut));
        }

        #endregion
        #region WaveOutRestart

        /// <summary>
        /// Resumes playback after WaveOutPause.
        /// </summary>
        internal static void WaveOutRestart(IntPtr hWaveOut)
        {
            HandleWaveOutResult(waveOutRestart(hWaveOut));
        }

        #endregion
        #region WaveOutSetPitch

        /// <summary>
        /// Splits value into a whole part and a fraction scaled by 65535, and MAKEDWORD packs the
        /// two. For example, 1.5 gives intValue 1 and 0.5 × 65535 = 32767.5, which the UInt16 cast
        /// truncates to 32767.
        /// </summary>
        internal static void WaveOutSetPitch(IntPtr hWaveOut, Single value)
        {
            UInt16 intValue = (UInt16)value;
            UInt16 floatValue = (UInt16)((value - intValue) * 65535);
            HandleWaveOutResult(waveOutSetPitch(hWaveOut, MAKEDWORD(floatValue, intValue)));
        }

        #endregion
        #region WaveOutSetPlaybackRate

        /// <summary>
        /// Uses the same split as WaveOutSetPitch: 2.25 gives whole part 2 and 0.25 × 65535 =
        /// 16383.75, truncated to 16383.
        /// </summary>
        internal static void WaveOutSetPlaybackRate(IntPtr hWaveOut, Single value)
        {
            UInt16 intValue = (UInt16)value;
            UInt16 floatValue = (UInt16)((value - intValue) * 65535);
            HandleWaveOutResult(waveOutSetPlaybackRate(hWaveOut, MAKEDWORD(floatValue, intValue)));
        }

        #endregion
        #region WaveOutSetVolume

        /// <summary>
        /// Writes the packed volume word; any result other than NOERROR throws.
        /// </summary>
        internal static void WaveOutSetVolume(IntPtr hWaveOut, UInt32 value)
        {
            HandleWaveOutResult(waveOutSetVolume(hWaveOut, value));
        }

        #endregion
        #region WaveOutUnprepareHeader

        /// <summary>
        /// Unprepares a header given by pointer once playback of its buffer is done, using the
        /// WAVEHDR size.
        /// </summary>
        internal static void WaveOutUnprepareHeader(IntPtr hWaveOut, IntPtr waveHeader)
        {
            HandleWaveOutResult(waveOutUnprepareHeader(hWaveOut, waveHeader, Marshal.SizeOf(typeof(WAVEHDR))));
        }

        #endregion
        #region WaveOutWrite

        /// <summary>
        /// Sends a prepared header's buffer to the device for playback, passing that struct's size.
        /// </summary>
        internal static void WaveOutWrite(IntPtr hWaveOut, ref WAVEHDR waveHeader)
        {
            HandleWaveOutResult(waveOutWrite(hWaveOut, ref waveHeader, Marshal.SizeOf(waveHeader)));
        }

        #endregion

        #endregion
        #region Comctl32

        #region Control Methods

        /// <summary>
        /// Rejects null, resolves the tooltip's native window handle and forwards to the handle
        /// overload.
        /// </summary>
        public static Padding TOOLTIP_GetMargin(ToolTip toolTip)
        {
            if (toolTip == null)
                throw new ArgumentNullException(nameof(toolTip));

            return TOOLTIP_GetMargin(TOOLTIP_GetHandle(toolTip));
        }
        /// <summary>
        /// TTM.GETMARGIN fills the RECT with four margin widths rather than coordinates, so left,
        /// top, right and bottom map one-for-one onto the Padding.
        /// </summary>
        public static Padding TOOLTIP_GetMargin(IntPtr hToolTip)
        {
            var rect = default(RECT);
            SendMessage(hToolTip, unchecked((UInt32)TTM.GETMARGIN), 0, ref rect);
            return new Padding(rect.left, rect.top, rect.right, rect.bottom);
        }

        public static void TOOLTIP_SetMargin(ToolTip toolTip, Padding value)
        {
            if (toolTip == null)
                throw new ArgumentNullException(nameof(toolTip));

            TOOLTIP_SetMargin(TOOLTIP_GetHandle(toolTip), value);
        }
        /// <summary>
        /// Packs the Padding into a RECT the same way and sends TTM.SETMARGIN.
        /// </summary>
        public static void TOOLTIP_SetMargin(IntPtr hToolTip, Padding value)
        {
            var rect = new RECT() { left = value.Left, top = value.Top, right = value.Right, bottom = value.Bottom };
            SendMessage(hToolTip, unchecked((UInt32)TTM.SETMARGIN), 0, ref rect);
        }

        /// <summary>
        /// Resolves the ToolTip's native handle and measures against that window.
        /// </summary>
        public static Size TOOLTIP_GetPreferredSize(ToolTip toolTip, String text)
        {
            return TOOLTIP_GetPreferredSize(TOOLTIP_GetHandle(toolTip), text);
        }
        /// <summary>
        /// Measures text as the tooltip would lay it out, then adds the margins back. For example,
        /// with a maximum width of 200 and margins of 4 on every side, text wraps within 192, and
        /// the result grows by 8 on each axis.
        /// </summary>
        public static Size TOOLTIP_GetPreferredSize(IntPtr hToolTip, String text)
        {
            var margin = TOOLTIP_GetMargin(hToolTip);

            // A successful read gives a wrapping width of the maximum minus the horizontal margin,
            // with height 0 so only the width limits layout. Otherwise Size.Empty leaves the text
            // unbounded. When the width is not positive, word break is not requested.
            var clientSize = TOOLTIP_TryGetMaxTipWidth(hToolTip, out int x)
                ? new Size(x - margin.Horizontal, 0) : Size.Empty;

            // The font is read from the native window, so the text is measured in the font the
            // tooltip draws with.
            var font = Control_GetFont(hToolTip);
            var result = TextRenderer.MeasureText(text, font, clientSize,
                clientSize.Width > 0 ? TextFormatFlags.WordBreak : TextFormatFlags.Default);

            return new Size(
                 result.Width + margin.Horizontal,
                 result.Height
                 + margin.Vertical);
        }

        /// <summary>
        /// Passing true makes TTM.ADJUSTRECT grow a text display rectangle into the window
        /// rectangle that would contain it.
        /// </summary>
        public static Boolean TOOLTIP_TryGetWindowRect(IntPtr hToolTip,
            Rectangle textDisplayRect, out Rectangle result)
        {
            return TOOLTIP_TryGetRect(hToolTip, true, textDisplayRect, out result);
        }
        /// <summary>
        /// Passing false shrinks a window rectangle to the text display rectangle inside it.
        /// </summary>
        public static Boolean TOOLTIP_TryGetTextDisplayRect(IntPtr hToolTip,
            Rectangle windowRect, out Rectangle result)
        {
            return TOOLTIP_TryGetRect(hToolTip, false, windowRect, out result);
        }
        /// <summary>
        /// TTM.ADJUSTRECT changes the RECT in place and returns nonzero on success. This method
        /// returns false both when the message fails, leaving outRect empty, and when the adjusted
        /// rectangle is empty.
        /// </summary>
        public static Boolean TOOLTIP_TryGetRect(IntPtr hToolTip,
            Boolean inRectIsDisplay, Rectangle inRect, out Rectangle outRect)
        {
            RECT innerOuterRect = inRect;
            if (SendMessage(hToolTip, unchecked((UInt32)TTM.ADJUSTRECT),
                (inRectIsDisplay ? 1 : 0), ref innerOuterRect) != IntPtr.Zero)
                outRect = innerOuterRect;
            else
                outRect = System.Drawing.Rectangle.Empty;
            return !outRect.IsEmpty;
        }

        /// <summary>
        /// Rejects null, then reads the maximum width through the native window handle.
        /// </summary>
        public static Boolean TOOLTIP_TryGetMaxTipWidth(ToolTip toolTip, out Int32 result)
        {
            if (toolTip == null)
                throw new ArgumentNullException(nameof(toolTip));

            return TOOLTIP_TryGetMaxTipWidth(TOOLTIP_GetHandle(toolTip), out result);
        }
        /// <summary>
        /// Rejects null, then sets the maximum width through the native window handle.
        /// </summary>
        public static Int32 TOOLTIP_SetMaxTipWidth(ToolTip toolTip, Int32 value)
        {
            if (toolTip == null)
                throw new ArgumentNullException(nameof(toolTip));

            return TOOLTIP_SetMaxTipWidth(TOOLTIP_GetHandle(toolTip), value);
        }

        /// <summary>
        /// The tooltip returns -1 for GETMAXTIPWIDTH when no maximum is set, so a negative value
        /// yields false with result still -1. A value of 0 counts as set.
        /// </summary>
        public static Boolean TOOLTIP_TryGetMaxTipWidth(IntPtr hToolTip, out Int32 result)
        {
            result = SendMessage(hToolTip, unchecked((UInt32)TTM.GETMAXTIPWIDTH), 0, 0);
            return result >= 0;
        }
        /// <summary>
        /// Returns what the control gives back for TTM.SETMAXTIPWIDTH, which is the previous
        /// maximum width.
        /// </summary>
        public static Int32 TOOLTIP_SetMaxTipWidth(IntPtr hToolTip, Int32 value)
        {
            return SendMessage(hToolTip, unchecked((UInt32)TTM.SETMAXTIPWIDTH), 0, value);
        }

        /// <summary>
        /// Calls GetValue on _ToolTipHandleProperty with the tooltip and no index arguments, and
        /// unboxes the result to IntPtr. Each ToolTip overload above reaches the native window this
        /// way.
        /// </summary>
        public static IntPtr TOOLTIP_GetHandle(ToolTip toolTip)
        {
            return (IntPtr)_ToolTipHandleProperty.GetValue(toolTip, null);
        }

        /// <summary>
        /// Applies the font to the tooltip's native window through Control_SetFont, with false as
        /// its third argument.
        /// </summary>
        public static void TOOLTIP_SetFont(ToolTip toolTip, Font font)
        {
            Control_SetFont(TOOLTIP_GetHandle(toolTip), font, false);
        }
        /// <summary>
        /// Reads the font back from the tooltip's native window.
        /// </summary>
        public static Font TOOLTIP_GetFont(ToolTip toolTip)
        {
            return Control_GetFont(TOOLTIP_GetHandle(toolTip));
        }

        #endregion

        #endregion
    }
}
