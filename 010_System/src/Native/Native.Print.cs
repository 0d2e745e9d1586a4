/*
 * Drives printing through GDI and the common print dialog: starting a document and a page on a
 * print-job device context, and finding the default printer's output port.
 * TryShowDefaultPrintDialog fills the PRINTDLG layout that matches the process's bitness and
 * converts a 32-bit result back to PRINTDLG, so callers always get the same type.
 * GetPrinterOutputPort calls it and then frees the global memory blocks the dialog allocated.
 */
using System;
using System.Runtime.InteropServices;

namespace System.Native
{
	/// <summary>
	/// Win32 API wrappers for the following assemblies: gdi32.dll, comdlg32.dll
	/// </summary>
	public static partial class Win32
	{
		#region Methods

		public static int StartDoc(Runtime.InteropServices.SafeHandle hPrintJobDC, ref DOCINFO docInfo)
		{
			if (hPrintJobDC == null)
				throw new ArgumentNullException("hPrintJobDC");
			if (hPrintJobDC.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hPrintJobDC");
			
			// StartDoc returns a positive print job identifier on success, and that identifier is
			// returned after the MustBeGreaterThan check.
			return MustBeGreaterThan(StartDoc (hPrintJobDC.DangerousGetHandle(), ref docInfo), 0);
		}

		public static void StartPage(Runtime.InteropServices.SafeHandle hPrintJobDC)
		{
			if (hPrintJobDC == null)
				throw new ArgumentNullException("hPrintJobDC");
			if (hPrintJobDC.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hPrintJobDC");
			
			// StartPage returns a positive value on success, so zero or less is routed to
			// MustBeGreaterThan.
			MustBeGreaterThan(StartPage (hPrintJobDC.DangerousGetHandle()), 0);
		}

		public static string GetPrinterOutputPort()
		{
			// The port stays null when the dialog call fails or the block cannot be locked.
			string port = null;
			PRINTDLG printDialog;

			// With the return-default flag, the dialog reports the default printer without being
			// shown.
			if (TryShowDefaultPrintDialog(PD_RETURN.DEFAULT, out printDialog))
			{
				IntPtr hDevNames = printDialog.hDevNames;
				
				using (var pDevNames = GlobalLock(hDevNames))
				{
					// DEVNAMES holds the driver, device and output names in that order, so entry 2
					// is read as the port.
					if (!pDevNames.IsInvalid)
						port = ReadOneDevName(pDevNames, 2);
				}

				// Both blocks are allocated by the dialog for the caller, and they are freed only
				// after the using block has released the lock.
				GlobalFree(printDialog.hDevNames);
				GlobalFree(printDialog.hDevMode);
			}

			return port;
		}
		public static bool TryShowDefaultPrintDialog(PD_RETURN value, out PRINTDLG result)
		{
			// Which struct layout is passed depends on the process's bitness, not the
			// operating system's.
			if (Environment.Is64BitProcess)
			{
				result = GetPrintDialog64(value);
				return PrintDlg(ref result);
			}

			else
			{
				PRINTDLGX86 p32 = GetPrintDialog32(value);
				bool value2 = PrintDlg(ref p32);
				// The 32-bit struct is converted to PRINTDLG only after PrintDlg has filled it.
				result = (PRINTDLG)p32;
				return value2;
			}
		}
		/// <summary>
		/// Size must be this struct's own marshalled size because the dialog checks it; the page
		/// fields start at page 1 within a range of 0 to 9999, with one copy.
		/// </summary>
		public static PRINTDLG GetPrintDialog64(PD_RETURN flags)
		{
			return new PRINTDLG
			{
				Size = Marshal.SizeOf(typeof(PRINTDLG)),
				hwndOwner = IntPtr.Zero,
				hDevMode = IntPtr.Zero,
				hDevNames = IntPtr.Zero,
				Flags = flags,
				hDC = IntPtr.Zero,
				FromPage = 1,
				ToPage = 1,
				MinPage = 0,
				MaxPage = 9999,
				Copies = 1,
				hInstance = IntPtr.Zero,
				CustData = IntPtr.Zero,
				hPrintHook = IntPtr.Zero,
				hSetupHook = IntPtr.Zero,
				PrintTemplateName = null,
				SetupTemplateName = null,
				hPrintTemplate = IntPtr.Zero,
				hSetupTemplate = IntPtr.Zero
			};
		}
		public static PRINTDLGX86 GetPrintDialog32(PD_RETURN flags)
		{
			return new PRINTDLGX86
			{
				Size = Marshal.SizeOf(typeof(PRINTDLGX86)),
				hwndOwner = IntPtr.Zero,
				hDevMode = IntPtr.Zero,
				hDevNames = IntPtr.Zero,
				Flags = flags,
				hDC = IntPtr.Zero,
				FromPage = 1,
				ToPage = 1,
				MinPage = 0,
				MaxPage = 9999,
				Copies = 1,
				hInstance = IntPtr.Zero,
				CustData = IntPtr.Zero,
				hPrintHook = IntPtr.Zero,
				hSetupHook = IntPtr.Zero,
				PrintTemplateName = null,
				SetupTemplateName = null,
				hPrintTemplate = IntPtr.Zero,
				hSetupTemplate = IntPtr.Zero
			};
		}

		#endregion
	}
}
