/*
 * Wraps native Windows and Windows CE calls for several areas: GDI background color and mode,
 * scroll-bar, progress-bar and window messages, COM creation and interface lookup, notification
 * conditions, DIB row transfer, in-place bitmap rotate and flip, and CryptoAPI contexts. Most
 * wrappers pass the native result through MustEqual or MustNotEqual. SafeHandle overloads reject
 * null or invalid handles and then unwrap them with GetHandleOrZero. Bitmap rotation puts a new
 * native image inside an existing Bitmap by swapping private fields. For that reason,
 * RotateFlipBitmap's LockBits and UnlockBits must bracket both the rotate and flip steps.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace System.Native
{
	public static partial class Win32
	{
		#region Graphics

		/// <summary>
		/// Rejects a null or invalid handle before unwrapping it, then passes the native mode
		/// through MustNotEqual with BkMode.Error as the value it must not equal. SetBkMode and the
		/// SafeHandle overload of SetBkColor follow the same pattern.
		/// </summary>
		public static BkMode GetBkMode(Runtime.InteropServices.SafeHandle hDC)
		{
			if (hDC == null) throw new ArgumentNullException("hDC");
			if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");

			return MustNotEqual<BkMode>(GetBkMode(GetHandleOrZero(hDC)), BkMode.Error);
		}

		/// <summary>
		/// Borrows the window's DC only for the single GetBkColor call. The using block disposes
		/// the SafeDcHandle on return, even if GetBkColor throws. SetWindowBkColor does the same,
		/// so its color is applied to a DC that is disposed right afterwards.
		/// </summary>
		public static System.Drawing.Color GetWindowBkColor(IntPtr hWnd)
		{
			using (SafeDcHandle handle = GetWindowDC(hWnd))
				return GetBkColor(handle);
		}

		public static SafeDcHandle GetWindowDC(IntPtr hWnd)
		{
			// A zero DC from the native call goes through MustNotEqual. The wrapper gets hWnd and
			// the owned flag true, so disposing it takes care of the DC.
			var hdc = MustNotEqual<IntPtr>(GetWindowDC_(hWnd), IntPtr.Zero);
			return new SafeDcHandle(hdc, hWnd, true);
		}

		public static void InvalidateRect(IntPtr hWnd, System.Drawing.Rectangle bounds, bool eraseBackground)
		{
			// The native call takes the rectangle by reference, so the Rectangle is first
			// converted to a local RECT.
			RECT bnds = bounds;
			MustEqual<bool>(InvalidateRect(hWnd, ref bnds, eraseBackground), true);
		}

		private static POINT[] PointsToPOINTs(System.Drawing.Point[] value)
		{
			// Builds an array of the same length, converting each Point to a POINT one element at
			// a time.
			var ret = new POINT[value.Length];
			for (int x = 0; x < value.Length; x++) ret[x] = value[x];
			return ret;
		}

		public static System.Drawing.Color SetBkColor(IntPtr hDC, System.Drawing.Color color)
		{
			// Native SetBkColor returns the previous color, so this returns the color in effect
			// before the change, converted back from COLORREF. COLORREF.Invalid is the value it
			// must not equal.
			return MustNotEqual<COLORREF>(SetBkColor(hDC, (COLORREF)color), COLORREF.Invalid);
		}

		public static System.Drawing.Color SetBkColor(Runtime.InteropServices.SafeHandle hDC, System.Drawing.Color color)
		{
			if (hDC == null) throw new ArgumentNullException("hDC");
			if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");

			return SetBkColor(GetHandleOrZero(hDC), color);
		}

		public static BkMode SetBkMode(Runtime.InteropServices.SafeHandle hDC, BkMode mode)
		{
			if (hDC == null) throw new ArgumentNullException("hDC");
			if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");

			return MustNotEqual<BkMode>(SetBkMode(GetHandleOrZero(hDC), mode), BkMode.Error);
		}

		public static void SetWindowBkColor(IntPtr hWnd, System.Drawing.Color value)
		{
			using (SafeDcHandle handle = GetWindowDC(hWnd))
				SetBkColor(handle, value);
		}
		#endregion

		#region Scroll Bars

		internal static SCROLLINFO GetScrollInfo(IntPtr hwnd, SB_TYPE fnBar, SIF mask)
		{
			// Size must hold the marshaled struct size before the call, and Mask selects which
			// members the native call fills in. Only those members of the returned struct are
			// meaningful.
			SCROLLINFO info = new SCROLLINFO
			{
				Mask = mask,
				Size = Marshal.SizeOf(typeof(SCROLLINFO)),
			};
			MustEqual<bool>(GetScrollInfo(hwnd, fnBar, ref info), true);
			return info;
		}

		internal static void ScrollBar_Enable(IntPtr hwndCtl, ESB flags)
		{
			MustEqual<bool>(EnableScrollBar(hwndCtl, SB_TYPE.CTL, flags), true);
		}

		internal static System.Drawing.Point ScrollBar_GetPos(IntPtr hwndCtl)
		{
			// The single returned value is split into its low word as X and its high word as Y.
			var pp = GetScrollPos(hwndCtl, SB_TYPE.CTL);
			return new System.Drawing.Point((int)LOWORD(pp), (int)HIWORD(pp));
		}

		internal static void ScrollBar_GetRange(IntPtr hwndCtl, out int lpposMin, out int lpposMax)
		{
			MustEqual<bool>(GetScrollRange(hwndCtl, SB_TYPE.CTL, out lpposMin, out lpposMax), true);
		}

		internal static System.Drawing.Point ScrollBar_SetPos(IntPtr hwndCtl, System.Drawing.Point pos, bool fRedraw)
		{
			// Both coordinates are packed into one DWORD, low word X and high word Y. Casting to
			// ushort keeps only 16 bits, so X = 70000 becomes 4464 (70000 − 65536). The previous
			// packed position is split back the same way.
			var rr = SetScrollPos(hwndCtl, SB_TYPE.CTL, MAKEDWORD((ushort)pos.X, (ushort)pos.Y), fRedraw);
			return new System.Drawing.Point((int)LOWORD(rr), (int)HIWORD(rr));
		}

		internal static void ScrollBar_SetRange(IntPtr hwndCtl, int posMin, int posMax, bool fRedraw)
		{
			MustEqual<bool>(SetScrollRange(hwndCtl, SB_TYPE.CTL, posMin, posMax, fRedraw), true);
		}

		internal static void ScrollBar_Show(IntPtr hwndCtl, bool fShow)
		{
			// Shows with SW.SHOWNORMAL or hides with SW.HIDE; the ShowWindow result is ignored.
			ShowWindow(hwndCtl, fShow ? SW.SHOWNORMAL : SW.HIDE);
		}

		#endregion

		#region Progress Bar

		public static int Progress_DeltaPos(IntPtr hwnd, int value)
		{
			// The progress-bar wrappers return the SendMessage result without checking it. For
			// DELTAPOS and SETPOS that result is the previous position.
			return SNDMSG(hwnd, PBM.DELTAPOS, value, 0);
		}

		public static int Progress_GetPos(IntPtr hwnd)
		{
			return SNDMSG(hwnd, PBM.GETPOS, 0, 0);
		}

		public static int Progress_GetRange(IntPtr hwnd, bool minimum)
		{
			// Passes the bool as wParam to choose which end of the range comes back, and null as
			// lParam so no range structure is filled.
			return SNDMSG(hwnd, PBM.GETRANGE, minimum, null);
		}

		public static int Progress_SetPos(IntPtr hwnd, int value)
		{
			return SNDMSG(hwnd, PBM.SETPOS, value, 0);
		}

		public static KeyValuePair<ushort, ushort> Progress_SetRange(IntPtr hwnd, ushort minimum, ushort maximum)
		{
			// The 16-bit message takes both limits packed into lParam, low word minimum and high
			// word maximum. For example, 0 and 100 become 0x00640000. The previous range returns
			// packed the same way and is split into Key (minimum) and Value (maximum).
			var val = SNDMSG(hwnd, PBM.SETRANGE, 0, MAKEDWORD(minimum, maximum));
			return new KeyValuePair<ushort, ushort>(LOWORD(val), HIWORD(val));
		}

		public static KeyValuePair<ushort, ushort> Progress_SetRange32(IntPtr hwnd, ushort minimum, ushort maximum)
		{
			// The limits go as separate wParam and lParam values, widened from ushort to int. The
			// result is split into low and high words, as with SETRANGE.
			var val = SNDMSG(hwnd, PBM.SETRANGE32, (int)minimum, (int)maximum);
			return new KeyValuePair<ushort, ushort>(LOWORD(val), HIWORD(val));
		}

		public static int Progress_SetStep(IntPtr hwnd, int value)
		{
			return SNDMSG(hwnd, PBM.SETSTEP, value, 0);
		}

		public static int Progress_StepIt(IntPtr hwnd)
		{
			return SNDMSG(hwnd, PBM.STEPIT, 0, 0);
		}

		#endregion

		#region Param Helpers

		/// <summary>
		/// Converts the PBM code to uint so that every progress-bar wrapper can use the general
		/// SendMessage overload taking object parameters.
		/// </summary>
		private static int SNDMSG(IntPtr hwndCtl, PBM msg, object wParam, object lParam)
		{
			return SendMessage(hwndCtl, (uint)msg, wParam, lParam);
		}

		#endregion

		#region Window

		public static IntPtr Window_GetHMenu(IntPtr hWnd)
		{
			// Always throws; no menu handle is ever obtained.
			throw new NotSupportedException("Window_GetHMenu");
		}

		public static bool Window_EraseBackground(IntPtr hWnd, IntPtr hDC)
		{
			// The DC goes in wParam. A nonzero result is reported as the window having erased its
			// background.
			return SendMessage(hWnd, WM.ERASEBKGND, hDC, null) != 0;
		}

		public static IntPtr Window_GetHFont(IntPtr hWnd)
		{
			var retval = SendMessage(hWnd, WM.GETFONT, null, null);
			// The font handle arrives as the integer message result and is wrapped as an IntPtr.
			return new IntPtr(retval);
		}

		public static string Window_GetText(IntPtr hWnd)
		{
			// One extra character is reserved for the terminating null, and the buffer is sized in
			// bytes. For example, a 5-character title gets 6 characters, which is 12 bytes at 2
			// bytes per character. Only the nCopied characters the message reports become the
			// string, and the using block releases the buffer.
			int len = Window_GetTextLength(hWnd) + 1;
			using (var pBuf = Alloc(len * Marshal.SystemDefaultCharSize))
			{
				int nCopied = SendMessage(hWnd, WM.GETTEXT, len, pBuf);
				return MarshalSafe.ToStringUni(pBuf, nCopied);
			}
		}

		public static int Window_GetTextLength(IntPtr hWnd)
		{
			return SendMessage(hWnd, WM.GETTEXTLENGTH, null, null);
		}

		public static void Window_SetFont(IntPtr hWnd, IntPtr hFont, bool redraw)
		{
			// The low word of lParam carries the redraw flag as 1 or 0; the high word is zero.
			SendMessage(hWnd, WM.SETFONT, hFont, MAKEDWORD((UInt16)(redraw ? 1 : 0), 0));
		}

		public static IntPtr Window_SetIcon(IntPtr hWnd, ICON icon, IntPtr hIcon)
		{
			// The message result is the icon previously set for the given ICON kind, returned as a
			// handle.
			var hPrevIcon = SendMessage(hWnd, WM.SETICON, icon, hIcon);
			return new IntPtr(hPrevIcon);
		}

		public static bool Window_SetText(IntPtr hWnd, string text)
		{
			// The text is marshaled as UTF-16 into a buffer that lives only for the SendMessage
			// call. A nonzero result is reported as success.
			using (var lParam = MarshalSafe.StringToPtr(text, Text.Encoding.Unicode))
				return SendMessage(hWnd, WM.SETTEXT, null, lParam) != 0;
		}

		#endregion

		#region System

		internal static SYSTEM_POWER_STATUS GetSystemPowerStatus()
		{
			// Asks for the extended status with true and copies only five battery and AC-line
			// fields into the plain SYSTEM_POWER_STATUS.
			var sysPwr = GetSystemPowerStatusEx(true);
			SYSTEM_POWER_STATUS retval = new SYSTEM_POWER_STATUS
			{
				ACLineStatus = sysPwr.ACLineStatus,
				BatteryFlag = sysPwr.BatteryFlag,
				BatteryLifePercent = sysPwr.BatteryLifePercent,
				BatteryLifeTime = sysPwr.BatteryLifeTime,
				BatteryFullLifeTime = sysPwr.BatteryFullLifeTime,
			};
			return retval;
		}

		#endregion

		#region COM

		public static object CoCreateInstance(Guid classId, CLSCTX classContext, Guid interfaceId)
		{
			object rot;
			// No outer object is passed (IntPtr.Zero), and the HRESULT must equal 0. The created
			// object arrives in rot.
			MustEqual<uint>(CoCreateInstance(ref classId, IntPtr.Zero, classContext, ref interfaceId, out rot), 0);
			return rot;
		}

		public static T CoCreateInstance<T>(Guid classId, CLSCTX classContext, Guid interfaceId)
		{
			// The cast is checked only at run time, so an object that is not a T raises
			// InvalidCastException. TryCoCreateInstance returns false in that case instead.
			return (T)CoCreateInstance(classId, classContext, interfaceId);
		}

		public static void CoTaskMemFree(IntPtr hMem)
		{
			_CoTaskMemFree(hMem);
		}

		public static bool IsComComponentRegistered(Guid classId)
		{
			string progId;
			// A class counts as registered only when the ProgID lookup returns an HRESULT of 0.
			// The ProgID itself is discarded.
			var hr = ProgIDFromCLSID(ref classId, out progId);
			return hr == 0;
		}

		public static bool IsComComponentRegistered(Type type)
		{
			if (type == null) throw new ArgumentNullException("type");
			// Only types carrying ComImportAttribute directly (inherit false) are accepted.
			if (type.GetCustomAttributes(typeof(Runtime.InteropServices.ComImportAttribute), false).Length == 0)
				throw new ArgumentException("Type is not a COM type");

			bool retval;
			if (type.IsInterface)
			{
				// A COM interface is resolved through its CoClassAttribute to a class type, which
				// then goes through the class branch of this same method. An interface without
				// that attribute is rejected.
				var attr = type.GetCustomAttributes(typeof(Runtime.InteropServices.CoClassAttribute), false)
					.Cast<Runtime.InteropServices.CoClassAttribute>().FirstOrDefault();
				if (attr == null) throw new ArgumentException("Type is a COM interface");
				retval = IsComComponentRegistered(attr.CoClass);
			}
			else
			{
				Guid classId;
				// For a class, the GuidAttribute supplies the CLSID.
				if (!TryGetClassId(type, out classId))
					throw new ArgumentException("Guid not specified for COM type");
				retval = IsComComponentRegistered(classId);
			}

			return retval;
		}

		public static string ProgIDFromCLSID(Guid classId)
		{
			string progId;
			// Unlike IsComComponentRegistered, a nonzero HRESULT here goes to MustEqual instead of
			// becoming a false result.
			MustEqual<uint>(ProgIDFromCLSID(ref classId, out progId), 0);
			return progId;
		}

		internal static T QueryInterface<T>(object unknown)
		{
			if (unknown == null) throw new ArgumentNullException("unknown");
			// The checks run in order: T must be an interface, carry ComImportAttribute, and carry
			// a GuidAttribute whose value serves as the IID.
			if (!typeof(T).IsInterface) throw new InvalidOperationException("Target type is not an interface");
			if (typeof(T).GetCustomAttributes(typeof(Runtime.InteropServices.ComImportAttribute), false).Length == 0) throw new InvalidOperationException("Target interface is not a COM interface");
			Guid iid;
			if (!TryGetClassId(typeof(T), out iid)) throw new InvalidOperationException("Target interface does not define Class Id");

			IntPtr iface;
			// The IUnknown pointer taken here holds a reference that the finally block releases
			// whether or not QueryInterface succeeds. The pointer from a successful query is then
			// turned into T by MarshalIntPtr.ToStruct.
			var iunk = Marshal.GetIUnknownForObject(unknown);
			if (iunk == IntPtr.Zero) throw new ArgumentException("Value does not support IUnknown", "unknown");
			try
			{
				if (Marshal.QueryInterface(iunk, ref iid, out iface) != 0)
					throw new ArgumentException("Interface cannot be created from value", "unknown");
			}
			finally
			{
				Marshal.Release(iunk);
			}

			return MarshalIntPtr.ToStruct<T>(iface);
		}

		public static bool TryCoCreateInstance<T>(Guid classId, CLSCTX classContext, Guid interfaceId, out T result)
			where T : class
		{
			bool retval = false;
			result = null;
			object rot;
			// result stays null and false is returned when creation fails or when the created
			// object is not a T.
			if (CoCreateInstance(ref classId, IntPtr.Zero, classContext, ref interfaceId, out rot) == 0)
			{
				var tr = rot as T;
				if (tr != null)
				{
					result = tr;
					retval = true;
				}
			}

			return retval;
		}

		public static bool TryGetClassId(Type type, out Guid result)
		{
			bool retval = false;
			result = default(Guid);
			if (type != null)
			{
				// Reads only a GuidAttribute declared directly on the type. A null type or a
				// missing attribute gives false, with result left as an empty Guid.
				var guaGuid = type.GetCustomAttributes(typeof(Runtime.InteropServices.GuidAttribute), false)
					.Cast<Runtime.InteropServices.GuidAttribute>().FirstOrDefault();
				if (guaGuid != null)
				{
					result = new Guid(guaGuid.Value);
					retval = true;
				}
			}
			return retval;
		}

		public static bool TryGetClassId<T>(out Guid result)
		{
			return TryGetClassId(typeof(T), out result);
		}

		#endregion

		#region System factory

		internal static void CeRunAppAtEvent(string applicationName, NOTIFICATION_EVENT whichEvent)
		{
			if (applicationName == null) throw new ArgumentNullException("applicationName");
			// A null name is rejected before the native call, whose boolean result must be true.
			MustEqual<bool>(CeRunAppAtEvent_(applicationName, whichEvent), true);
		}

		public static Runtime.InteropServices.SafeHandle CreateNotificationCondition(
			COMPARISONTYPE comparisonType, object comparisonValue, int bitmask, out Runtime.InteropServices.SafeHandle allocatedString)
		{
			Runtime.InteropServices.SafeHandle retval = null;
			allocatedString = null;
			if (comparisonValue != null)
			{
				// Only a boxed int passes the first test, since IsAssignableFrom holds here for
				// int alone. Other numeric types, and any value that is neither int nor string,
				// leave both the result and allocatedString null.
				if (typeof(int).IsAssignableFrom(comparisonValue.GetType()))
					retval = CreateNotificationCondition(comparisonType, (int)comparisonValue, bitmask);
				else if (comparisonValue is string)
					retval = CreateNotificationCondition(comparisonType, (string)comparisonValue, out allocatedString);
			}

			return retval;
		}

		public static Runtime.InteropServices.SafeHandle CreateNotificationCondition(
			COMPARISONTYPE comparisonType, int comparisonValue, int bitmask)
		{
			NOTIFICATIONCONDITION nc = new NOTIFICATIONCONDITION
			{
				Bitmask = bitmask != 0 ? bitmask : -1,
				ComparisonType = comparisonType,
				TargetValue = comparisonValue,
			};
			// The struct is copied into unmanaged memory held by the returned handle.
			return Alloc<NOTIFICATIONCONDITION>(nc);
		}

		public static Runtime.InteropServices.SafeHandle CreateNotificationCondition(
			COMPARISONTYPE comparisonType, string comparisonValue, out Runtime.InteropServices.SafeHandle allocatedString)
		{
			Runtime.InteropServices.SafeHandle retval = null;
			allocatedString = null;
			if (comparisonValue != null)
			{
				// The condition stores the raw address of this UTF-16 copy. The caller therefore
				// receives allocatedString and must keep it undisposed for as long as the returned
				// condition is in use. Unlike the int overload, Bitmask stays 0 here.
				allocatedString = MarshalSafe.StringToPtr(comparisonValue, Text.Encoding.Unicode);
				var snc = new StringNotificationCondition
				{
					Bitmask = 0,
					ComparisonType = comparisonType,
					TargetValue = allocatedString.DangerousGetHandle(),
				};
				retval = Alloc<StringNotificationCondition>(snc);
			}

			return retval;
		}

		#endregion

		#region Graphics

		/// <summary>
		/// Copies rows of a device bitmap into lpvBits by way of a DIB section. hbmp is selected
		/// into one compatible DC and a DIB section built from lpbmi into a second one. BitBlt then
		/// copies from the bitmap into the DIB, and the bytes are read out of the DIB's memory. hdc
		/// and hbmp are wrapped with the owned flag false.
		/// </summary>
		private static int GetDIBits_(IntPtr hdc, IntPtr hbmp, int uStartScan, int cScanLines, [Out] byte[] lpvBits, ref BITMAPINFOHEADER lpbmi, DIB_COLORS uUsage)
		{
			int retval;

			retval = 0;
			var stride = GetStride((int)lpbmi.BitCount, lpbmi.Width);
			// The byte count is stride × (cScanLines − uStartScan). For example, a stride of 40
			// with cScanLines 10 and uStartScan 2 gives 320 bytes, read starting 80 bytes into the
			// DIB.
			var cbBits = stride * (cScanLines - uStartScan);

			using (SafeDcHandle sdc = new SafeDcHandle(hdc, IntPtr.Zero, false))
			using (var sbd = CreateCompatibleDC(sdc))
			using (var sbm = new SafeBitmapHandle(hbmp, false))
			using (var bitsObj = SelectObject(sbd, sbm))
			{
				using (Runtime.InteropServices.SafeHandle temp = CreateCompatibleDC(sdc))	// http://support.microsoft.com/kb/79212
				{
					IntPtr pBits;
					using (var hbmok = CreateDIBSection(sdc, ref lpbmi, uUsage, out pBits, null, 0))	// recreate the DIB section
					{
						using (var obmok = SelectObject(temp, hbmok))
						{
							// now update the DIB from our copied device bitmap
							BitBlt(temp, 0, uStartScan, lpbmi.Width, Math.Abs(lpbmi.Height) - uStartScan, sbd, 0, uStartScan, ROP.SRCCOPY);
							// Restores temp's previous selection before the DIB section and the DC
							// are disposed. Math.Abs in the blit lets a negative (top-down) height
							// give the same row count.
							SelectObject(temp, obmok);
						}

						// The read address skips uStartScan rows of the DIB, so lpvBits[0]
						// receives the first requested row.
						var start = Add(pBits, uStartScan * stride);
						MarshalIntPtr.Write(start, lpvBits, 0, cbBits);
					}
				}

				// Puts back the object that was in sbd before hbmp was selected, so hbmp is no
				// longer selected in a DC when the wrappers are disposed.
				SelectObject(sbd, bitsObj);
			}

			// retval is never changed after being set to 0, so the method always returns
			// cScanLines.
			if (retval == 0) retval = cScanLines;
			return retval;
		}

		/// <summary>
		/// Runs the same steps as GetDIBits_ in the opposite direction. lpvBits is first copied
		/// into a fresh DIB section at the uStartScan row offset. BitBlt then copies from the DIB
		/// into the DC holding hbmp, writing those rows into the caller's bitmap.
		/// </summary>
		private static int SetDIBits_(IntPtr hdc, IntPtr hbmp, int uStartScan, int cScanLines, [In] byte[] lpvBits, [In] ref BITMAPINFOHEADER lpbmi, DIB_COLORS fuColorUse)
		{
			int retval;

			retval = 0;
			var stride = GetStride((int)lpbmi.BitCount, lpbmi.Width);
			var cbBits = stride * (cScanLines - uStartScan);

			using (SafeDcHandle sdc = new SafeDcHandle(hdc, IntPtr.Zero, false))
			using (var sbd = CreateCompatibleDC(sdc))
			using (var sbm = new SafeBitmapHandle(hbmp, false))
			using (var bitsObj = SelectObject(sbd, sbm))
			{
				using (Runtime.InteropServices.SafeHandle temp = CreateCompatibleDC(sdc))	// http://support.microsoft.com/kb/79212
				{
					IntPtr pBits;
					using (var hbmok = CreateDIBSection(sdc, ref lpbmi, fuColorUse, out pBits, null, 0))
					{
						var start = Add(pBits, uStartScan * stride);
						MarshalIntPtr.Copy(lpvBits, 0, start, cbBits);

						using (var obmok = SelectObject(temp, hbmok))
						{
							// Source and destination are reversed compared with GetDIBits_. Rows
							// before uStartScan are not blitted.
							BitBlt(sbd, 0, uStartScan, lpbmi.Width, Math.Abs(lpbmi.Height) - uStartScan, temp, 0, uStartScan, ROP.SRCCOPY);
							SelectObject(temp, obmok);
						}
					}
				}

				SelectObject(sbd, bitsObj);
			}

			if (retval == 0) retval = cScanLines;
			return retval;
		}

		public static void RotateFlipBitmap(System.Drawing.Bitmap bitmap, System.Drawing.RotateFlipType rotateFlipType)
		{
			// A null bitmap raises NotSupportedException, not ArgumentNullException.
			if (bitmap == null) throw new NotSupportedException();

			bool horizontal = false;
			bool vertical = false;
			bool permute = false;

			// Each RotateFlipType is reduced to a clockwise 90° turn (permute) followed by
			// horizontal and/or vertical mirroring. For example, Rotate270FlipNone is a 90° turn
			// plus both flips, which together add a further 180°.
			switch (rotateFlipType)
			{
				case System.Drawing.RotateFlipType.RotateNoneFlipNone:
					break;
				case System.Drawing.RotateFlipType.Rotate90FlipNone:
					permute = true;
					break;
				case System.Drawing.RotateFlipType.Rotate180FlipNone:
					horizontal = true;
					vertical = true;
					break;
				case System.Drawing.RotateFlipType.Rotate270FlipNone:
					permute = true;
					horizontal = true;
					vertical = true;
					break;
				case System.Drawing.RotateFlipType.RotateNoneFlipX:
					horizontal = true;
					break;
				case System.Drawing.RotateFlipType.Rotate90FlipX:
					permute = true;
					horizontal = true;
					break;
				case System.Drawing.RotateFlipType.Rotate180FlipX:
					vertical = true;
					break;
				case System.Drawing.RotateFlipType.Rotate270FlipX:
					permute = true;
					vertical = true;
					break;
				default:
					throw new ArgumentOutOfRangeException("rotateFlipType");
			}

			// RotateNoneFlipNone sets no flag, so the bitmap is neither locked nor changed.
			if (horizontal || vertical || permute)
			{
				System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
				try
				{
					if (permute)
					{
						// The rotate step must come first, and its return value must replace
						// bitmapData. After rotating, bitmap holds a different native image and
						// lock, and FlipBitmap and UnlockBits need that new data with its
						// exchanged width and height.
						bitmapData = RotateBitmap90(bitmap, bitmapData);
					}

					if (horizontal || vertical)
					{
						FlipBitmap(bitmapData, horizontal, vertical);
					}
				}
				finally
				{
					// Unlocks whichever data is current, which is the rotated image's lock when
					// permute was set.
					bitmap.UnlockBits(bitmapData);
				}
			}
		}

		// 90 degree rotation using a new bitmap
		private static System.Drawing.Imaging.BitmapData RotateBitmap90(System.Drawing.Bitmap bitmap, System.Drawing.Imaging.BitmapData bitmapData)
		{
			// Bytes per pixel are derived from the line length; for example, a 4-pixel-wide 24-bit
			// line of 12 bytes gives 3.
			int BytesPerPixel = bitmapData.Stride / bitmapData.Width;
			long Scan0 = ((IntPtr)bitmapData.Scan0).ToInt64();

			// The new bitmap has width and height exchanged and keeps the same pixel format.
			using (System.Drawing.Bitmap newBitmap = new System.Drawing.Bitmap(bitmap.Height, bitmap.Width, bitmapData.PixelFormat))
			{
				var rect = new System.Drawing.Rectangle(0, 0, newBitmap.Width, newBitmap.Height);
				var newBitmapData = newBitmap.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, bitmapData.PixelFormat);
				try
				{
					byte[] bufferLine = new byte[bitmapData.Stride];

					byte[] dstBuffer = new byte[newBitmapData.Stride * newBitmapData.Height];

					// this is not really necessary because we are filling the entire dst buffer
					MarshalIntPtr.Write(newBitmapData.Scan0, dstBuffer, 0, dstBuffer.Length);

					for (int y = 0; y < bitmapData.Height; y++)
					{
						var pSrc = new IntPtr(Scan0 + y * bitmapData.Stride);
						MarshalIntPtr.Write(pSrc, bufferLine, 0, bitmapData.Stride);

						for (int x = 0; x < bitmapData.Width; x++)
						{
							int indexSrc = x * BytesPerPixel;
							// Source pixel (x, y) goes to row x, column newWidth − 1 − y, which is
							// a clockwise quarter turn. With a 4×2 source the new bitmap is 2×4:
							// pixel (1, 0) lands at row 1, column 1, and pixel (1, 1) lands at row
							// 1, column 0.
							int indexDst = x * newBitmapData.Stride + (newBitmapData.Width - 1 - y) * BytesPerPixel;
							for (int i = 0; i < BytesPerPixel; i++)
							{
								dstBuffer[indexDst + i] = bufferLine[indexSrc + i];
							}
						}
					}

					// The whole rotated buffer is copied into the new bitmap's locked memory in
					// one pass.
					MarshalIntPtr.Copy(dstBuffer, 0, newBitmapData.Scan0, dstBuffer.Length);

					// After the swap, bitmap holds the new native image and its lock, and
					// newBitmap holds the original ones.
					SwapBitmaps(bitmap, newBitmap);
				}
				finally
				{
					// Reads the lock data from the field rather than using newBitmapData, because
					// of the swap. When the swap has run, this unlocks the original image now held
					// by newBitmap, which the using block then disposes. If an exception came
					// before the swap, it unlocks newBitmap's own lock.
					newBitmap.UnlockBits((System.Drawing.Imaging.BitmapData)_ImageBitmapDataField.GetValue(newBitmap));
				}
			}
			// Returns the lock data now stored in bitmap, which describes the rotated image the
			// caller must later unlock.
			return (System.Drawing.Imaging.BitmapData)_ImageBitmapDataField.GetValue(bitmap);
		}

		// Swap Bitmaps (Work around Bitmap not allowing you to copy the data into the bitmap)
		private static void SwapBitmaps(System.Drawing.Bitmap bitmap1, System.Drawing.Bitmap bitmap2)
		{
			// Width
			int temp1 = bitmap1.Width;
			// Exchanges width, height, native pointer and lock data between the two Bitmap objects
			// through the _Image…Field accessors. All four are swapped together so each object's
			// size and lock match the native image it now holds.
			_ImageWidthField.SetValue(bitmap1, bitmap2.Width);
			_ImageWidthField.SetValue(bitmap2, temp1);

			// Height
			int temp2 = bitmap1.Height;
			_ImageHeightField.SetValue(bitmap1, bitmap2.Height);
			_ImageHeightField.SetValue(bitmap2, temp2);

			// Bitmap pointer
			object temp3 = _ImageBitmapPtrField.GetValue(bitmap1);
			_ImageBitmapPtrField.SetValue(bitmap1, _ImageBitmapPtrField.GetValue(bitmap2));
			_ImageBitmapPtrField.SetValue(bitmap2, temp3);

			// Bitmap data
			object temp4 = _ImageBitmapDataField.GetValue(bitmap1);
			_ImageBitmapDataField.SetValue(bitmap1, _ImageBitmapDataField.GetValue(bitmap2));
			_ImageBitmapDataField.SetValue(bitmap2, temp4);
		}

		// Mirror (flip) the bitmap on the X axis and/or Y axis.
		private static void FlipBitmap(System.Drawing.Imaging.BitmapData bitmapData, bool flipX, bool flipY)
		{
			// Works directly on the locked memory one line at a time: each line is copied into a
			// managed buffer, changed there, and copied back.
			if (flipX || flipY)
			{
				int BytesPerPixel = bitmapData.Stride / bitmapData.Width;
				long Scan0 = ((IntPtr)bitmapData.Scan0).ToInt64();

				// scanX is the address of the last line, so line y from the top pairs with the
				// address scanX − y × Stride from the bottom.
				long scanX = Scan0 + ((bitmapData.Height - 1) * bitmapData.Stride);

				if (flipX && flipY)
				{
					byte[] bufferLine1 = new byte[bitmapData.Stride];
					byte[] bufferLine2 = new byte[bitmapData.Stride];
					byte[] tempBuffer = new byte[BytesPerPixel];

					int widthMinusOneByBytesPerPixel = (bitmapData.Width - 1) * BytesPerPixel;

					for (int y = 0; y < bitmapData.Height / 2; y++)
					{
						// read each line from top and bottom
						int lineIndex = y * bitmapData.Stride;
						IntPtr pSrc1 = new IntPtr(Scan0 + lineIndex);        // top
						IntPtr pSrc2 = new IntPtr(scanX - lineIndex);        // bottom

						MarshalIntPtr.Write(pSrc1, bufferLine1, 0, bitmapData.Stride);
						MarshalIntPtr.Write(pSrc2, bufferLine2, 0, bitmapData.Stride);

						for (int x = 0; x < bitmapData.Width / 2; x++)
						{
							int indexSrc = x * BytesPerPixel;
							int indexDst = widthMinusOneByBytesPerPixel - indexSrc;

							Buffer.BlockCopy(bufferLine1, indexSrc, tempBuffer, 0, BytesPerPixel);
							Buffer.BlockCopy(bufferLine2, indexDst, bufferLine1, indexSrc, BytesPerPixel);
							Buffer.BlockCopy(tempBuffer, 0, bufferLine2, indexDst, BytesPerPixel);

							Buffer.BlockCopy(bufferLine2, indexSrc, tempBuffer, 0, BytesPerPixel);
							Buffer.BlockCopy(bufferLine1, indexDst, bufferLine2, indexSrc, BytesPerPixel);
							Buffer.BlockCopy(tempBuffer, 0, bufferLine1, indexDst, BytesPerPixel);
						}

						// With an odd width, the middle pixel of a line only moves vertically, so
						// it is exchanged between the two buffers without reversal.
						if (bitmapData.Width % 2 != 0)
						{
							int indexMid = (bitmapData.Width / 2) * BytesPerPixel;
							Buffer.BlockCopy(bufferLine1, indexMid, tempBuffer, 0, BytesPerPixel);
							Buffer.BlockCopy(bufferLine2, indexMid, bufferLine1, indexMid, BytesPerPixel);
							Buffer.BlockCopy(tempBuffer, 0, bufferLine2, indexMid, BytesPerPixel);
						}

						// write buffer to each line from top and bottom (swap)
						MarshalIntPtr.Copy(bufferLine1, 0, pSrc1, bitmapData.Stride);
						MarshalIntPtr.Copy(bufferLine2, 0, pSrc2, bitmapData.Stride);
					}

					// With an odd height, the middle line only needs to be reversed in place.
					if (bitmapData.Height % 2 != 0)
					{
						int lineIndex = (bitmapData.Height / 2) * bitmapData.Stride;
						IntPtr pSrc1 = new IntPtr(Scan0 + lineIndex);        // center

						MarshalIntPtr.Write(pSrc1, bufferLine1, 0, bitmapData.Stride);

						for (int x = 0; x < bitmapData.Width / 2; x++)
						{
							int indexSrc = x * BytesPerPixel;
							int indexDst = widthMinusOneByBytesPerPixel - indexSrc;

							Buffer.BlockCopy(bufferLine1, indexSrc, tempBuffer, 0, BytesPerPixel);
							Buffer.BlockCopy(bufferLine1, indexDst, bufferLine1, indexSrc, BytesPerPixel);
							Buffer.BlockCopy(tempBuffer, 0, bufferLine1, indexDst, BytesPerPixel);
						}

						MarshalIntPtr.Copy(bufferLine1, 0, pSrc1, bitmapData.Stride);
					}

				}
				else if (flipX)
				{
					byte[] bufferLine1 = new byte[bitmapData.Stride];
					byte[] tempBuffer = new byte[BytesPerPixel];

					int widthMinusOneByBytesPerPixel = (bitmapData.Width - 1) * BytesPerPixel;

					// The horizontal flip visits every line and reverses it by swapping pixel x
					// with pixel Width − 1 − x for the first Width / 2 pixels. With an odd width,
					// the middle pixel stays where it is.
					for (int y = 0; y < bitmapData.Height; y++)
					{
						int lineIndex = y * bitmapData.Stride;
						IntPtr pSrc1 = new IntPtr(Scan0 + lineIndex);

						MarshalIntPtr.Write(pSrc1, bufferLine1, 0, bitmapData.Stride);

						for (int x = 0; x < bitmapData.Width / 2; x++)
						{
							int indexSrc = x * BytesPerPixel;
							int indexDst = widthMinusOneByBytesPerPixel - indexSrc;

							Buffer.BlockCopy(bufferLine1, indexSrc, tempBuffer, 0, BytesPerPixel);
							Buffer.BlockCopy(bufferLine1, indexDst, bufferLine1, indexSrc, BytesPerPixel);
							Buffer.BlockCopy(tempBuffer, 0, bufferLine1, indexDst, BytesPerPixel);
						}

						MarshalIntPtr.Copy(bufferLine1, 0, pSrc1, bitmapData.Stride);
					}
				}
				else
				{
					byte[] bufferLine1 = new byte[bitmapData.Stride];

					// The vertical flip exchanges whole lines: the top line is saved, the bottom
					// line is copied over it in memory, and the saved copy is written to the
					// bottom. With an odd height, the middle line is untouched.
					for (int y = 0; y < bitmapData.Height / 2; y++)
					{
						// read each line from top and bottom
						int lineIndex = y * bitmapData.Stride;
						IntPtr pSrc1 = new IntPtr(Scan0 + lineIndex);        // top
						IntPtr pSrc2 = new IntPtr(scanX - lineIndex);        // bottom

						MarshalIntPtr.Write(pSrc1, bufferLine1, 0, bitmapData.Stride);
						MarshalIntPtr.Write(pSrc2, pSrc1, bitmapData.Stride);

						MarshalIntPtr.Copy(bufferLine1, 0, pSrc2, bitmapData.Stride);
					}
				}
			}
		}

		#endregion

		#region Cryptography

		internal static Runtime.InteropServices.SafeHandle CryptDefaultRsaProvider
		{
			// Returns the Value of the static field, so every caller shares whatever instance that
			// field supplies.
			get { return _CryptDefaultRsaProvider.Value; }
		}
		internal static Security.Cryptography.RandomNumberGenerator CryptDefaultRandomNumberGenerator
		{
			get { return _CryptDefaultRandomNumberGenerator.Value; }
		}

		internal static void CryptHashData(Runtime.InteropServices.SafeHandle hHash, byte[] data, int dataLen)
		{
			// Uses the raw handle from DangerousGetHandle with flags 0, and the native call must
			// return true.
			MustEqual<bool>(
				CryptHashData(hHash.DangerousGetHandle(), data, dataLen, 0),
				true);
		}

		internal static void CryptHashData(Runtime.InteropServices.SafeHandle hHash, byte[] data, int startIndex, int dataLen)
		{
			// Hashes a slice by first copying dataLen bytes from startIndex into a new array.
			// Buffer.BlockCopy throws if that range runs past the end of data.
			var lbBuffer = new byte[dataLen];
			Buffer.BlockCopy(data, startIndex, lbBuffer, 0, dataLen);
			CryptHashData(hHash, lbBuffer, dataLen);
		}

		internal static bool CryptReleaseContext(IntPtr hProv)
		{
			// Passes 0 as the flags argument.
			return CryptReleaseContext(hProv, 0);
		}

		internal static byte[] CeGenRandom(int length)
		{
			var retval = new byte[length];
			// Fills a new array of length bytes, and the native call must return true.
			MustEqual<bool>(CeGenRandom(length, retval), true);
			return retval;
		}

		internal static Runtime.InteropServices.SafeHandle CPAcquireContext(string container, CRYPT flags)
		{
			IntPtr hProv;
			// IntPtr.Zero goes as the last argument, and the returned handle is marked owned.
			MustEqual<bool>(
				CPAcquireContext(out hProv, container, flags, IntPtr.Zero),
				true);

			return new SafeProviderHandle(hProv, true);
		}

		internal static Runtime.InteropServices.SafeHandle CryptAcquireContext(string container, string provider, PROV providerType, CRYPT flags)
		{
			IntPtr hProv;
			// The default provider name is looked up even when a provider is given.
			var dp = CryptGetDefaultProvider(providerType);
			if (string.IsNullOrEmpty(provider)) provider = dp;
			MustEqual<bool>(
				CryptAcquireContext(out hProv, container, provider, providerType, flags),
				true);
			// The provider handle is always marked as owned. An empty or null name falls back to
			// the default provider.
			return new SafeProviderHandle(hProv, true);
		}

		internal static Runtime.InteropServices.SafeHandle CryptAcquireContext(Security.Cryptography.CspParameters param, CRYPT flags)
		{
			// The CSP flags are mapped onto CRYPT flags: UseMachineKeyStore adds MACHINE_KEYSET
			// and NoPrompt adds SILENT. UseDefaultKeyContainer replaces the container name with
			// null.
			if ((param.Flags & Security.Cryptography.CspProviderFlags.UseMachineKeyStore) != 0) flags |= CRYPT.MACHINE_KEYSET;
			if ((param.Flags & Security.Cryptography.CspProviderFlags.NoPrompt) != 0) flags |= CRYPT.SILENT;

			var cn = (param.Flags & Security.Cryptography.CspProviderFlags.UseDefaultKeyContainer) != 0 ? null : param.KeyContainerName;
			return CryptAcquireContext(cn, param.ProviderName, (PROV)param.ProviderType, flags);
		}

		internal static Runtime.InteropServices.SafeHandle CryptAcquireContext(Security.Cryptography.CspParameters param)
		{
			// Adds VERIFYCONTEXT on top of the flags derived from param.
			return CryptAcquireContext(param, CRYPT.VERIFYCONTEXT);
		}

		internal static void CryptContextAddRef(Runtime.InteropServices.SafeHandle hProv)
		{
			// The reserved argument is a zero passed by reference, flags are 0, and the call must
			// return true.
			uint ptr = 0;
			MustEqual<bool>(CryptContextAddRef(hProv.DangerousGetHandle(), ref ptr, 0), true);
		}

		#endregion
	}
}
