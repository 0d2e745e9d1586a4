/*
 * Wraps the print-job calls on a printer device context: StartDoc, StartPage, EndPage, EndDoc,
 * SetAbortProc and AbortDoc. Every wrapper first rejects a null or invalid SafeHandle, then passes
 * the raw handle from DangerousGetHandle to the native overload of the same name and checks the
 * native return value. The spooler expects a job to run StartDoc, then StartPage and EndPage
 * pairs, then EndDoc, with AbortDoc cancelling an unfinished job.
 */
using System.Runtime;
using System.Runtime.InteropServices;
using System.Security;

namespace System.Native
{
    /// <summary>
    /// Spool functions provided by CoreDll.
    /// Documentation on MSDN: http://msdn.microsoft.com/en-us/library/aa927737.aspx
    /// Header files: Winspool.h
    /// Library: coredll.dll
    /// </summary>
    public static partial class Win32
    {
        public static void EndDoc(SafeHandle hPrintJobDC)
        {
            if (hPrintJobDC == null) throw new ArgumentNullException("hPrintJobDC");
            // The IsInvalid check catches an unusable handle here, before its raw value ever
            // reaches the native call.
            if (hPrintJobDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hPrintJobDC");
            MustBeGreaterThan(EndDoc(hPrintJobDC.DangerousGetHandle()), 0); // EndDoc Returns value greater 0 on sucess.
        }

        public static void EndPage(SafeHandle hPrintJobDC)
        {
            if (hPrintJobDC == null) throw new ArgumentNullException("hPrintJobDC");
            if (hPrintJobDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hPrintJobDC");
            MustBeGreaterThan(EndPage(hPrintJobDC.DangerousGetHandle()), 0); // EndPage Returns value greater 0 on sucess.
        }

        public static int SetAbortProc(SafeHandle hPrintJobDC, AbortProc abortProc)
        {
            if (hPrintJobDC == null) throw new ArgumentNullException("hPrintJobDC");
            if (hPrintJobDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hPrintJobDC");
            // The checked native result is returned to the caller, so a successful call yields a
            // value of 1 or more.
            return MustBeGreaterThan(SetAbortProc(hPrintJobDC.DangerousGetHandle(), abortProc), 0); // SetAbortProc Returns value greater 0 on sucess.
        }

        public static int StartDoc(SafeHandle hPrintJobDC, ref DOCINFO docInfo)
        {
            if (hPrintJobDC == null) throw new ArgumentNullException("hPrintJobDC");
            if (hPrintJobDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hPrintJobDC");
            // The job identifier comes back as the return value, and docInfo is passed by
            // reference into the native call.
            return MustBeGreaterThan(StartDoc(hPrintJobDC.DangerousGetHandle(), ref docInfo), 0); // StartDoc Returns value greater 0 on sucess.
        }

        public static void StartPage(SafeHandle hPrintJobDC)
        {
            if (hPrintJobDC == null) throw new ArgumentNullException("hPrintJobDC");
            if (hPrintJobDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hPrintJobDC");
            MustBeGreaterThan(StartPage(hPrintJobDC.DangerousGetHandle()), 0); // StartPage Returns value greater 0 on sucess.
        }

        public static void AbortDoc(SafeHandle hPrintJobDC)
        {
            if (hPrintJobDC == null) throw new ArgumentNullException("hPrintJobDC");
            if (hPrintJobDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hPrintJobDC");
            // AbortDoc uses a different check from the other wrappers: any return other than -1
            // counts as success, so 0 passes here.
            MustNotEqual(AbortDoc(hPrintJobDC.DangerousGetHandle()), -1);
        }
    }
}
