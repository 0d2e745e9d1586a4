/*
 * Wraps Win32 hook, printer-capability and print-job calls with argument checks, result checks and
 * marshalling between native memory and managed printing types. The hook overloads turn a delegate
 * into a native function pointer for SetWindowsHookEx and wrap the returned handle together with
 * that delegate. The CallNextHookEx overloads copy a struct into a temporary native block that
 * lives only for the call. Capability queries use two passes: a call with a null buffer yields a
 * count, then a buffer of count times the element size is allocated, filled by a second call and
 * copied into arrays or strings. DEVMODE values move through the hDevMode of a PrinterSettings, so
 * ForcePaperSize must read with GetDevMode before writing back with SetDevMode.
 */
namespace System.Native
{
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public static partial class Win32
    {
        /// <summary>
        /// Packs two 16-bit values into one LRESULT by way of MAKEDWORD, low half first; for
        /// example, low 0x0001 and high 0x0002 give 0x00020001.
        /// </summary>
        public static IntPtr MAKELRESULT(ushort low, ushort high) { return (IntPtr)MAKEDWORD(low, high); }
        /// <summary>
        /// The high byte is shifted into bits 8 to 15 and the low byte added below it, so the sum
        /// equals a bitwise OR; for example, low 0x34 and high 0x12 give 0x1234.
        /// </summary>
        public static ushort MAKEWORD(byte low, byte high) { return (ushort)(low + (high << 8)); }
        /// <summary>
        /// The high word goes into bits 16 to 31 and the low word fills bits 0 to 15; for example,
        /// low 0xFFFF and high 0x0001 give 0x0001FFFF.
        /// </summary>
        public static uint MAKEDWORD(ushort low, ushort high) { return (uint)(low + (high << 16)); }
        /// <summary>
        /// The high part is widened to ulong before the 32-bit shift, so its bits land in the upper
        /// half instead of being lost in 32-bit arithmetic.
        /// </summary>
        public static ulong MAKEQWORD(uint low, uint high) { return low + ((ulong)high << 32); }
        /// <summary>
        /// Uses the same packing as MAKELRESULT, returned as a WPARAM-sized pointer value.
        /// </summary>
        public static IntPtr MAKEWPARAM(ushort low, ushort high) { return (IntPtr)MAKEDWORD(low, high); }

        /// <summary>
        /// Forwards to the native import with the message passed by reference, so the native side
        /// reads the caller's Message directly and its bool result is returned unchanged.
        /// </summary>
        public static bool CallMsgFilter(ref Message msg, int code)
        {
            return CallMsgFilter_(ref msg, code);
        }

        /// <exception cref="Win32Exception">Win32Exception</exception>
        public static IntPtr CallNextHookEx(HC code, IntPtr wParam, ref KEYBOARDMESSAGE lParam)
        {
            // Alloc copies the struct into native memory owned by the using block. The pointer
            // stays valid only until CallNextHookEx_ returns. IntPtr.Zero is passed as the hook
            // handle.
            using (var msgObjPtr = Alloc(lParam))
                return CallNextHookEx_(IntPtr.Zero, code, wParam, msgObjPtr.DangerousGetHandle());
        }

        /// <exception cref="Win32Exception">Win32Exception</exception>
        public static IntPtr CallNextHookEx(SafeHandle hook, HC code, IntPtr wParam, IntPtr lParam)
        {
            // lParam is forwarded as a raw pointer with no copy, so the caller keeps ownership of
            // whatever memory it points to for the duration of the call.
            return CallNextHookEx_(IntPtr.Zero, code, wParam, lParam);
        }

        /// <exception cref="Win32Exception">Win32Exception</exception>
        public static IntPtr CallNextHookEx(HC code, KBDLLHOOKTYPE wParam, ref KBDLLHOOKSTRUCT lParam)
        {
            // The enum is cast through uint before becoming an IntPtr, so its numeric value goes
            // in wParam zero-extended. The struct copy in lParam is freed when the using block
            // ends.
            using (var kbdllPtr = Alloc(lParam))
                return CallNextHookEx_(IntPtr.Zero, code, (IntPtr)(uint)wParam, kbdllPtr.DangerousGetHandle());
        }

        /// <exception cref="Win32Exception">Win32Exception</exception>
        public static IntPtr CallNextHookEx(HC code, PM wParam, ref Message lParam)
        {
            // The same pattern applies: the enum value travels in wParam, and a temporary native
            // copy of the Message travels in lParam.
            using (var msgObjPtr = Alloc(lParam))
                return CallNextHookEx_(IntPtr.Zero, code, (IntPtr)(uint)wParam, msgObjPtr.DangerousGetHandle());
        }

        /// <exception cref="Win32Exception">Win32Exception</exception>
        public static IntPtr CallNextHookEx(HC code, WH wParam, ref DEBUGHOOKINFO lParam)
        {
            // The hook-type enum goes in wParam and a temporary copy of the debug info struct goes
            // in lParam, released after the call.
            using (var msgObjPtr = Alloc(lParam))
                return CallNextHookEx_(IntPtr.Zero, code, (IntPtr)(uint)wParam, msgObjPtr.DangerousGetHandle());
        }

        /// <exception cref="Win32Exception">Win32Exception</exception>
        public static IntPtr CallNextHookEx(HC code, WH wParam, ref EVENTMSG lParam)
        {
            // The same wParam/lParam shape is used with the event message struct as the temporary
            // copy.
            using (var msgObjPtr = Alloc(lParam))
                return CallNextHookEx_(IntPtr.Zero, code, (IntPtr)(uint)wParam, msgObjPtr.DangerousGetHandle());
        }

        /// <exception cref="Win32Exception">Win32Exception</exception>
        public static IntPtr CallNextHookEx(HC code, WH wParam, ref MOUSEHOOKSTRUCT lParam)
        {
            // The mouse struct is copied to native memory only for the length of the call; any
            // changes the next hook makes to that copy are not written back to lParam.
            using (var msgObjPtr = Alloc(lParam))
                return CallNextHookEx_(IntPtr.Zero, code, (IntPtr)(uint)wParam, msgObjPtr.DangerousGetHandle());
        }

        /// <exception cref="Win32Exception">Win32Exception</exception>
        public static IntPtr CallNextHookEx(HC code, IntPtr wParam, ref CWPRETSTRUCT lParam)
        {
            // wParam is passed through unchanged. Only the struct needs marshalling into a
            // temporary block.
            using (var msgObjPtr = Alloc(lParam))
                return CallNextHookEx_(IntPtr.Zero, code, wParam, msgObjPtr.DangerousGetHandle());
        }

        /// <exception cref="Win32Exception">Win32Exception</exception>
        public static IntPtr CallNextHookEx(HC code, IntPtr wParam, ref CWPSTRUCT lParam)
        {
            // This overload matches the previous one, with the call-window struct copied into the
            // temporary block instead.
            using (var msgObjPtr = Alloc(lParam))
                return CallNextHookEx_(IntPtr.Zero, code, wParam, msgObjPtr.DangerousGetHandle());
        }

        /// <exception cref="Win32Exception">Win32Exception</exception>
        public static SafeHandle SetWindowsHookEx(KeyboardProc proc, IntPtr hModule, int threadId)
        {
            // GetFunctionPointerForDelegate yields the address native code calls. A zero handle
            // from the native call counts as failure, which the exception comment declares as
            // Win32Exception.
            var handle = MustNotEqual(SetWindowsHookEx(WH.KEYBOARD, Marshal.GetFunctionPointerForDelegate(proc), hModule, threadId), IntPtr.Zero);

            // proc is passed along with the hook handle. The native side holds only the raw
            // function pointer, which by itself does not stop the delegate from being
            // garbage-collected.
            return new SafeHookHandle(handle, proc, true);
        }

        /// <exception cref="Win32Exception">Win32Exception</exception>
        public static SafeHandle SetWindowsHookEx(WH hookType, HookProc proc, IntPtr hModule, int threadId)
        {
            // The caller picks the hook type here, while the overloads that take typed delegates
            // fix it from the delegate kind.
            var handle = MustNotEqual(SetWindowsHookEx(hookType, Marshal.GetFunctionPointerForDelegate(proc), hModule, threadId), IntPtr.Zero);

            return new SafeHookHandle(handle, proc, true);
        }

        /// <exception cref="Win32Exception">Win32Exception</exception>
        public static SafeHandle SetWindowsHookEx(LowLevelKeyboardProc proc, IntPtr hModule, int threadId)
        {
            // The delegate type decides the hook type: a low-level keyboard callback is always
            // registered as WH.KEYBOARD_LL.
            var handle = MustNotEqual(SetWindowsHookEx(WH.KEYBOARD_LL, Marshal.GetFunctionPointerForDelegate(proc), hModule, threadId), IntPtr.Zero);

            return new SafeHookHandle(handle, proc, true);
        }

        /// <exception cref="Win32Exception">Win32Exception</exception>
        public static SafeHandle SetWindowsHookEx(CallWndRetProc proc, IntPtr hModule, int threadId)
        {
            // A CallWndRetProc delegate always registers a CALLWNDPROCRET hook.
            var handle = MustNotEqual(SetWindowsHookEx(WH.CALLWNDPROCRET, Marshal.GetFunctionPointerForDelegate(proc), hModule, threadId), IntPtr.Zero);

            return new SafeHookHandle(handle, proc, true);
        }

        /// <exception cref="Win32Exception">Win32Exception</exception>
        public static SafeHandle SetWindowsHookEx(CallWndProc proc, IntPtr hModule, int threadId)
        {
            // A CallWndProc delegate always registers a CALLWNDPROC hook.
            var handle = MustNotEqual(SetWindowsHookEx(WH.CALLWNDPROC, Marshal.GetFunctionPointerForDelegate(proc), hModule, threadId), IntPtr.Zero);

            return new SafeHookHandle(handle, proc, true);
        }

        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        /// <exception cref="ArgumentException">Handle is invalid</exception>
        /// <exception cref="Win32Exception">Win32Exception</exception>
        public static void AbortDoc(SafeHandle hPrintJobDC)
        {
            // The null check runs before IsInvalid is read, because reading a property on a null
            // reference would throw NullReferenceException instead of the documented
            // ArgumentNullException.
            if (hPrintJobDC == null)
                throw new ArgumentNullException("hPrintJobDC");

            if (hPrintJobDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hPrintJobDC");

            // Only a native result of -1 is treated as failure. Any other value is accepted and
            // discarded.
            MustNotEqual(AbortDoc(hPrintJobDC.DangerousGetHandle()), -1);
        }

        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        /// <exception cref="ArgumentException">Value cannot be empty.</exception>
        /// <exception cref="Win32Exception">Win32Exception</exception>
        public static object DeviceCapabilities(string device, string port, DC capability, DEVMODE devMode)
        {
            // Device and port must both be non-empty, since the native query looks the printer up
            // by these strings.
            if (device == null) throw new ArgumentNullException("device");
            if (device == string.Empty) throw new ArgumentException("Value is empty", "device");
            if (port == null) throw new ArgumentNullException("port");
            if (port == string.Empty) throw new ArgumentException("Value is empty", "port");

            // The boxed result's runtime type depends on capability. It can be an int, bool,
            // ushort, DM_Fields, an array, or a string.
            return DeviceCapabilitiesImpl(device, port, capability, devMode);
        }

        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        /// <exception cref="ArgumentException">Value cannot be empty.</exception>
        /// <exception cref="Win32Exception">Win32Exception</exception>
        public static object DeviceCapabilities(string device, string port, DC capability)
        {
            if (device == null) throw new ArgumentNullException("device");
            if (device == string.Empty) throw new ArgumentException("Value is empty", "device");
            if (port == null) throw new ArgumentNullException("port");
            if (port == string.Empty) throw new ArgumentException("Value is empty", "port");

            // A null DEVMODE makes the native call receive IntPtr.Zero, so it reports capabilities
            // for the driver's current settings.
            return DeviceCapabilitiesImpl(device, port, capability, null);
        }

        /// <summary>
        /// This is the second pass for fixed-size elements. It allocates count times SizeOf(T)
        /// bytes, lets the native call fill them, then copies count elements; for example, PAPERS
        /// with count 10 ushorts uses 20 bytes.
        /// </summary>
        private static T[] DeviceCapabilitiesArrayImpl<T>(string device, string port, DC capability, int count, DEVMODE? devMode) where T : struct
        {
            var res = new T[count];

            using (var buffer = Alloc(count * Marshal.SizeOf(typeof(T))))
            {
                DeviceCapabilitiesImpl(device, port, capability, buffer.DangerousGetHandle(), devMode);

                buffer.ToArray(res, 0, count);
            }

            return res;
        }

        /// <summary>
        /// Chooses between the two native signatures, one taking a DEVMODE by reference and one
        /// taking a pointer.
        /// </summary>
        private static int DeviceCapabilitiesImpl(string device, string port, DC capability, IntPtr hBuffer, DEVMODE? devMode)
        {
            if (devMode != null)
            {
                // The nullable's value is copied into a local because a ref argument needs a
                // variable. Any change the native call makes stays in this copy.
                var r = devMode.Value;
                return DeviceCapabilities(device, port, capability, hBuffer, ref r);
            }

            // Without a DEVMODE, IntPtr.Zero is passed in its place.
            return DeviceCapabilities(device, port, capability, hBuffer, IntPtr.Zero);
        }

        private static object DeviceCapabilitiesImpl(string device, string port, DC capability, DEVMODE? devMode)
        {
            // This is the first pass with no output buffer. For array and string capabilities the
            // result is the element count; for the rest it is the answer itself, and -1 is passed
            // through as returned.
            var count = DeviceCapabilitiesImpl(device, port, capability, IntPtr.Zero, devMode);

            switch (capability)
            {
                // The FIELDS result is a bit mask, so it is reinterpreted as DM_Fields flags
                // instead of being returned as a count.
                case DC.FIELDS:
                    return ((DM_Fields)count);
                case DC.PAPERS:
                    return DeviceCapabilitiesArrayImpl<ushort>(device, port, capability, count, devMode);
                case DC.PAPERSIZE:
                    return DeviceCapabilitiesArrayImpl<POINT>(device, port, capability, count, devMode);
                case DC.MINEXTENT:
                    return count;
                case DC.MAXEXTENT:
                    return count;
                case DC.BINS:
                    return DeviceCapabilitiesArrayImpl<ushort>(device, port, capability, count, devMode);
                // Yes/no capabilities map only a result of exactly 1 to true. 0 and -1 both become
                // false.
                case DC.DUPLEX:
                    return count == 1;
                case DC.SIZE:
                    // SIZE is truncated to 16 bits, because only the low word is kept.
                    return (ushort)count;
                case DC.EXTRA:
                    return count;
                case DC.VERSION:
                    return count;
                case DC.DRIVER:
                    return count;
                case DC.BINNAMES:
                    // Each string capability has a fixed slot width in characters: 24 for bin
                    // names, 64 for file dependencies, paper names, media names and media type
                    // names, and 32 for personalities.
                    return DeviceCapabilitiesStringArrayImpl(device, port, capability, count, 24, devMode);
                case DC.ENUMRESOLUTIONS:
                    return DeviceCapabilitiesArrayImpl<POINT>(device, port, capability, count, devMode);
                case DC.FILEDEPENDENCIES:
                    return DeviceCapabilitiesStringArrayImpl(device, port, capability, count, 64, devMode);
                case DC.TRUETYPE:
                    return count;
                case DC.PAPERNAMES:
                    return DeviceCapabilitiesStringArrayImpl(device, port, capability, count, 64, devMode);
                case DC.ORIENTATION:
                    return count;
                case DC.COPIES:
                    return count;
                case DC.BINADJUST:
                    return count;
                case DC.EMF_COMPLIANT:
                    return count == 1;
                case DC.DATATYPE_PRODUCED:
                    return count;
                case DC.COLLATE:
                    return count == 1;
                case DC.MANUFACTURER:
                    // For MANUFACTURER and MODEL, the first-pass value is used as the string
                    // length in characters, not as an element count.
                    return DeviceCapabilitiesStringImpl(device, port, capability, count, devMode);
                case DC.MODEL:
                    return DeviceCapabilitiesStringImpl(device, port, capability, count, devMode);
                case DC.PERSONALITY:
                    return DeviceCapabilitiesStringArrayImpl(device, port, capability, count, 32, devMode);
                case DC.PRINTRATE:
                    return count;
                case DC.PRINTRATEUNIT:
                    return count;
                case DC.PRINTERMEM:
                    return count;
                case DC.MEDIAREADY:
                    return DeviceCapabilitiesStringArrayImpl(device, port, capability, count, 64, devMode);
                case DC.STAPLE:
                    return count == 1;
                case DC.PRINTRATEPPM:
                    return count;
                case DC.COLORDEVICE:
                    return count == 1;
                case DC.NUP:
                    return DeviceCapabilitiesArrayImpl<uint>(device, port, capability, count, devMode);
                case DC.MEDIATYPENAMES:
                    return DeviceCapabilitiesStringArrayImpl(device, port, capability, count, 64, devMode);
                case DC.MEDIATYPES:
                    return DeviceCapabilitiesArrayImpl<uint>(device, port, capability, count, devMode);

                // An unlisted capability throws only after the first native call has already run.
                default:
                    throw new ArgumentOutOfRangeException("capability");
            }
        }

        /// <summary>
        /// Each result string is pre-sized to stringLen NUL characters before buffer.ToStruct fills
        /// the array. For example, BINNAMES with count 3 and 2-byte characters allocates 3 * 24 * 2
        /// = 144 bytes.
        /// </summary>
        private static string[] DeviceCapabilitiesStringArrayImpl(string device, string port, DC capability, int count, int stringLen, DEVMODE? devMode)
        {
            var res = new string[count];

            for (var i = 0; i < count; i++)
                res[i] = new string('\0', stringLen);

            using (var buffer = Alloc(count * stringLen * Marshal.SystemDefaultCharSize))
            {
                DeviceCapabilitiesImpl(device, port, capability, buffer.DangerousGetHandle(), devMode);

                buffer.ToStruct(res);
            }

            // Names shorter than their slot are padded with NULs, so the padding is trimmed from
            // the end and the text is left as it is.
            for (var i = 0; i < count; i++)
                res[i] = res[i].TrimEnd('\0');

            return res;
        }

        private static string DeviceCapabilitiesStringImpl(string device, string port, DC capability, int length, DEVMODE? devMode)
        {
            // The buffer holds length characters at the system character size, and ToStringUni
            // then reads a Unicode string from its start.
            using (var buffer = Alloc(length * Marshal.SystemDefaultCharSize))
            {
                DeviceCapabilitiesImpl(device, port, capability, buffer.DangerousGetHandle(), devMode);

                return buffer.ToStringUni();
            }
        }

        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        /// <exception cref="ArgumentException">Handle is invalid</exception>
        /// <exception cref="Win32Exception">Win32Exception</exception>
        public static void EndDoc(SafeHandle hPrintJobDC)
        {
            if (hPrintJobDC == null)
                throw new ArgumentNullException("hPrintJobDC");

            if (hPrintJobDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hPrintJobDC");

            // EndDoc succeeds only when the native result is greater than 0. Zero or a negative
            // value counts as failure.
            MustBeGreaterThan(EndDoc(hPrintJobDC.DangerousGetHandle()), 0);
        }

        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        /// <exception cref="ArgumentException">Handle is invalid</exception>
        /// <exception cref="Win32Exception">Win32Exception</exception>
        public static void EndPage(SafeHandle hPrintJobDC)
        {
            if (hPrintJobDC == null)
                throw new ArgumentNullException("hPrintJobDC");

            if (hPrintJobDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hPrintJobDC");

            // EndPage uses the same rule: a result of zero or below is failure.
            MustBeGreaterThan(EndPage(hPrintJobDC.DangerousGetHandle()), 0);
        }

        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        /// <exception cref="ArgumentException">Value cannot be empty.</exception>
        /// <remarks>Prefer to use DeviceCapabilities</remarks>
        /// <exception cref="Win32Exception">Win32Exception</exception>
        public static int FastDeviceCapabilities(string printerName, DC capability, IntPtr hBuffer, int defaultValue)
        {
            if (printerName == null) throw new ArgumentNullException("printerName");
            if (printerName == string.Empty) throw new ArgumentException("Value is empty", "printerName");

            // The port is not supplied by the caller; it comes from GetPrinterOutputPort. No
            // DEVMODE is passed, so the driver's current settings apply.
            var result = DeviceCapabilitiesImpl(printerName, GetPrinterOutputPort(), capability, hBuffer, null);

            // A native -1 is replaced by defaultValue. Callers in this class pass -1 as the
            // default, so -1 still marks failure to them.
            return result == -1 ? defaultValue : result;
        }

        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        /// <exception cref="ArgumentException">Value cannot be empty.</exception>
        /// <exception cref="ArgumentException">Handle is invalid</exception>
        /// <remarks>Prefer to use DeviceCapabilities</remarks>
        /// <exception cref="Win32Exception">Win32Exception</exception>
        public static int FastDeviceCapabilities(string printerName, DC capability, SafeHandle hBuffer, int defaultValue)
        {
            if (printerName == null) throw new ArgumentNullException("printerName");
            if (printerName == string.Empty) throw new ArgumentException("Value is empty", "printerName");
            if (hBuffer == null) throw new ArgumentNullException("hBuffer");
            // The handle is checked for null and then validity before being unwrapped and passed
            // to the IntPtr overload.
            if (hBuffer.IsInvalid) throw new ArgumentException("Handle is invalid", "hBuffer");

            return FastDeviceCapabilities(printerName, capability, hBuffer.DangerousGetHandle(), defaultValue);
        }

        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        public static void ForcePaperSize(PageSettings source, PaperSize value)
        {
            // The paper size is written in several places: the page settings, the printer's
            // default page settings, the printer's paper list, and finally the native DEVMODE.
            if (source == null) throw new ArgumentNullException("source");
            if (value == null) throw new ArgumentNullException("value");

            //System.Drawing.Printing.PageSettings.PaperSize.set
            source.PaperSize = value;

            //System.Drawing.Printing.PrinterSettings.PaperSizes
            source.PrinterSettings.DefaultPageSettings.PaperSize = value;
            // Appends value to the printer's paper list so that lookups in PaperSizes can find it.
            // Each call adds the entry again.
            source.PrinterSettings.PaperSizes.Add(value);

            //System.Drawing.Printing.PrinterSettings.DefaultPageSettings.PaperSize
            source.PrinterSettings.DefaultPageSettings.PaperSize = value;

            //System.Windows.Forms.PrintDialog.PaperSize
            var uiDevMode = GetDevMode(source.PrinterSettings);
            // The settings are round-tripped through the DEVMODE so that native dialogs reading
            // the hDevMode see the change too. PaperWidth and PaperLength are stored in tenths of a millimetre.
            uiDevMode.PaperWidth = (short)PrinterUnitConvert.Convert(value.Width, PrinterUnit.Display, PrinterUnit.TenthsOfAMillimeter);
            // Display units are hundredths of an inch; for example, a width of 850 (8.5 in)
            // becomes 2159 tenths of a millimetre. The short cast limits each side to 32767, about
            // 3.27 m.
            uiDevMode.PaperLength = (short)PrinterUnitConvert.Convert(value.Height, PrinterUnit.Display, PrinterUnit.TenthsOfAMillimeter);
            // Writes the changed DEVMODE back. It has to follow GetDevMode so that every field
            // except width and length keeps its current value.
            SetDevMode(source.PrinterSettings, uiDevMode);
        }

        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        public static DEVMODE GetDevMode(PrinterSettings printerSettings)
        {
            if (printerSettings == null)
                throw new ArgumentNullException("printerSettings");

            // GetHdevmode returns a new global memory handle that holds a copy of the settings'
            // DEVMODE.
            var hDevMode = printerSettings.GetHdevmode();
            // The struct is copied out while the block is locked, before the using block releases
            // the lock.
            using (var devModePtr = GlobalLock(hDevMode))
                return devModePtr.ToStruct<DEVMODE>();
        }

        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        public static DEVNAMES_VALUES GetDevNames(PrinterSettings printerSettings)
        {
            if (printerSettings == null)
                throw new ArgumentNullException("printerSettings");

            // The header's three offsets are read from the locked block. The Driver, Device and
            // Output strings are then read as ANSI at hDevMode plus each offset.
            var hDevMode = printerSettings.GetHdevmode();
            using (var devModePtr = GlobalLock(hDevMode))
            {
                var result = devModePtr.ToStruct<DEVNAMES>();

                /*
                typedef struct _devnames {  
                  WORD  wDriverOffset; 
                  WORD  wDeviceOffset; 
                  WORD  wOutputOffset; 
                  ... 
                } DEVNAMES, *LPDEVNAMES;  
                 */

                return new DEVNAMES_VALUES
                {
                    Driver = Add(hDevMode, result.DriverOffset).ToStringAnsi(),
                    Device = Add(hDevMode, result.DeviceOffset).ToStringAnsi(),
                    Output = Add(hDevMode, result.OutputOffset).ToStringAnsi()
                };
            }
        }

        /// <remarks>
        /// HARDCODED CONVERSION: 100d, see http://msdn.microsoft.com/en-us/library/system.drawing.printing.pagesettings.bounds.aspx
        /// </remarks>
        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        public static RectangleF GetPageSettingsBounds(PageSettings value, GraphicsUnit unit)
        {
            if (value == null) throw new ArgumentNullException("value");
            
            // Bounds are in hundredths of an inch, so dividing by 100 gives inches before
            // converting to unit. For example, a width of 850 gives 8.5 in, which is 215.9 mm.
            return new RectangleF(value.Bounds.X / 100f, value.Bounds.Y / 100f, value.Bounds.Width / 100f, value.Bounds.Height / 100f).Convert(GraphicsUnit.Inch, unit);
        }

        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        public static RectangleF GetPageSettingsOutputBounds(PageSettings source, GraphicsUnit unit)
        {
            if (source == null) throw new ArgumentNullException("source");

            // Setting PageUnit makes VisibleClipBounds report the printable area in the requested
            // unit. The graphics object is disposed when the method returns.
            using (var graphics = source.PrinterSettings.CreateMeasurementGraphics(true))
            {
                graphics.PageUnit = unit;

                // When IsPaperSourceRoll says the source is a roll, the height is reported as
                // positive infinity because the page has no fixed length.
                if (IsPaperSourceRoll(source))
                    return new RectangleF(0f, 0f, graphics.VisibleClipBounds.Width, float.PositiveInfinity);

                return new RectangleF(0f, 0f, graphics.VisibleClipBounds.Width, graphics.VisibleClipBounds.Height);
            }
        }

        public static SizeF GetPageSize(DEVMODE value, GraphicsUnit unit)
        {
            // DEVMODE stores paper width and length in tenths of a millimetre; for example, 2100
            // becomes 210 mm before conversion to unit.
            return new SizeF(value.PaperWidth / 10f, value.PaperLength / 10f).Convert(GraphicsUnit.Millimeter, unit);
        }

        public static PaperSize GetPaperSize(DEVMODE mode)
        {
            PaperSize papersize = null;
            // A stock size is looked up only when the PAPERSIZE field flag is set, by matching
            // RawKind to mode.Size. If that fails, or the flag is not set, a custom size is built
            // from the width and length.
            if ((mode.Fields & DM_Fields.PAPERSIZE) == DM_Fields.PAPERSIZE)
            {
                papersize = GetPaperSizes(mode).FirstOrDefault(p => p.RawKind == mode.Size);
            }

            // The fallback converts tenths of a millimetre to hundredths of an inch; for example,
            // a PaperWidth of 2100 becomes a Width of about 827.
            return papersize ?? new PaperSize
            {
                RawKind = 0,
                PaperName = "custom", //NOTE: important to be this so it can be overriden
                Width = PrinterUnitConvert.Convert(mode.PaperWidth, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display),
                Height = PrinterUnitConvert.Convert(mode.PaperLength, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display)
            };
        }

        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        /// <exception cref="ArgumentException">Value cannot be empty.</exception>
        public static PaperSize[] GetPaperSizes(DEVMODE mode)
        {
            // The DEVMODE's DeviceName is used as the printer name for the capability queries.
            return GetPaperSizes(mode.DeviceName);
        }

        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        /// <exception cref="ArgumentException">Value cannot be empty.</exception>
        public static PaperSize[] GetPaperSizes(string printerName)
        {
            if (printerName == null) throw new ArgumentNullException("printerName");
            if (printerName == string.Empty) throw new ArgumentException("Value is empty", "printerName");

            // The first pass with no buffer returns the number of paper names. A -1 result gives
            // an empty array instead of an exception.
            var count = FastDeviceCapabilities(printerName, DC.PAPERNAMES, IntPtr.Zero, -1);
            if (count == -1)
                return new PaperSize[0];

            // Input a byte buffer large enough to handle the maximum number of Paper Names
            const int namelen = 64; // PaperNames returned is Unicode
            // Each name occupies a fixed 64-character slot; with 2-byte characters that is 128
            // bytes, so 10 papers need 1280 bytes. checked makes an overflowing size throw rather
            // than wrap.
            var buflen = namelen * Marshal.SystemDefaultCharSize;
            using (var names = AllocImpl(checked(buflen * count), MemoryAllocationType.CoMemTask))
            {
                FastDeviceCapabilities(printerName, DC.PAPERNAMES, names, -1);
                // The count check runs only in debug builds. Release builds assume the kinds and
                // sizes lists have as many entries as the names list.
                Debug.Assert(FastDeviceCapabilities(printerName, DC.PAPERS, IntPtr.Zero, -1) == count, "Not the same number of paper kinds as paper names?");

                // Paper kinds are 2-byte WORDs, so count entries need 2 * count bytes.
                using (var kinds = AllocImpl(2 * count, MemoryAllocationType.CoMemTask)) // HLP: WORD             = 2 bytes
                {
                    FastDeviceCapabilities(printerName, DC.PAPERS, kinds, -1);
                    Debug.Assert(FastDeviceCapabilities(printerName, DC.PAPERSIZE, IntPtr.Zero, -1) == count, "Not the same number of paper kinds as paper names?");

                    // Each size is a pair of 32-bit integers, so entry i sits at byte i * 8, with
                    // its height 4 bytes further on.
                    using (var sizes = AllocImpl(8 * count, MemoryAllocationType.CoMemTask)) // HLP: POINT is 2x32-bit: 4+4 = 8
                    {
                        FastDeviceCapabilities(printerName, DC.PAPERSIZE, sizes, -1);

                        var papers = new PaperSize[count];
                        for (var i = 0; i < count; i++)
                        {
                            // Slot i starts at byte buflen * i. Only the text up to the first NUL
                            // is kept, because shorter names are padded.
                            var name = names.ToStringAuto(buflen * i, namelen);
                            var index_0 = name.IndexOf('\0');
                            if (index_0 > -1)
                                name = name.Substring(0, index_0);

                            // The kind for entry i is read from byte i * 2 as a 16-bit value, so
                            // kinds above 32767 read as negative.
                            var kind = kinds.ReadInt16(i * 2);

                            // Widths and heights come in tenths of a millimetre and are converted
                            // to the hundredths of an inch that PaperSize uses.
                            var width = sizes.ReadInt32(i * 8);
                            var height = sizes.ReadInt32(i * 8 + 4);

                            papers[i] = new PaperSize()
                            {
                                RawKind = kind,
                                PaperName = name,
                                Width = PrinterUnitConvert.Convert(width, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display),
                                Height = PrinterUnitConvert.Convert(height, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display)
                            };
                        }

                        return papers;
                    }
                }
            }
        }

        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        /// <exception cref="ArgumentException">Value cannot be empty.</exception>
        public static PaperSource[] GetPaperSources(DEVMODE mode)
        {
            return GetPaperSources(mode.DeviceName);
        }

        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        /// <exception cref="ArgumentException">Value cannot be empty.</exception>
        public static PaperSource[] GetPaperSources(string printerName)
        {
            if (printerName == null) throw new ArgumentNullException("printerName");
            if (printerName == string.Empty) throw new ArgumentException("Value is empty", "printerName");

            // This follows the same two-pass pattern as paper sizes, except that bin names use
            // 24-character slots and bins have no size list.
            var count = FastDeviceCapabilities(printerName, DC.BINNAMES, IntPtr.Zero, -1);
            if (count == -1) return new PaperSource[0]; // something went wrong

            // Input a byte buffer large enough to handle the maximum number of Bin Names
            const int namelen = 24;
            var buflen = namelen * Marshal.SystemDefaultCharSize;
            using (var names = AllocImpl(checked(buflen * count), MemoryAllocationType.CoMemTask))
            {
                FastDeviceCapabilities(printerName, DC.BINNAMES, names, -1);
                Debug.Assert(FastDeviceCapabilities(printerName, DC.BINS, IntPtr.Zero, -1) == count, "Not the same number of bin kinds as bin names?");

                // Input a WORD (16 bits) buffer large enough to handle the maximum number of paper kinds associated with the Bins
                using (var kinds = AllocImpl(2 * count, MemoryAllocationType.CoMemTask)) // HLP: WORD             = 2 bytes
                {
                    FastDeviceCapabilities(printerName, DC.BINS, kinds, -1);

                    var sources = new PaperSource[count];
                    for (var i = 0; i < count; i++)
                    {
                        var name = names.ToStringAuto(buflen * i, namelen);
                        var index_0 = name.IndexOf('\0');
                        if (index_0 > -1)
                            name = name.Substring(0, index_0);

                        // The kind is read at byte 2 * i through the raw pointer of the kinds
                        // buffer.
                        var kind = kinds.DangerousGetHandle().ReadInt16(2 * i);

                        sources[i] = new PaperSource { RawKind = kind, SourceName = name };
                    }

                    return sources;
                }
            }
        }

        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        public static RectangleF GetPrintableArea(PageSettings value, GraphicsUnit unit)
        {
            if (value == null) throw new ArgumentNullException("value");
            
            return new RectangleF(
                value.PrintableArea.X / 100f,
                value.PrintableArea.Y / 100f,
                value.PrintableArea.Width / 100f,
                value.PrintableArea.Height / 100f
                ).Convert(GraphicsUnit.Inch, unit);
        }

        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        public static PrinterResolution GetPrinterResolution(DEVMODE mode)
        {
            // The list always starts with four preset entries, followed by any resolutions the
            // driver enumerates. The first entry that matches is returned.
            var list = GetPrinterResolutions(mode);

            foreach (var res in list)
            {
                // When PrintQuality is not negative and both the PRINTQUALITY and YRESOLUTION
                // flags are set, PrintQuality is read as an X resolution. An entry must then match
                // both X and Y; for example, 600 and 600 matches an enumerated (600, 600).
                if (((DMRES)mode.PrintQuality) >= 0 && ((mode.Fields & DM_Fields.PRINTQUALITY) == DM_Fields.PRINTQUALITY) && ((mode.Fields & DM_Fields.YRESOLUTION) == DM_Fields.YRESOLUTION))
                {
                    if ((int)res.X == (int)(DMRES)mode.PrintQuality && res.Y == mode.YResolution)
                        return res;
                }
                else
                {
                    // Otherwise, when only PRINTQUALITY is set, PrintQuality is compared with each
                    // entry's Kind, which can match only one of the four preset entries.
                    if ((mode.Fields & DM_Fields.PRINTQUALITY) == DM_Fields.PRINTQUALITY)
                    {
                        if ((int)res.Kind == (int)(DMRES)mode.PrintQuality)
                            return res;
                    }
                }
            }

            // otherwise - assume that the printer supports the resolution with dots-per-inch fix
            return new PrinterResolution
            {
                Kind = PrinterResolutionKind.Custom,
                X = (int)(DMRES)mode.PrintQuality,
                Y = mode.YResolution
            };
        }

        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        /// <exception cref="ArgumentException">Value cannot be empty.</exception>
        public static PrinterResolution[] GetPrinterResolutions(DEVMODE mode)
        {
            return GetPrinterResolutions(mode.DeviceName);
        }

        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        /// <exception cref="ArgumentException">Value cannot be empty.</exception>
        public static PrinterResolution[] GetPrinterResolutions(string printerName)
        {
            if (printerName == null) throw new ArgumentNullException("printerName");
            if (printerName == string.Empty) throw new ArgumentException("Value is empty", "printerName");

            // A failed query (-1) is treated as zero enumerated resolutions, so only the four
            // presets are returned.
            var count = FastDeviceCapabilities(printerName, DC.ENUMRESOLUTIONS, IntPtr.Zero, -1);
            if (count == -1)
                count = 0;

            // The four preset kinds fill indexes 0 to 3 with Y = -1, and the enumerated entries
            // start at index 4; for example, count 2 gives an array of length 6.
            var list = new PrinterResolution[count + 4];
            list[0] = new PrinterResolution { Kind = PrinterResolutionKind.High, X = (int)DMRES.HIGH, Y = -1 };
            list[1] = new PrinterResolution { Kind = PrinterResolutionKind.Medium, X = (int)DMRES.MEDIUM, Y = -1 };
            list[2] = new PrinterResolution { Kind = PrinterResolutionKind.Low, X = (int)DMRES.LOW, Y = -1 };
            list[3] = new PrinterResolution { Kind = PrinterResolutionKind.Draft, X = (int)DMRES.DRAFT, Y = -1 };

            // Get resolutions
            if (count > 0)
            {
                // Each resolution is two 32-bit integers, so entry i is read as X at byte i * 8
                // and Y at byte i * 8 + 4.
                using (var huge = AllocImpl(checked(8 * count), MemoryAllocationType.CoMemTask))
                {
                    FastDeviceCapabilities(printerName, DC.ENUMRESOLUTIONS, huge, -1);

                    for (var i = 0; i < count; i++)
                    {
                        var x = huge.ReadInt32(i * 8);
                        var y = huge.ReadInt32(i * 8 + 4);

                        list[i + 4] = new PrinterResolution { Kind = PrinterResolutionKind.Custom, X = x, Y = y };
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Returns: <c>true</c> when pageSettings.PrinterSettings.PaperSources.Cout == 1 and .PaperSources[0].SourceName ends with " Roll"; otherwise <c>false</c>.
        /// </summary>
        /// <remarks>
        /// This sucks. But there isn't a 100% reliable indicator when the source is a roll or cut sheet. Socket 803, for instance, adds 1 paper source,
        /// not 2 (1 roll, 1 cut-sheet) as you might think a printer with both settings would work.
        /// See http://social.msdn.microsoft.com/Forums/en-US/dotnetfx/thread/8d92bbcd-df8d-4a21-91aa-3f2b67024a12
        /// </remarks>
        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        [Obsolete("This method is unreliable")]
        public static bool IsPaperSourceRoll(PageSettings pageSettings)
        {
            if (pageSettings == null) throw new ArgumentNullException("pageSettings");

            return pageSettings.PrinterSettings.PaperSources.Count == 1 && pageSettings.PrinterSettings.PaperSources[0].SourceName.EndsWith(" Roll", StringComparison.OrdinalIgnoreCase);
        }

        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        /// <exception cref="ArgumentException">Handle is invalid</exception>
        /// <exception cref="Win32Exception">Win32Exception</exception>
        public static void PrintWindow(IntPtr hWnd, SafeHandle hDC)
        {
            // The window handle is not validated; only the device context is checked for null and
            // validity.
            if (hDC == null)
                throw new ArgumentNullException("hDC");

            if (hDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hDC");

            // PW.CLIENTONLY is fixed, and a false result from the native call is treated as
            // failure.
            MustEqual(PrintWindow(hWnd, hDC.DangerousGetHandle(), PW.CLIENTONLY), true);
        }

        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        /// <exception cref="ArgumentException">Handle is invalid</exception>
        public static string ReadOneDevName(SafeHandle hDevNames, ushort slot)
        {
            /*
            typedef struct _devnames {  
               WORD  wDriverOffset; > slot 0 (0x0000)
               WORD  wDeviceOffset; > slot 1 (0x0002)
               WORD  wOutputOffset; > slot 2 (0x0004)
               WORD  wDefault;      > slot 3 (0x0006)
               ...
             } DEVNAMES, *LPDEVNAMES;  
             */

            if (hDevNames == null) throw new ArgumentNullException("hDevNames");
            if (hDevNames.IsInvalid) throw new ArgumentException("Handle is invalid", "hDevNames");

            // The WORD for the slot is at byte slot * 2. Its value is multiplied by the character
            // size, so it counts characters; for example, slot 1 holding 20 points 40 bytes in
            // with 2-byte characters.
            var offset = Marshal.SystemDefaultCharSize * hDevNames.ReadInt16(slot * 2);

            // The string is read as Unicode starting at that offset.
            return hDevNames.Add(offset).ToStringUni();
        }

        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        /// <exception cref="ArgumentException">Handle is invalid</exception>
        /// <exception cref="Win32Exception">Win32Exception</exception>
        public static int SetAbortProc(SafeHandle hPrintJobDC, AbortProc abortProc)
        {
            if (hPrintJobDC == null)
                throw new ArgumentNullException("hPrintJobDC");

            if (hPrintJobDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hPrintJobDC");

            // The native result is returned only when it is greater than 0. Zero or a negative
            // value counts as failure.
            return MustBeGreaterThan(SetAbortProc(hPrintJobDC.DangerousGetHandle(), abortProc), 0);
        }

        /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
        public static void SetDevMode(PrinterSettings printerSettings, DEVMODE value)
        {
            if (printerSettings == null)
                throw new ArgumentNullException("printerSettings");

            // The settings' DEVMODE is copied into a fresh global block, which is locked and
            // overwritten with value.
            var hDevMode = printerSettings.GetHdevmode();
            using (var devModePtr = GlobalLock(hDevMode))
            {
                MarshalSafe.StructToPtr(value, devModePtr, false);
                // SetHdevmode loads the overwritten block back into printerSettings while the
                // block is still locked, so the new values take effect in the managed settings.
                printerSettings.SetHdevmode(hDevMode);
            }
        }
    }
}
