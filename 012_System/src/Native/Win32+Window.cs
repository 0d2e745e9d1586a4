using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace System.Native
{
	public static partial class Win32
	{
		/// <summary>Checks the thread message queue for a posted message and retrieves the message, if any exist.</summary>
		public static Message PeekMessage(IntPtr hWnd, PM removeMsg)
		{
			// Zero for both filter bounds means no message-range filter, so any message is
			// retrieved.
			return PeekMessage(hWnd, 0u, 0u, removeMsg);
		}

		/// <summary>Sends the specified message to a window or windows. Does not wait for the message to be processed.</summary>
		/// <remarks><para>The SendMessage function calls the window procedure for the specified window and does not return until the window procedure has processed the message.</para>
		/// <para>The PostMessage function places (posts) a message in the message queue associated with the thread that created the specified window and returns without waiting for the thread to process the message.</para>
		/// <para>Send notification messages using the SendNotifyMessage function.</para>
		/// <para>In a multithreaded application, a thread can use the SendMessageCallback or SendMessageTimeout function to send a message to another thread without waiting for the message to be processed. For that, the other thread must also use either SendMessageCallback or SendMessageTimeout to send its messages.</para>
		/// <para>To post a message to a thread's message queue, use the PostThreadMessage function.</para></remarks>
		public static void PostMessage(IntPtr hWnd, uint msg, object wParam, object lParam)
		{
			// Each parameter is turned into a handle; once the message is posted, any memory
			// allocated for strings, arrays or boxed structures is left allocated for the receiver,
			// which handles the message after the post returns.
			using (var hWParam = GetParam(wParam))
			using (var hLParam = GetParam(lParam))
			{
				// A null argument becomes zero through GetHandleOrZero, so omitted parameters are
				// passed as zero.
				MustEqual(PostMessage(hWnd, msg, GetHandleOrZero(hWParam), GetHandleOrZero(hLParam)), true);
				if (hWParam != null) hWParam.SetHandleAsInvalid();
				if (hLParam != null) hLParam.SetHandleAsInvalid();
			}
		}

		/// <summary>Sends the specified message to a window or windows. Does not wait for the message to be processed.</summary>
		/// <remarks><para>The SendMessage function calls the window procedure for the specified window and does not return until the window procedure has processed the message.</para>
		/// <para>The PostMessage function places (posts) a message in the message queue associated with the thread that created the specified window and returns without waiting for the thread to process the message.</para>
		/// <para>Send notification messages using the SendNotifyMessage function.</para>
		/// <para>In a multithreaded application, a thread can use the SendMessageCallback or SendMessageTimeout function to send a message to another thread without waiting for the message to be processed. For that, the other thread must also use either SendMessageCallback or SendMessageTimeout to send its messages.</para>
		/// <para>To post a message to a thread's message queue, use the PostThreadMessage function.</para></remarks>
		public static void PostMessage(IntPtr hWnd, WM msg, object wParam, object lParam)
		{
			PostMessage(hWnd, (uint)msg, wParam, lParam);
		}

		/// <summary>Sends the specified message to a window or windows. Does not wait for the message to be processed.</summary>
		/// <remarks>The message is sent to the window identified by the HWnd member of the specified Message object.</remarks>
		public static void PostMessage(ref Message msg)
		{
			PostMessage(msg.HWnd, (uint)msg.Msg, msg.WParam, msg.LParam);
		}

		/// <summary>Indicates to the system that a thread has made a request to terminate (quit).</summary>
		public static void PostQuitMessage(uint exitCode)
		{
			PostQuitMessage_(exitCode);
		}

		/// <summary>Posts a message to the message queue of the specified thread. Does not wait for the thread to process the message.</summary>
		/// <remarks>The thread to which the message is posted must have created a message queue, or else the call fails.</remarks>
		public static void PostThreadMessage(uint threadId, uint msg, object wParam, object lParam)
		{
			// Once the thread message is queued, parameter memory is left allocated for the target
			// thread, which reads a string or array pointer posted here later.
			using (var hWParam = GetParam(wParam))
			using (var hLParam = GetParam(lParam))
			{
				MustEqual(PostThreadMessage(threadId, msg, GetHandleOrZero(hWParam), GetHandleOrZero(hLParam)), true);
				if (hWParam != null) hWParam.SetHandleAsInvalid();
				if (hLParam != null) hLParam.SetHandleAsInvalid();
			}
		}

		/// <summary>Registers a new window message for an application or dynamic-link library (DLL).</summary>
		/// <remarks><para>The registered message is guaranteed to be unique throughout the system.</para>
		/// <para><b>RegisterWindowMessage</b> can only be used to register private window messages. If RegisterWindowMessage is used to register a message also registered by another application, the return value is the same as in the other application, and the two applications can use it for private communication.</para>
		/// <para>Applications should always use uppercase when calling <b>RegisterWindowMessage</b> even while it is case insensitive. This helps guard against one application changing the case and breaking private communication.</para></remarks>
		public static uint RegisterWindowMessage(string msg)
		{
			// Null and empty names are rejected before the native call so the caller gets an
			// argument exception instead of a Win32 error.
			if (msg == null)
				throw new ArgumentNullException("msg");
			if (msg == string.Empty)
				throw new ArgumentException("Value is empty", "msg");

			// Zero is the failure value for a registered message, so a zero result throws.
			uint val = MustNotEqual(RegisterWindowMessage_(msg), 0u);
			return val;
		}

		/// <summary>Sends a message to all top-level windows without waiting for it to be processed.</summary>
		/// <remarks><para>Applications should use the <b>SendNotifyMessage</b> and SendMessageTimeout functions to broadcast to other applications.</para>
		/// <para><b>ERROR_FILE_NOT_FOUND</b> is returned if no other process is running.</para></remarks>
		public static void SendBroadcastMessage(WM msg)
		{
			// The message is sent without waiting, so a window that does not respond cannot hang
			// the caller; the native return value is discarded.
			SendNotifyMessage_((IntPtr)HWND_BROADCAST, (uint)msg, IntPtr.Zero, IntPtr.Zero);
		}

		/// <summary>Sends the specified message to all top-level windows in the system, including disabled or invisible unowned windows, overlapped windows, and pop-up windows. The function does not return until one of the following conditions is met.</summary>
		/// <remarks><para>A unit of time controlled by the sender of the message has elapsed.</para>
		/// <para>The receiving process responds to the message.</para>
		/// <para><b>ERROR_FILE_NOT_FOUND</b> is returned if no other process is running.</para></remarks>
		public static int SendBroadcastMessageTimeout(uint msg, SMTO flags, TimeSpan timeout)
		{
			IntPtr val;
			// The native success value is ignored here, so a timeout is not reported as an error;
			// only the reply value from the out parameter is returned. TotalMilliseconds is
			// truncated to int, so 1.9 ms becomes 1 ms.
			SendMessageTimeout_((IntPtr)HWND_BROADCAST, msg, IntPtr.Zero, IntPtr.Zero, flags, (int)timeout.TotalMilliseconds, out val);
			// ToInt32 keeps only values that fit in 32 bits and throws on larger 64-bit replies.
			return val.ToInt32();
		}

		/// <summary>Sends the specified message to all top-level windows in the system, including disabled or invisible unowned windows, overlapped windows, and pop-up windows. The function does not return until one of the following conditions is met.</summary>
		/// <remarks><para>A unit of time controlled by the sender of the message has elapsed.</para>
		/// <para>The receiving process responds to the message.</para>
		/// <para><b>ERROR_FILE_NOT_FOUND</b> is returned if no other process is running.</para></remarks>
		public static int SendBroadcastMessageTimeout(WM message, SMTO flags, TimeSpan timeout)
		{
			return SendBroadcastMessageTimeout((uint)message, flags, timeout);
		}

		/// <summary>Sends the specified message to a window or windows. Waits for the window procedure to process the message.</summary>
		/// <remarks><para>The SendMessage function calls the window procedure for the specified window and does not return until the window procedure has processed the message.</para>
		/// <para>The PostMessage function places (posts) a message in the message queue associated with the thread that created the specified window and returns without waiting for the thread to process the message.</para>
		/// <para>Send notification messages using the SendNotifyMessage function.</para>
		/// <para>In a multithreaded application, a thread can use the SendMessageCallback or SendMessageTimeout function to send a message to another thread without waiting for the message to be processed. For that, the other thread must also use either SendMessageCallback or SendMessageTimeout to send its messages.</para>
		/// <para>To post a message to a thread's message queue, use the PostThreadMessage function.</para></remarks>
		public static int SendMessage(IntPtr hWnd, uint msg, object wParam, object lParam)
		{
			using (var hWParam = GetParam(wParam))
			using (var hLParam = GetParam(lParam))
			{
				// The reply is narrowed to int, which throws on a 64-bit result outside the int
				// range.
				return SendMessage_(hWnd, msg, GetHandleOrZero(hWParam), GetHandleOrZero(hLParam)).ToInt32();
			}
		}

		/// <summary>Sends the specified message to a window or windows. Waits for the window procedure to process the message.</summary>
		/// <remarks><para>The SendMessage function calls the window procedure for the specified window and does not return until the window procedure has processed the message.</para>
		/// <para>The PostMessage function places (posts) a message in the message queue associated with the thread that created the specified window and returns without waiting for the thread to process the message.</para>
		/// <para>Send notification messages using the SendNotifyMessage function.</para>
		/// <para>In a multithreaded application, a thread can use the SendMessageCallback or SendMessageTimeout function to send a message to another thread without waiting for the message to be processed. For that, the other thread must also use either SendMessageCallback or SendMessageTimeout to send its messages.</para>
		/// <para>To post a message to a thread's message queue, use the PostThreadMessage function.</para></remarks>
		public static int SendMessage(IntPtr hWnd, WM msg, object wParam, object lParam)
		{
			return SendMessage(hWnd, (uint)msg, wParam, lParam);
		}

		/// <summary>Sends the specified message for a Windows Forms control to a window or windows. Waits for the window procedure to process the message.</summary>
		/// <remarks><para>The SendMessage function calls the window procedure for the specified window and does not return until the window procedure has processed the message.</para>
		/// <para>The PostMessage function places (posts) a message in the message queue associated with the thread that created the specified window and returns without waiting for the thread to process the message.</para>
		/// <para>Send notification messages using the SendNotifyMessage function.</para>
		/// <para>In a multithreaded application, a thread can use the SendMessageCallback or SendMessageTimeout function to send a message to another thread without waiting for the message to be processed. For that, the other thread must also use either SendMessageCallback or SendMessageTimeout to send its messages.</para>
		/// <para>To post a message to a thread's message queue, use the PostThreadMessage function.</para></remarks>
		public static int SendMessage(Control control, uint msg, object wParam, object lParam)
		{
			if (control == null)
				throw new ArgumentNullException("control");

			// Reading Handle creates the control's window if it has not been created yet.
			return SendMessage(control.Handle, msg, wParam, lParam);
		}

		/// <summary>Sends the specified message for a Windows Forms control to a window or windows. Waits for the window procedure to process the message.</summary>
		/// <remarks><para>The SendMessage function calls the window procedure for the specified window and does not return until the window procedure has processed the message.</para>
		/// <para>The PostMessage function places (posts) a message in the message queue associated with the thread that created the specified window and returns without waiting for the thread to process the message.</para>
		/// <para>Send notification messages using the SendNotifyMessage function.</para>
		/// <para>In a multithreaded application, a thread can use the SendMessageCallback or SendMessageTimeout function to send a message to another thread without waiting for the message to be processed. For that, the other thread must also use either SendMessageCallback or SendMessageTimeout to send its messages.</para>
		/// <para>To post a message to a thread's message queue, use the PostThreadMessage function.</para></remarks>
		public static int SendMessage(Control control, WM msg, object wParam, object lParam)
		{
			if (control == null)
				throw new ArgumentNullException("control");

			return SendMessage(control.Handle, (uint)msg, wParam, lParam);
		}

		/// <summary>Sends the specified message to a window or windows. Waits for the window procedure to process the message.</summary>
		/// <remarks><para>The SendMessage function calls the window procedure for the specified window and does not return until the window procedure has processed the message.</para>
		/// <para>The PostMessage function places (posts) a message in the message queue associated with the thread that created the specified window and returns without waiting for the thread to process the message.</para>
		/// <para>Send notification messages using the SendNotifyMessage function.</para>
		/// <para>In a multithreaded application, a thread can use the SendMessageCallback or SendMessageTimeout function to send a message to another thread without waiting for the message to be processed. For that, the other thread must also use either SendMessageCallback or SendMessageTimeout to send its messages.</para>
		/// <para>To post a message to a thread's message queue, use the PostThreadMessage function.</para>
		/// <para>The message is sent to the window identified by the HWnd member of the specified Message object.</para></remarks>
		public static void SendMessage(ref Message msg)
		{
			// Unlike the other overloads, the full pointer-sized reply is stored back into the
			// Message rather than narrowed to int.
			msg.Result = SendMessage_(msg.HWnd, (uint)msg.Msg, msg.WParam, msg.LParam);
		}

		/// <summary>
		/// 	<para>Sends the specified message to a window or windows. For a specified message outside the range of messages marked as System-Defined, the SendMessageTimeout function calls the window procedure for the specified window and does not return until the window procedure has processed the message or the specified time-out period elapses.</para>
		/// 	<para>SendMessage calls the window procedure for the specified window and does not return until the window procedure has processed the message.</para>
		/// </summary>
		/// <remarks><para>For a specified message outside the range of messages marked as System-Defined, the SendMessageTimeout function calls the window procedure for the specified window and does not return until the window procedure has processed the message or the specified time-out period elapses. If the function succeeds and the message is sent and received in one thread, the return value indicates the result of the message processing by the receiver of the message. If the message is sent but not received in one thread, the return value is not valid.</para>
		/// <para>To send a message and return immediately, use the SendNotifyMessage function. To post a message to a thread's message queue and return immediately, use the PostMessage or PostThreadMessage function.</para></remarks>
		public static int SendMessageTimeout(IntPtr hWnd, uint msg, object wParam, object lParam, SMTO flags, TimeSpan timeout)
		{
			IntPtr result;

			using (var hWParam = GetParam(wParam))
			using (var hLParam = GetParam(lParam))
			{
				// Zero from SendMessageTimeout means failure or timeout, so a timeout throws here
				// rather than returning a result.
				MustNotEqual(SendMessageTimeout_(hWnd, msg, GetHandleOrZero(hWParam), GetHandleOrZero(hLParam), flags, (int)timeout.TotalMilliseconds, out result), IntPtr.Zero);
			}

			return result.ToInt32();
		}

		/// <summary>Sends the specified message to a window or windows. Does not wait for the message to be processed.</summary>
		/// <remarks><para>SendNotifyMessage sends the message to the specified window and returns immediately, if the window belongs to another thread; or it returns after the message has been processed, if the window belongs to the calling thread.</para>
		/// <para>Messages sent by <b>SendNotifyMessage</b> cannot be canceled with CancelEndSession and do not generate a return value.</para>
		/// <para>Windows that receive messages must process them as quickly as possible. An application that must continue to process messages after receiving a given message should use the PostMessage or PostThreadMessage function to post a message to itself, and then process this messages after cleaning up.</para>
		/// <para>To send a message and wait for the message to be processed, use the SendMessage function.</para>
		/// <para>To post a message to a thread's message queue without waiting for the message to be processed, use the PostMessage or PostThreadMessage function.</para></remarks>
		public static void SendNotifyMessage(IntPtr hWnd, uint msg, object wParam, object lParam)
		{
			using (var hWParam = GetParam(wParam))
			using (var hLParam = GetParam(lParam))
			{
				MustEqual(SendNotifyMessage_(hWnd, msg, GetHandleOrZero(hWParam), GetHandleOrZero(hLParam)), true);
			}
		}

		/// <summary>Sets the font of the specified window, optionally redrawing it.</summary>
		public static void SetFont(IntPtr hWnd, Font font, bool redraw)
		{
			if (font == null)
				throw new ArgumentNullException("font");

			// ToHfont creates a new GDI font handle that this method does not release. The redraw
			// flag goes in the low word of lParam, so true gives lParam 1.
			WM_SETFONT(hWnd, font.ToHfont(), MAKELPARAM((ushort)(redraw ? 1 : 0), 0));
		}

		/// <summary>Translates virtual-key messages into character messages.</summary>
		public static void TranslateMessage(ref Message msg)
		{
			MustEqual(TranslateMessage_(ref msg), true);
		}

		/// <summary>Converts a message parameter into a handle that can be passed as a WPARAM or LPARAM value.</summary>
		private static SafeHandle GetParam(object param)
		{
			// Null yields a null handle, which callers pass as zero.
			SafeHandle result;
			SafeHandle handle;
			string text;
			Array array;
			IConvertible convertible;

			if (param == null)
			{
				result = null;
			}
			else if (param is IntPtr)
			{
				result = new SafeNoCleanupNecessaryHandle((IntPtr)param);
			}
			else if (param is UIntPtr)
			{
				// Only the low 32 bits of a UIntPtr are kept.
				result = new SafeNoCleanupNecessaryHandle(new IntPtr((long)((UIntPtr)param).ToUInt32()));
			}
			else if (param is int)
			{
				result = new SafeNoCleanupNecessaryHandle(new IntPtr((int)param));
			}
			else if (param is uint)
			{
				result = new SafeNoCleanupNecessaryHandle(new IntPtr((long)(uint)param));
			}
			else if (param is long)
			{
				result = new SafeNoCleanupNecessaryHandle(new IntPtr((long)param));
			}
			else if (param is ulong)
			{
				// Convert.ToInt64 throws OverflowException for ulong values above long.MaxValue.
				result = new SafeNoCleanupNecessaryHandle(new IntPtr(Convert.ToInt64((ulong)param)));
			}
			else if (param is short)
			{
				result = new SafeNoCleanupNecessaryHandle(new IntPtr((int)(short)param));
			}
			else if (param is ushort)
			{
				result = new SafeNoCleanupNecessaryHandle(new IntPtr((int)(ushort)param));
			}
			else if ((handle = param as SafeHandle) != null)
			{
				result = new SafeNoCleanupNecessaryHandle(handle.DangerousGetHandle());
			}
			else if ((text = param as string) != null)
			{
				// Strings are marshalled as UTF-16 into allocated memory that the returned handle
				// frees.
				result = StringToPtr(text, Encoding.Unicode);
			}
			else if ((array = param as Array) != null)
			{
				result = ArrayToPtr(array);
			}
			else if ((convertible = param as IConvertible) != null)
			{
				result = new SafeNoCleanupNecessaryHandle(new IntPtr(convertible.ToInt32(null)));
			}
			else
			{
				// Any other object is marshalled into allocated unmanaged memory, as for
				// structures.
				result = Alloc(param, true);
			}

			return result;
		}

		private static T GetProcAddressAsDelegateImp<T>(IntPtr hModule, string procedureName) where T : class
		{
			// A missing export throws instead of returning a null delegate.
			IntPtr address = MustNotEqual(GetProcAddress_(hModule, procedureName), IntPtr.Zero);
			return GetDelegateForFunctionPointer<T>(address);
		}

		/// <summary>Retrieves the address of an exported function from the specified module as a delegate.</summary>
		public static T GetProcAddressAsDelegate<T>(IntPtr hModule, string procedureName) where T : class
		{
			if (procedureName == null)
				throw new ArgumentNullException("procedureName");
			if (procedureName == string.Empty)
				throw new ArgumentException("Value is empty", "procedureName");

			return GetProcAddressAsDelegateImp<T>(hModule, procedureName);
		}

		/// <summary>Retrieves the address of an exported function from the specified module as a delegate.</summary>
		public static T GetProcAddressAsDelegate<T>(SafeHandle hModule, string procedureName) where T : class
		{
			if (hModule == null)
				throw new ArgumentNullException("hModule");
			// An invalid module handle is rejected here, since the raw value would otherwise be
			// passed to GetProcAddress.
			if (hModule.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hModule");
			if (procedureName == null)
				throw new ArgumentNullException("procedureName");
			if (procedureName == string.Empty)
				throw new ArgumentException("Value is empty", "procedureName");

			return GetProcAddressAsDelegateImp<T>(hModule.DangerousGetHandle(), procedureName);
		}

		/// <summary>
		/// Falls back first to the active window and then to the process main window, mapping a
		/// child handle to its top-level Form, and throws only if all three lookups fail.
		/// </summary>
		public static Form GetActiveForm()
		{
			Form form = Form.ActiveForm;

			if (form == null)
			{
				IntPtr hWnd;
				Control control;

				// FromChildHandle also resolves handles of child windows that are not themselves a
				// Control.
				if (TryGetActiveWindow(out hWnd) && ((control = Control.FromChildHandle(hWnd)) != null) && (control.TopLevelControl is Form))
				{
					form = (Form)control.TopLevelControl;
				}
				else if (TryGetMainWindowHandle(out hWnd) && ((control = Control.FromChildHandle(hWnd)) != null) && (control.TopLevelControl is Form))
				{
					form = (Form)control.TopLevelControl;
				}
				else
				{
					throw new InvalidOperationException("Unable to locate active window");
				}
			}

			return form;
		}

		/// <summary>
		/// Uses the same lookup order as GetActiveForm, but returns false instead of throwing.
		/// </summary>
		public static bool TryGetActiveForm(out Form result)
		{
			result = Form.ActiveForm;

			if (result == null)
			{
				IntPtr hWnd;
				Control control;

				if (TryGetActiveWindow(out hWnd) && ((control = Control.FromChildHandle(hWnd)) != null) && (control.TopLevelControl is Form))
				{
					result = (Form)control.TopLevelControl;
				}
				else if (TryGetMainWindowHandle(out hWnd) && ((control = Control.FromChildHandle(hWnd)) != null) && (control.TopLevelControl is Form))
				{
					result = (Form)control.TopLevelControl;
				}
			}

			return (result != null);
		}

		/// <summary>Retrieves the Windows Forms control that has the keyboard focus, or null if there is none.</summary>
		public static Control GetFocus()
		{
			IntPtr hWnd = GetFocus_();
			// FromHandle returns null for a focused window that belongs to no Windows Forms
			// control.
			return (hWnd != IntPtr.Zero) ? Control.FromHandle(hWnd) : null;
		}

		/// <summary>Retrieves the brush origin for a device context (DC). The brush origin is a pair of device coordinates specifying the location of the pattern, where each coordinate specifies a horizontal (X-axis) or vertical (Y-axis) pixel offset.</summary>
		/// <remarks>Calling the SetBrushOrgEx function sets the new brush origin.</remarks>
		public static Point GetBrushOrgEx(SafeHandle hDC)
		{
			if (hDC == null)
				throw new ArgumentNullException("hDC");

			POINT val;
			MustEqual(GetBrushOrgEx(hDC.DangerousGetHandle(), out val), true);
			return (Point)val;
		}

		public static SafeHandle CreatePatternBrush(SafeHandle hBitmap)
		{
			if (hBitmap == null)
				throw new ArgumentNullException("hBitmap");

			IntPtr val = MustNotEqual(CreatePatternBrush(hBitmap.DangerousGetHandle()), IntPtr.Zero);
			// The brush is owned and released by the returned handle; the source bitmap stays
			// owned by the caller.
			return new SafeBrushHandle(val, true);
		}

		/// <summary>Creates a logical brush that has the specified solid color.</summary>
		/// <remarks>
		/// 	<para>The brush can subsequently be selected as the current brush for any device context.</para>
		/// 	<para><b>Note</b>. Any brush, whether this one or another brush, must be selected into the device context in order for it to be used to paint the device context surface.</para>
		/// </remarks>
		public static SafeHandle CreateSolidBrush(Color color)
		{
			IntPtr val = MustNotEqual(CreateSolidBrush((COLORREF)color), IntPtr.Zero);
			return new SafeBrushHandle(val, true);
		}

		/// <summary>Sets the brush origin that GDI assigns to the next brush an application selects into the specified device context.</summary>
		/// <remarks>
		/// 	<para>An application typically uses the brush origin to align a pattern brush with other previously drawn areas.</para>
		/// 	<para>If the specified device context is a memory device context created by CreateCompatibleDC for a monochrome bitmap, the origin of the brush is set to the corresponding white pixel in the device context.</para>
		/// </remarks>
		public static void SetBrushOrgEx(SafeHandle hDC, int xOrg, int yOrg)
		{
			if (hDC == null)
				throw new ArgumentNullException("hDC");

			// The previous origin is required by the native signature but is discarded.
			POINT val;
			MustEqual(SetBrushOrgEx(hDC.DangerousGetHandle(), xOrg, yOrg, out val), true);
		}

		public static SafeHandle GetSysColorBrush(COLOR color)
		{
			IntPtr val = MustNotEqual(GetSysColorBrush_(color), IntPtr.Zero);
			// System color brushes belong to the system, so the handle is created as not owned and
			// is never deleted.
			return new SafeBrushHandle(val, false);
		}

		/// <summary>The class name string or atom. If this parameter is an atom, it must be a global atom created by a previous call to the GlobalAddAtom function.</summary>
		public static string GetClassName(IntPtr hWnd)
		{
			// The buffer holds 1024 characters; the comment's 256 or 8192 are the limits quoted
			// for class names.
			StringBuilder value = new StringBuilder(1024);	// Max length is 256 or 8192
			// Setting Length to the returned count trims the string; on failure the count is zero
			// and an empty string is returned rather than an error.
			value.Length = GetClassName(hWnd, value, 1024);
			return value.ToString();
		}

		public static WNDCLASS GetClassInfo(IntPtr hInstance, string className)
		{
			WNDCLASS value;
			MustEqual(GetClassInfo(hInstance, className, out value), true);
			return value;
		}

		public static WNDCLASS GetClassInfo(IntPtr hWnd, IntPtr hInstance)
		{
			// The class is looked up by name within the given module instance.
			return GetClassInfo(hInstance, GetClassName(hWnd));
		}

		public static IntPtr GetClassLongPtr(IntPtr hWnd, GCL index)
		{
			return GetClassLongPtr(hWnd, (int)index);
		}

		public static IntPtr GetClassLongPtr(IntPtr hWnd, int index)
		{
			// A zero result can be a valid stored value, so the last error is cleared first and
			// zero counts as failure only when an error code has been set.
			ClearLastError();

			IntPtr val;
			// The Ptr entry points exist only on 64-bit, so 32-bit processes use the 32-bit
			// functions.
			if (IntPtr.Size > 4)
			{
				val = GetClassLongPtr_(hWnd, index);
			}
			else
			{
				val = new IntPtr(GetClassLong_(hWnd, index));
			}

			if ((val == IntPtr.Zero) && (Marshal.GetLastWin32Error() != 0))
			{
				throw new Win32Exception();
			}

			return val;
		}

		public static IntPtr SetClassLongPtr(IntPtr hWnd, GCL index, IntPtr value)
		{
			return SetClassLongPtr(hWnd, (int)index, value);
		}

		public static IntPtr SetClassLongPtr(IntPtr hWnd, int index, IntPtr value)
		{
			// Same zero-result rule as the getter: zero is an error only when the cleared last
			// error has been set.
			ClearLastError();

			IntPtr val;
			if (IntPtr.Size > 4)
			{
				val = SetClassLongPtr_(hWnd, index, value);
			}
			else
			{
				// The value is truncated to 32 bits on the 32-bit path, where a pointer already
				// fits.
				val = new IntPtr(SetClassLong_(hWnd, index, (uint)(int)value));
			}

			if ((val == IntPtr.Zero) && (Marshal.GetLastWin32Error() != 0))
			{
				throw new Win32Exception();
			}

			return val;
		}

		public static IntPtr GetWindowLongPtr(IntPtr hWnd, GWL index)
		{
			return GetWindowLongPtr(hWnd, (int)index);
		}

		/// <summary>Retrieves information about the specified window.The function also retrieves the 32-bit (long) value at the specified offset into the extra window memory.</summary>
		public static IntPtr GetWindowLongPtr(IntPtr hWnd, int index)
		{
			ClearLastError();

			IntPtr val;
			if (IntPtr.Size > 4)
			{
				val = GetWindowLongPtr_(hWnd, index);
			}
			else
			{
				val = new IntPtr(GetWindowLong_(hWnd, index));
			}

			if ((val == IntPtr.Zero) && (Marshal.GetLastWin32Error() != 0))
			{
				throw new Win32Exception();
			}

			return val;
		}

		public static IntPtr SetWindowLongPtr(IntPtr hWnd, GWL index, IntPtr value)
		{
			return SetWindowLongPtr(hWnd, (int)index, value);
		}

		public static IntPtr SetWindowLongPtr(IntPtr hWnd, GWL index, WndProc value)
		{
			// This overload calls the native function directly, so failures are not turned into
			// exceptions. The delegate must be kept referenced by the caller for as long as it
			// stays the window procedure, or the garbage collector can collect it.
			return SetWindowLongPtr_(hWnd, index, value);
		}

		/// <summary>Changes an attribute of the specified window. The function also sets the 32-bit (long) value at the specified offset into the extra window memory.</summary>
		public static IntPtr SetWindowLongPtr(IntPtr hWnd, int index, IntPtr value)
		{
			ClearLastError();

			IntPtr val;
			if (IntPtr.Size > 4)
			{
				val = SetWindowLongPtr_(hWnd, index, value);
			}
			else
			{
				val = new IntPtr(SetWindowLong_(hWnd, index, (uint)(int)value));
			}

			if ((val == IntPtr.Zero) && (Marshal.GetLastWin32Error() != 0))
			{
				throw new Win32Exception();
			}

			return val;
		}

		/// <summary>Registers a window class for subsequent use in calls to the CreateWindow or CreateWindowEx function.</summary>
		/// <remarks><para>System registered classes do not need to be registered explicitly. Doing so will cause the call to create the window to fail.</para>
		/// <para><b>ERROR_ACCESS_DENIED</b> is returned if attempting to register a System registered classes: OleMainThreadWndClass, tooltips_class32, CicMarshalWndClass, IME, or Port.</para>
		/// <para><b>ERROR_CLASS_ALREADY_EXISTS</b> is returned if already registered.</para></remarks>
		public static short RegisterClass(ref WNDCLASS wc)
		{
			// Zero is the failure value for a class atom, so a zero result throws.
			return MustNotEqual<short>(RegisterClass_(ref wc), 0);
		}

		/// <summary>Registers a window class for subsequent use in calls to the CreateWindow or CreateWindowEx function.</summary>
		/// <remarks><para>System registered classes do not need to be registered explicitly. Doing so will cause the call to create the window to fail.</para>
		/// <para><b>ERROR_ACCESS_DENIED</b> is returned if attempting to register a System registered classes: OleMainThreadWndClass, tooltips_class32, CicMarshalWndClass, IME, or Port.</para>
		/// <para><b>ERROR_CLASS_ALREADY_EXISTS</b> is returned if already registered.</para></remarks>
		public static short RegisterClass(ref WNDCLASS_PTR wc)
		{
			return MustNotEqual<short>(RegisterClass_(ref wc), 0);
		}

		public static WS GetWindowStyle(IntPtr hWnd)
		{
			// The long-to-int cast keeps the low 32 bits, which hold the style on both 32-bit and
			// 64-bit processes.
			return (WS)(int)(long)GetWindowLongPtr(hWnd, GWL.STYLE);
		}

		public static void SetWindowStyle(IntPtr hWnd, WS styles)
		{
			SetWindowLongPtr(hWnd, GWL.STYLE, (IntPtr)(int)styles);
		}

		public static WS_EX GetWindowStyleEx(IntPtr hWnd)
		{
			// Going through uint keeps high extended-style bits without a sign-extended value.
			return (WS_EX)(uint)(long)GetWindowLongPtr(hWnd, GWL.EXSTYLE);
		}

		public static void SetWindowStyleEx(IntPtr hWnd, WS_EX styles)
		{
			SetWindowLongPtr(hWnd, GWL.EXSTYLE, (IntPtr)(long)(uint)styles);
			// The window is redrawn so the new extended style becomes visible at once.
			RedrawWindow(hWnd);
		}

		/// <summary>Gets the address of window's Windows procedure, or a handle representing the address of the Windows procedure.</summary>
		public static IntPtr GetWndProc(IntPtr hWnd)
		{
			return GetWindowLongPtr(hWnd, GWL.WNDPROC);
		}

		/// <summary>Sets the window's Windows procedure.</summary>
		public static void SetWndProc(IntPtr hWnd, WndProc value)
		{
			SetWindowLongPtr(hWnd, GWL.WNDPROC, value);
		}

		/// <summary>Sets the window's Windows procedure.</summary>
		public static void SetWndProc(IntPtr hWnd, IntPtr value)
		{
			SetWindowLongPtr(hWnd, GWL.WNDPROC, value);
		}

		/// <summary>Updates the specific window styles using the provided values</summary>
		public static void UpdateWindowStyle(IntPtr hWnd, int removeStyles, int addStyles)
		{
			int value;

			// Removal is applied before addition, so a bit in both masks ends up set.
			value = (int)GetWindowStyle(hWnd);

			value &= ~removeStyles;
			value |= addStyles;

			SetWindowStyle(hWnd, (WS)value);

			// The window is redrawn so the changed style appears.
			RedrawWindow(hWnd);
		}

		/// <summary>Updates the window styles by adding the specified value</summary>
		public static void AddWindowStyle(IntPtr hWnd, int value)
		{
			UpdateWindowStyle(hWnd, 0, value);
		}

		/// <summary>Updates the window styles by removing the specified value</summary>
		public static void RemoveWindowStyle(IntPtr hWnd, int value)
		{
			UpdateWindowStyle(hWnd, value, 0);
		}
	}
}
