using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Lorvolin.Dormenex.Internal;

namespace Lorvolin.Dormenex.MagStripe
{
    /// <summary>
    /// MagStripe reader and it's methods 
    /// </summary>
    /// <remarks>
    /// This class supports the Magnetic Stripe Reader.
    /// This app requires TBMsrService service.
    /// Please refer to Dormenex.chm for details
    /// </remarks>
    public class MagStripeReader
    {
        /// <summary>
        /// Use for MagStripeReader initialization
        /// </summary>
        [DllImport("Dormenex.dll")]
        private static extern int TBMSR_Initialize();

        /// <summary>
        /// Releases what TBMSR_Initialize set up. Deinitialize ignores its return code, so a failed
        /// shutdown is never reported to the caller.
        /// </summary>
        [DllImport("Dormenex.dll")]
        private static extern int TBMSR_Deinitialize();

        /// <summary>
        /// MagStripeReaderStruct
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        internal struct MagStripeReaderStruct
        {
            /// <summary>
            /// Device Index
            /// </summary>
            public int deviceIndex;
            /// <summary>
            /// Readable name
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 150)]
            public string name;
            /// <summary>
            /// Serial number
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 150)]
            public string serialNumber;
            /// <summary>
            /// Firmware version
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 150)]
            public string firmwareVersion;
            /// <summary>
            /// Data is encrypted on hardware (true) or not (false), For Vendor = MAGTEK will always indicate encryption non-support. Since MagneSafe is available for MAGTEK, true data is returned through TBMagTek function
            /// </summary>
            public bool isEcrypted; // bool
            /// <summary>
            /// vendor name
            /// </summary>
            public MagStripeVendor vendor;
        };

        /// <summary>
        /// Use for getting available MagStripeReaders
        /// </summary>
        /// <param name="readers">The array of available MagStripeReader structs</param>
        /// <param name="numReaders">Number of available MagStripeReaders</param>
        /// <returns>Available or Unavailable TBMsrService</returns>
        [DllImport("Dormenex.dll")]
        private static extern int TBMSR_GetMagStripeDevices(ref MagStripeReaderStruct[] readers, ref int numReaders);

        /// <summary>
        /// Returns a native pointer to a contiguous array of numReaders MagStripeReaderStruct
        /// entries. error carries the native status, which the caller turns into an exception
        /// before using the pointer.
        /// </summary>
        [DllImport("Dormenex.dll")]
        private static extern IntPtr TBMSR_GetMagStripeDevices_DotNET(ref int error, ref int numReaders);

        /// <summary>
        /// MagStripeTrackDataStruct
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        internal struct MagStripeTrackDataStruct
        {
            /// <summary>
            /// Data size
            /// </summary>
            public int dataSize; // USHORT
            /// <summary>
            /// Stored size in memory including any extra
            /// </summary>
            public int storedSize; // USHORT
            /// <summary>
            /// track original or decrypted data
            /// </summary>
            public IntPtr trackData; // WCHAR*
        };

        /// <summary>
        /// MagStripeMultiTracksDataStruct
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        internal struct MagStripeMultiTracksDataStruct
        {
            /// <summary>
            /// Number of entries in the array that track points to. NativeSwipeCallback sizes its
            /// string arrays from this, so zero yields an empty array.
            /// </summary>
            public int trackNum; // DWORD
            /// <summary>
            /// Points to trackNum consecutive native track entries. It is read only during the
            /// callback that delivered it.
            /// </summary>
            public IntPtr track; // TBMSR_MagStripeTrackData*
        };

        /// <summary>
        /// MagStripeDataStruct
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        internal struct MagStripeDataStruct
        {
            /// <summary>
            /// Track data in ASCII Unicode format
            /// </summary>
            [MarshalAs(UnmanagedType.Struct)]
            public MagStripeMultiTracksDataStruct trackData; // TBMSR_MagStripeMultiTracksData //16
            /// <summary>
            /// Masked track data in ASCII Unicode format
            /// </summary>
            [MarshalAs(UnmanagedType.Struct)]
            public MagStripeMultiTracksDataStruct maskedTrackData; // TBMSR_MagStripeMultiTracksData //16
            /// <summary>
            /// Raw output of reader's data opaque proprietary format
            /// </summary>
            public int rawDataSize; // DWORD
            /// <summary>
            /// Points to rawDataSize bytes. MagStripeData copies them into a managed array, so
            /// later use does not depend on this pointer staying valid.
            /// </summary>
            public IntPtr rawData; // BYTE*
            /// <summary>
            /// True if card is encrypted
            /// </summary>
            public bool isEncrypted; // bool
            /// <summary>
            /// True if no error detected in the data transmission
            /// </summary>
            public bool isGoodSwipe; // bool
        };

        /// <summary>
        /// MagStripeCallBack
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        internal delegate void MagStripeCallBack(IntPtr _data);

        /// <summary>
        /// Use for callback
        /// </summary>
        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern int TBMSR_AddCallback([MarshalAs(UnmanagedType.FunctionPtr)] MagStripeCallBack callback, ref int id);

        /// <summary>
        /// Use for removing callback
        /// </summary>
        [DllImport("Dormenex.dll")]
        private static extern int TBMSR_RemoveCallback(int id);

        /// <summary>
        /// Use for clearing all callback
        /// </summary>
        [DllImport("Dormenex.dll")]
        private static extern int TBMSR_ClearCallbacks();

        /// <summary>
        /// Use for selecting MagStripeReader device
        /// </summary>
        [DllImport("Dormenex.dll")]
        private static extern int TBMSR_SelectDevice(int devicesIndex);

        /// <summary>
        /// Use for changing enable status of MagStripeReader
        /// </summary>
        /// <param name="enable">Indicates to enable or not for devices</param>
        [DllImport("Dormenex.dll")]
        private static extern int TBMSR_Enable(bool enable);

        /// <summary>
        /// Use for getting enable or disable status of MagStripeReader
        /// </summary>
        [DllImport("Dormenex.dll")]
        private static extern int TBMSR_IsEnabled(ref bool enabled);

        /// <summary>
        /// Use for swipe event
        /// </summary>
        public event MagStripeSwipeEventHandler SwipeEvent;
        /// <summary>
        /// Name of MagStripeReader
        /// </summary>
        public string Name
        {
            // The reader properties return fields copied once when the reader was enumerated. They
            // do not refresh if the device changes later.
            get { return readerStruct.name; }
        }
        /// <summary>
        /// Data is encrypted (true) or not (false)
        /// </summary>
        public bool IsEncrypted
        {
            // Reflects the struct's isEcrypted field, which per its own note always reads false
            // for MAGTEK readers. Use GetMagTekExtras for their real encryption data.
            get { return readerStruct.isEcrypted; }
        }
        /// <summary>
        /// MagStripe reader vendor
        /// </summary>
        public MagStripeVendor Vendor
        {
            get { return readerStruct.vendor; }
        }
        /// <summary>
        /// Serial number of MagStripeReader
        /// </summary>
        public string SerialNumber
        {
            get { return readerStruct.serialNumber; }
        }
        /// <summary>
        /// Formware version of MagStripeReader
        /// </summary>
        public string FirmwareVersion
        {
            get { return readerStruct.firmwareVersion; }
        }
        /// <summary>
        /// Indicates whether library was already initialized
        /// </summary>
        protected static bool IsInitialized = false;

        /// <summary>
        /// MagStripeData
        /// </summary>
        public class MagStripeData
        {
            /// <summary>
            /// see the TrackData description of MagStripeDataStruct.trackData
            /// </summary>
            public string[] TrackData
            {
                get { return trackData; }
            }
            /// <summary>
            /// see the description of MagStripeDataStruct.maskedTrackData
            /// </summary>
            public string[] MaskedTrackData
            {
                get { return maskedTrackData; }
            }
            /// <summary>
            /// see the description of MagStripeDataStruct.isEncrypted
            /// </summary>
            public bool IsEncrypted
            {
                get { return data.isEncrypted; }
            }
            /// <summary>
            /// see the description of MagStripeDataStruct.isGoodSwipe
            /// </summary>
            public bool IsGoodSwipe
            {
                get { return data.isGoodSwipe; }
            }

            /// <summary>
            /// Copies the struct and the already-decoded track strings. Construction must happen
            /// inside the swipe callback, while rawData is still valid native memory.
            /// </summary>
            internal MagStripeData(MagStripeDataStruct _data, string[] trackData, string[] maskedTrackData)
            {
                data = _data;
                this.trackData = trackData;
                this.maskedTrackData = maskedTrackData;
                // A rawDataSize of zero gives an empty array. Marshal.Copy with a count of zero
                // copies nothing.
                this.rawData = new byte[_data.rawDataSize];
                // This copies the bytes out of native memory, so the object holds its own copy of
                // the raw data.
                Marshal.Copy(_data.rawData, this.rawData, 0, _data.rawDataSize);
            }

            /// <summary>
            /// Returns the stored native struct so GetMagTekExtras can pass it back to the library.
            /// Its pointers refer to memory from the original swipe.
            /// </summary>
            internal MagStripeDataStruct GetStruct()
            {
                return data;
            }

            private MagStripeDataStruct data;
            private string[] trackData;
            private string[] maskedTrackData;
            private byte[] rawData;
        }

        /// <summary>
        /// MagStripeSwipeEventHandler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="data"></param>
        public delegate void MagStripeSwipeEventHandler(Object sender, MagStripeData data);

        /// <summary>
        /// Selected device index for this MagStripeReader
        /// </summary>
        protected static int SelectedReaderIndex = -1;
        /// <summary>
        /// Callback id
        /// </summary>
        static int CallbackId = 0;
        /// <summary>
        /// Native callback, kept referenced while registered
        /// </summary>
        private MagStripeCallBack swipeCallback;
        /// <summary>
        /// MagStripeReaderStruct
        /// </summary>
        internal MagStripeReaderStruct readerStruct;
 
        /// <summary>
        /// For initialization
        /// </summary>
        public static void Initialize()
        {
            ExceptionMessage.generateTbNativeException(TBMSR_Initialize());
        }

        /// <summary>
        /// For deinitilialization
        /// </summary>
        public static void Deinitialize()
        {
            TBMSR_Deinitialize();
        }

        /// <summary>
        /// Available MagStripeReader devices
        /// </summary>
        public static MagStripeReader[] MagStripeReaders
        {
            get
            {
                int MAX_MAGSTRIPE_READERS = 3;
                // This preallocated array has room for only three readers. Each returned reader is
                // written into it by index, so numReaders above 3 would throw
                // IndexOutOfRangeException.
                MagStripeReaderStruct[] magreaders_control = new MagStripeReaderStruct[MAX_MAGSTRIPE_READERS];
                for (int i = 0; i < MAX_MAGSTRIPE_READERS; i++)
                {
                    magreaders_control[i] = new MagStripeReaderStruct();
                }
                // Used as the stride between native array entries. It must match the native struct
                // layout, including the three 150-character Unicode buffers.
                int sizeofMagStripeReaderStruct = Marshal.SizeOf(magreaders_control[0]);

                int error = 0;
                int numReaders = 0;
                IntPtr magreaders_ptr = TBMSR_GetMagStripeDevices_DotNET(ref error, ref numReaders);

                // Throws before any pointer arithmetic if the native call reported an error, so a
                // failed lookup never reads magreaders_ptr.
                ExceptionMessage.generateTbNativeException(error);

                // When no readers are found, numReaders is 0 and the result is an empty array, not
                // null.
                MagStripeReader[] ret = new MagStripeReader[numReaders];
                for (int i = 0; i < numReaders; ++i)
                {
                    // Pointer arithmetic in 64 bits works on both 32-bit and 64-bit processes. For
                    // example, entry 2 starts at base + 2 * stride.
                    IntPtr pNodeTem = new IntPtr(magreaders_ptr.ToInt64() + sizeofMagStripeReaderStruct * i);
                    magreaders_control[i] = (MagStripeReaderStruct)Marshal.PtrToStructure(pNodeTem, typeof(MagStripeReaderStruct));

                    ret[i] = new MagStripeReader(magreaders_control[i]);
                }

                return ret;
            }
        }

        /// <summary>
        /// Loads the native libraries before any P/Invoke into Dormenex.dll can run from this
        /// class.
        /// </summary>
        static MagStripeReader()
        {
            Natives.LoadNativeLibraries();
        }

        internal MagStripeReader(MagStripeReaderStruct readerStruct)
        {
            this.readerStruct = readerStruct;
        }

        /// <summary>
        /// Use for enable or disable the MagStripeReader.
        /// If setting to true and MagStripeReader is succeeded to get data from MagStripeReader, get the data set from SwipeEvent.
        /// If setting to false, return the MagStripeReader back to a pool and the MagStripeReader can be used for other Process.
        /// </summary>
        /// <param name="enable"></param>
        public void Enable(bool enable)
        {
            // SelectedReaderIndex is static, so the first reader enabled in the process becomes
            // the selected device for all instances.
            if (SelectedReaderIndex < 0)
            {
                ExceptionMessage.generateTbNativeException(TBMSR_SelectDevice(readerStruct.deviceIndex));
                SelectedReaderIndex = readerStruct.deviceIndex;
            }
            else if (SelectedReaderIndex != readerStruct.deviceIndex)
            {
                // When another reader's instance was selected first, this turns off the native
                // reader and drops every registered callback before continuing.
                ExceptionMessage.generateTbNativeException(TBMSR_Enable(false));
                ExceptionMessage.generateTbNativeException(TBMSR_ClearCallbacks());
            }

            bool isEnabled = false;
            ExceptionMessage.generateTbNativeException(TBMSR_IsEnabled(ref isEnabled));
            // Returns without doing anything when the native state already matches, so repeated
            // calls do not register duplicate callbacks.
            if (isEnabled == enable)
                return;

            if (enable)
            {
                // The order matters: select the device, then enable it, then register the
                // callback, so swipes are delivered for the device just selected.
                ExceptionMessage.generateTbNativeException(TBMSR_SelectDevice(readerStruct.deviceIndex));
                ExceptionMessage.generateTbNativeException(TBMSR_Enable(true));
                // Storing the delegate in a field keeps it referenced while native code holds the
                // function pointer. A delegate that is garbage-collected would crash the next
                // callback.
                swipeCallback = new MagStripeCallBack(NativeSwipeCallback);
                // CallbackId is static and is overwritten on each registration. Disabling uses
                // ClearCallbacks, so this id is not needed to unregister.
                ExceptionMessage.generateTbNativeException(TBMSR_AddCallback(swipeCallback, ref CallbackId));
            }
            else
            {
                // Callbacks are cleared before the reader is disabled, so no swipe event arrives
                // while it is being turned off.
                ExceptionMessage.generateTbNativeException(TBMSR_ClearCallbacks());
                ExceptionMessage.generateTbNativeException(TBMSR_Enable(false));
            }
        }

        /// <summary>
        /// MagTekExtrasStruct
        /// </summary>
        public struct MagTekExtrasStruct
        {
            /// <summary>
            /// Every string is a fixed-size inline character buffer, so field order and SizeConst
            /// values must match the native extras layout exactly. A single-character field holds
            /// one character.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public string Track1DecodeStatus;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public string Track2DecodeStatus;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public string Track3DecodeStatus;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public string Track1EncryptedDataLength;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public string Track2EncryptedDataLength;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public string Track3EncryptedDataLength;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public string CardEncodeType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 112)]
            public string Track1EncryptedData; // TCHAR track 1 Data (MAX of 79 Bytes)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 112)]
            public string Track2EncryptedData; // TCHAR track 2 Data (MAX of 40 Bytes)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 112)]
            public string Track3EncryptedData; // TCHAR track 3 Data (MAX of 107 Bytes)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public string CardStatus;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string MagnePrintStatus;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public string MagnePrintDataLength;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string EncryptedMagnePrintData;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string DeviceSerialNumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string ReaderEncryptionStatus; 
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public string DUKPT_SerialNumberCounter;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public string Track1MaskedDataLength;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public string Track2MaskedDataLength;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public string Track3MaskedDataLength;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 112)]
            public string Track1MaskedData;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 112)]
            public string Track2MaskedData;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 112)]
            public string Track3MaskedData;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string EncryptedSessionID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public string Track1DataAbsoluteLength;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public string Track2DataAbsoluteLength;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public string Track3DataAbsoluteLength;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
            public string MagnePrintDataAbsoluteLength;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string EncryptionCounter;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string MagneSafeVersionNumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string HashedTrack2;
        }

        /// <summary>
        /// Use for getting additional card data, this functionality is only available for MAGTEK (d()r DynaProX. No auxiliary data is obtained for non MAGTEK readers
        /// </summary>
        [DllImport("Dormenex.dll")]
        private static extern int TBMSR_GetMagTekExtras(ref MagStripeDataStruct data, ref MagTekExtrasStruct extras);

        /// <summary>
        /// Use for getting additional card data, this functionality is only available for MAGTEK (d()r DynaProX. No auxiliary data is obtained for non MAGTEK readers
        /// </summary>
        /// <param name="data"></param>
        public MagTekExtrasStruct GetMagTekExtras(MagStripeData data)
        {
            MagTekExtrasStruct magTekExtrasStruct = new MagTekExtrasStruct();
            // Passes back the struct from the swipe, including its native pointers. Call this
            // during or soon after the SwipeEvent while that memory is still valid.
            MagStripeDataStruct input = data.GetStruct();

            // Native failure becomes an exception. For readers that are not MAGTEK, the returned
            // struct stays at its default values.
            ExceptionMessage.generateTbNativeException(TBMSR_GetMagTekExtras(ref input, ref magTekExtrasStruct));

            return magTekExtrasStruct;
        }

        /// <summary>
        /// For callback
        /// </summary>
        /// <param name="_data"></param>
        internal void NativeSwipeCallback(IntPtr _data)
        {
            // Runs on the thread the native library calls from, not necessarily the UI thread.
            // SwipeEvent handlers must marshal to the UI thread themselves.
            MagStripeDataStruct data = (MagStripeDataStruct)Marshal.PtrToStructure(_data, typeof(MagStripeDataStruct));

            // track data
            int sizeOfStruct = Marshal.SizeOf(typeof(MagStripeTrackDataStruct));
            // One string per native track entry. The strings are decoded here because the native
            // buffers are read only during this call.
            string[] trackData = new string[data.trackData.trackNum];
            for (int i = 0; i < trackData.Length; ++i)
            {
                IntPtr pNode = new IntPtr(data.trackData.track.ToInt64() + sizeOfStruct * i);
                MagStripeTrackDataStruct tem = (MagStripeTrackDataStruct)Marshal.PtrToStructure(pNode, typeof(MagStripeTrackDataStruct));
                // Decodes the track buffer as a null-terminated Unicode string.
                trackData[i] = Marshal.PtrToStringUni(tem.trackData);
            }

            // masked track data
            string[] maskedTrackData = new string[data.maskedTrackData.trackNum];
            // Masked tracks are decoded the same way as the plain tracks, from their own count and
            // pointer.
            for (int i = 0; i < maskedTrackData.Length; ++i)
            {
                IntPtr pNode = new IntPtr(data.maskedTrackData.track.ToInt64() + sizeOfStruct * i);
                MagStripeTrackDataStruct tem = (MagStripeTrackDataStruct)Marshal.PtrToStructure(pNode, typeof(MagStripeTrackDataStruct));
                maskedTrackData[i] = Marshal.PtrToStringUni(tem.trackData);
            }

            // Copying the event to a local avoids a race with unsubscription between the null
            // check and the invocation.
            MagStripeSwipeEventHandler handler = SwipeEvent;
            if (handler != null)
                handler(this, new MagStripeData(data, trackData, maskedTrackData));
        }
    }
}
