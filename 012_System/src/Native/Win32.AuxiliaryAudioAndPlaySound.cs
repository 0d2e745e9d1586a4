using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;
using System.IO;

namespace System.Native
{
    public static partial class Win32
    {
        #region Auxiliary Audio Input and Output

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = false, CharSet = CharSet.Auto)]
        private static extern MMSYSERR auxGetDevCaps(uint deviceId, ref AUXCAPS caps, int structSize);

        /// <summary>
        /// The auxGetDevCaps function retrieves the capabilities of an auxiliary output device.
        /// </summary>
        /// <param name="deviceId">Identifier of the auxiliary output device. This parameter can also be a device handle. </param>
        /// <returns>AUXCAPS structure that receives information about the capabilities of the device.</returns>
        public static AUXCAPS AuxGetDevCaps(uint deviceId)
        {
            AUXCAPS result = new AUXCAPS();
            // The struct size is passed so the native side knows which AUXCAPS layout it is
            // filling.
            MustEqual(auxGetDevCaps(deviceId, ref result, Marshal.SizeOf(typeof(AUXCAPS))), MMSYSERR.NOERROR);
            return result;
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint auxGetNumDevs();

        /// <summary>
        /// The auxGetNumDevs function retrieves the number of auxiliary output devices present in the system.
        /// </summary>
        /// <returns>The number of auxiliary output devices.</returns>
        public static uint AuxGetNumDevs()
        {
            // Zero can mean either no devices or a failure, so the last error decides which; zero
            // with no error is returned as is. The last error is cleared first, as .NET Framework
            // does not clear it for the call.
            ClearLastError();
            uint num = auxGetNumDevs();
            if (num == 0U) MustEqual(Marshal.GetLastWin32Error(), 0);
            return num;
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR auxGetVolume(uint deviceId, out uint volume);

        /// <summary>
        /// The auxGetVolume function retrieves the current volume level of the specified auxiliary output device.
        /// </summary>
        /// <param name="deviceId">Identifier of the auxiliary output device.</param>
        /// <returns>The volume setting of the device.</returns>
        public static MMVOLUME AuxGetVolume(uint deviceId)
        {
            uint result;
            MustEqual(auxGetVolume(deviceId, out result), MMSYSERR.NOERROR);
            return (MMVOLUME)result;
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern uint auxOutMessage(uint deviceId, uint msg, nint param1, nint param2);

        /// <summary>
        /// Sends a special message to the specified auxiliary output device.
        /// </summary>
        /// <param name="deviceId">Identifier of the auxiliary output device.</param>
        /// <param name="msg">Specifies a message. </param>
        /// <param name="param1">Specifies a parameter for the message.</param>
        /// <param name="param2">Specifies a parameter for the message.</param>
        /// <returns>Message specific</returns>
        public static uint AuxOutMessage(uint deviceId, uint msg, nint param1, nint param2)
        {
            // The result is returned raw because its meaning depends on the message sent.
            return auxOutMessage(deviceId, msg, param1, param2);
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern MMSYSERR auxSetVolume(uint deviceId, uint volume);

        /// <summary>
        /// The auxSetVolume function sets the volume level of the specified auxiliary output device.
        /// </summary>
        /// <param name="deviceId">Identifier of the auxiliary output device.</param>
        /// <param name="volume">New volume setting of the device.</param>
        public static void AuxSetVolume(uint deviceId, MMVOLUME volume)
        {
            // The volume is packed into one 32-bit value with both channels before the call.
            MustEqual(auxSetVolume(deviceId, (uint)volume), MMSYSERR.NOERROR);
        }

        /// <summary>
        /// The auxSetVolume function sets the volume level of the specified auxiliary output device.
        /// </summary>
        /// <param name="deviceId">Identifier of the auxiliary output device.</param>
        /// <param name="left">New left volume setting of the device.</param>
        /// <param name="right">New right volume setting of the device.</param>
        public static void AuxSetVolume(uint deviceId, ushort left, ushort right)
        {
            // Each channel ranges over the full ushort range, from 0 (silent) to 65535 (full).
            AuxSetVolume(deviceId, new MMVOLUME { Left = left, Right = right });
        }
        #endregion // Auxiliary Audio Input and Output

        /// <summary>
        /// The format is read while the reader is built, so the header is parsed before any sample
        /// data is read.
        /// </summary>
        public static IO.BinaryReader WaveCreateReader(IO.Stream waveStream, bool leaveOpen, out WAVEFORMATEX format)
        {
            var reader = new WaveReader(waveStream, leaveOpen);
            format = reader.Format;
            return reader;
        }

        #region Waveform Audio Input
        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern uint waveInMessage(nint deviceId, uint msg, nint param1, nint param2);

        /// <summary>
        /// Sends a special message to a waveform input device.
        /// </summary>
        /// <param name="deviceId">Identifier of a waveform input device or a handle to a waveform input device.</param>
        /// <param name="msg">The message request to send to the driver.</param>
        /// <param name="param1">Parameter 1.</param>
        /// <param name="param2">Parameter 2.</param>
        /// <returns>Message specific</returns>
        public static uint WaveInMessage(nint deviceId, uint msg, nint param1, nint param2)
        {
            // The result is returned raw and not checked, since its meaning depends on the
            // message.
            return waveInMessage(deviceId, msg, param1, param2);
        }
        
        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern uint waveInGetNumDevs();

        /// <summary>
        /// The waveInGetNumDevs function retrieves the number of waveform input devices present in the system.
        /// </summary>
        /// <returns>Number of available waveform input devices</returns>
        public static uint WaveInGetNumDevs()
        {
            return waveInGetNumDevs();
        }
        #endregion // Waveform Audio Input

        #region Sound
        [SuppressUnmanagedCodeSecurity, DllImport("Winmm.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool PlaySound(byte[] soundData, nint hMod, SND flags);

        // Keeps the data of the sound that is playing pinned until the next sound replaces it.
        private static GCHandle playingSoundHandle;
        private static readonly object playingSoundLock = new object();

        /// <summary>
        /// Plays a sound stored in memory.
        /// </summary>
        /// <param name="soundData">A sound to store in memory and play.</param>
        public static void PlaySound(byte[] soundData)
        {
            if (soundData == null) throw new ArgumentNullException("soundData");
            // The call returns at once because the sound plays asynchronously from memory; the
            // result is not checked.
            lock (playingSoundLock)
            {
                GCHandle handle = GCHandle.Alloc(soundData, GCHandleType.Pinned);
                PlaySound(soundData, IntPtr.Zero, SND.ASYNC | SND.MEMORY);
                GCHandle previous = playingSoundHandle;
                playingSoundHandle = handle;
                if (previous.IsAllocated) previous.Free();
            }
        }
        #endregion // Sound
    }
}
