/*
 * Exposes a set of SystemParametersInfo actions as typed properties and Try methods. Each public
 * setting has a Try getter and setter that return the API's bool, plus a property that throws
 * InvalidOperationException when the matching Try call fails. Getters allocate an unmanaged
 * buffer, let the API fill it, and decode it with a delegate while the buffer is still alive.
 * Setters pass the value either in the integer parameter with a null pointer, or marshalled into a
 * buffer whose pointer is passed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;
using System.Text;

namespace System.Native
{
    public static partial class Win32
    {
        /// <summary>
        /// Holds no state. Every member is a thin wrapper around one SystemParametersInfo call.
        /// </summary>
        public static class SystemParameters
        {
            #region ScreenSaverTimeout

            /// <summary>
            /// The property setters always pass SPIF.NONE as the winIni flag. Callers that need
            /// another flag must use the Try setter directly.
            /// </summary>
            public static int ScreenSaverTimeout
            {
                get
                {
                    int result;
                    if (!TryGetScreenSaverTimeout(out result))
                    {
                        throw new InvalidOperationException("Unable to get ScreenSaverTimeout");
                    }
                    return result;
                }
                set
                {
                    if (!TrySetScreenSaverTimeout(SPIF.NONE, value))
                    {
                        throw new InvalidOperationException("Unable to set ScreenSaverTimeout");
                    }
                }
            }


            public static bool TryGetScreenSaverTimeout(out int result)
            {
                // The timeout is read as an int from a 4-byte buffer.
                return TryGetInt32(SPI.GETSCREENSAVETIMEOUT, out result);
            }


            public static bool TrySetScreenSaverTimeout(SPIF winIni, int value)
            {
                // The timeout is passed in the integer parameter, with a null pointer.
                return TrySetInt32(SPI.SETSCREENSAVETIMEOUT, winIni, value);
            }

            #endregion

            #region WorkArea

            public static RECT WorkArea
            {
                get
                {
                    RECT result;
                    if (!TryGetWorkArea(out result))
                    {
                        throw new InvalidOperationException("Unable to get WorkArea");
                    }
                    return result;
                }
                set
                {
                    if (!TrySetWorkArea(SPIF.NONE, value))
                    {
                        throw new InvalidOperationException("Unable to set WorkArea");
                    }
                }
            }
            /// <summary>
            /// The RECT is copied into the buffer before the call, and its marshalled size is
            /// passed as the integer parameter.
            /// </summary>
            public static bool TryGetWorkArea(out RECT result)
            {
                RECT value = new RECT();
                return TryGetStruct(SPI.GETWORKAREA, ref value, out result);
            }


            public static bool TrySetWorkArea(SPIF winIni, RECT value)
            {
                // The RECT is marshalled into a buffer, and its marshalled size goes in the
                // integer parameter.
                return TrySetStruct(SPI.SETWORKAREA, winIni, value);
            }

            #endregion

            #region FontSmoothing

            public static bool FontSmoothing
            {
                get
                {
                    bool result;
                    if (!TryGetFontSmoothing(out result))
                    {
                        throw new InvalidOperationException("Unable to get FontSmoothing");
                    }
                    return result;
                }
                set
                {
                    if (!TrySetFontSmoothing(SPIF.NONE, value))
                    {
                        throw new InvalidOperationException("Unable to set FontSmoothing");
                    }
                }
            }



            public static bool TryGetFontSmoothing(out bool result)
            {
                // Any nonzero int in the buffer reads as true.
                return TryGetBoolean(SPI.GETFONTSMOOTHING, out result);
            }


            public static bool TrySetFontSmoothing(SPIF winIni, bool value)
            {
                // The bool is sent as 1 or 0 in the integer parameter, with a null pointer.
                return TrySetBoolean(SPI.SETFONTSMOOTHING, winIni, value);
            }

            #endregion

            #region DefaultInputLanguage

            public static byte DefaultInputLanguage
            {
                get
                {
                    byte result;
                    if (!TryGetDefaultInputLanguage(out result))
                    {
                        throw new InvalidOperationException("Unable to get DefaultInputLanguage");
                    }
                    return result;
                }
                set
                {
                    if (!TrySetDefaultInputLanguage(SPIF.NONE, value))
                    {
                        throw new InvalidOperationException("Unable to set DefaultInputLanguage");
                    }
                }
            }


            public static bool TryGetDefaultInputLanguage(out byte result)
            {
                // Only the first byte of the handle-sized buffer is decoded.
                return TryGetByte(SPI.GETDEFAULTINPUTLANG, out result);
            }


            public static bool TrySetDefaultInputLanguage(SPIF winIni, byte value)
            {
                // Unlike the int and bool setters, the byte is boxed into an allocated buffer and
                // the integer parameter is 0.
                return TrySetByte(SPI.SETDEFAULTINPUTLANG, winIni, value);
            }

            #endregion

            #region ShowSounds

            public static bool ShowSounds
            {
                get
                {
                    bool result;
                    if (!TryGetShowSounds(out result))
                    {
                        throw new InvalidOperationException("Unable to get ShowSounds");
                    }
                    return result;
                }
                set
                {
                    if (!TrySetShowSounds(SPIF.NONE, value))
                    {
                        throw new InvalidOperationException("Unable to set ShowSounds");
                    }
                }
            }


            public static bool TryGetShowSounds(out bool result)
            {
                return TryGetBoolean(SPI.GETSHOWSOUNDS, out result);
            }


            public static bool TrySetShowSounds(SPIF winIni, bool value)
            {
                return TrySetBoolean(SPI.SETSHOWSOUNDS, winIni, value);
            }

            #endregion

            #region WheelScrollLines

            public static int WheelScrollLines
            {
                get
                {
                    int result;
                    if (!TryGetWheelScrollLines(out result))
                    {
                        throw new InvalidOperationException("Unable to get WheelScrollLines");
                    }
                    return result;
                }
                set
                {
                    if (!TrySetWheelScrollLines(SPIF.NONE, value))
                    {
                        throw new InvalidOperationException("Unable to set WheelScrollLines");
                    }
                }
            }

            public static bool TryGetWheelScrollLines(out int result)
            {
                // The line count is read from a 4-byte buffer.
                return TryGetInt32(SPI.GETWHEELSCROLLLINES, out result);
            }


            public static bool TrySetWheelScrollLines(SPIF winIni, int value)
            {
                // The line count is passed in the integer parameter, with a null pointer.
                return TrySetInt32(SPI.SETWHEELSCROLLLINES, winIni, value);
            }

            #endregion

            #region FontSmoothingContrast

            public static int FontSmoothingContrast
            {
                get
                {
                    int result;
                    if (!TryGetFontSmoothingContrast(out result))
                    {
                        throw new InvalidOperationException("Unable to get FontSmoothingContrast");
                    }
                    return result;
                }
                set
                {
                    if (!TrySetFontSmoothingContrast(SPIF.NONE, value))
                    {
                        throw new InvalidOperationException("Unable to set FontSmoothingContrast");
                    }
                }
            }

            public static bool TryGetFontSmoothingContrast(out int result)
            {
                // The contrast value is read as an int from a 4-byte buffer.
                return TryGetInt32(SPI.GETFONTSMOOTHINGCONTRAST, out result);
            }


            public static bool TrySetFontSmoothingContrast(SPIF winIni, int value)
            {
                return TrySetInt32(SPI.SETFONTSMOOTHINGCONTRAST, winIni, value);
            }

            #endregion

            /// <summary>
            /// A set-only helper with no property or getter. The bool is sent as 1 or 0 in the
            /// integer parameter.
            /// </summary>
            public static bool TrySetLanguageToggle(SPIF winIni, bool value)
            {
                return TrySetBoolean(SPI.SETLANGTOGGLE, winIni, value);
            }

            /// <summary>
            /// Reads one byte from a handle-sized buffer, passing zero as the parameter.
            /// </summary>
            private static bool TryGetByte(SPI action, out byte result)
            {
                return TryGet(action, 0, IntPtr.Size, x => MarshalSafe.ReadByte(x), out result);
            }


            private static bool TrySetByte(SPI action, SPIF winIni, byte value)
            {
                // The byte is boxed, so TrySet takes its non-null branch and marshals the value
                // into a buffer.
                return TrySet(action, winIni, 0, value);
            }


            private static bool TryGetBoolean(SPI action, out bool result)
            {
                // For example, a buffer holding 2 decodes to true, and 0 decodes to false.
                return TryGet(action, 0, 4, x => MarshalSafe.ReadInt32(x) != 0, out result);
            }


            private static bool TrySetBoolean(SPI action, SPIF winIni, bool value)
            {
                // Passing null makes TrySet send a zero pointer, so only the parameter carries the
                // value.
                return TrySet(action, winIni, value ? 1 : 0, null);
            }


            private static bool TryGetInt32(SPI action, out int result)
            {
                return TryGet(action, 0, 4, x => MarshalSafe.ReadInt32(x), out result);
            }


            private static bool TrySetInt32(SPI action, SPIF winIni, int value)
            {
                return TrySet(action, winIni, value, null);
            }


            private static bool TryGetInt32Array(SPI action, int size, out int[] result)
            {
                // Reads size ints from a 4 * size byte buffer. For example, size 3 allocates 12
                // bytes, which decode as three ints. The integer parameter is 0.
                return TryGet (
                    action, 
                    0,
                    4 * size, 
                    x => MarshalSafe.ToArray<int>(x, size), 
                    out result);
            }


            private static bool TrySetInt32Array(SPI action, SPIF winIni, int[] value)
            {
                // The array is marshalled into one buffer, and the integer parameter is 0.
                return TrySet(action, winIni, value);
            }


            private static bool TryGetUInt32(SPI action, out uint result)
            {
                return TryGet(action, 0, 4, x => MarshalSafe.ReadUInt32(x), out result);
            }

            private static bool TrySetUInt32(SPI action, SPIF winIni, uint value)
            {
                // The uint is cast to int for the parameter. In an unchecked context, 4294967295
                // is passed as -1.
                return TrySet(action, winIni, (int)value, null);
            }


            private static bool TryGetString(SPI action, Encoding encoding, out string result)
            {
                // For Encoding.Unicode, GetMaxByteCount(64) is (64 + 1) * 2 = 130. That value is
                // both the integer parameter and the buffer size in bytes.
                int size = encoding.GetMaxByteCount(64);
                return TryGet(
                    action,
                    size,
                    size,
                    x => DecodeString(encoding, MarshalSafe.ToBinary(x, size)),
                    out result);
            }

            private static bool TrySetString(SPI action, SPIF winIni, Encoding encoding, string value)
            {
                // The encoded bytes go through the array overload of TrySet, so the integer
                // parameter is 0.
                byte[] buffer = encoding.GetBytes(value);
                return TrySet<byte>(action, winIni, buffer);
            }


            /// <summary>
            /// Unlike TryGet, the buffer is first filled from initialValue, and the struct's
            /// marshalled size is the integer parameter. result is decoded only on success and is
            /// default(T) otherwise.
            /// </summary>
            private static bool TryGetStruct<T>(SPI action, ref T initialValue, out T result)
            {
                int size = Marshal.SizeOf(typeof(T));
                bool retVal;
                using (SafeHandle handle = Win32.Alloc(size))
                {
                    MarshalSafe.StructToPtr(initialValue, handle, true);
                    retVal = SystemParametersInfo(action, size, handle.DangerousGetHandle(), SPIF.NONE);
                    if (retVal)
                    {
                        result = MarshalSafe.ToStruct<T>(handle);
                    }
                    else
                    {
                        result = default(T);
                    }
                }
                return retVal;
            }


            private static bool TrySetStruct<T>(SPI action, SPIF winIni, T value)
            {
                return TrySet(action, winIni, Marshal.SizeOf(typeof(T)), value);
            }



            /// <summary>
            /// The shared read path. It allocates size bytes, calls the API with SPIF.NONE, and
            /// runs the decoder only on success. The buffer is released when the using block ends,
            /// so the decoder must copy the data out rather than keep the handle.
            /// </summary>
            private static bool TryGet<T>(SPI action, int param, int size, Func<SafeHandle, T> getValueDelegate, out T result)
            {
                bool retVal;
                using (SafeHandle handle = Win32.Alloc(size))
                {
                    retVal = SystemParametersInfo(action, param, handle.DangerousGetHandle(), SPIF.NONE);
                    if (retVal)
                    {
                        result = getValueDelegate(handle);
                    }
                    else
                    {
                        result = default(T);
                    }
                }
                return retVal;
            }


            /// <summary>
            /// Chooses between two call shapes. A non-null value is marshalled into a temporary
            /// buffer that is released right after the call. A null value sends a zero pointer, so
            /// only the integer parameter carries data.
            /// </summary>
            private static bool TrySet(SPI action, SPIF winIni, int param, object result)
            {
                bool retVal;
                if (result != null)
                {
                    using (SafeHandle buffer = Win32.Alloc(result))
                    {
                        retVal = SystemParametersInfo(action, param, buffer.DangerousGetHandle(), winIni);
                    }
                }
                else
                {
                    retVal = SystemParametersInfo(action, param, IntPtr.Zero, winIni);
                }
                return retVal;
            }


            /// <summary>
            /// Marshals the whole array into one buffer and always passes 0 as the integer
            /// parameter.
            /// </summary>
            private static bool TrySet<T>(SPI action, SPIF winIni, T[] result)
                where T : struct
            {
                bool retVal;
                using (SafeHandle buffer = MarshalSafe.ArrayToPtr(result))
                {
                    retVal = SystemParametersInfo(action, 0, buffer.DangerousGetHandle(), winIni);
                }
                return retVal;
            }


            /// <summary>
            /// Sends 0 and a zero pointer, so the action and winIni are the only inputs.
            /// </summary>
            private static bool TrySetNull(SPI action, SPIF winIni)
            {
                return SystemParametersInfo(action, 0, IntPtr.Zero, winIni);
            }

            /// <summary>
            /// Decodes all the bytes, then cuts at the first NUL. For example, bytes that decode to
            /// "ABC\0\0" give "ABC", and text with no NUL is returned whole.
            /// </summary>
            private static string DecodeString(Encoding encoding, byte[] value)
            {
                if(encoding == null)
                {
                    throw new ArgumentNullException("encoding");
                }
                if(value == null)
                {
                    throw new ArgumentNullException("value");
                }
                string data = encoding.GetString(value, 0, value.Length);
                // IndexOf returns -1 when there is no NUL, so the string is returned unchanged.
                int z = data.IndexOf('\0');
                if (z > -1)
                {
                    return data.Remove(z);
                }
                return data;
            }


            #region OemInfo

            /// <exception cref="InvalidOperationException">Can't get OemInfo</exception>
            public static string OemInfo
            {
                // Read-only: no setter exists for this value.
                get
                {
                    string result;
                    if (!TryGetOemInfo(out result))
                    {
                        throw new InvalidOperationException("Unable to get OemInfo");
                    }
                    return result;
                }
            }


            public static bool TryGetOemInfo(out string result)
            {
                // Decoded as UTF-16 from the 130-byte buffer and cut at the first NUL.
                return TryGetString(SPI.GETOEMINFO, Encoding.Unicode, out result);
            }

            #endregion

            #region BatteryIdleTimeout

            /// <exception cref="InvalidOperationException">Can't get BatteryIdleTimeout</exception>
            /// <exception cref="InvalidOperationException">Can't set BatteryIdleTimeout</exception>
            public static int BatteryIdleTimeout
            {
                get
                {
                    int result;
                    if(!TryGetBatteryIdleTimeout(out result))
                    {
                        throw new InvalidOperationException("Unable to get BatteryIdleTimeout");
                    }
                    return result;
                }
                set
                {
                    if (!TrySetBatteryIdleTimeout(SPIF.NONE, value))
                    {
                        throw new InvalidOperationException("Unable to set BatteryIdleTimeout");
                    }
                }
            }

            public static bool TryGetBatteryIdleTimeout(out int result)
            {
                // Unlike the other int getters, this uses the overload of SystemParametersInfo
                // with an out int, so no buffer is allocated.
                return SystemParametersInfo(SPI.GETBATTERYIDLETIMEOUT, 0, out result, SPIF.NONE);
            }


            public static bool TrySetBatteryIdleTimeout(SPIF winIni, int value)
            {
                // The timeout is passed in the integer parameter, with a null pointer.
                return TrySetInt32(SPI.SETBATTERYIDLETIMEOUT, winIni, value);
            }

            #endregion

            #region ExternalIdleTimeout

            /// <exception cref="InvalidOperationException">Can't get ExternalIdleTimeout</exception>
            /// <exception cref="InvalidOperationException">Can't set ExternalIdleTimeout</exception>
            public static int ExternalIdleTimeout
            {
                get
                {
                    int result;
                    if (!TryGetExternalIdleTimeout(out result))
                    {
                        throw new InvalidOperationException("Unable to get ExternalIdleTimeout");
                    }
                    return result;
                }
                set
                {
                    if (!TrySetExternalIdleTimeout(SPIF.NONE, value))
                    {
                        throw new InvalidOperationException("Unable to set ExternalIdleTimeout");
                    }
                }
            }


            public static bool TryGetExternalIdleTimeout(out int result)
            {
                // Read through the shared 4-byte int path.
                return TryGetInt32(SPI.GETEXTERNALIDLETIMEOUT, out result);
            }


            public static bool TrySetExternalIdleTimeout(SPIF winIni, int value)
            {
                // The timeout is passed in the integer parameter, with a null pointer.
                return TrySetInt32(SPI.SETEXTERNALIDLETIMEOUT, winIni, value);
            }

            #endregion

            #region WakeUpIdleTimeout

            /// <exception cref="InvalidOperationException">Can't get WakeUpIdleTimeout</exception>
            /// <exception cref="InvalidOperationException">Can't set WakeUpIdleTimeout</exception>
            public static int WakeUpIdleTimeout
            {
                get
                {
                    int result;
                    if (!TryGetWakeUpIdleTimeout(out result))
                    {
                        throw new InvalidOperationException("Unable to get WakeUpIdleTimeout");
                    }
                    return result;
                }
                set
                {
                    if (!TrySetWakeUpIdleTimeout(SPIF.NONE, value))
                    {
                        throw new InvalidOperationException("Unable to set WakeUpIdleTimeout");
                    }
                }
            }


            public static bool TryGetWakeUpIdleTimeout(out int result)
            {
                // Read through the shared 4-byte int path.
                return TryGetInt32(SPI.GETWAKEUPIDLETIMEOUT, out result);
            }


            public static bool TrySetWakeUpIdleTimeout(SPIF winIni, int value)
            {
                // The timeout is passed in the integer parameter, with a null pointer.
                return TrySetInt32(SPI.SETWAKEUPIDLETIMEOUT, winIni, value);
            }

            #endregion

            #region PlatformType

            public static string PlatformType
            {
                // Read-only: the getter throws when TryGetPlatformType fails.
                get
                {
                    string result;
                    if (!TryGetPlatformType(out result))
                    {
                        throw new InvalidOperationException("Unable to get GetPlatformType");
                    }
                    return result;
                }
            }


            public static bool TryGetPlatformType(out string result)
            {
                // Decoded like OemInfo: UTF-16 from a 130-byte buffer, cut at the first NUL.
                return TryGetString(SPI.GETPLATFORMTYPE, Encoding.Unicode, out result);
            }

            #endregion
        }
    }
}
