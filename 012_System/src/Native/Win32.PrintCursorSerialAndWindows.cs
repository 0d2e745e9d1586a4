/*
 * Wraps Win32 calls for printing, cursors, the date-time picker control, serial ports, windows,
 * MS-DOS device names, icons and COM as static methods of the partial Win32 class. Most wrappers
 * reject a null or invalid SafeHandle with an argument exception. They then call a native overload
 * of the same or an underscored name through DangerousGetHandle and pass its result to MustEqual,
 * MustNotEqual or MustBeGreaterThan against the success value. Several lookups come in pairs: a
 * Try form that reports failure as false, and a plain form built on it that throws
 * InvalidOperationException. The serial helpers chain together: CommDisableAbortOnError opens a
 * port, clears pending errors, reads the DCB with retries and writes it back with AbortOnError
 * turned off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace System.Native
{
    public static partial class Win32
    {
        #region winbase.h

        /// <summary>
        /// Fills size bytes at the address with zeros by forwarding to the native overload that
        /// takes the size as a pointer-sized value. A size of zero is rejected up front, so a call
        /// that would do nothing is treated as a caller mistake.
        /// </summary>
        public static void ZeroMemory(nint value, uint size)
        {
            if (size < 1) { throw new ArgumentOutOfRangeException("size", "Value must be greater than zero."); }
            ZeroMemory(value, new IntPtr(size));
        }

        /// <summary>
        /// Checks the handle, then passes its raw address to the nint overload, which applies the
        /// same non-zero size rule. The handle must stay alive for the call, since
        /// DangerousGetHandle does not add a reference.
        /// </summary>
        public static void ZeroMemory(SafeHandle value, uint size)
        {
            if (value == null) { throw new ArgumentNullException("value"); }
            if (value.IsInvalid) { throw new ArgumentException("Handle is invalid", "value"); }
            ZeroMemory(value.DangerousGetHandle(), size);
        }

        #endregion
        #region winprint.h

        /// <summary>
        /// Asks the window to draw itself into the given device context. PW.CLIENTONLY limits the
        /// copy to the client area, so borders, caption and menu are left out.
        /// </summary>
        public static void PrintWindow(nint hWnd, SafeHandle hDC)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }
            MustEqual(PrintWindow(hWnd, hDC.DangerousGetHandle(), PW.CLIENTONLY), true);
        }

        /// <summary>
        /// Ends a print job started with StartDoc. The GDI print calls wrapped here report success
        /// as a positive value, which is why each is checked against zero with MustBeGreaterThan.
        /// </summary>
        public static void EndDoc(SafeHandle hPrintJobDC)
        {
            if (hPrintJobDC == null) { throw new ArgumentNullException("hPrintJobDC"); }
            if (hPrintJobDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hPrintJobDC"); }
            MustBeGreaterThan(EndDoc(hPrintJobDC.DangerousGetHandle()), 0);
        }
        /// <summary>
        /// Closes the page opened by StartPage. Every StartPage in a job is expected to be matched
        /// by one EndPage before the next page or EndDoc.
        /// </summary>
        public static void EndPage(SafeHandle hPrintJobDC)
        {
            if (hPrintJobDC == null) { throw new ArgumentNullException("hPrintJobDC"); }
            if (hPrintJobDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hPrintJobDC"); }
            MustBeGreaterThan(EndPage(hPrintJobDC.DangerousGetHandle()), 0);
        }
        /// <summary>
        /// Installs the callback GDI polls during spooling to ask whether the job should go on. It
        /// is set on the printer DC before StartDoc, and the delegate must stay referenced for the
        /// whole job because native code holds only a function pointer to it.
        /// </summary>
        public static int SetAbortProc(SafeHandle hPrintJobDC, AbortProc abortProc)
        {
            if (hPrintJobDC == null) { throw new ArgumentNullException("hPrintJobDC"); }
            if (hPrintJobDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hPrintJobDC"); }
            return MustBeGreaterThan(SetAbortProc(hPrintJobDC.DangerousGetHandle(), abortProc), 0);
        }

        /// <summary>
        /// Begins a print job on the DC and returns the job identifier, which is positive on
        /// success. The DOCINFO is passed by reference so the native side reads it in place.
        /// </summary>
        public static int StartDoc(SafeHandle hPrintJobDC, ref DOCINFO docInfo)
        {
            if (hPrintJobDC == null) { throw new ArgumentNullException("hPrintJobDC"); }
            if (hPrintJobDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hPrintJobDC"); }
            return MustBeGreaterThan(StartDoc(hPrintJobDC.DangerousGetHandle(), ref docInfo), 0);
        }
        /// <summary>
        /// Opens a new page; drawing on the printer DC between this and EndPage lands on that page.
        /// </summary>
        public static void StartPage(SafeHandle hPrintJobDC)
        {
            if (hPrintJobDC == null) { throw new ArgumentNullException("hPrintJobDC"); }
            if (hPrintJobDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hPrintJobDC"); }
            MustBeGreaterThan(StartPage(hPrintJobDC.DangerousGetHandle()), 0);
        }
        /// <summary>
        /// Cancels the current print job instead of ending it with EndDoc. Unlike the other print
        /// calls, AbortDoc reports failure as -1 rather than zero or less, hence the different
        /// check.
        /// </summary>
        public static void AbortDoc(SafeHandle hPrintJobDC)
        {
            if (hPrintJobDC == null) { throw new ArgumentNullException("hPrintJobDC"); }
            if (hPrintJobDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hPrintJobDC"); }
            MustNotEqual(AbortDoc(hPrintJobDC.DangerousGetHandle()), -1);
        }

        /// <summary>
        /// Reads one string from a DEVNAMES block. The block starts with 16-bit offsets, and slot
        /// picks which one, so its byte position is slot * 2. The stored offset counts characters,
        /// so it is scaled by the system character size to get bytes. For example, slot 1 holding
        /// 20 with 2-byte characters gives byte 40, and the Unicode string is read from the block
        /// start plus 40.
        /// </summary>
        public static string ReadOneDevName(SafeHandle hDevNames, ushort slot)
        {
            if (hDevNames == null) { throw new ArgumentNullException("hDevNames"); }
            if (hDevNames.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDevNames"); }
            int offset = Marshal.SystemDefaultCharSize * Marshal.ReadInt16(hDevNames.DangerousGetHandle(), slot * 2);
            return PtrToStringUni(SafeHandleExtends.Add(hDevNames, offset));
        }

        /// <summary>
        /// DEVMODE paper dimensions are stored in tenths of a millimetre, so dividing by 10 yields
        /// millimetres before converting to the requested unit. For example, a PaperWidth of 2100
        /// becomes 210 mm.
        /// </summary>
        public static SizeF GetPageSize(DEVMODE value, GraphicsUnit unit)
        {
            return GraphicsUnitConverter.Convert(new SizeF(value.PaperWidth / 10.0f, value.PaperLength / 10.0f), GraphicsUnit.Millimeter, unit);
        }


        #endregion
        #region winuser.h

        #region Clipping methods

        /// <summary>
        /// Confines the mouse pointer to the rectangle, given in screen coordinates. The Rectangle
        /// converts implicitly to a RECT, which is passed by reference to the native call.
        /// </summary>
        public static void ClipCursor(Rectangle rectangle)
        {
            RECT rect = rectangle;
            MustEqual(ClipCursor(ref rect), true);
        }

        #endregion
        #region Cursor methods

        /// <summary>
        /// Builds a cursor from a colour bitmap in which one colour is treated as transparent. The
        /// bitmap size is read first, then CreateCursorMaskBitmaps turns the pixels into an AND
        /// mask and a colour mask. Those two bitmaps fill an ICONINFO with fIcon false, which marks
        /// the result as a cursor whose hotspot is the given point. The native handle is wrapped in
        /// a SafeCursorHandle that owns it.
        /// </summary>
        public static SafeHandle CreateCursor(nint hInstance, int xHotspot, int yHotspot, SafeHandle hSourceBitmap, Color transparentColor)
        {
            SafeHandle andMask, xorMask;
            Size size = GetBitmapSize(hSourceBitmap);
            CreateCursorMaskBitmaps(hSourceBitmap, size, transparentColor, out andMask, out xorMask);
            // The native CreateCursor takes raw mask bits, not bitmaps, so the cursor is made from
            // the two mask bitmaps by CreateIconIndirect.
            ICONINFO iconInfo = new ICONINFO { fIcon = false, xHotspot = xHotspot, yHotspot = yHotspot,
                hbmMask = andMask.DangerousGetHandle(), hBitmapColor = xorMask.DangerousGetHandle() };
            nint hCursor = MustNotEqual(CreateIconIndirect(ref iconInfo), IntPtr.Zero);
            return new SafeCursorHandle(hCursor, true);
        }

        /// <summary>
        /// Produces the two bitmaps a colour cursor needs, each the size of the source, made
        /// compatible with the screen DC. Three memory DCs are created: one holds the source, one
        /// the AND mask and one the colour mask. Each pixel is then classified individually. The
        /// nested using blocks dispose the DCs in reverse order of creation, and each SelectObject
        /// back to the old object takes the mask bitmaps and the source out of their DCs before
        /// those DCs go away.
        /// </summary>
        private static void CreateCursorMaskBitmaps(SafeHandle hBitmap, Size size, COLORREF transparentColor, out SafeHandle hAndMaskBitmap, out SafeHandle hXorMaskBitmap)
        {
            using (SafeHandle screenDC = GetDC())
            {
                hAndMaskBitmap = CreateCompatibleBitmap(screenDC, size.Width, size.Height);
                hXorMaskBitmap = CreateCompatibleBitmap(screenDC, size.Width, size.Height);
                using (SafeHandle hDC = CreateCompatibleDC(screenDC))
                {
                    using (SafeHandle m_old1 = SelectObject(hDC, hBitmap))
                    {
                        using (SafeHandle maskDC = CreateCompatibleDC(screenDC))
                        {
                            using (SafeHandle m_old2 = SelectObject(maskDC, hAndMaskBitmap))
                            {
                                using (SafeHandle xorMaskDC = CreateCompatibleDC(screenDC))
                                {
                                    using (SafeHandle m_old3 = SelectObject(xorMaskDC, hXorMaskBitmap))
                                    {
                                        nint hROP_DC = hDC.DangerousGetHandle();
                                        nint hMask_DC = maskDC.DangerousGetHandle();
                                        nint hXorMask_DC = xorMaskDC.DangerousGetHandle();

                                        // Per the Win32 cursor rule, the screen is ANDed with the
                                        // mask and then XORed with the colour bitmap. A white mask
                                        // pixel with a black colour pixel leaves the screen
                                        // unchanged, which makes that pixel transparent. A black
                                        // mask pixel with the source colour replaces the screen
                                        // with that colour.
                                        COLORREF on = RGB(255, 255, 255);
                                        COLORREF off = RGB(0, 0, 0);

                                        // Draw the bitmap to the device context
                                        for (int x = 0; x < size.Width; x++)
                                        {
                                            // Every pixel takes one GetPixel and two SetPixel
                                            // calls. For a 32 by 32 bitmap that is 1024 pixels and
                                            // 3072 GDI calls, so the cost grows with the area of
                                            // the bitmap.
                                            for (int y = 0; y < size.Height; y++)
                                            {
                                                COLORREF eachPixel = GetPixel(hROP_DC, x, y);
                                                // Only an exact colour match counts as transparent;
                                                // a pixel differing in a single channel is kept
                                                // opaque.
                                                if (eachPixel == transparentColor)
                                                {
                                                    SetPixel(hMask_DC, x, y, on);
                                                    SetPixel(hXorMask_DC, x, y, off);
                                                }
                                                else
                                                {
                                                    SetPixel(hMask_DC, x, y, off);
                                                    SetPixel(hXorMask_DC, x, y, eachPixel);
                                                }
                                            }
                                        }

                                        // push object and ensure it gets popped back to maintain balance of stack
                                        SelectObject(xorMaskDC, m_old3);
                                    }
                                }
                                // push object and ensure it gets popped back to maintain balance of stack
                                SelectObject(maskDC, m_old2);
                            }
                        }
                        // push object and ensure it gets popped back to maintain balance of stack
                        SelectObject(hDC, m_old1);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the handle of the current cursor. A zero result, meaning no cursor is set, is
        /// passed to MustNotEqual rather than returned.
        /// </summary>
        public static nint GetCursor()
        {
            return MustNotEqual(GetCursor_(), IntPtr.Zero);
        }
        /// <summary>
        /// Reads the pointer position in screen coordinates into a POINT and converts it to a
        /// Point.
        /// </summary>
        public static Point GetCursorPos()
        {
            POINT point;
            MustEqual(GetCursorPos(out point), true);
            return point;
        }

        /// <summary>
        /// Loads a system cursor by its numeric identifier. The IDC value is cast into a pointer
        /// because the native call accepts either a name pointer or a small integer id in the same
        /// parameter.
        /// </summary>
        public static nint LoadCursor(nint hInstance, IDC cursorId)
        {
            return LoadCursor_(hInstance, new IntPtr((int)cursorId));
        }
        /// <summary>
        /// Loads a cursor resource by name from the given module. Unlike most wrappers here, a zero
        /// result is returned unchecked.
        /// </summary>
        public static nint LoadCursor(nint hInstance, string cursorName)
        {
            return LoadCursor_(hInstance, cursorName);
        }

        /// <summary>
        /// Moves the pointer to the point, given in screen coordinates.
        /// </summary>
        public static void SetCursorPos(Point value)
        {
            MustEqual(SetCursorPos(value.X, value.Y), true);
        }

        public static void ShowCursor(bool show)
        {
            // The native call returns the new display counter; a hide that takes it below zero
            // is normal, so the counter is not treated as a failure.
            ShowCursor_(show);
        }

        #endregion
        #region DateTimePicker methods

        /// <summary>
        /// Uses the control's Handle, which makes the control create its window if it has none yet,
        /// and then queries that window.
        /// </summary>
        public static DATETIMEPICKERINFO GetDateTimePickerInfo(DateTimePicker value)
        {
            if (value == null) { throw new ArgumentNullException("value"); }
            return GetDateTimePickerInfo(value.Handle);
        }
        /// <summary>
        /// Sends DTM_GETDATETIMEPICKERINFO to the control, which fills a structure in unmanaged
        /// memory. Size must be set to the structure's byte size before sending, because the
        /// control checks that field. The struct is copied into memory from Alloc, the message
        /// receives that memory as its lParam, and the filled result is read back with PtrToStruct
        /// inside the using block, before the memory is disposed.
        /// </summary>
        public static DATETIMEPICKERINFO GetDateTimePickerInfo(nint hDateTimePicker)
        {
            DATETIMEPICKERINFO value = new DATETIMEPICKERINFO { Size = Marshal.SizeOf(typeof(DATETIMEPICKERINFO)) };
            DATETIMEPICKERINFO result;
            using (SafeHandle memory = Alloc(value, true))
            {
                SendMessage(hDateTimePicker, MSG.DTM_GETDATETIMEPICKERINFO, null, memory);
                result = PtrToStruct<DATETIMEPICKERINFO>(memory);
            }
            return result;
        }

        #endregion
        #region Serial Port Support (Direct from Serial port docs)

        /// <summary>
        /// Returns the modem control-register flags of the serial port opened as hFile.
        /// </summary>
        public static MS GetCommModemStatus(SafeHandle hFile)
        {
            if (hFile == null) { throw new ArgumentNullException("hFile"); }
            if (hFile.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFile"); }
            MS pModemStat;
            MustEqual(GetCommModemStatus(hFile.DangerousGetHandle(), out pModemStat), true);
            return pModemStat;
        }

        /// <summary>
        /// Queries the driver's capabilities for the port into a fresh COMMPROP passed by
        /// reference.
        /// </summary>
        public static COMMPROP GetCommProperties(SafeHandle hFile)
        {
            if (hFile == null) { throw new ArgumentNullException("hFile"); }
            if (hFile.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFile"); }
            COMMPROP commProp = new COMMPROP();
            MustEqual(GetCommProperties(hFile.DangerousGetHandle(), ref commProp), true);
            return commProp;
        }

        /// <summary>
        /// Reads the port's current control settings. Size is set to the DCB byte size first so the
        /// structure is self-describing when passed to the native call.
        /// </summary>
        public static DCB GetCommState(SafeHandle hFile)
        {
            if (hFile == null) { throw new ArgumentNullException("hFile"); }
            if (hFile.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFile"); }
            DCB result = new DCB { Size = Marshal.SizeOf(typeof(DCB)) };
            MustEqual(GetCommState(hFile.DangerousGetHandle(), ref result), true);
            return result;
        }

        /// <summary>
        /// Returns the native success value directly instead of checking it, so callers must test
        /// the bool themselves. The same holds for the other serial setters below.
        /// </summary>
        public static bool ClearCommBreak(SafeHandle hFile)
        {
            if (hFile == null) { throw new ArgumentNullException("hFile"); }
            if (hFile.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFile"); }
            return ClearCommBreak(hFile.DangerousGetHandle());
        }
        /// <summary>
        /// Clears the port's error state and returns the error flags and the port status through
        /// the two ref arguments.
        /// </summary>
        public static bool ClearCommError(SafeHandle hFile, ref CE errors, ref COMSTAT stat)
        {
            if (hFile == null) { throw new ArgumentNullException("hFile"); }
            if (hFile.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFile"); }
            return ClearCommError(hFile.DangerousGetHandle(), ref errors, ref stat);
        }
        /// <summary>
        /// This function is provided to set or clear the communications error flags after reporting them.
        /// The function fills the buffer pointed to by lpStat with a COMSTAT structure.
        /// </summary>
        public static bool ClearCommError(SafeHandle hFile, ref CE errors, nint stat)
        {
            if (hFile == null) { throw new ArgumentNullException("hFile"); }
            if (hFile.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFile"); }
            return ClearCommError(hFile.DangerousGetHandle(), ref errors, stat);
        }
        /// <summary>
        /// Suspends transmission and holds the line in the break state until ClearCommBreak is
        /// called.
        /// </summary>
        public static bool SetCommBreak(SafeHandle hFile)
        {
            if (hFile == null) { throw new ArgumentNullException("hFile"); }
            if (hFile.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFile"); }
            return SetCommBreak(hFile.DangerousGetHandle());
        }
        /// <summary>
        /// Selects which serial events the port reports to a later wait on its events.
        /// </summary>
        public static bool SetCommMask(SafeHandle hFile, EV evtMask)
        {
            if (hFile == null) { throw new ArgumentNullException("hFile"); }
            if (hFile.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFile"); }
            return SetCommMask(hFile.DangerousGetHandle(), evtMask);
        }
        /// <summary>
        /// Applies the DCB settings to the port. Pending line errors can make this fail, which is
        /// why CommDisableAbortOnError clears them first.
        /// </summary>
        public static bool SetCommState(SafeHandle hFile, ref DCB dcb)
        {
            if (hFile == null) { throw new ArgumentNullException("hFile"); }
            if (hFile.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFile"); }
            return SetCommState(hFile.DangerousGetHandle(), ref dcb);
        }
        /// <summary>
        /// This structure is used by the SetCommTimeouts function. The timeout is measured in milliseconds, and is used during ReadFile and WriteFile operations. 
        /// </summary>
        public static bool SetCommTimeouts(SafeHandle hFile, ref COMMTIMEOUTS commTimeouts)
        {
            if (hFile == null) { throw new ArgumentNullException("hFile"); }
            if (hFile.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFile"); }
            return SetCommTimeouts(hFile.DangerousGetHandle(), ref commTimeouts);
        }

        /// <summary>
        /// Turns a port name into a path for CreateFile. A trailing colon is added if missing.
        /// Names of exactly five characters after that, such as "COM1" becoming "COM1:", are used
        /// as they are. Any other length gets the \\.\ device prefix, so "COM12" becomes
        /// "\\.\COM12:". The prefix check ignores case, so "com3" is also accepted.
        /// </summary>
        private static string GetSerialPortPath(string portName)
        {
            if (portName == null) { throw new ArgumentNullException("portName"); }
            if (portName == String.Empty) { throw new ArgumentException("Value is empty", "portName"); }
            if (!portName.StartsWith("COM", StringComparison.CurrentCultureIgnoreCase))
            {
                throw new ArgumentException(String.Format("Invalid Serial Port \"{0}\"", portName), "portName");
            }
            if (portName[portName.Length - 1] != ':') { portName += ":"; }
            return portName.Length == 5 ? portName : ("\\\\.\\" + portName);
        }

        /// <summary>
        /// Retries the retrying overload up to five times with 10 inner retries each. The loop
        /// tests and then decrements the counter, so it runs for counts 5 through 1. After every
        /// failed attempt it sleeps 2000 ms, including the fifth, so a port that never succeeds
        /// costs about ten seconds of sleeps plus the attempts themselves. A success stops the loop
        /// at once and is followed by a further 500 ms pause before true is returned.
        /// </summary>
        public static bool CommDisableAbortOnError(string portName)
        {
            if (portName == null) { throw new ArgumentNullException("portName"); }
            if (portName == String.Empty) { throw new ArgumentException("Value is empty", "portName"); }
            bool result = false;
            int tries = 5;
            while (tries-- > 0 && !(result = CommDisableAbortOnError(portName, 10))) { Thread.Sleep(2000); }
            if (result) { Thread.Sleep(500); }
            return result;
        }
        /// <summary>
        /// Clears the port's errors and discards the reported flags.
        /// </summary>
        public static bool ClearCommError(SafeHandle hFile)
        {
            if (hFile == null) { throw new ArgumentNullException("hFile"); }
            if (hFile.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFile"); }
            CE errors;
            return ClearCommError(hFile, out errors);
        }
        /// <summary>
        /// Starts errors at zero and passes a zero pointer for the status, so only the error flags
        /// are filled and no COMSTAT is written.
        /// </summary>
        public static bool ClearCommError(SafeHandle hFile, out CE errors)
        {
            if (hFile == null) { throw new ArgumentNullException("hFile"); }
            if (hFile.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFile"); }
            errors = 0;
            return ClearCommError(hFile.DangerousGetHandle(), ref errors, IntPtr.Zero);
        }
        /// <summary>
        /// Calls GetCommState until it succeeds, sleeping 100 ms between tries. Because tries is
        /// compared before being incremented, the native call runs at most retries + 1 times. With
        /// retries = 10 that is 11 calls and 10 sleeps, and with retries = 0 it is a single call.
        /// On failure serialDevice holds whatever the last attempt left in it.
        /// </summary>
        public static bool GetCommState(SafeHandle hFile, int retries, out DCB serialDevice)
        {
            if (hFile == null) { throw new ArgumentNullException("hFile"); }
            if (hFile.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFile"); }
            serialDevice = new DCB { Size = Marshal.SizeOf(typeof(DCB)) };
            bool result;
            int tries = 0;
            while (!(result = GetCommState(hFile.DangerousGetHandle(), ref serialDevice)) && tries++ < retries)
            {
                Thread.Sleep(100);
            }
            return result;
        }
        /// <summary>
        /// Follows the same retry pattern as the GetCommState overload, up to retries + 1 attempts
        /// with 100 ms pauses. The DCB is taken by value and passed by reference from the local
        /// copy, so the caller's structure is not changed.
        /// </summary>
        public static bool SetCommState(SafeHandle hFile, int retries, DCB serialDevice)
        {
            if (hFile == null) { throw new ArgumentNullException("hFile"); }
            if (hFile.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFile"); }
            bool result;
            int tries = 0;
            while (!(result = SetCommState(hFile.DangerousGetHandle(), ref serialDevice)) && tries++ < retries)
            {
                Thread.Sleep(100);
            }
            return result;
        }
        /// <summary>
        /// Opens the port for exclusive read and write, so if the handle comes back invalid, for
        /// example when the port is already in use, nothing is changed and false is returned. The
        /// result becomes true in two cases. One is when AbortOnError is already off, in which case
        /// no write is made. The other is when errors are cleared a second time and the modified
        /// DCB is written successfully. The handle is disposed on every path by the using block.
        /// </summary>
        public static bool CommDisableAbortOnError(string portName, int retries)
        {
            if (portName == null) { throw new ArgumentNullException("portName"); }
            if (portName == String.Empty) { throw new ArgumentException("Value is empty", "portName"); }

            bool result = false;
            string serialPortName = GetSerialPortPath(portName);
            
            using (SafeHandle hFile = CreateFile(serialPortName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                // ClearCommError before doing SetCommState() (cannot SetCommState while there are errors)
                if (!hFile.IsInvalid)
                {
                    if (ClearCommError(hFile))
                    {
                        DCB serialDevice;
                        if (GetCommState(hFile, retries, out serialDevice))
                        {
                            if (serialDevice.AbortOnError)
                            {
                                serialDevice.AbortOnError = false;
                                // ClearCommError before doing SetCommState() (cannot SetCommState while there are errors)
                                if (ClearCommError(hFile))
                                {
                                    if (SetCommState(hFile, retries, serialDevice))
                                    {
                                        result = true;
                                    }
                                }
                            }
                            else
                            {
                                result = true;
                            }
                        }
                    }
                }
            }
            return result;
        }

        #endregion

        #region Window handle methods

        /// <summary>
        /// Takes the main window handle the process class reports for the current process, which is
        /// zero when the process has no visible main window.
        /// </summary>
        public static bool TryGetMainWindowHandle(out nint hWnd)
        {
            hWnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            return hWnd != IntPtr.Zero;
        }
        /// <summary>
        /// Throws rather than returning a zero handle when the process has no main window.
        /// </summary>
        public static nint GetMainWindowHandle()
        {
            nint hWnd;
            if (!TryGetMainWindowHandle(out hWnd)) { throw new InvalidOperationException("Unable to locate main window handle"); }
            return hWnd;
        }

        /// <summary>
        /// Grows a client-area rectangle into the window rectangle needed for the given styles and
        /// menu. The result is converted from RECT back to a Rectangle.
        /// </summary>
        public static Rectangle AdjustWindowRectEx(Rectangle bounds, WS style, bool hasMenu, WS_EX exStyle)
        {
            RECT rect = bounds;
            MustEqual(AdjustWindowRectEx(ref rect, style, hasMenu, exStyle), true);
            return rect;
        }

        /// <summary>
        /// Moves the window to the top of the Z order and checks that the native call reported
        /// success.
        /// </summary>
        public static void BringWindowToTop(nint hWnd)
        {
            MustEqual(BringWindowToTop_(hWnd), true);
        }

        public static void EnableWindow(nint hWnd, bool enable)
        {
            MustEqual(EnableWindow_(hWnd, enable), true);
        }
        /// <summary>
        /// Finds a top-level window by its title, with className optionally narrowing the match. An
        /// empty or null title is rejected here, and a window that cannot be found reaches
        /// MustNotEqual as zero.
        /// </summary>
        public static nint FindWindow(string className, string windowName)
        {
            if (windowName == null) { throw new ArgumentNullException("windowName"); }
            if (windowName == String.Empty) { throw new ArgumentException("Value is empty", "windowName"); }
            return MustNotEqual(FindWindow_(className, windowName), IntPtr.Zero);
        }
        public static nint GetActiveWindow()
        {
            return MustNotEqual(GetActiveWindow_(), IntPtr.Zero);
        }
        /// <summary>
        /// Like GetActiveWindow, but returns false instead of checking when no window of the
        /// calling thread is active.
        /// </summary>
        public static bool TryGetActiveWindow(out nint result)
        {
            result = GetActiveWindow_();
            return result != IntPtr.Zero;
        }

        /// <summary>
        /// Returns the client area in client coordinates, so the location is always at the origin
        /// and only the size varies.
        /// </summary>
        public static Rectangle GetClientRect(nint hWnd)
        {
            RECT rect;
            MustEqual(GetClientRect(hWnd, out rect), true);
            return rect;
        }
        public static nint GetDesktopWindow()
        {
            return MustNotEqual(GetDesktopWindow_(), IntPtr.Zero);
        }
        public static nint GetForegroundWindow()
        {
            return MustNotEqual(GetForegroundWindow_(), IntPtr.Zero);
        }

        /// <summary>
        /// A zero parent, as for a top-level window with no owner, is reported as false instead of
        /// being checked.
        /// </summary>
        public static bool TryGetParent(nint hWnd, out nint result)
        {
            result = GetParent_(hWnd);
            return result != IntPtr.Zero;
        }
        /// <summary>
        /// Returns the native result unchecked, so zero comes back for windows without a parent or
        /// owner.
        /// </summary>
        public static nint GetParent(nint hWnd)
        {
            return GetParent_(hWnd);
        }

        /// <summary>
        /// Converts the native colour value into a Color through an implicit conversion.
        /// </summary>
        public static Color GetSysColor(COLOR color)
        {
            return GetSysColor_(color);
        }

        /// <summary>
        /// Walks all top-level windows through the native EnumWindows and collects the ones the
        /// predicate accepts. The callback always returns true so enumeration never stops early.
        /// The list and the lambda are only used while the synchronous native call runs, so the
        /// delegate cannot be collected mid-walk.
        /// </summary>
        private static nint[] EnumWindows(Func<nint, bool> hWndPredicate)
        {
            if (hWndPredicate == null) { throw new ArgumentNullException("hWndPredicate"); }
            var retVal = new List<nint>();
            MustEqual(EnumWindows((hWnd, lParam) => { if (hWndPredicate(hWnd)) { retVal.Add(hWnd); } return true; }, IntPtr.Zero), true);
            return retVal.ToArray();
        }
        /// <summary>
        /// Returns a lazily enumerated sequence from WindowIterator instead of the callback-based
        /// walk used by EnumWindows.
        /// </summary>
        public static IEnumerable<nint> EnumerateWindows()
        {
            return new WindowIterator();
        }

        /// <summary>
        /// Returns the window related to hWnd by the GW relation, such as owner, child or the next
        /// sibling in Z order. A missing relative reaches MustNotEqual as zero.
        /// </summary>
        public static nint GetWindow(nint hWnd, GW cmd)
        {
            return MustNotEqual(GetWindow_(hWnd, cmd), IntPtr.Zero);
        }
        /// <summary>
        /// Scans every enumerated window and keeps those whose owning process id matches. The
        /// lookup goes through GetWindowProcessId, which runs the checked GetWindowThreadProcessId
        /// for each window. Success means at least one window was found.
        /// </summary>
        public static bool TryGetWindowsFromProcessId(int processId, out nint[] hWnds)
        {
            var retVal = new List<nint>();
            foreach (nint hWnd in EnumerateWindows().Where(_ => GetWindowProcessId(_) == processId))
            {
                retVal.Add(hWnd);
            }
            hWnds = retVal.ToArray();
            return hWnds.Length > 0;
        }
        public static nint[] GetWindowsFromProcessId(int processId)
        {
            nint[] hWnds;
            if (!TryGetWindowsFromProcessId(processId, out hWnds)) { throw new InvalidOperationException(String.Format("Unable to locate window handle for process id '{0}'", processId)); }
            return hWnds;
        }
        /// <summary>
        /// Collects the top-level windows owned by the thread and succeeds only if exactly one
        /// matches. Zero windows, or two or more, both yield a zero handle and false, so a thread
        /// with several windows is reported the same as one with none.
        /// </summary>
        public static bool TryGetWindowFromThreadId(int threadId, out nint hWnd)
        {
            //See: http://stackoverflow.com/questions/1915022/get-the-window-and-thread-id-of-an-process-using-its-process-id
            nint[] hWnds = EnumWindows(_ => GetWindowThreadId(_) == threadId);
            hWnd = hWnds.Length == 1 ? hWnds[0] : IntPtr.Zero;
            return hWnd != IntPtr.Zero;
        }
        public static nint GetWindowFromThreadId(int threadId)
        {
            nint hWnd;
            if (!TryGetWindowFromThreadId(threadId, out hWnd)) { throw new InvalidOperationException(String.Format("Unable to locate window handle for thread id '{0}'", threadId)); }
            return hWnd;
        }
        /// <summary>
        /// Keeps only the process id from GetWindowThreadProcessId and drops the thread id it
        /// returns.
        /// </summary>
        public static int GetWindowProcessId(nint hWnd)
        {
            int result;
            GetWindowThreadProcessId(hWnd, out result);
            return result;
        }
        /// <summary>
        /// Returns the thread id that created the window and discards the process id.
        /// </summary>
        public static int GetWindowThreadId(nint hWnd)
        {
            int processId;
            return GetWindowThreadProcessId(hWnd, out processId);
        }
        public static Rectangle GetWindowRect(nint hWnd)
        {
            RECT result;
            MustEqual(GetWindowRect(hWnd, out result), true);
            return result;
        }
        /// <summary>
        /// Leaves result as an empty rectangle when the native call fails instead of throwing.
        /// </summary>
        public static bool TryGetWindowRect(nint hWnd, out Rectangle result)
        {
            bool success = false;
            result = new Rectangle();
            RECT rect;
            if (GetWindowRect(hWnd, out rect))
            {
                result = rect;
                success = true;
            }
            return success;
        }
        /// <summary>
        /// Reads the title into a 256-character buffer. The native call copies at most Capacity - 1
        /// characters plus a terminator, so longer titles come back cut to 255 characters. The
        /// returned count trims the builder to exactly the copied text.
        /// </summary>
        public static string GetWindowText(nint hWnd)
        {
            //see: http://www.pinvoke.net/default.aspx/user32/GetWindowText.html
            StringBuilder text = new StringBuilder(256);
            int count = GetWindowText(hWnd, text, text.Capacity);
            if (count > 0) { text.Length = count; }
            return text.ToString();
        }
        public static string GetWindowText(Control control)
        {
            if (control == null) { throw new ArgumentNullException("control"); }
            return GetWindowText(control.Handle);
        }
        /// <summary>
        /// The native call returns the creating thread's id and fills processId. Zero means the
        /// handle is not a valid window, and it is passed to MustNotEqual.
        /// </summary>
        public static int GetWindowThreadProcessId(nint hWnd, out int processId)
        {
            return MustNotEqual(GetWindowThreadProcessId_(hWnd, out processId), 0);
        }
        /// <summary>
        /// Unchecked form: a zero thread id signals failure and is returned as false.
        /// </summary>
        public static bool TryGetWindowThreadProcessId(nint hWnd, out int threadId, out int processId)
        {
            threadId = GetWindowThreadProcessId_(hWnd, out processId);
            return threadId != 0;
        }

        /// <summary>
        /// Invalidates and erases the whole window including its frame, and UPDATENOW repaints it
        /// before returning. Unlike the RedrawWindow defaults below, ALLCHILDREN is not set.
        /// </summary>
        public static void InvalidateWindow(nint hWnd)
        {
            RedrawWindow(hWnd, RDW.INVALIDATE | RDW.ERASE | RDW.UPDATENOW | RDW.FRAME);
        }

        public static void UpdateWindow(nint hWnd)
        {
            MustEqual(UpdateWindow_(hWnd), true);
        }

        public static void MoveWindow(nint hWnd, int x, int y, int width, int height, bool repaint)
        {
            MustEqual(MoveWindow_(hWnd, x, y, width, height, repaint), true);
        }
        /// <summary>
        /// Redraws only the given rectangle in client coordinates, which is converted to a RECT
        /// passed by reference, with no update region.
        /// </summary>
        public static void RedrawWindow(nint hWnd, Rectangle bounds, RDW flags)
        {
            RECT rect = bounds;
            MustEqual(RedrawWindow(hWnd, ref rect, IntPtr.Zero, flags), true);
        }
        /// <summary>
        /// The defaults invalidate the rectangle in the window, its frame and all child windows,
        /// but do not force an immediate repaint.
        /// </summary>
        public static void RedrawWindow(nint hWnd, Rectangle bounds)
        {
            RedrawWindow(hWnd, bounds, RDW.INVALIDATE | RDW.ALLCHILDREN | RDW.FRAME);
        }
        /// <summary>
        /// Passes zero for both rectangle and region, so the flags apply to the whole window.
        /// </summary>
        public static void RedrawWindow(nint hWnd, RDW flags)
        {
            MustEqual(RedrawWindow(hWnd, IntPtr.Zero, IntPtr.Zero, flags), true);
        }
        public static void RedrawWindow(nint hWnd)
        {
            RedrawWindow(hWnd, RDW.INVALIDATE | RDW.ALLCHILDREN | RDW.FRAME);
        }
        /// <summary>
        /// Reparents the child window and returns its previous parent handle, which is passed to
        /// MustNotEqual against zero.
        /// </summary>
        public static nint SetParent(nint child, nint newParent)
        {
            return MustNotEqual(SetParent_(child, newParent), IntPtr.Zero);
        }
        /// <summary>
        /// The HWND enum value is cast into the insert-after handle, since Win32 uses small special
        /// values such as top or bottom in that handle parameter.
        /// </summary>
        public static void SetWindowPos(nint hWnd, HWND zorder, int x, int y, int width, int height, SWP flags)
        {
            MustEqual(SetWindowPos(hWnd, new IntPtr((int)zorder), x, y, width, height, flags), true);
        }
        public static void SetWindowPos(nint hWnd, HWND zorder, Rectangle bounds, SWP flags)
        {
            SetWindowPos(hWnd, zorder, bounds.X, bounds.Y, bounds.Width, bounds.Height, flags);
        }
        //See: http://www.pinvoke.net/default.aspx/user32/setwindowpos.html
        public static void SetWindowPos(nint hWnd, int x, int y)
        {
            // SWP.NOSIZE makes the native call ignore the zero width and height, so only the
            // position and the move to the top of the Z order take effect.
            SetWindowPos(hWnd, HWND.TOP, x, y, 0, 0, SWP.NOSIZE);
        }
        //See: http://www.pinvoke.net/default.aspx/user32/setwindowpos.html
        public static void SetWindowPos(nint hWnd, Point position)
        {
            // Same as the x and y overload: moves to the point in parent client coordinates, keeps
            // the size and raises the window to the top.
            SetWindowPos(hWnd, HWND.TOP, position.X, position.Y, 0, 0, SWP.NOSIZE);
        }
        public static void SetWindowText(nint hWnd, string text)
        {
            MustEqual(SetWindowText_(hWnd, text), true);
        }

        public static void ShowWindow(nint hWnd, SW cmdShow)
        {
            // The native result tells whether the window was visible before, not success.
            ShowWindow_(hWnd, cmdShow);
        }
        /// <summary>
        /// Returns the window under the given screen point; zero, with no window there, is passed
        /// to MustNotEqual.
        /// </summary>
        public static nint WindowFromPoint(Point point)
        {
            POINT value = point;
            return MustNotEqual(WindowFromPoint(ref value), IntPtr.Zero);
        }
        #endregion
        #region MS-DOS Device Names auxiliary methods

        /// <summary>
        /// Asks for the targets of one MS-DOS device name. The native call writes NUL-separated
        /// strings and returns the number of characters stored, with zero meaning failure.
        /// Splitting on the NUL character and taking the first part yields the current target and
        /// drops any older mappings listed after it.
        /// </summary>
        public static string QueryDosDevice(string deviceName)
        {
            if (deviceName == null) { throw new ArgumentNullException("deviceName"); }
            const int max = 1024;
            string text;
            int length;
            using (SafeHandle memory = Alloc(max * Marshal.SystemDefaultCharSize))
            {
                length = MustNotEqual(QueryDosDevice(deviceName, memory.DangerousGetHandle(), max), 0);
                text = PtrToStringAnsi(memory, length);
            }
            return text.Split(new char[1])[0]; ;
        }
        /// <summary>
        /// Passing null as the device name makes the native call list every MS-DOS device name. The
        /// result is split on the NUL character. String.Split keeps empty entries, so any
        /// terminators inside the copied length appear as empty strings in the array.
        /// </summary>
        public static string[] QueryDosDevices()
        {
            const int max = 65536;
            string text;
            int length;
            using (SafeHandle memory = Alloc(max * Marshal.SystemDefaultCharSize))
            {
                length = MustNotEqual(QueryDosDevice(null, memory.DangerousGetHandle(), max), 0);
                text = PtrToStringAnsi(memory, length);
            }
            return text.Split(new char[1]);
        }

        /// <summary>
        /// Registers the monitor with the shared MessageMonitorWindow.Default instance, so every
        /// monitor added here observes the same window.
        /// </summary>
        public static void AddMessageMonitor(IMessageMonitor messageMonitor)
        {
            if (messageMonitor == null) { throw new ArgumentNullException("messageMonitor"); }
            MessageMonitorWindow.Default.AddMessageMonitor(messageMonitor);
        }
        /// <summary>
        /// Returns whatever the shared window reports about removal, so a monitor that was never
        /// added gives its result rather than an exception.
        /// </summary>
        public static bool RemoveMessageMonitor(IMessageMonitor messageMonitor)
        {
            if (messageMonitor == null) { throw new ArgumentNullException("messageMonitor"); }
            return MessageMonitorWindow.Default.RemoveMessageMonitor(messageMonitor);
        }

        #endregion

        #region Icon methods based on User32

        /// <summary>
        /// The returned ICONINFO holds the icon's mask and colour bitmap handles as the native call
        /// fills them.
        /// </summary>
        public static ICONINFO GetIconInfo(Icon icon)
        {
            if (icon == null) { throw new ArgumentNullException("icon"); }
            ICONINFO iconInfo;
            MustEqual(GetIconInfo(icon.Handle, out iconInfo), true);
            return iconInfo;
        }
        /// <summary>
        /// The IDC value is cast into a pointer and passed in place of an icon handle.
        /// </summary>
        public static ICONINFO GetIconInfo(IDC standardIcon)
        {
            ICONINFO iconInfo;
            MustEqual(GetIconInfo(new IntPtr((int)standardIcon), out iconInfo), true);
            return iconInfo;
        }

        /// <summary>
        /// The same lookup as the IDC overload, for the standard icon identifiers in IDI.
        /// </summary>
        public static ICONINFO GetIconInfo(IDI standardIcon)
        {
            ICONINFO iconInfo;
            MustEqual(GetIconInfo(new IntPtr((int)standardIcon), out iconInfo), true);
            return iconInfo;
        }

        /// <summary>
        /// Turns an icon into a Bitmap from its colour bitmap. A monochrome icon carries no colour
        /// bitmap, and that zero handle is passed to MustNotEqual before GetBitmap is reached.
        /// </summary>
        public static Bitmap CreateBitmap(Icon icon)
        {
            if (icon == null) { throw new ArgumentNullException("icon"); }
            ICONINFO iconInfo = GetIconInfo(icon);
            MustNotEqual(iconInfo.hBitmapColor, IntPtr.Zero);
            return GetBitmap(iconInfo.hBitmapColor);
        }

        #endregion

        #endregion

        #region combaseapi.h

        /// <summary>
        /// Releases memory that COM handed out through the task allocator, such as strings returned
        /// by COM calls.
        /// </summary>
        public static void CoTaskMemFree(nint hMem)
        {
            _CoTaskMemFree(hMem);
        }

        #endregion
        #region objbase.h

        /// <summary>
        /// Treats a class as registered when COM can map its CLSID to a ProgID; a zero HRESULT
        /// means that lookup succeeded. A class registered without a ProgID therefore counts as not
        /// registered, and the ProgID itself is discarded.
        /// </summary>
        public static bool IsComComponentRegistered(Guid classId)
        {
            string progID;
            uint result = ProgIDFromCLSID(ref classId, out progID);
            return result == 0;
        }

        /// <summary>
        /// Accepts only types marked with ComImportAttribute. For an interface it follows the
        /// CoClassAttribute to the implementing class and checks that class recursively, so the
        /// class must itself be a COM import. For a class it reads the GuidAttribute and checks
        /// that CLSID. A missing attribute at any step throws ArgumentException instead of
        /// returning false.
        /// </summary>
        public static bool IsComComponentRegistered(Type type)
        {
            if (type == null) { throw new ArgumentNullException("type"); }
            if (type.GetCustomAttributes(typeof(ComImportAttribute), false).Length == 0)
            {
                throw new ArgumentException("Type is not a COM type");
            }
            bool result;
            if (type.IsInterface)
            {
                var e = type.GetCustomAttributes(typeof(CoClassAttribute), false).Cast<CoClassAttribute>();
                CoClassAttribute coClass = e.FirstOrDefault();
                if (coClass == null) { throw new ArgumentException("Type is a COM interface"); }
                result = IsComComponentRegistered(coClass.CoClass);
            }
            else
            {
                var e = type.GetCustomAttributes(typeof(GuidAttribute), false).Cast<GuidAttribute>();
                GuidAttribute guid = e.FirstOrDefault();
                if (guid == null) { throw new ArgumentException("Guid not specified for COM type"); }
                result = IsComComponentRegistered(new Guid(guid.Value));
            }
            return result;
        }
        /// <summary>
        /// Creates a single uninitialized object of the class associated with a specified CLSID.
        /// </summary>
        /// <param name="classId">The CLSID associated with the data and code that will be used to create the object.</param>
        /// <param name="classContext">
        /// Context in which the code that manages the newly created object will run. 
        /// The values are taken from the enumeration CLSCTX. (UInt32)
        /// </param>
        /// <param name="interfaceId">
        /// A reference to the identifier of the interface to be used to communicate with the object.
        /// </param>
        /// <returns>The IUnknown interface on the newly created object.</returns>
        public static object CoCreateInstance(Guid classId, CLSCTX classContext, Guid interfaceId)
        {
            // The outer-unknown pointer is zero, so the object is created without aggregation. The
            // HRESULT is checked against zero, the success code, and on success the interface
            // pointer is marshalled as a runtime callable object.
            object result;
            MustEqual(CoCreateInstance(ref classId, IntPtr.Zero, classContext, ref interfaceId, out result), 0u);
            return result;
        }

        /// <summary>
        /// Casts the created object to T, so a COM object not implementing T raises
        /// InvalidCastException after creation.
        /// </summary>
        public static T CoCreateInstance<T>(Guid classId, CLSCTX classContext, Guid interfaceId)
        {
            return (T)CoCreateInstance(classId, classContext, interfaceId);
        }
        /// <summary>
        /// Never throws for a failed HRESULT or a wrong type. Success requires a zero HRESULT and
        /// an object that is an instance of T. In every other case result stays null and false is
        /// returned. When the type check fails, the created object is simply not handed back.
        /// </summary>
        public static bool TryCoCreateInstance<T>(Guid classId, CLSCTX classContext, Guid interfaceId, out T result) where T : class
        {
            bool success = false;
            result = default(T);
            object value;
            if (CoCreateInstance(ref classId, IntPtr.Zero, classContext, ref interfaceId, out value) == 0)
            {
                if (typeof(T).IsInstanceOfType(value))
                {
                    result = (T)value;
                    success = true;
                }
            }
            return success;
        }

        #endregion
    }
}
