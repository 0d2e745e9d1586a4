/*
 * Extension methods for IAMCameraControl that switch focus and flash on and off and step focus or
 * zoom. The switches first try a DeviceIoControl call on a camera device opened by name, and fall
 * back to the DirectShow property interface only when that call fails; auto-focus has a further
 * fallback to the Sphm840 helpers. The Try* helpers wrap Get, Set and GetRange, treat an HRESULT
 * of 0 as success, and throw ArgumentNullException for a null source.
 */
using System.Runtime.InteropServices;

namespace System.Native.DirectShow.Interfaces
{
    internal static class IAMCameraControlExtends
    {
        /// <summary>
        /// Control codes passed to DeviceIoControl by SetFocus and SetFlash respectively.
        /// </summary>
        private const uint SET_FOCUS_DEVICE_IO_CODE = 2415927320;
        private const uint SET_FLASH_DEVICE_IO_CODE = 2415927332;

        /// <summary>
        /// Tries "CIF1:" first and, if that handle is invalid, "CAM1:". The returned handle may
        /// still be invalid, so callers check IsInvalid and dispose it.
        /// </summary>
        private static SafeHandle OpenCamera()
        {
            SafeHandle hDevice = Win32.CreateFile("CIF1:", FILE_DESIRED_ACCESS.Read, FILE_SHARE.NONE, FILE_CREATE_DISPOSITION.OPEN_EXISTING, FILE_FLAGS_AND_ATTRIBUTES.NONE);

            if (hDevice.IsInvalid)
            {
                hDevice = Win32.CreateFile("CAM1:", FILE_DESIRED_ACCESS.Read, FILE_SHARE.NONE, FILE_CREATE_DISPOSITION.OPEN_EXISTING, FILE_FLAGS_AND_ATTRIBUTES.NONE);
            }

            return hDevice;
        }

        /// <summary>
        /// Tries SetFocus(2) on the device. If that fails, it reads the Focus default from GetRange
        /// and sets it in manual mode, falling to Sphm840AutoFocusOff when either the range query
        /// or the set fails. Returns true whenever the device call or the manual set succeeds.
        /// </summary>
        public static bool AutoFocusOff(this IAMCameraControl source)
        {
            if (!SetFocus(2))
            {
                int defaultValue;

                if (!source.TryGetDefault(CameraControlProperty.Focus, out defaultValue))
                {
                    return source.Sphm840AutoFocusOff();
                }

                if (!source.TrySet(CameraControlProperty.Focus, defaultValue))
                {
                    return source.Sphm840AutoFocusOff();
                }
            }

            return true;
        }

        /// <summary>
        /// Same cascade as AutoFocusOff, except the device call passes 1 and the fallback writes
        /// the Focus default with the Auto flag before trying Sphm840AutoFocusOn.
        /// </summary>
        public static bool AutoFocusOn(this IAMCameraControl source)
        {
            if (!SetFocus(1))
            {
                int defaultValue;

                if (!source.TryGetDefault(CameraControlProperty.Focus, out defaultValue))
                {
                    return source.Sphm840AutoFocusOn();
                }

                if (!source.TrySetAuto(CameraControlProperty.Focus, defaultValue))
                {
                    return source.Sphm840AutoFocusOn();
                }
            }

            return true;
        }

        /// <summary>
        /// Tries the device call with 2, otherwise sets Flash to its range minimum in manual mode.
        /// There is no third fallback, so a failed range query or set returns false.
        /// </summary>
        public static bool FlashOff(this IAMCameraControl source)
        {
            if (!SetFlash(2))
            {
                int min;

                if (!source.TryGetMin(CameraControlProperty.Flash, out min))
                {
                    return false;
                }

                if (!source.TrySet(CameraControlProperty.Flash, min))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Mirror of FlashOff: the device call passes 1, and the fallback sets Flash to its range
        /// maximum.
        /// </summary>
        public static bool FlashOn(this IAMCameraControl source)
        {
            if (!SetFlash(1))
            {
                int max;

                if (!source.TryGetMax(CameraControlProperty.Flash, out max))
                {
                    return false;
                }

                if (!source.TrySet(CameraControlProperty.Flash, max))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the single int into an unmanaged buffer and sends it with
        /// SET_FLASH_DEVICE_IO_CODE and no output buffer; a nonzero DeviceIoControl result counts
        /// as success. An invalid handle yields false without any call, and the using blocks
        /// dispose both the handle and the buffer.
        /// </summary>
        private static bool SetFlash(int value)
        {
            var success = false;

            using (var hDevice = OpenCamera())
            {
                if (!hDevice.IsInvalid)
                {
                    using (var pIn = Win32.Alloc<int>(value))
                    {
                        success = Win32.DeviceIoControl(hDevice, SET_FLASH_DEVICE_IO_CODE, pIn, sizeof(int), null, 0, null) != 0;
                    }
                }
            }

            return success;
        }

        private static bool SetFocus(int value)
        {
            var success = false;

            using (var hDevice = OpenCamera())
            {
                if (!hDevice.IsInvalid)
                {
                    // The input is two ints, the constant 15 followed by the requested value, so
                    // size is 4 × 2 = 8 bytes.
                    var data = new[] { 15, value };
                    var size = sizeof(int) * data.Length;

                    using (var rgpvInBuffer = Win32.Alloc(size))
                    {
                        // The copy takes data.Length as an element count, while DeviceIoControl
                        // receives size in bytes.
                        MarshalSafe.Copy(data, 0, rgpvInBuffer, data.Length);

                        success = Win32.DeviceIoControl(hDevice, SET_FOCUS_DEVICE_IO_CODE, rgpvInBuffer, size, null, 0, null) != 0;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Tries AutoFocus = 0 in manual mode. Only if that fails does it set Zoom to 704 with the
        /// Auto flag, because || skips the second call on success.
        /// </summary>
        private static bool Sphm840AutoFocusOff(this IAMCameraControl source)
        {
            return source.TrySet(CameraControlProperty.AutoFocus, 0) || source.TrySetAuto(CameraControlProperty.Zoom, 704);
        }

        /// <summary>
        /// Same pattern, using AutoFocus = 3 and Zoom 705.
        /// </summary>
        private static bool Sphm840AutoFocusOn(this IAMCameraControl source)
        {
            return source.TrySet(CameraControlProperty.AutoFocus, 3) || source.TrySetAuto(CameraControlProperty.Zoom, 705);
        }

        /// <summary>
        /// Focus and zoom stepping delegate to TryIncrement and TryDecrement, which move by the
        /// step reported by GetRange.
        /// </summary>
        public static bool FocusMinus(this IAMCameraControl source)
        {
            return source.TryDecrement(CameraControlProperty.Focus);
        }

        public static bool FocusPlus(this IAMCameraControl source)
        {
            return source.TryIncrement(CameraControlProperty.Focus);
        }

        public static bool ZoomIn(this IAMCameraControl source)
        {
            return source.TryIncrement(CameraControlProperty.Zoom);
        }

        public static bool ZoomOut(this IAMCameraControl source)
        {
            return source.TryDecrement(CameraControlProperty.Zoom);
        }

        /// <summary>
        /// Writes with the Manual flag. Any HRESULT other than 0, including success codes such as
        /// S_FALSE, reports false.
        /// </summary>
        public static bool TrySet(this IAMCameraControl source, CameraControlProperty property, int value)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            var hr = source.Set(property, value, CameraControlFlags.Manual);

            return hr == 0;
        }

        /// <summary>
        /// Identical to TrySet except that the value is written with CameraControlFlags.Auto.
        /// </summary>
        public static bool TrySetAuto(this IAMCameraControl source, CameraControlProperty property, int value)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            var hr = source.Set(property, value, CameraControlFlags.Auto);

            return hr == 0;
        }

        /// <summary>
        /// Returns the current value; the flags reported by Get are discarded.
        /// </summary>
        public static bool TryGet(this IAMCameraControl source, CameraControlProperty property, out int value)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            CameraControlFlags flags;

            var hr = source.Get(property, out value, out flags);

            return hr == 0;
        }

        /// <summary>
        /// TryGetDefault, TryGetMin, TryGetMax and TryGetDelta each call GetRange once and expose
        /// only one of its outputs (default, minimum, maximum or step), discarding the rest.
        /// </summary>
        public static bool TryGetDefault(this IAMCameraControl source, CameraControlProperty property, out int defaultValue)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            int min;
            int max;
            int step;
            CameraControlFlags flags;

            var hr = source.GetRange(property, out min, out max, out step, out defaultValue, out flags);

            return hr == 0;
        }

        public static bool TryGetMin(this IAMCameraControl source, CameraControlProperty property, out int min)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            int defaultValue;
            int max;
            int step;
            CameraControlFlags flags;

            var hr = source.GetRange(property, out min, out max, out step, out defaultValue, out flags);

            return hr == 0;
        }

        public static bool TryGetMax(this IAMCameraControl source, CameraControlProperty property, out int max)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            int min;
            int defaultValue;
            int step;
            CameraControlFlags flags;

            var hr = source.GetRange(property, out min, out max, out step, out defaultValue, out flags);

            return hr == 0;
        }

        /// <summary>
        /// Delta here is the step output of GetRange.
        /// </summary>
        public static bool TryGetDelta(this IAMCameraControl source, CameraControlProperty property, out int delta)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            int min;
            int max;
            int defaultValue;
            CameraControlFlags flags;

            var hr = source.GetRange(property, out min, out max, out delta, out defaultValue, out flags);

            return hr == 0;
        }

        /// <summary>
        /// Reads the range and then the current value, and returns false when either call fails or
        /// the value already equals max. Otherwise it writes value + step in manual mode. Example:
        /// with max 10 and step 2, a current value of 4 becomes 6, while a current value of 10
        /// returns false without calling Set.
        /// </summary>
        public static bool TryIncrement(this IAMCameraControl source, CameraControlProperty property)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            int min;
            int max;
            int step;
            int defaultValue;
            CameraControlFlags flags;

            var hr = source.GetRange(property, out min, out max, out step, out defaultValue, out flags);

            if (hr != 0)
            {
                return false;
            }

            int value;

            hr = source.Get(property, out value, out flags);

            if (hr != 0 || value == max)
            {
                return false;
            }

            hr = source.Set(property, value + step, CameraControlFlags.Manual);

            return hr == 0;
        }

        /// <summary>
        /// Mirror of TryIncrement: it returns false when the value equals min and otherwise writes
        /// value - step. For example, a current value of 4 with step 2 is set to 2.
        /// </summary>
        public static bool TryDecrement(this IAMCameraControl source, CameraControlProperty property)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            int min;
            int max;
            int step;
            int defaultValue;
            CameraControlFlags flags;

            var hr = source.GetRange(property, out min, out max, out step, out defaultValue, out flags);

            if (hr != 0)
            {
                return false;
            }

            int value;

            hr = source.Get(property, out value, out flags);

            if (hr != 0 || value == min)
            {
                return false;
            }

            hr = source.Set(property, value - step, CameraControlFlags.Manual);

            return hr == 0;
        }
    }
}
