/*
 * Wraps Windows kernel, loader, serial-port and GDI calls in checked managed methods. Most methods
 * that take a SafeHandle reject a null or invalid handle before they pass its raw value to the
 * IntPtr overload or native import of the same name. Native results either come back as a bool
 * (the Try methods and most serial-port calls) or are checked by MustEqual or MustNotEqual. The
 * serial-port helpers retry GetCommState and SetCommState with short sleeps. The bitmap helpers
 * move pixels between GDI+ Bitmap objects and GDI bitmaps through device contexts, DIB sections
 * and locked BitmapData buffers.
 */
namespace System.Native {
  using System.ComponentModel;
  using System.Drawing;
  using System.Drawing.Imaging;
  using System.Globalization;
  using System.IO;
  using System.IO.Ports;
  using System.Runtime.InteropServices;
  using System.Threading;
  using System.Windows.Forms;
  using Microsoft.Win32.SafeHandles;

  /* 
   * Platform API Reference for Windows CE v6.0
   * <http://msdn.microsoft.com/en-us/library/aa920374.aspx>
  */
  public static partial class Win32 {

    // Kernel
    public static bool TryCreateNewMutex(string name, out SafeHandle result) {
      // The mutex is requested with initial ownership set to true, so when it is newly created the
      // calling thread already owns it.
      IntPtr handle = MustNotEqual (CreateMutex (IntPtr.Zero, true, name), IntPtr.Zero);
      // Only a last error of SUCCESS, ALREADY_EXISTS or ACCESS_DENIED is accepted here. Any other
      // code is left to MustEqual.
      ERROR win32 = MustEqual ((ERROR) Marshal.GetLastWin32Error (), ERROR.SUCCESS, ERROR.ALREADY_EXISTS, ERROR.ACCESS_DENIED);
      // Only a freshly created mutex (last error SUCCESS) is wrapped and returned. With
      // ALREADY_EXISTS or ACCESS_DENIED the result is null and the method returns false.
      result = win32 == ERROR.SUCCESS ? new SafeEventHandle (handle) : null;
      return (result != null);
    }

    public static bool TryOpenSemaphore(SEMAPHORE_ACCESS desiredAccess, bool inheritHandle, string name, out SafeHandle result) {
      if (name == null)
        throw new ArgumentNullException ("name");

      // A zero handle means the semaphore could not be opened. It becomes a null result and a
      // false return rather than an exception.
      IntPtr handle = OpenSemaphore_ (desiredAccess, inheritHandle, name);
      result = handle != IntPtr.Zero ? new SafeWaitHandle (handle, true) : null;
      return (result != null);
    }

    /// <summary>
    /// Like the other Try event helpers, this returns the native bool unchanged and raises nothing
    /// on failure.
    /// </summary>
    public static bool TryPulseEvent(IntPtr hEvent) {
      return PulseEvent_ (hEvent);
    }

    public static bool TryPulseEvent(SafeHandle hEvent) {
      return TryPulseEvent (hEvent.DangerousGetHandle ());
    }

    public static bool TryResetEvent(IntPtr hEvent) {
      return ResetEvent_ (hEvent);
    }

    public static bool TryResetEvent(SafeHandle hEvent) {
      return TryResetEvent (hEvent.DangerousGetHandle ());
    }

    public static bool TryResetEvent(WaitHandle hEvent) {
      return TryResetEvent (hEvent.Handle);
    }

    public static bool TrySetEvent(IntPtr hEvent) {
      return SetEvent_ (hEvent);
    }

    public static bool TrySetEvent(SafeHandle hEvent) {
      return TrySetEvent (hEvent.DangerousGetHandle ());
    }

    public static bool TrySetEvent(WaitHandle hEvent) {
      return TrySetEvent (hEvent.Handle);
    }

    /// <summary>
    /// This overload passes the single handle's raw value together with the caller's count.
    /// </summary>
    public static WAIT WaitForMultipleObjects(int count, SafeHandle hEvents, bool waitAll, TimeSpan timeout) {
      if (hEvents == null)
        throw new ArgumentNullException ("hEvents");
      if (hEvents.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hEvents");
      // Every WaitForMultipleObjects overload converts the timeout to whole milliseconds by
      // truncation, so 1.9 ms becomes 1 ms.
      return WaitForMultipleObjects (count, GetHandleOrZero (hEvents), waitAll, (int) timeout.TotalMilliseconds);
    }

    public static WAIT WaitForMultipleObjects(int count, SafeHandle[] hEvents, bool waitAll, TimeSpan timeout) {
      if (hEvents == null)
        throw new ArgumentNullException ("hEvents");
      // ToHandles is given the caller's count, which may be smaller than the array length.
      return WaitForMultipleObjects (count, ToHandles (hEvents, count), waitAll, (int) timeout.TotalMilliseconds);
    }

    public static WAIT WaitForMultipleObjects(int count, IntPtr[] hEvents, bool waitAll, TimeSpan timeout) {
      if (hEvents == null)
        throw new ArgumentNullException ("hEvents");
      return WaitForMultipleObjects (count, hEvents, waitAll, (int) timeout.TotalMilliseconds);
    }

    public static WAIT WaitForMultipleObjects(SafeHandle[] hEvents, bool waitAll, TimeSpan timeout) {
      if (hEvents == null)
        throw new ArgumentNullException ("hEvents");
      return WaitForMultipleObjects (hEvents.Length, ToHandles (hEvents, hEvents.Length), waitAll, (int) timeout.TotalMilliseconds);
    }

    /// <summary>
    /// Only this overload and the one above it take the count from the array length. Only this one
    /// also rejects an empty array.
    /// </summary>
    public static WAIT WaitForMultipleObjects(IntPtr[] hEvents, bool waitAll, TimeSpan timeout) {
      if (hEvents == null)
        throw new ArgumentNullException ("hEvents");
      if (hEvents.Length == 0)
        throw new ArgumentException ("Value is empty", "hEvents");
      return WaitForMultipleObjects (hEvents.Length, hEvents, waitAll, (int) timeout.TotalMilliseconds);
    }

    public static WAIT WaitForSingleObject(IntPtr hEvent, TimeSpan timeout) {
      return WaitForSingleObject (hEvent, (int) timeout.TotalMilliseconds);
    }

    public static WAIT WaitForSingleObject(SafeHandle hEvent, TimeSpan timeout) {
      if (hEvent == null)
        throw new ArgumentNullException ("hEvent");
      if (hEvent.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hEvent");
      return WaitForSingleObject (hEvent.DangerousGetHandle (), (int) timeout.TotalMilliseconds);
    }

    // Loader

    public static void DisableThreadLibraryCalls(IntPtr hModule) {
      // The native bool is checked by MustEqual against true instead of being returned.
      MustEqual (DisableThreadLibraryCalls_ (hModule), true);
    }

    public static void DisableThreadLibraryCalls(SafeHandle hModule) {
      if (hModule == null)
        throw new ArgumentNullException ("hModule");

      if (hModule.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hModule");

      DisableThreadLibraryCalls (GetHandleOrZero (hModule));
    }

    public static void FreeLibrary(IntPtr hModule) {
      MustEqual (FreeLibrary_ (hModule), true);
    }

    public static void FreeLibrary(SafeHandle hModule) {
      if (hModule == null)
        throw new ArgumentNullException ("hModule");

      if (hModule.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hModule");

      FreeLibrary (GetHandleOrZero (hModule));
    }

    public static void FreeLibraryAndExitThread(SafeHandle hModule, uint exitCode) {
      if (hModule == null)
        throw new ArgumentNullException ("hModule");

      if (hModule.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hModule");

      FreeLibraryAndExitThread (GetHandleOrZero (hModule), exitCode);
    }

    public static string GetModuleFileName(IntPtr hModule) {
      // 520 bytes hold 260 UTF-16 characters. MAX_PATH is passed as the size, and a zero return,
      // which means no characters were written, is checked by MustNotEqual.
      using (SafeHandle buffer = Alloc (520)) {
        MustNotEqual (GetModuleFileName (hModule, buffer.DangerousGetHandle (), MAX_PATH), 0);
        return buffer.ToStringUni ();
      }
    }

    public static string GetModuleFileName() {
      // GetModuleHandle with a null name yields the handle of the process's own executable, so
      // this returns the executable's path.
      return GetModuleFileName (GetModuleHandle_ (null));
    }

    public static IntPtr GetModuleHandle(string moduleName) {
      return MustNotEqual (GetModuleHandle_ (moduleName), IntPtr.Zero);
    }

    public static IntPtr GetProcAddress(IntPtr hModule, string procedureName) {
      if (procedureName == null)
        throw new ArgumentNullException ("procedureName");

      if (procedureName == String.Empty)
        throw new ArgumentException ("Value is empty", "procedureName");

      // A zero address is checked by MustNotEqual here.
      return MustNotEqual (GetProcAddress_ (hModule, procedureName), IntPtr.Zero);
    }

    public static IntPtr GetProcAddress(SafeHandle hModule, string procedureName) {
      if (hModule == null)
        throw new ArgumentNullException ("hModule");
      if (hModule.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hModule");

      if (procedureName == null)
        throw new ArgumentNullException ("procedureName");
      if (procedureName == String.Empty)
        throw new ArgumentException ("Value is empty", "procedureName");

      // Unlike the IntPtr overload, this returns the native result unchecked, so a missing
      // procedure comes back as IntPtr.Zero.
      return GetProcAddress_ (GetHandleOrZero (hModule), procedureName);
    }

    /// <summary>
    /// Probes whether a module can be loaded by loading it and then freeing it at once.
    /// </summary>
    public static bool LibraryExists(string fileName) {
      if (fileName == null)
        throw new ArgumentNullException ("fileName");

      if (fileName == String.Empty)
        throw new ArgumentException ("Value is empty", "fileName");

      if (!IsValidFileName (fileName))
        throw new ArgumentException (String.Format (CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName), "fileName");

      bool result = false;
      // A failed load gives zero and leaves the result false without raising anything.
      IntPtr hMod = LoadLibrary_ (fileName);
      if (hMod != IntPtr.Zero) {
        // The IntPtr FreeLibrary checks its result through MustEqual, so a failed free goes there
        // instead of returning true.
        FreeLibrary (hMod);
        result = true;
      }

      return result;
    }

    /// <summary>
    /// Loads the specified module into the address space of the calling process.
    /// </summary>
    /// <returns>a handle to the module.</returns>
    public static SafeHandle LoadLibrary(string fileName) {
      if (fileName == null)
        throw new ArgumentNullException ("fileName");

      if (fileName == String.Empty)
        throw new ArgumentException ("Value is empty", "fileName");

      if (!IsValidFileName (fileName))
        throw new ArgumentException (String.Format (CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName), "fileName");

      IntPtr hModule = MustNotEqual (LoadLibrary_ (fileName), IntPtr.Zero);
      // The returned handle takes over the loaded module, so disposing it is what ends this load.
      return new SafeLibraryHandle (hModule, true);
    }

    public static SafeHandle LoadLibraryEx(string fileName, LoadLibraryExFlags flags) {
      if (fileName == null)
        throw new ArgumentNullException ("fileName");

      if (fileName == String.Empty)
        throw new ArgumentException ("Value is empty", "fileName");

      if (!IsValidFileName (fileName))
        throw new ArgumentException (String.Format (CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName), "fileName");

      IntPtr hModule = MustNotEqual (LoadLibraryEx_ (fileName, IntPtr.Zero, flags), IntPtr.Zero);
      return new SafeLibraryHandle (hModule, true);
    }

    // Initializes all fields of a DATETIMEPICKERINFO structure.
    public static DATETIMEPICKERINFO GetDateTimePickerInfo(DateTimePicker value) {
      if (value == null)
        throw new ArgumentNullException ("value");
      return GetDateTimePickerInfo (value.Handle);
    }

    /// <summary>
    /// The Size field is set before the message is sent, because the control reads that size from
    /// the buffer it receives.
    /// </summary>
    public static DATETIMEPICKERINFO GetDateTimePickerInfo(IntPtr hDateTimePicker) {
      var data = new DATETIMEPICKERINFO {
        Size = Marshal.SizeOf (typeof (DATETIMEPICKERINFO))
      };

      // The struct is placed in an unmanaged buffer so the control can fill it in. The filled copy
      // is read back with ToStruct before the buffer is disposed.
      using (SafeHandle buffer = Alloc (data, true)) {
        SendMessage (hDateTimePicker, TM.GETDATETIMEPICKERINFO, (object) null, (object) buffer);
        return buffer.ToStruct<DATETIMEPICKERINFO> ();
      }
    }

    // Serial Port
    public static bool ClearCommBreak(SafeHandle hFile) {
      if (hFile == null)
        throw new ArgumentNullException ("hFile");

      if (hFile.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hFile");

      return ClearCommBreak (hFile.DangerousGetHandle ());
    }

    public static bool ClearCommError(SafeHandle hFile, ref CE errors, ref COMSTAT stat) {
      if (hFile == null)
        throw new ArgumentNullException ("hFile");

      if (hFile.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hFile");

      return ClearCommError (hFile.DangerousGetHandle (), ref errors, ref stat);
    }

    public static bool ClearCommError(SafeHandle hFile, ref CE errors, IntPtr stat) {
      if (hFile == null)
        throw new ArgumentNullException ("hFile");

      if (hFile.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hFile");

      return ClearCommError (hFile.DangerousGetHandle (), ref errors, stat);
    }

    /// <summary>
    /// Clears the port's error state and throws the error flags away.
    /// </summary>
    public static bool ClearCommError(SafeHandle hFile) {
      if (hFile == null)
        throw new ArgumentNullException ("hFile");

      if (hFile.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hFile");

      CE errors;
      return ClearCommError (hFile, out errors);
    }

    public static bool ClearCommError(SafeHandle hFile, out CE errors) {
      if (hFile == null)
        throw new ArgumentNullException ("hFile");

      if (hFile.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hFile");

      // The error flags start at zero, and null is passed for the COMSTAT pointer, so no status
      // block is returned.
      errors = 0;
      return ClearCommError (hFile.DangerousGetHandle (), ref errors, IntPtr.Zero);
    }

    /// <summary>
    /// Tries up to five times to turn off AbortOnError, each attempt allowing 10
    /// GetCommState/SetCommState retries. If all five attempts fail, each one is followed by a 2000
    /// ms sleep, about 10 seconds in all.
    /// </summary>
    public static bool CommDisableAbortOnError(string portName) {
      if (portName == null)
        throw new ArgumentNullException ("portName");

      if (portName == String.Empty)
        throw new ArgumentException ("Value is empty", "portName");

      bool result = false;
      int cnt = 5;
      // Trace: cnt goes 5, 4, 3, 2, 1 through the five attempts. After the fifth failure and its
      // sleep, the test 0 > 0 fails and the loop ends. A success ends the loop before any sleep.
      while ((cnt-- > 0) && !(result = CommDisableAbortOnError (portName, 10))) {
        Thread.Sleep (2000);
      }

      if (result)
        Thread.Sleep (500);

      return result;
    }

    /// <summary>
    /// Opens the port exclusively and reads its DCB. It writes the DCB back only when AbortOnError
    /// is set, so a port already in the wanted state is never changed. Any failed step leaves the
    /// result false.
    /// </summary>
    public static bool CommDisableAbortOnError(string portName, int retries) {
      if (portName == null)
        throw new ArgumentNullException ("portName");

      if (portName == String.Empty)
        throw new ArgumentException ("Value is empty", "portName");

      bool result = false;

      // Open as exclusive, blocking port
      string serialPort = GetSerialPortPath (portName);
      // FileShare.None makes the open fail while another handle holds the port. That failure shows
      // as an invalid handle, not as an exception.
      using (SafeHandle device = CreateFile (serialPort, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) {
        if (!device.IsInvalid) {
          // Pending errors are cleared before the state is read and again before it is written.
          if (ClearCommError (device)) {
            DCB serialDevice;
            if (GetCommState (device, retries, out serialDevice)) {
              if (serialDevice.AbortOnError) {
                // Change 'AbortOnError' to false and re-test if it works
                serialDevice.AbortOnError = false;
                if (ClearCommError (device)) {
                  if (SetCommState (device, retries, serialDevice)) {
                    result = true;
                  }
                }
              }
              else {
                // Already false as desired
                result = true;
              }
            }
          }
        }
      }

      return result;
    }

    public static MS GetCommModemStatus(SafeHandle hFile) {
      if (hFile == null)
        throw new ArgumentNullException ("hFile");

      if (hFile.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hFile");

      MS status;
      // A false native result is checked by MustEqual, so the returned status is only used after a
      // passing call.
      MustEqual(GetCommModemStatus (hFile.DangerousGetHandle (), out status), true);
      return status;
    }

    public static COMMPROP GetCommProperties(SafeHandle hFile) {
      if (hFile == null)
        throw new ArgumentNullException ("hFile");

      if (hFile.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hFile");

      COMMPROP info = new COMMPROP ();
      MustEqual(GetCommProperties (hFile.DangerousGetHandle (), ref info), true);
      return info;
    }

    public static DCB GetCommState(SafeHandle hFile) {
      if (hFile == null)
        throw new ArgumentNullException ("hFile");

      if (hFile.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hFile");

      // Size is set to the managed size of DCB before the call fills in the rest of the structure.
      var device = new DCB {
        Size = Marshal.SizeOf (typeof (DCB))
      };

      MustEqual (GetCommState (hFile.DangerousGetHandle (), ref device), true);
      return device;
    }

    /// <summary>
    /// Makes retries + 1 reads at most, with a 100 ms sleep after each failed read except the last.
    /// With retries = 10 that is 11 calls and 10 sleeps. With 0 it is one call.
    /// </summary>
    public static bool GetCommState(SafeHandle hFile, int retries, out DCB serialDevice) {
      if (hFile == null)
        throw new ArgumentNullException ("hFile");

      if (hFile.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hFile");

      bool success;
      int cnt = 0;

      serialDevice = new DCB {
        Size = Marshal.SizeOf (typeof (DCB))
      };

      // The call comes first in the condition, so every pass reads again. cnt is only counted
      // after a failure.
      while (!(success = GetCommState (hFile.DangerousGetHandle (), ref serialDevice)) && cnt++ < retries) {
        Thread.Sleep (100);
      }

      return success;
    }

    /// <summary>
    /// Turns a COM port name into a device path. A trailing colon is added if it is missing. Only
    /// names that then have exactly five characters are left without the \\.\ prefix.
    /// </summary>
    private static string GetSerialPortPath(string portName) {
      if (portName == null)
        throw new ArgumentNullException ("portName");
      if (portName == String.Empty)
        throw new ArgumentException ("Value is empty", "portName");

      if (!portName.StartsWith ("COM", StringComparison.OrdinalIgnoreCase))
        throw new ArgumentException (String.Format (CultureInfo.InvariantCulture, "Invalid Serial Port '{0}'", portName), "portName");

      // add ':' if it's needed
      if (portName [portName.Length - 1] != ':')
        portName += ":";

      // don't add '\\.\' if it's not needed
      return (portName.Length != 5) ? @"\\.\" + portName : portName;
    }

    public static bool SetCommBreak(SafeHandle hFile) {
      if (hFile == null)
        throw new ArgumentNullException ("hFile");

      if (hFile.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hFile");

      return SetCommBreak (hFile.DangerousGetHandle ());
    }

    public static bool SetCommMask(SafeHandle hFile, EV evtMask) {
      if (hFile == null)
        throw new ArgumentNullException ("hFile");

      if (hFile.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hFile");

      return SetCommMask (hFile.DangerousGetHandle (), evtMask);
    }

    public static bool SetCommState(SafeHandle hFile, ref DCB dcb) {
      if (hFile == null)
        throw new ArgumentNullException ("hFile");

      if (hFile.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hFile");

      return SetCommState (hFile.DangerousGetHandle (), ref dcb);
    }

    /// <summary>
    /// The retry pattern matches GetCommState: at most retries + 1 calls, with 100 ms between
    /// failures. The DCB is taken by value, so the caller's copy is never changed.
    /// </summary>
    public static bool SetCommState(SafeHandle hFile, int retries, DCB serialDevice) {
      if (hFile == null)
        throw new ArgumentNullException ("hFile");

      if (hFile.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hFile");

      bool success;
      int cnt = 0;

      while (!(success = SetCommState (hFile.DangerousGetHandle (), ref serialDevice)) && cnt++ < retries) {
        Thread.Sleep (100);
      }

      return success;
    }

    public static bool SetCommTimeouts(SafeHandle hFile, ref COMMTIMEOUTS commTimeouts) {
      if (hFile == null)
        throw new ArgumentNullException ("hFile");

      if (hFile.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hFile");

      return SetCommTimeouts (hFile.DangerousGetHandle (), ref commTimeouts);
    }

    public static void AlphaBlend(SafeHandle hDestDC, int xDest, int yDest, int wDest, int hDest, SafeHandle hSrcDC, int xSrc, int ySrc, int wSrc, int hSrc, BLENDFUNCTION ftn) {
      if (hDestDC == null)
        throw new ArgumentNullException ("hDestDC");
      if (hDestDC.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hDestDC");

      if (hSrcDC == null)
        throw new ArgumentNullException ("hSrcDC");
      if (hSrcDC.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hSrcDC");

      MustEqual (AlphaBlend (GetHandleOrZero (hDestDC), xDest, yDest, wDest, hDest, GetHandleOrZero (hSrcDC), xSrc, ySrc, wSrc, hSrc, ftn), true);
    }

    /// <summary>
    /// Takes a device context from a Graphics created on the source image and blends the whole
    /// image onto the destination at destPosition. The image keeps its size. transparency becomes
    /// SourceConstantAlpha, which scales the source opacity from 0 (invisible) to 255 (full).
    /// </summary>
    public static void AlphaBlend(Graphics hDest, Point destPosition, Image source, byte transparency) {
      if (hDest == null)
        throw new ArgumentNullException ("hDest");

      if (source == null)
        throw new ArgumentNullException ("source");

      // The two device contexts are disposed before the Graphics they were taken from.
      using (Graphics graphics = Graphics.FromImage (source)) {
        using (SafeHandle destDC = GetDC (hDest))
        using (SafeHandle sourceDC = GetDC (graphics)) {
          var functionMethod = new BLENDFUNCTION {
            AlphaFormat = AC.SRC_OVER,
            BlendFlags = 0,
            BlendOp = AC.SRC_OVER,
            SourceConstantAlpha = transparency
          };

          AlphaBlend (destDC, destPosition.X, destPosition.Y, source.Width, source.Height, sourceDC, 0, 0, source.Width, source.Height, functionMethod);
        }
      }
    }

    public static void BitBlt(SafeHandle hDestDC, int destX, int destY, int width, int height, SafeHandle hSrcDC, int sourceX, int sourceY, ROP rasterOperation) {
      if (hDestDC == null)
        throw new ArgumentNullException ("hDestDC");
      if (hDestDC.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hDestDC");

      if (hSrcDC == null)
        throw new ArgumentNullException ("hSrcDC");
      if (hSrcDC.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hSrcDC");

      MustEqual (BitBlt (GetHandleOrZero (hDestDC), destX, destY, width, height, GetHandleOrZero (hSrcDC), sourceX, sourceY, rasterOperation), true);
    }

    /// <summary>
    /// Scans rows until it finds a pixel whose last byte is nonzero. For 32 bits per pixel,
    /// pixelSize is 4 and the bytes read in each row are at offsets 3, 7, 11 and so on.
    /// </summary>
    public static bool BitmapDataHasAlpha(BitmapData bmpData) {
      if (bmpData == null)
        throw new ArgumentNullException ("bmpData");

      bool hasAlpha = false;

      // The format size in bits is divided by 8, so formats under 8 bits give a pixelSize of 0.
      var pixelSize = GetPixelFormatSize (bmpData.PixelFormat) / 8;
      byte[] buffer = new byte[bmpData.Stride];
      var dataPtr = bmpData.Scan0.ToInt32 ();
      for (int y = 0; (y < bmpData.Height) && !hasAlpha; y++) {
        // Each row starts Stride bytes after the previous one. The row is copied into the managed
        // buffer before its bytes are examined.
        var rowPtr = new IntPtr (dataPtr + (y * bmpData.Stride));
        Marshal.Copy (rowPtr, buffer, 0, buffer.Length);

        for (int alpha = pixelSize - 1; alpha < Math.Abs (bmpData.Stride); alpha += pixelSize) {
          if (buffer [alpha] != 0) {
            hasAlpha = true;
            break;
          }
        }
      }

      return hasAlpha;
    }

    /// <summary>
    /// Creates a new bitmap of the same size in pixelFormat, locks both bitmaps in that format and
    /// moves the pixel bytes in one block copy.
    /// </summary>
    public static Bitmap CopyBitmap(Bitmap bitmap, PixelFormat pixelFormat) {
      if (bitmap == null)
        throw new ArgumentNullException ("bitmap");

      Bitmap copy = new Bitmap (bitmap.Width, bitmap.Height, pixelFormat);

      try {
        // Despite its name, srcData is the locked data of the new copy, opened write-only.
        BitmapData srcData = copy.LockBits (new Rectangle (0, 0, bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly, pixelFormat);

        try {
          BitmapData bmpData = bitmap.LockBits (new Rectangle (0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, pixelFormat);

          try {
            // The byte count is GetBytesPerRow(pixelFormat, width) times the height, so the block
            // covers every row.
            MarshalIntPtr.Write (bmpData.Scan0, srcData.Scan0, GetBytesPerRow (pixelFormat, bmpData.Width) * bmpData.Height);
          }
          finally {
            // The nested finally blocks unlock the bitmaps in reverse order of locking, even when
            // the copy throws.
            bitmap.UnlockBits (bmpData);
          }
        }
        finally {
          copy.UnlockBits (srcData);
        }
      }
      catch {
        // If any step fails, the new bitmap is disposed before the exception goes on, so nothing
        // half-built is returned.
        copy.Dispose ();
        throw;
      }

      return copy;
    }

    /// <summary>
    /// Copies the rectangle of the bitmap into a new DIB section of that size. bits receives the
    /// DIB's pixel pointer, which can be used only while the returned handle is alive.
    /// </summary>
    public static SafeHandle CopyBitmap(Bitmap bitmap, Rectangle rectangle, PixelFormat format, out IntPtr bits) {
      if (bitmap == null)
        throw new ArgumentNullException ("bitmap");

      int height = rectangle.Height;
      // The header takes the rectangle's width and height, so the DIB is exactly the size of the
      // rectangle and not of the whole bitmap.
      var info = GetBitmapInfoHeader (rectangle.Width, height, format);
      SafeHandle bitmapHandle = null;

      try {
        using (SafeHandle hdcSource = GetDC ())
        using (SafeHandle hSource = CreateCompatibleDC (hdcSource)) {
          using (SafeHandle srcBmpHandle = GetBitmapHandle (bitmap))
          using (SafeHandle xBmpHandle = SelectObject (hSource, srcBmpHandle)) {
            using (SafeHandle hDest = CreateCompatibleDC (hdcSource)) {
              bitmapHandle = CreateDIBSection (hdcSource, ref info, DIB_COLORS.RGB, out bits, null, 0);
              using (SafeHandle tempHBmpHandle = SelectObject (hDest, bitmapHandle)) {
                // SRCCOPY copies the rectangle starting at (X, Y) in the source to the DIB's
                // origin.
                BitBlt (hDest, 0, 0, rectangle.Width, rectangle.Height, hSource, rectangle.X, rectangle.Y, ROP.SRCCOPY);
                // Each DC gets back its original object before the DC is disposed.
                SelectObject (hDest, tempHBmpHandle);
              }
            }

            SelectObject (hSource, xBmpHandle);
          }
        }
      }
      catch {
        // bitmapHandle is still null if the failure came before CreateDIBSection, so it is
        // disposed only when it exists.
        if (bitmapHandle != null)
          bitmapHandle.Dispose ();
        throw;
      }

      return bitmapHandle;
    }

    public static SafeHandle CopyBitmap(Bitmap bitmap, PixelFormat format, out IntPtr bits) {
      if (bitmap == null)
        throw new ArgumentNullException ("bitmap");

      return CopyBitmap (bitmap, new Rectangle (0, 0, bitmap.Width, bitmap.Height), format, out bits);
    }

    /// <summary>
    /// Copies row by row through a managed buffer of the source stride. Each row writes min(source
    /// stride, target stride) bytes. Example: strides of 400 and 404 write 400 bytes per row. The
    /// target must have at least source.Height rows.
    /// </summary>
    public static void CopyBitmapData(BitmapData source, BitmapData target) {
      if (source == null)
        throw new ArgumentNullException ("source");
      if (target == null)
        throw new ArgumentNullException ("target");

      // Both buffers must share a pixel format, since bytes are copied without any conversion.
      if (source.PixelFormat != target.PixelFormat)
        throw new ArgumentOutOfRangeException ("target", "Invalid pixel format");

      var buffer = new byte[source.Stride];
      for (int y = 0; y < source.Height; y++) {
        Marshal.Copy (Add (source.Scan0, y * source.Stride), buffer, 0, buffer.Length);
        Marshal.Copy (buffer, 0, Add (target.Scan0, y * target.Stride), Math.Min (buffer.Length, target.Stride));
      }
    }

    public static Bitmap CreateBitmap(Size size, PixelFormat format) {
      IntPtr bits;
      // FromHbitmap makes a GDI+ bitmap from the GDI handle, so the handle can be disposed when
      // the using block ends.
      using (SafeHandle hBitmap = GetBitmapHandle (size, format, out bits))
        return GetBitmap (hBitmap);
    }

    public static Bitmap CreateBitmap(Size size, Color[] colors) {
      if (colors == null)
        throw new ArgumentNullException ("colors");
      if (colors == null)
        throw new ArgumentException ("Array is empty", "colors");

      RGBQUAD[] colorArray = new RGBQUAD[colors.Length];
      // Each Color is converted to an RGBQUAD by assignment before the GDI bitmap is built.
      for (int i = 0; i < colors.Length; i++)
        colorArray[i] = colors[i];

      IntPtr bits;
      using (SafeHandle hBitmap = GetBitmapHandle (size, colorArray, out bits))
        return GetBitmap (hBitmap);
    }

    public static SafeHandle CreateCompatibleBitmap(SafeHandle hDC, int width, int height) {
      if (hDC == null)
        throw new ArgumentNullException ("hDC");
      if (hDC.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hDC");

      // A zero bitmap handle is checked by MustNotEqual before the handle is wrapped.
      IntPtr hBitmap = MustNotEqual (CreateCompatibleBitmap (GetHandleOrZero (hDC), width, height), IntPtr.Zero);
      return new SafeBitmapHandle (hBitmap, true);
    }

    public static SafeHandle CreateDIBSection(SafeHandle hDC, ref BITMAPINFOHEADER bmi, DIB_COLORS usage, out IntPtr hDibPixels, SafeHandle hSection, uint offset) {
      if (hDC == null)
        throw new ArgumentNullException ("hDC");
      if (hDC.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hDC");

      IntPtr hBitmap = MustNotEqual (CreateDIBSection (GetHandleOrZero (hDC), ref bmi, usage, out hDibPixels, GetHandleOrZero (hSection), offset), IntPtr.Zero);
      // The DIB counts as created only if both the bitmap handle and the pixel pointer are
      // nonzero. A zero pointer raises a Win32Exception built from the last error.
      if (hDibPixels == IntPtr.Zero)
        throw new Win32Exception ();
      return new SafeBitmapHandle (hBitmap, true);
    }

    public static SafeHandle CreateDIBSection(SafeHandle hDC, ref BITMAPINFO bmi, DIB_COLORS usage, out IntPtr hDibPixels, SafeHandle hSection, uint offset) {
      if (hDC == null)
        throw new ArgumentNullException ("hDC");
      if (hDC.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hDC");

      IntPtr hBitmap = MustNotEqual (CreateDIBSection (GetHandleOrZero (hDC), ref bmi, usage, out hDibPixels, GetHandleOrZero (hSection), offset), IntPtr.Zero);
      if (hDibPixels == IntPtr.Zero)
        throw new Win32Exception ();
      return new SafeBitmapHandle (hBitmap, true);
    }

    public static int GetArgb(byte a, byte r, byte g, byte b) {
      // The packed ARGB value is cast to int, so colors whose alpha is 128 or more give negative
      // numbers.
      return (int) new RGBQUAD (a, r, g, b).ToArgb ();
    }

    public static Bitmap GetBitmap(IntPtr hBmp) {
      return Image.FromHbitmap (hBmp);
    }

    public static Bitmap GetBitmap(SafeHandle hBmp) {
      if (hBmp == null)
        throw new ArgumentNullException ("hBmp");
      if (hBmp.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hBmp");

      return GetBitmap (hBmp.DangerousGetHandle ());
    }

    public static BITMAP GetBITMAP(SafeHandle hBmp) {
      if (hBmp == null)
        throw new ArgumentNullException ("hBmp");
      if (hBmp.IsInvalid)
        throw new ArgumentException ("Handle is invalid", "hBmp");

      return GetObject<BITMAP> (hBmp);
    }

    /// <summary>
    /// The bit depth must pass IsPixelSizeValid before GDI is called. The bitmap gets no initial
    /// bits, because a zero pointer is passed.
    /// </summary>
    public static SafeHandle GetBitmapHandle(int width, int height, uint planes, uint bitsPerPixel) {
      if (!IsPixelSizeValid (bitsPerPixel))
        throw new ArgumentException ("Invalid pixel size", "bitsPerPixel");

      IntPtr hBitmap = MustNotEqual (CreateBitmap (width, height, planes, bitsPerPixel, IntPtr.Zero), IntPtr.Zero);
      return new SafeBitmapHandle (hBitmap, true);
    }

  }
}
