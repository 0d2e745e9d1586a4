/*
 * Wraps the Windows print spooler, hook and GDI device-context functions, turning native handles,
 * buffer sizes and error results into SafeHandle-based calls with validated arguments. Most
 * wrappers first check that a SafeHandle is non-null and valid, then pass its raw handle to a
 * native entry point and run the result through MustEqual or MustNotEqual against the success
 * value. Calls that return variable-length data use a two-step pattern: a sizing call with a zero
 * buffer, then an allocation of that size inside a using block, a second call that fills it, and
 * marshaling into managed structs before the buffer is released. Handles the native side creates
 * are returned in SafeDcHandle, SafePrinterHandle, SafeHookHandle or SafeObjectHandle wrappers.
 * The DPI and GetObject helpers build on these wrappers, for example by opening a screen DC and
 * disposing it after a capability query.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.ComponentModel;
using System.Text;

namespace System.Native
{
  public static partial class Win32
  {
    #region Print

    /// <summary>
    /// Returns the jobs in a printer's queue as JOB_INFO_1 records, starting at firstJob and asking
    /// for at most numJobs. The native call is made twice: once to learn the byte count and once to
    /// fill a buffer of that size.
    /// </summary>
    public static JOB_INFO_1[] EnumJobs1(SafeHandle hPrinter, int firstJob, int numJobs)
    {
      // Validate arguments
      if (hPrinter == null)
        throw new ArgumentNullException("hPrinter");

      if (hPrinter.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hPrinter");

      // Assigned inside the using block but returned after it, so the unmanaged buffer is already
      // released when the caller gets the array.
      JOB_INFO_1[] jobInfoArray;

      // Get size of array in bytes
      int bufferSize, numJobsRead;
      // The first call passes a null buffer and zero size only to learn the byte count; it is
      // checked with MustEqual, and it counts as failed only when it returns false with no size.
      MustEqual(Win32.EnumJobs(
        hPrinter.DangerousGetHandle(), firstJob, numJobs,
        JOB_INFO_LEVEL.JOB_INFO_1, IntPtr.Zero, 0, out bufferSize,
        out numJobsRead) || bufferSize != 0, true);

      // Use a block to guarantee deterministic release of unmanaged buffer
      using (var hJobInfo = Alloc(bufferSize))
      {
        // Get the jobInfoArray
        MustEqual(Win32.EnumJobs(
          hPrinter.DangerousGetHandle(), firstJob, numJobs,
          JOB_INFO_LEVEL.JOB_INFO_1, hJobInfo.DangerousGetHandle(),
          bufferSize, out bufferSize, out numJobsRead), true);

        // Marshal the jobInfoArray
        jobInfoArray = PtrToArray<JOB_INFO_1>(hJobInfo, numJobsRead);
      } // using

      // The array length comes from numJobsRead reported by the second call, not from numJobs, so
      // a queue with fewer jobs than requested gives a shorter array.
      return jobInfoArray;
    } // EnumJobs1

    /// <summary>
    /// Same two-call sizing pattern as EnumJobs1, but reads the more detailed JOB_INFO_2 level;
    /// only the level constant and the element type differ.
    /// </summary>
    public static JOB_INFO_2[] EnumJobs2(SafeHandle hPrinter, int firstJob, int numJobs)
    {
      // Validate arguments
      if (hPrinter == null)
        throw new ArgumentNullException("hPrinter");

      if (hPrinter.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hPrinter");

      JOB_INFO_2[] jobInfoArray;

      // bufferSize from the first call sizes the allocation; the second call overwrites it, but
      // only after the buffer has been allocated.
      int bufferSize, numJobsRead;
      // Passes when the sizing call either succeeds outright or fails while still reporting a
      // nonzero size.
      MustEqual(Win32.EnumJobs(
        hPrinter.DangerousGetHandle(), firstJob, numJobs,
        JOB_INFO_LEVEL.JOB_INFO_2, IntPtr.Zero, 0, out bufferSize,
        out numJobsRead) || bufferSize != 0, true);

      // The buffer holds both the records and any data they point to, which is why it is sized by
      // the native call and not by the struct size.
      using (var hBuffer = Alloc(bufferSize))
      {
        // Get the jobInfoArray
        MustEqual(Win32.EnumJobs(
          hPrinter.DangerousGetHandle(), firstJob, numJobs,
          JOB_INFO_LEVEL.JOB_INFO_2, hBuffer.DangerousGetHandle(), bufferSize,
          out bufferSize, out numJobsRead), true);

        // The records are marshaled while the buffer is still alive; after the using block ends,
        // pointers inside the native data would dangle.
        jobInfoArray = PtrToArray<JOB_INFO_2>(hBuffer, numJobsRead);
      }
      return jobInfoArray;
    } // EnumJobs2

    /// <summary>
    /// Third variant of the same pattern for JOB_INFO_3; a change to the sizing logic in one
    /// EnumJobs method has to be repeated in all three.
    /// </summary>
    public static JOB_INFO_3[] EnumJobs3(SafeHandle hPrinter, int firstJob, int numJobs)
    {
      // Validate arguments
      if (hPrinter == null)
        throw new ArgumentNullException("hPrinter");

      if (hPrinter.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hPrinter");

      JOB_INFO_3[] jobInfoArray;

      // Holds both the size reported by the first call and the count of records written by the
      // second.
      int bufferSize, numJobsRead;
      MustEqual(Win32.EnumJobs(
        hPrinter.DangerousGetHandle(), firstJob, numJobs,
        JOB_INFO_LEVEL.JOB_INFO_3, IntPtr.Zero, 0, out bufferSize,
        out numJobsRead) || bufferSize != 0, true);

      // Allocation size is whatever the spooler reported, so it can be zero for an empty queue
      // that still reports success.
      using (var hBuffer = Alloc(bufferSize))
      {
        // Get the jobInfoArray
        MustEqual(Win32.EnumJobs(
          hPrinter.DangerousGetHandle(), firstJob, numJobs,
          JOB_INFO_LEVEL.JOB_INFO_3, hBuffer.DangerousGetHandle(), bufferSize,
          out bufferSize, out numJobsRead), true);

        // numJobsRead bounds how many JOB_INFO_3 entries PtrToArray reads from the buffer.
        jobInfoArray = PtrToArray<JOB_INFO_3>(hBuffer, numJobsRead);
      }
      return jobInfoArray;
    } // EnumJobs3

    /// <summary>
    /// Sends bufferSize bytes from hBuffer to the printer and pauses for the given time, returning
    /// the number of bytes the spooler reports as written.
    /// </summary>
    public static int FlushPrinter(SafeHandle hPrinter, SafeHandle hBuffer,
      int bufferSize, TimeSpan sleep)
    {
      // Validate arguments
      if (hPrinter == null)
        throw new ArgumentNullException("hPrinter");

      if (hPrinter.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hPrinter");

      if (hBuffer == null)
        throw new ArgumentNullException("hBuffer");

      if (hBuffer.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hBuffer");

      // May be less than bufferSize; the caller compares the two to see how much was sent.
      int bytesWritten;
      // The sleep is converted to whole milliseconds by truncation, so 1.9 ms becomes 1 and
      // anything under 1 ms becomes 0.
      MustEqual(Win32.FlushPrinter(hPrinter.DangerousGetHandle(),
        hBuffer.DangerousGetHandle(), bufferSize, out bytesWritten,
        (int)sleep.TotalMilliseconds), true);

      return bytesWritten;
    } // FlushPrinter

    /// <summary>
    /// Returns the name of the user's default printer in two native calls, first for the required
    /// length, then for the text.
    /// </summary>
    public static string GetDefaultPrinter()
    {
      // Starts at zero so the first call, made with a null buffer, can only report the needed
      // size; its return value is ignored.
      int bufferSize = 0;
      Win32.GetDefaultPrinter(null, ref bufferSize);

      // A bufferSize of zero indicates no printers
      if (bufferSize == 0)
        throw new Win32Exception();

      // Capacity is the size the first call reported, which is enough for the name the second call
      // writes.
      var buffer = new StringBuilder(bufferSize);
      MustEqual(Win32.GetDefaultPrinter(buffer, ref bufferSize), true);

      return buffer.ToString();
    } // GetDefaultPrinter

    /// <summary>
    /// Asks DocumentProperties for the size of the printer's DEVMODE by passing no input or output
    /// buffer and a zero mode, and requires that size to be above zero.
    /// </summary>
    private static int GetDocumentPropertiesSize(IntPtr hWnd, SafeHandle hPrinter,
      string deviceName)
    {
      // Validate arguments
      if (hPrinter == null)
        throw new ArgumentNullException("hPrinter");

      if (hPrinter.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hPrinter");

      // Both null and empty device names are rejected before any native call.
      if (deviceName == null)
        throw new ArgumentNullException("deviceName");

      if (deviceName == string.Empty)
        throw new ArgumentException("Value is empty", "deviceName");

      // The returned byte count includes any driver-specific data, so it can be larger than the
      // managed DEVMODE size.
      return MustBeGreaterThan(Win32.DocumentProperties(hWnd,
        hPrinter.DangerousGetHandle(), deviceName, IntPtr.Zero, IntPtr.Zero, (DM_MODE)0), 0);
    } // GetDocumentPropertiesSize

    /// <summary>
    /// Reads one form by name at level 1 using the same size-then-fill pattern as the job readers.
    /// </summary>
    public static FORM_INFO_1 GetForm1(SafeHandle hPrinter, string formName)
    {
      // Get buffer size required to store the FORM_INFO_1 structure.
      var bufferSize = 0;
      // This sizing call's return value is not examined; only the size it writes decides what
      // happens next.
      Win32.GetForm(hPrinter.DangerousGetHandle(), formName, 1, IntPtr.Zero, 0,
        out bufferSize);

      // A zero size means the query failed; the parameterless Win32Exception picks up the last
      // Win32 error code.
      if (bufferSize == 0)
        throw new Win32Exception();

      // Use a block to guarantee deterministic release of unmanaged buffer
      FORM_INFO_1 formInfo;
      // The buffer is sized for the struct plus any strings it points to, all of which stay valid
      // only while the buffer is alive.
      using (var hGetFormBuffer = Alloc(bufferSize))
      {
        // Get the FORM_INFO_1 structure.
        MustEqual(Win32.GetForm(hPrinter.DangerousGetHandle(), formName, 1, 
          hGetFormBuffer.DangerousGetHandle(), bufferSize, out bufferSize), true);

        // Converted inside the using block so the struct is built before the buffer is freed.
        formInfo = PtrToStruct<FORM_INFO_1>(hGetFormBuffer);
      } // using

      return formInfo;
    } // GetForm1

    /// <summary>
    /// Level 2 counterpart of GetForm1; the numeric level passed to GetForm must match the
    /// FORM_INFO_2 type marshaled below.
    /// </summary>
    public static FORM_INFO_2 GetForm2(SafeHandle hPrinter, string formName)
    {
      // Get buffer size required to store the FORM_INFO_2 structure.
      var bufferSize = 0;
      // Its return value is ignored here too; only a nonzero size allows the method to continue.
      Win32.GetForm(hPrinter.DangerousGetHandle(), formName, 2, IntPtr.Zero, 0,
        out bufferSize);

      // Throws with the last Win32 error when no size was reported, for example for an unknown
      // form name.
      if (bufferSize == 0)
        throw new Win32Exception();

      // Use a block to guarantee deterministic release of unmanaged buffer
      FORM_INFO_2 formInfo;
      // Freed when the block ends, after PtrToStruct has read it.
      using (var hGetFormBuffer = Alloc(bufferSize))
      {
        // Get the FORM_INFO_2 structure.
        MustEqual(Win32.GetForm(hPrinter.DangerousGetHandle(), formName, 2,
          hGetFormBuffer.DangerousGetHandle(), bufferSize, out bufferSize), true);

        // Marshal returned buffer into a structure and return to the caller.
        formInfo = PtrToStruct<FORM_INFO_2>(hGetFormBuffer);
      } // using

      return formInfo;
    } // GetForm2

    /// <summary>
    /// Reads one job by its id at level 1, using the same size-then-fill sequence as GetForm1.
    /// </summary>
    public static JOB_INFO_1 GetJob1(SafeHandle hPrinter, uint jobId)
    {
      // Get buffer size required to store the JOB_INFO_1 structure.
      var bufferSize = 0;
      // The first call only probes for the size; a job id that does not exist yields a zero size
      // and the exception below.
      Win32.GetJob(hPrinter.DangerousGetHandle(), jobId, 1, IntPtr.Zero, 0,
        out bufferSize);

      // Throws Win32Exception with the last Win32 error code.
      if (bufferSize == 0)
        throw new Win32Exception();

      // Use a block to guarantee deterministic release of unmanaged buffer
      JOB_INFO_1 jobInfo;
      // Sized by the spooler so the variable-length strings referenced by JOB_INFO_1 fit after the
      // struct.
      using (var hGetJobBuffer = Alloc(bufferSize))
      {
        // Get the JOB_INFO_1 structure
        MustEqual(Win32.GetJob(hPrinter.DangerousGetHandle(), jobId, 1,
          hGetJobBuffer.DangerousGetHandle(), bufferSize, out bufferSize), true);

        // Marshal returned buffer into a structure and return to the caller.
        jobInfo = PtrToStruct<JOB_INFO_1>(hGetJobBuffer);
      } // using

      // Returned after the buffer has been released.
      return jobInfo;
    } // GetJob1

    /// <summary>
    /// Level 2 counterpart of GetJob1; the literal 2 must stay in step with JOB_INFO_2.
    /// </summary>
    public static JOB_INFO_2 GetJob2(SafeHandle hPrinter, uint jobId)
    {
      // Get buffer size required to store the JOB_INFO_2 structure.
      var bufferSize = 0;
      // Size probe only; the result of this call is not checked.
      Win32.GetJob(hPrinter.DangerousGetHandle(), jobId, 2, IntPtr.Zero, 0,
        out bufferSize);

      // A zero size means the probe failed, so no allocation is attempted.
      if (bufferSize == 0)
        throw new Win32Exception();

      // Use a block to guarantee deterministic release of unmanaged buffer
      JOB_INFO_2 jobInfo;
      // Released as the block exits, once the struct has been read.
      using (var hGetJobBuffer = Alloc(bufferSize))
      {
        // Get the JOB_INFO_2 structure
        MustEqual(Win32.GetJob(hPrinter.DangerousGetHandle(), jobId, 2,
          hGetJobBuffer.DangerousGetHandle(), bufferSize, out bufferSize), true);

        // Marshal returned buffer into a structure and return to the caller.
        jobInfo = PtrToStruct<JOB_INFO_2>(hGetJobBuffer);
      } // using

      // Returned after the using block has released the buffer.
      return jobInfo;
    } // GetJob2

    /// <summary>
    /// Shared by every GetPrinterInfoN wrapper: T must be the struct that matches level, because
    /// the filled buffer is read as T with no other check.
    /// </summary>
    private static T GetPrinterInfo<T>(SafeHandle hPrinter,
      PRINTER_INFO_LEVEL level) where T : struct
    {
      // Get buffer size required to store the structure.
      int bufferSize;
      // Unlike the form and job readers, the sizing call here is checked, so a size query that
      // fails without reporting a size throws before anything is allocated.
      MustEqual(Win32.GetPrinter(hPrinter, level, null, 0, out bufferSize) || bufferSize != 0,
        true);

      // Use a block to guarantee deterministic release of unmanaged buffer
      using (var hBuffer = AllocImpl(bufferSize, MemoryAllocationType.CoMemTask))
      {
        // Get the structure
        MustEqual(Win32.GetPrinter(hPrinter, level, hBuffer, bufferSize,
          out bufferSize), true);

        // Marshal returned buffer into a structure and return to the caller.
        return PtrToStruct<T>(hBuffer);
      } // using
    } // GetPrinterInfo<T>

    /// <summary>
    /// The wrappers below only pair a PRINTER_INFO struct with its level constant; a mismatch would
    /// misread the buffer.
    /// </summary>
    public static PRINTER_INFO_1 GetPrinterInfo1(SafeHandle hPrinter)
    {
      // Validation of hPrinter is left to the GetPrinter overload, which takes the SafeHandle
      // itself.
      return GetPrinterInfo<PRINTER_INFO_1>(hPrinter,
        PRINTER_INFO_LEVEL.PRINTER_INFO_1);
    } // GetPrinterInfo1

    /// <summary>
    /// Pairs PRINTER_INFO_2 with its level, following the same pattern as level 1.
    /// </summary>
    public static PRINTER_INFO_2 GetPrinterInfo2(SafeHandle hPrinter)
    {
      return GetPrinterInfo<PRINTER_INFO_2>(hPrinter,
        PRINTER_INFO_LEVEL.PRINTER_INFO_2);
    } // GetPrinterInfo2

    public static PRINTER_INFO_3 GetPrinterInfo3(SafeHandle hPrinter)
    {
      return GetPrinterInfo<PRINTER_INFO_3>(hPrinter,
        PRINTER_INFO_LEVEL.PRINTER_INFO_3);
    } // GetPrinterInfo3

    public static PRINTER_INFO_4 GetPrinterInfo4(SafeHandle hPrinter)
    {
      return GetPrinterInfo<PRINTER_INFO_4>(hPrinter,
        PRINTER_INFO_LEVEL.PRINTER_INFO_4);
    } // GetPrinterInfo4

    public static PRINTER_INFO_5 GetPrinterInfo5(SafeHandle hPrinter)
    {
      return GetPrinterInfo<PRINTER_INFO_5>(hPrinter,
        PRINTER_INFO_LEVEL.PRINTER_INFO_5);
    } // GetPrinterInfo5

    public static PRINTER_INFO_6 GetPrinterInfo6(SafeHandle hPrinter)
    {
      return GetPrinterInfo<PRINTER_INFO_6>(hPrinter,
        PRINTER_INFO_LEVEL.PRINTER_INFO_6);
    } // GetPrinterInfo6

    public static PRINTER_INFO_7 GetPrinterInfo7(SafeHandle hPrinter)
    {
      return GetPrinterInfo<PRINTER_INFO_7>(hPrinter,
        PRINTER_INFO_LEVEL.PRINTER_INFO_7);
    } // GetPrinterInfo7

    public static PRINTER_INFO_8 GetPrinterInfo8(SafeHandle hPrinter)
    {
      return GetPrinterInfo<PRINTER_INFO_8>(hPrinter,
        PRINTER_INFO_LEVEL.PRINTER_INFO_8);
    } // GetPrinterInfo8

    public static PRINTER_INFO_9 GetPrinterInfo9(SafeHandle hPrinter)
    {
      return GetPrinterInfo<PRINTER_INFO_9>(hPrinter,
        PRINTER_INFO_LEVEL.PRINTER_INFO_9);
    } // GetPrinterInfo9

    /// <summary>
    /// Returns the spool file handle for a printer's current job, checking it against the value -1,
    /// which marks an invalid handle.
    /// </summary>
    public static IntPtr GetSpoolFileHandle(SafeHandle hPrinter)
    {
      // Validate arguments
      if (hPrinter == null)
        throw new ArgumentNullException("hPrinter");

      if (hPrinter.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hPrinter");

      // Handed back as a raw IntPtr, so nothing in this method wraps or closes it.
      return MustNotEqual(GetSpoolFileHandle(hPrinter.DangerousGetHandle()), new IntPtr(-1));
    } // GetSpoolFileHandle

    /// <summary>
    /// Checks a DEVMODE, passing as its size only the marshaled size of the fixed structure.
    /// </summary>
    public static bool IsValidDevmode(ref DEVMODE devMode)
    {
      // Marshal.SizeOf measures the managed struct, so driver-specific bytes that follow a DEVMODE
      // in native memory are not counted.
      var size = Marshal.SizeOf(devMode);
      return IsValidDevmode(ref devMode, size);
    } // IsValidDevmode

    /// <summary>
    /// Pause, purge and resume each call SetPrinter with level Zero and no info buffer, so only the
    /// control command is sent.
    /// </summary>
    public static void PausePrinter(SafeHandle hPrinter)
    {
      SetPrinter(hPrinter, PRINTER_INFO_LEVEL.Zero, null, PRINTER_CONTROL.PAUSE);
    } // PausePrinter

    public static void PurgePrinter(SafeHandle hPrinter)
    {
      SetPrinter(hPrinter, PRINTER_INFO_LEVEL.Zero, null, PRINTER_CONTROL.PURGE);
    } // PurgePrinter

    /// <summary>
    /// Reads up to bufferSize bytes from the printer into hBuffer and returns how many bytes were
    /// actually read, which may be fewer.
    /// </summary>
    public static uint ReadPrinter(SafeHandle hPrinter, SafeHandle hBuffer,
      uint bufferSize)
    {
      // Validate arguments
      if (hPrinter == null)
        throw new ArgumentNullException("hPrinter");

      if (hPrinter.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hPrinter");

      if (hBuffer == null)
        throw new ArgumentNullException("hBuffer");

      if (hBuffer.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hBuffer");

      uint bytesRead;
      MustEqual(Win32.ReadPrinter(hPrinter.DangerousGetHandle(),
        hBuffer.DangerousGetHandle(), bufferSize, out bytesRead), true);

      return bytesRead;
    } // ReadPrinter

    /// <summary>
    /// Passes the new defaults by reference to ResetPrinter after the usual handle checks.
    /// </summary>
    public static void ResetPrinter(SafeHandle hPrinter, ref PRINTER_DEFAULTS defaults)
    {
      // Validate arguments
      if (hPrinter == null)
        throw new ArgumentNullException("hPrinter");

      if (hPrinter.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hPrinter");

      MustEqual(Win32.ResetPrinter(hPrinter.DangerousGetHandle(), ref defaults), true);
    } // ResetPrinter

    public static void ResumePrinter(SafeHandle hPrinter)
    {
      SetPrinter(hPrinter, PRINTER_INFO_LEVEL.Zero, null, PRINTER_CONTROL.RESUME);
    } // ResumePrinter

    /// <summary>
    /// Only null is rejected; an empty name is passed on to the native call unchanged.
    /// </summary>
    public static void SetDefaultPrinter(string printer)
    {
      // Validate arguments
      if (printer == null)
        throw new ArgumentNullException("printer");

      MustEqual(Win32.SetDefaultPrinter_(printer), true);
    } // SetDefaultPrinter

    /// <summary>
    /// Central setter used by pause, purge, resume and status: hPrinterInfo may be null, but a
    /// non-null one must be valid.
    /// </summary>
    public static void SetPrinter(SafeHandle hPrinter, PRINTER_INFO_LEVEL level,
      SafeHandle hPrinterInfo, PRINTER_CONTROL command)
    {
      // Validate arguments
      if (hPrinter == null)
        throw new ArgumentNullException("hPrinter");

      if (hPrinter.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hPrinter");

      if (hPrinterInfo != null && hPrinterInfo.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hPrinterInfo");

      // The info handle goes through GetHandleOrZero, which lets the control-only callers pass
      // null.
      MustEqual(Win32.SetPrinter(hPrinter.DangerousGetHandle(), level,
        GetHandleOrZero(hPrinterInfo), command), true);
    } // SetPrinter

    /// <summary>
    /// Writes the status value into a small unmanaged buffer and passes it with the SET_STATUS
    /// command.
    /// </summary>
    public static void SetPrinterStatus(SafeHandle hPrinter, PRINTER_STATUS value)
    {
      // Use a block to guarantee deterministic release of unmanaged buffer
      using (var hBuffer = Alloc<uint>((uint)value))
      {
        // The buffer must outlive this call, which is why the call sits inside the using block.
        SetPrinter(hPrinter, PRINTER_INFO_LEVEL.Zero, hBuffer, PRINTER_CONTROL.SET_STATUS);
      }
    } // SetPrinterStatus

    /// <summary>
    /// Starts a print document; the literal 1 is the info level and must match DOC_INFO_1.
    /// </summary>
    public static void StartDocPrinter(SafeHandle hPrinter, ref DOC_INFO_1 docInfo1)
    {
      // Validate arguments
      if (hPrinter == null)
        throw new ArgumentNullException("hPrinter");

      if (hPrinter.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hPrinter");

      MustEqual(Win32.StartDocPrinter(hPrinter.DangerousGetHandle(), 1, ref docInfo1),
        true);
    } // StartDocPrinter

    /// <summary>
    /// Starts a page after the usual handle checks; called after StartDocPrinter.
    /// </summary>
    public static void StartPagePrinter(SafeHandle hPrinter)
    {
      // Validate arguments
      if (hPrinter == null)
        throw new ArgumentNullException("hPrinter");

      if (hPrinter.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hPrinter");

      MustEqual(Win32.StartPagePrinter(hPrinter.DangerousGetHandle()), true);
    } // StartPagePrinter

    /// <summary>
    /// Opens a printer by name and returns whether it succeeded; a null or empty name throws
    /// instead of returning false.
    /// </summary>
    public static bool TryOpenPrinter(string printerName,
      ref PRINTER_DEFAULTS printerDefaults, out SafeHandle hPrinter)
    {
      // Validate arguments
      if (printerName == null)
        throw new ArgumentNullException("printerName");

      if (printerName == string.Empty)
        throw new ArgumentException("Value is empty", "printerName");

      // Attempt to open printer
      IntPtr hPrinterPtr;
      var result = Win32.OpenPrinter(printerName, out hPrinterPtr, ref printerDefaults);
      // hPrinter is assigned even when result is false, so callers must check the return value
      // before using the handle.
      hPrinter = new SafePrinterHandle(hPrinterPtr, true);

      return result;
    } // TryOpenPrinter

    /// <summary>
    /// Sends bufferSize bytes from hBuffer to the printer and returns the count the spooler
    /// accepted.
    /// </summary>
    public static uint WritePrinter(SafeHandle hPrinter, SafeHandle hBuffer, uint bufferSize)
    {
      // Validate arguments
      if (hPrinter == null)
        throw new ArgumentNullException("hPrinter");

      if (hPrinter.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hPrinter");

      if (hBuffer == null)
        throw new ArgumentNullException("hBuffer");

      if (hBuffer.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hBuffer");

      uint bytesWritten;
      MustEqual(Win32.WritePrinter(hPrinter.DangerousGetHandle(), hBuffer.DangerousGetHandle(), 
        bufferSize, out bytesWritten), true);

      return bytesWritten;
    } // WritePrinter
    #endregion

    #region User32

    /// <summary>
    /// Each CallNextHookEx overload copies the hook struct into unmanaged memory and passes its
    /// address on to the next hook in the chain.
    /// </summary>
    public static IntPtr CallNextHookEx(HC code, IntPtr wParam, ref CWPSTRUCT lParam)
    {
      using (var hMsg = Alloc(lParam))
      {
        // The hook handle argument is IntPtr.Zero; the buffer is freed on return, and nothing
        // copies it back into lParam.
        return CallNextHookEx_(IntPtr.Zero, code, wParam, hMsg.DangerousGetHandle());
      }
    } // CallNextHookEx

    public static IntPtr CallNextHookEx(HC code, IntPtr wParam, ref CWPRETSTRUCT lParam)
    {
      using (var hMsg = Alloc(lParam))
      {
        return CallNextHookEx_(IntPtr.Zero, code, wParam, hMsg.DangerousGetHandle());
      }
    } // CallNextHookEx

    public static IntPtr CallNextHookEx(HC code, IntPtr wParam, ref KEYBOARDMESSAGE lParam)
    {
      using (var hMsg = Alloc(lParam))
      {
        return CallNextHookEx_(IntPtr.Zero, code, wParam, hMsg.DangerousGetHandle());
      }
    } // CallNextHookEx

    /// <summary>
    /// The low-level keyboard variant also carries its message type in wParam.
    /// </summary>
    public static IntPtr CallNextHookEx(HC code, KBDLLHOOKTYPE wParam,
      ref KBDLLHOOKSTRUCT lParam)
    {
      using (var hMsg = Alloc(lParam))
      {
        // Casting through uint before long zero-extends the value, so a message type of 0x100
        // becomes an IntPtr of 0x100 with no sign bits.
        return CallNextHookEx_(IntPtr.Zero, code, new IntPtr((long)(uint)wParam),
          hMsg.DangerousGetHandle());
      }
    } // CallNextHookEx

    /// <summary>
    /// Each SetWindowsHookEx overload picks the hook type from the delegate type, here CALLWNDPROC
    /// for CallWndProc.
    /// </summary>
    public static SafeHandle SetWindowsHookEx(CallWndProc proc, IntPtr hModule,
      int threadId)
    {
      // GetFunctionPointerForDelegate does not keep proc alive, so the caller has to hold a
      // reference to the delegate for as long as the hook is installed.
      var hookPtr = MustNotEqual(
        SetWindowsHookEx(WH.CALLWNDPROC,
          Marshal.GetFunctionPointerForDelegate(proc), hModule, threadId),
        IntPtr.Zero);
      // A zero result has already been checked above, so the wrapper only receives a real hook
      // handle.
      return new SafeHookHandle(hookPtr, true);
    } // SetWindowsHookEx

    public static SafeHandle SetWindowsHookEx(CallWndRetProc proc, IntPtr hModule,
      int threadId)
    {
      var hookPtr = MustNotEqual(
        SetWindowsHookEx(WH.CALLWNDPROCRET,
          Marshal.GetFunctionPointerForDelegate(proc), hModule, threadId),
        IntPtr.Zero);
      return new SafeHookHandle(hookPtr, true);
    } // SetWindowsHookEx

    /// <summary>
    /// KeyboardProc is installed as a KEYBOARD hook; the low-level overload below uses KEYBOARD_LL
    /// instead.
    /// </summary>
    public static SafeHandle SetWindowsHookEx(KeyboardProc proc, IntPtr hModule,
      int threadId)
    {
      var hookPtr = MustNotEqual(
        SetWindowsHookEx(WH.KEYBOARD,
          Marshal.GetFunctionPointerForDelegate(proc), hModule, threadId),
        IntPtr.Zero);
      return new SafeHookHandle(hookPtr, true);
    } // SetWindowsHookEx

    public static SafeHandle SetWindowsHookEx(LowLevelKeyboardProc proc, IntPtr hModule,
      int threadId)
    {
      var hookPtr = MustNotEqual(
        SetWindowsHookEx(WH.KEYBOARD_LL,
          Marshal.GetFunctionPointerForDelegate(proc), hModule, threadId),
        IntPtr.Zero);
      return new SafeHookHandle(hookPtr, true);
    } // SetWindowsHookEx

    /// <summary>
    /// Applies display settings; only DISP.CHANGE_SUCCESSFUL satisfies the check, so every other
    /// DISP result counts against it.
    /// </summary>
    public static void ChangeDisplaySettingsEx(string deviceName,
      ref DEVMODE devMode, CDS flags, SafeHandle lParam)
    {
      MustEqual(ChangeDisplaySettingsEx(deviceName, ref devMode, IntPtr.Zero,
        flags, GetHandleOrZero(lParam)), DISP.CHANGE_SUCCESSFUL);
    } // ChangeDisplaySettingsEx

    /// <summary>
    /// A null hDC is allowed and passed as zero, which makes a memory DC compatible with the
    /// screen; an invalid non-null handle throws.
    /// </summary>
    public static SafeHandle CreateCompatibleDC(SafeHandle hDC)
    {
      if (hDC != null && hDC.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hDC");

      var hCDCPtr = MustNotEqual(CreateCompatibleDC(GetHandleOrZero(hDC)), IntPtr.Zero);
      return new SafeDcHandle(hCDCPtr, true, true);
    } // CreateCompatibleDC

    /// <summary>
    /// Creates a DC for a driver and device with the given DEVMODE; the output argument is always
    /// null here.
    /// </summary>
    public static SafeHandle CreateDC(string driver, string device, ref DEVMODE devMode)
    {
      var hDcPtr = MustNotEqual(CreateDC_(driver, device, null, ref devMode), IntPtr.Zero);
      return new SafeDcHandle(hDcPtr, true, true);
    } // CreateDC

    /// <summary>
    /// Passes the native result straight through; false marks the end of the devNum enumeration.
    /// </summary>
    public static bool EnumDisplayDevices(string devName, uint devNum,
      ref DISPLAY_DEVICE displayDevice, DISPLAY_DEVICE_STATE flags)
    {
      var retval = EnumDisplayDevices_(devName, devNum, ref displayDevice, flags);
      return retval;
    } // EnumDisplayDevices

    /// <summary>
    /// Returns false when modeNum is past the last available mode, which lets callers loop until it
    /// fails.
    /// </summary>
    public static bool EnumDisplaySettings(string deviceName, DEVMODE_ENUM modeNum,
      ref DEVMODE devMode)
    {
      var retval = EnumDisplaySettings_(deviceName, modeNum, ref devMode);
      return retval;
    } // EnumDisplaySettings

    /// <summary>
    /// Returns the object of the given type that is currently selected into the DC; zero means no
    /// such object.
    /// </summary>
    public static SafeHandle GetCurrentObject(SafeHandle hDC, OBJ objectType)
    {
      // Validate argument
      if (hDC == null)
        throw new ArgumentNullException("hDC");

      if (hDC.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hDC");

      var gdiObjPtr = MustNotEqual(GetCurrentObject(hDC.DangerousGetHandle(), objectType), IntPtr.Zero);
      // Wrapped with false, unlike the DC wrappers, because the object still belongs to the DC.
      return new SafeObjectHandle(gdiObjPtr, false);
    } // GetCurrentObject

    /// <summary>
    /// Gets a DC for a window; the window handle goes into the wrapper along with the DC.
    /// </summary>
    public static SafeHandle GetDC(IntPtr hWnd)
    {
      var hDC = MustNotEqual(GetDC_(hWnd), IntPtr.Zero);
      return new SafeDcHandle(hDC, hWnd, true);
    } // GetDC

    /// <summary>
    /// Graphics.GetHdc locks the Graphics until ReleaseHdc is called, so it should not be drawn on
    /// while this handle is in use.
    /// </summary>
    public static SafeHandle GetDC(Graphics graphics)
    {
      // Validate argument
      if (graphics == null)
        throw new ArgumentNullException("graphics");

      var hDC = MustNotEqual(graphics.GetHdc(), IntPtr.Zero);
      return new SafeDcHandle(hDC, true, true);
    } // GetDC

    /// <summary>
    /// IntPtr.Zero requests the DC for the whole screen.
    /// </summary>
    public static SafeHandle GetDC()
    {
      return GetDC(IntPtr.Zero);
    } // GetDC

    /// <summary>
    /// Same as GetDC but with a clip region and DCX flags; a null region handle is passed through
    /// GetHandleOrZero.
    /// </summary>
    public static SafeDcHandle GetDCEx(IntPtr hWnd, SafeHandle clipRegionHandle, DCX flags)
    {
      var hDC = MustNotEqual(GetDCEx_(hWnd, GetHandleOrZero(clipRegionHandle), flags), IntPtr.Zero);
      return new SafeDcHandle(hDC, hWnd, true);
    } // GetDCEx

    public static SafeDcHandle GetDCEx(IntPtr hWnd, IntPtr hRegion, DCX flags)
    {
      var hDC = MustNotEqual(GetDCEx_(hWnd, hRegion, flags), IntPtr.Zero);
      return new SafeDcHandle(hDC, hWnd, true);
    } // GetDCEx

    /// <summary>
    /// After the null check, GetHandleOrZero always receives a live handle here.
    /// </summary>
    public static int GetDeviceCaps(SafeHandle hDC, DEVICE_CAPS index)
    {
      // Validate argument
      if (hDC == null)
        throw new ArgumentNullException("hDC");

      if (hDC.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hDC");

      return GetDeviceCaps(GetHandleOrZero(hDC), index);
    } // GetDeviceCaps

    /// <summary>
    /// Opens a screen DC only for the LOGPIXELSY query and disposes it before returning.
    /// </summary>
    public static int GetDpiY()
    {
      int result;
      using (var hDC = GetDC())
      {
        result = GetDpiY(hDC);
      }

      return result;
    } // GetDpiY

    /// <summary>
    /// A null hDC falls back to the screen; the GetDpiY recursion stops after one step because
    /// GetDC always returns a new, non-null handle.
    /// </summary>
    public static int GetDpiY(SafeHandle hDC)
    {
      int bitsPerPixel;
      // Despite its name, bitsPerPixel holds LOGPIXELSY, the vertical dots per logical inch, for
      // example 96.
      if (hDC == null)
        bitsPerPixel = GetDpiY();
      else
        bitsPerPixel = GetDeviceCaps(GetHandleOrZero(hDC), DEVICE_CAPS.LOGPIXELSY);

      return bitsPerPixel;
    } // GetDpiY

    public static LAYOUT GetLayout(SafeHandle hDC)
    {
      // Validate argument
      if (hDC == null)
        throw new ArgumentNullException("hDC");

      if (hDC.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hDC");

      // GetLayout reports failure as 0xFFFFFFFF, which is why the result is compared with
      // uint.MaxValue cast to LAYOUT.
      return MustNotEqual(GetLayout(GetHandleOrZero(hDC)), (LAYOUT)uint.MaxValue);
    } // GetLayout

    /// <summary>
    /// Fills hBuffer with the object's description; a zero result means failure.
    /// </summary>
    public static void GetObject(IntPtr hGdiObj, int bufferSize, IntPtr hBuffer)
    {
      MustNotEqual(GetObject_(hGdiObj, bufferSize, hBuffer), 0);
    } // GetObject

    public static void GetObject(SafeHandle hGdiObj, int bufferSize, SafeHandle hBuffer)
    {
      // Validate arguments
      if (hGdiObj == null)
        throw new ArgumentNullException("hGdiObj");

      if (hGdiObj.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hGdiObj");

      GetObject(hGdiObj.DangerousGetHandle(), bufferSize, GetHandleOrZero(hBuffer));
    } // GetObject

    /// <summary>
    /// Returns a struct that describes a GDI object, choosing the struct type from the object type
    /// and, for bitmaps and pens, from the size GDI reports.
    /// </summary>
    public static object GetObject(SafeHandle hGdiObj)
    {
      // Validate arguments
      if (hGdiObj == null)
        throw new ArgumentNullException("hGdiObj");

      if (hGdiObj.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hGdiObj");

      // Returned content is determined by object semantics. See documentation for
      // appropriate type information.
      object returnValue;
      switch (GetObjectType(hGdiObj))
      {
        case OBJ.BITMAP:
          // GDI reports a DIB section as a larger struct than a plain bitmap, so the reported size
          // picks BITMAP or DIBSECTION.
          int bufferSize = GetObjectSize(hGdiObj);
          if (bufferSize == Marshal.SizeOf(typeof(BITMAP)))
          {
            returnValue = GetObject<BITMAP>(hGdiObj);
          }
          else if (bufferSize == Marshal.SizeOf(typeof(DIBSECTION)))
          {
            returnValue = GetObject<DIBSECTION>(hGdiObj);
          }
          else
            throw new InvalidOperationException("Invalid size returned for bitmap object");
          break;

        case OBJ.BRUSH:
          returnValue = GetObject<LOGBRUSH>(hGdiObj);
          break;

        case OBJ.FONT:
          returnValue = GetObject<LOGFONT>(hGdiObj);
          break;

        // Palettes, regions, DCs and metafiles have no matching struct here and throw
        // NotSupportedException.
        case OBJ.PAL:
          throw new NotSupportedException();

        case OBJ.PEN:
          // A pen whose size differs from LOGPEN is read as EXTLOGPEN.
          bufferSize = GetObjectSize(hGdiObj);
          if (bufferSize == Marshal.SizeOf(typeof(LOGPEN)))
            returnValue = GetObject<LOGPEN>(hGdiObj);
          else
            returnValue = GetObject<EXTLOGPEN>(hGdiObj);
          break;

        case OBJ.REGION:
          throw new NotSupportedException();

        case OBJ.DC:
          throw new NotSupportedException();

        case OBJ.METADC:
          throw new NotSupportedException();

        case OBJ.MEMDC:
          throw new NotSupportedException();

        case OBJ.METAFILE:
          throw new NotSupportedException();

        case OBJ.EXTPEN:
          returnValue = GetObject<EXTLOGPEN>(hGdiObj);
          break;

        case OBJ.ENHMETADC:
          throw new NotSupportedException();

        case OBJ.ENHMETAFILE:
          throw new NotSupportedException();

        case OBJ.COLORSPACE:
          throw new NotSupportedException();

        default:
          throw new ArgumentOutOfRangeException();
      }

      return returnValue;
    } // GetObject

    /// <summary>
    /// Reads a GDI object into a buffer sized for T and marshals it back; the size passed is
    /// Marshal.SizeOf of T.
    /// </summary>
    private static T GetObject<T>(IntPtr hGdiObj)
    {
      T returnValue;
      using (var hBuffer = Alloc<T>())
      {
        // Get the object
        GetObject(hGdiObj, Marshal.SizeOf(typeof(T)), hBuffer.DangerousGetHandle());

        // Marshal returned buffer into a structure
        returnValue = PtrToStruct<T>(hBuffer);
      } // using

      return returnValue;
    } // GetObject<T>

    private static T GetObject<T>(SafeHandle hGdiObj)
    {
      // Validate arguments
      if (hGdiObj == null)
        throw new ArgumentNullException("hGdiObj");

      if (hGdiObj.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hGdiObj");

      return GetObject<T>(hGdiObj.DangerousGetHandle());
    } // GetObject<T>

    /// <summary>
    /// Zero is GetObjectType's failure value, so it is checked instead of being returned as an OBJ.
    /// </summary>
    public static OBJ GetObjectType(IntPtr hGdiObj)
    {
      return MustNotEqual(GetObjectType_(hGdiObj), (OBJ)0);
    } // GetObjectType

    public static OBJ GetObjectType(SafeHandle hGdiObj)
    {
      // Validate arguments
      if (hGdiObj == null)
        throw new ArgumentNullException("hGdiObj");

      if (hGdiObj.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hGdiObj");

      return GetObjectType(hGdiObj.DangerousGetHandle());
    } // GetObjectType

    /// <summary>
    /// Calling GetObject with a zero size and no buffer returns the byte count the object's
    /// description needs, which GetObject(SafeHandle) compares with struct sizes.
    /// </summary>
    public static int GetObjectSize(IntPtr hGdiObj)
    {
      return MustNotEqual(GetObject_(hGdiObj, 0, IntPtr.Zero), 0);
    } // GetObjectSize

    public static int GetObjectSize(SafeHandle hGdiObj)
    {
      // Validate arguments
      if (hGdiObj == null)
        throw new ArgumentNullException("hGdiObj");

      if (hGdiObj.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hGdiObj");

      return GetObjectSize(hGdiObj.DangerousGetHandle());
    } // GetObjectSize

    /// <summary>
    /// Opens and disposes a screen DC to read both DPI axes.
    /// </summary>
    public static Size GetDpi()
    {
      Size result;
      using (var hDC = GetDC())
      {
        result = GetDpi(hDC);
      }

      return result;
    } // GetDpi

    /// <summary>
    /// Reads LOGPIXELSX and LOGPIXELSY; a screen at 96 by 96 gives Size(96, 96).
    /// </summary>
    public static Size GetDpi(IntPtr hDC)
    {
      int dpiX = GetDeviceCaps(hDC, DEVICE_CAPS.LOGPIXELSX);
      int dpiY = GetDeviceCaps(hDC, DEVICE_CAPS.LOGPIXELSY);
      return new Size(dpiX, dpiY);
    } // GetDpi

    public static Size GetDpi(SafeHandle hDC)
    {
      return GetDpi(GetHandleOrZero(hDC));
    } // GetDpi

    /// <summary>
    /// Stock objects come from the system; the wrapper is created with false, as in
    /// GetCurrentObject.
    /// </summary>
    public static SafeHandle GetStockObject(StockObject type)
    {
      var gdiObjPtr = MustNotEqual(GetStockObject_(type), IntPtr.Zero);
      return new SafeObjectHandle(gdiObjPtr, false);
    } // GetStockObject

    /// <summary>
    /// ResetDC returns the DC it was given on success, so the result is compared with hDC itself.
    /// </summary>
    public static void ResetDC(IntPtr hDC, ref DEVMODE devMode)
    {
      MustEqual(ResetDC_(hDC, ref devMode), hDC);
    } // ResetDC

    public static void ResetDC(SafeHandle hDC, ref DEVMODE devMode)
    {
      // Validate argument
      if (hDC == null)
        throw new ArgumentNullException("hDC");

      if (hDC.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hDC");

      ResetDC(hDC.DangerousGetHandle(), ref devMode);
    } // ResetDC

    /// <summary>
    /// Returned as-is: a nonzero value numbers the saved state for a later restore, and the API
    /// returns zero on failure.
    /// </summary>
    public static int SaveDC(IntPtr hDC)
    {
      return SaveDC_(hDC);
    } // SaveDC

    public static int SaveDC(SafeHandle hDC)
    {
      // Validate argument
      if (hDC == null)
        throw new ArgumentNullException("hDC");

      if (hDC.IsInvalid)
        throw new ArgumentException("Handle is invalid", "hDC");

      return SaveDC(hDC.DangerousGetHandle());
    } // SaveDC

    /// <summary>
    /// Returns the previously selected object, which the caller can select back later; zero means
    /// failure.
    /// </summary>
    public static IntPtr SelectObject(IntPtr hDC, IntPtr hObject)
    {
      return MustNotEqual(SelectObject_(hDC, hObject), IntPtr.Zero);
    } // SelectObject
    #endregion
  } // class
} // namespace
