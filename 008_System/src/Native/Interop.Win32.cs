/*
 * Wraps native Win32 calls in managed methods: setting the system clock and time zone, events,
 * mutexes and semaphores, GDI regions, combo box messages, power state, keyboard hotkeys and MIME
 * sniffing of byte data. Most public wrappers reject a null or invalid SafeHandle, unwrap it to a
 * raw pointer and call the native import. They then pass its result to MustEqual or MustNotEqual
 * with the expected success value (true or IntPtr.Zero). New native handles come back wrapped in
 * SafeHandle subclasses created as owners. The clock and time zone setters broadcast change
 * messages, and the time zone path clears .NET caches before VerifyDotNetTimeEqualsSystemTime
 * checks the result. Hotkey ids come from the shared _CurrentHotKeyId counter.
 */
using System;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;

using System.Globalization;
using System.Runtime.Remoting;

using System.Security;
using System.Security.Permissions;

using System.Reflection.Emit;
using System.Windows.Forms;

using Microsoft.Win32.SafeHandles;
using Microsoft.Win32;

//-----------------------------------------------------------------------------

namespace System.Native
{
	public static partial class Win32
   {
      /// <summary>
      /// Sets the system clock from a DateTime through the implicit conversion to SYSTEMTIME. The
      /// native call runs a second time only if the first succeeded, and a WM.TIMECHANGE broadcast
      /// follows each successful call. The returned value is the result of the last native call
      /// made, so true means both calls succeeded.
      /// </summary>
      public static bool SetSystemTime(DateTime value)
		{
			SYSTEMTIME st = value;
			bool ok = SetSystemTime(ref st);
			if (ok)
			{ 
				SendBroadcastMessage(WM.TIMECHANGE);
				ok = SetSystemTime(ref st);
				if (ok)
				{
					SendBroadcastMessage(WM.TIMECHANGE);
				}
			}
			// Runs whether or not the clock was set, so the check also covers the failure path.
			VerifyDotNetTimeEqualsSystemTime();
			return ok;
      }

      /// <summary>
      /// Supports only the time zone Ids mapped in ConvertToTIME_ZONE_INFORMATION. Any other Id
      /// throws ArgumentOutOfRangeException before anything native is touched.
      /// </summary>
      public static void SetTimeZoneInformation(TimeZoneInfo timeZoneInfo)
		{
			if (timeZoneInfo == null)
			{
				throw new ArgumentNullException("timeZoneInfo");
			}
         TIME_ZONE_INFORMATION tzi2 = ConvertToTIME_ZONE_INFORMATION(timeZoneInfo);
			SetTimeZoneInformation(ref tzi2);
      }
      /// <summary>
      /// Maps a .NET zone Id to one of seven fixed TIME_ZONE_INFORMATION presets instead of
      /// building one from the zone's rules. For example, "US Mountain Standard Time" yields
      /// MOUNTAIN_NO_DST, while "Mountain Standard Time" yields MOUNTAIN. The match is exact and
      /// case-sensitive because it is a string switch.
      /// </summary>
      private static TIME_ZONE_INFORMATION ConvertToTIME_ZONE_INFORMATION(TimeZoneInfo timeZone)
		{
			// Here the StandardName and Bias and StandardDate are 
         // the ones we really need for the .NET
         switch (timeZone.Id)
         {
            case "Hawaiian Standard Time":

               return TIME_ZONE_INFORMATION.HAWAII;

            case "Pacific Standard Time":

               return TIME_ZONE_INFORMATION.PACIFIC;

            case "Mountain Standard Time":

               return TIME_ZONE_INFORMATION.MOUNTAIN;

            case "US Mountain Standard Time":

               return TIME_ZONE_INFORMATION.MOUNTAIN_NO_DST;

            case "Central Standard Time":

               return TIME_ZONE_INFORMATION.CENTRAL;

            case "Eastern Standard Time":

               return TIME_ZONE_INFORMATION.EASTERN;

            case "UTC":

               return TIME_ZONE_INFORMATION.UTC;

            default:

               throw new ArgumentOutOfRangeException("timeZone");
         }
      }
      /// <summary>
      /// Finds the installed zone whose Id equals the native StandardName. Enumerable.First throws
      /// InvalidOperationException if no installed zone has that Id.
      /// </summary>
      private static TimeZoneInfo ConvertToTimeZoneInfo(ref TIME_ZONE_INFORMATION timeZone)
		{
			var result = TimeZoneInfo.GetSystemTimeZones()
				.First(x => x.Id == timeZone.StandardName);
			return result;
		}

		/// <summary>
		/// Order matters: the native set must succeed, then WM.WININICHANGE is broadcast, then the
		/// .NET caches are cleared. Verification comes last, so it reads the new zone rather than
		/// cached values.
		/// </summary>
		internal static void SetTimeZoneInformation(ref TIME_ZONE_INFORMATION tzi)
		{
			MustEqual<bool>(SetTimeZoneInformation_(ref tzi), true);

			SendBroadcastMessage(WM.WININICHANGE);

			// However a number of the .NET data structures cached this data 
			// and depended upon it so they are no longer valid. Hence we 
			// need to Clear these caches and initialize them...
			TimeZoneInfo.ClearCachedData();
			CultureInfo.CurrentCulture.ClearCachedData();
			CultureInfo.CurrentCulture.ClearCachedData();

			// Runs after the caches are cleared, so the comparison uses the freshly loaded local
			// zone.
			VerifyDotNetTimeEqualsSystemTime();
		}

		//---------------------------------------------------------------------

		//---------------------------------------------------------------------
      // These Interlocked functions should be in .NET for 64-bit quantities on 32-bit processors.
      private static ulong InterlockedExchangeAdd64(ref ulong addend, ulong value)
      {
         // Forwards the unsigned overload to the native 64-bit exchange-add import and returns
         // what that import returns.
         return Win32._InterlockedExchangeAdd64(ref addend, value);
      }

      /// <summary>
      /// Signed counterpart of the overload above, forwarding to the same import name.
      /// </summary>
      private static long InterlockedExchangeAdd64(ref long addend, long value)
      {
         return Win32._InterlockedExchangeAdd64(ref addend, value);
      }
		//---------------------------------------------------------------------

		//---------------------------------------------------------------------
      private static void EventModify(SafeHandle hEvent, EVENT func)
      {
         if (hEvent == null)
         {
            throw new ArgumentNullException("hEvent");
         }
         else if (hEvent.IsInvalid)
         {
            throw new ArgumentException("Handle is invalid", "hEvent");  
         }
         MustEqual<bool>(EventModify(GetHandleOrZero(hEvent), func), true);
      }

      /// <summary>
      /// Unchecked raw-pointer helper that returns the native result as is. The public PulseEvent
      /// wraps it with MustEqual.
      /// </summary>
      private static bool PulseEvent_(IntPtr hEvent)

      {
         return EventModify(hEvent, Win32.EVENT.PULSE);
      }
      /// <summary>
      /// Same as PulseEvent_ but with EVENT.RESET, used by the public ResetEvent(IntPtr).
      /// </summary>
      private static bool ResetEvent_(IntPtr hEvent)
      {
         return EventModify(hEvent, Win32.EVENT.RESET);
      }
      /// <summary>
      /// Same as PulseEvent_ but with EVENT.SET, used by the public SetEvent(IntPtr).
      /// </summary>
      private static bool SetEvent_(IntPtr hEvent)
      {
         return EventModify(hEvent, Win32.EVENT.SET);
      }
		//---------------------------------------------------------------------

		//---------------------------------------------------------------------
      public static SafeHandle CreateRectRgnIndirect(Rectangle bounds)
      {
         // The Rectangle is converted to a RECT by an implicit conversion before being passed by
         // reference.
         RECT lpRect = bounds;
						
         // A zero region handle is treated as failure. A non-zero one is wrapped as an owning
         // SafeRegionHandle, so the caller releases it by disposing.
         IntPtr value = MustNotEqual<IntPtr>(CreateRectRgnIndirect(ref lpRect), IntPtr.Zero);
         return new SafeRegionHandle(value, true);
      }
      /// <summary>
      /// Only the device context is validated; the region and brush pointers are passed through
      /// unchecked.
      /// </summary>
      public static void FillRgn(SafeHandle hDC, IntPtr hRegion, IntPtr hBrush)
      {
         if (hDC == null)
         {
            throw new ArgumentNullException("hDC");
         }
         else if (hDC.IsInvalid)
         {
            throw new ArgumentException("Handle is invalid", "hDC");  
         }
         MustEqual<bool>(FillRgn(GetHandleOrZero(hDC), hRegion, hBrush), true);
      }
      /// <summary>
      /// Passes a maximum extent of 0 and null fit and width arrays, so only the overall size of
      /// the first length characters is filled in.
      /// </summary>
      private static bool GetTextExtentPoint32_(IntPtr hDC, String text, int length, out SIZE size)
      {
         return GetTextExtentExPoint(hDC, text, length, 0, null, null, out size);
      }
		//---------------------------------------------------------------------

		//---------------------------------------------------------------------
      public static int ComboBox_AddItemData(IntPtr hwndCtl, IntPtr data)
      {
         // Sends the same CB.ADDSTRING message as ComboBox_AddString, but with a raw pointer as
         // lParam instead of a string.
         return Win32.SNDMSG(hwndCtl, CB.ADDSTRING, null, data);
      }
      public static int ComboBox_AddString(IntPtr hwndCtl, String lpsz)
      {
         return Win32.SNDMSG(hwndCtl, CB.ADDSTRING, null, lpsz);
      }
      public static int ComboBox_DeleteString(IntPtr hwndCtl, int index)
      {
         return Win32.SNDMSG(hwndCtl, CB.DELETESTRING, index, null);
      }
      public static void ComboBox_Enable(IntPtr hwndCtl, bool fEnable)
      {
         Win32.EnableWindow(hwndCtl, fEnable);
      }
      /// <summary>
      /// Uses CB.FINDSTRING with a raw pointer in place of a string, mirroring
      /// ComboBox_AddItemData.
      /// </summary>
      public static int ComboBox_FindItemData(IntPtr hwndCtl, int indexStart, IntPtr data)
      {
         return Win32.SNDMSG(hwndCtl, CB.FINDSTRING, indexStart, data);
      }
      public static int ComboBox_FindString(IntPtr hwndCtl, int indexStart, string lpszFind)
      {
         return Win32.SNDMSG(hwndCtl, CB.FINDSTRING, indexStart, lpszFind);
      }
      public static int ComboBox_FindStringExact(IntPtr hwndCtl, int indexStart, string lpszFind)
      {
         return Win32.SNDMSG(hwndCtl, CB.FINDSTRINGEXACT, indexStart, lpszFind);
      }
      /// <summary>
      /// Reads the whole window style and tests a single CBS bit. The other style getters below
      /// follow the same pattern.
      /// </summary>
      public static bool ComboBox_GetAutoHScroll(IntPtr hwndCtl)
      {
         return (Win32.ComboBox_GetStyle(hwndCtl) & CBS.AUTOHSCROLL) != 0;
      }
      public static CharacterCasing ComboBox_GetCharacterCasing(IntPtr hwndCtl)
      {
         // Character casing belongs to the combo box's child edit window, found with GW.CHILD, not
         // to the combo box itself.
         return Win32.Edit_GetCharacterCasing(Win32.GetWindow(hwndCtl, GW.CHILD));
      }
      public static ComboBoxStyle ComboBox_GetComboBoxStyle(IntPtr hwndCtl, bool value)
      {
         // Keeps only the bits that CBS.DROPDOWNLIST sets, then compares them with DROPDOWN and
         // DROPDOWNLIST. Any other value, including zero, reports ComboBoxStyle.Simple. The bool
         // parameter is not read.
         CBS style = Win32.ComboBox_GetStyle(hwndCtl) & CBS.DROPDOWNLIST;
         return (style == CBS.DROPDOWN) ? ComboBoxStyle.DropDown : (
            (style == CBS.DROPDOWNLIST) ? ComboBoxStyle.DropDownList : ComboBoxStyle.Simple);
      }
      public static int ComboBox_GetCount(IntPtr hwndCtl)
      {
         return Win32.SNDMSG(hwndCtl, CB.GETCOUNT, null, null);
      }
      public static int ComboBox_GetCurSel(IntPtr hwndCtl)
      {
         return Win32.SNDMSG(hwndCtl, CB.GETCURSEL, null, null);
      }
      public static bool ComboBox_GetDisableNoScroll(IntPtr hwndCtl)
      {
         return (Win32.ComboBox_GetStyle(hwndCtl) & CBS.DISABLENOSCROLL) != 0;
      }
      public static void ComboBox_GetDisableNoScroll(IntPtr hwndCtl, bool value)
      {
         // Read-modify-write of the window style: sets or clears DISABLENOSCROLL according to
         // value and writes every other bit back unchanged.
         CBS style = Win32.ComboBox_GetStyle(hwndCtl);
         style = (value) ? (style | CBS.DISABLENOSCROLL) : (style & ~CBS.DISABLENOSCROLL);
         Win32.ComboBox_SetStyle(hwndCtl, style);
      }
      public static Rectangle ComboBox_GetDroppedControlRect(IntPtr hwndCtl)
      {
         // Allocates an unmanaged RECT-sized buffer, passes its handle as lParam for the control
         // to fill, and copies it back to a managed Rectangle. The copy happens inside the using
         // block, before the buffer is freed.
         using (SafeHandle hRect = Win32.Alloc<RECT>())
         {
            Win32.SNDMSG(hwndCtl, CB.GETDROPPEDCONTROLRECT, null, hRect);
            return Win32.MarshalSafe.ToStruct<RECT>(hRect);
         }
      }
      public static bool ComboBox_GetDroppedState(IntPtr hwndCtl)
      {
         return Win32.SNDMSG(hwndCtl, CB.GETDROPPEDSTATE, null, null) != 0;
      }
      public static int ComboBox_GetEditSel(IntPtr hwndCtl)
      {
         return Win32.SNDMSG(hwndCtl, CB.GETEDITSEL, null, null);
      }
      public static bool ComboBox_GetExtendedUI(IntPtr hwndCtl)
      {
         return Win32.SNDMSG(hwndCtl, CB.GETEXTENDEDUI, null, null) != 0;
      }
      /// <summary>
      /// Reading Control.Handle creates the window handle if the ComboBox has none yet.
      /// </summary>
      public static COMBOBOXINFO ComboBox_GetInfo(ComboBox value)
      {
         if (value == null)
         {
            throw new ArgumentNullException("value");
         }
         return Win32.ComboBox_GetInfo(value.Handle);
      }
      public static COMBOBOXINFO ComboBox_GetInfo(IntPtr hComboBox)
      {
         // Size is set before the buffer is allocated, so the copy sent to the control carries the
         // structure's own size.
         COMBOBOXINFO info = new COMBOBOXINFO
         {
            Size = Marshal.SizeOf(typeof(COMBOBOXINFO))
         };

         using (SafeHandle hInfo = Win32.Alloc(info, true))
         {
            // Message 0x162 is sent with the filled buffer as lParam, and the structure is read
            // back before the using block frees the buffer.
            Win32.SendMessage(hComboBox, 0x162, null, hInfo);
            return Win32.MarshalSafe.ToStruct<COMBOBOXINFO>(hInfo);
         }
      }
      public static IntPtr ComboBox_GetItemData(IntPtr hwndCtl, int index)
      {
         // The integer message result is reinterpreted as a pointer-sized item data value.
         return (IntPtr)Win32.SNDMSG(hwndCtl, CB.GETITEMDATA, index, null);

      }
      public static int ComboBox_GetItemHeight(IntPtr hwndCtl, int index)
      {
         return Win32.SNDMSG(hwndCtl, CB.GETITEMHEIGHT, index, null);
      }
      public static String ComboBox_GetLBText(IntPtr hwndCtl, int index)
      {
         // Two messages are sent: the first gets the item's text length to size the StringBuilder,
         // the second copies the text. A negative length, as an invalid index would give, makes
         // the StringBuilder constructor throw ArgumentOutOfRangeException.
         StringBuilder text = new StringBuilder(Win32.ComboBox_GetLBTextLen(hwndCtl, index));
         Win32.SNDMSG(hwndCtl, CB.GETLBTEXT, index, text);
         return text.ToString();
      }
      public static int ComboBox_GetLBTextLen(IntPtr hwndCtl, int index)
      {
         return Win32.SNDMSG(hwndCtl, CB.GETLBTEXTLEN, index, null);
      }
      public static bool ComboBox_GetNoIntegralHeight(IntPtr hwndCtl)
      {
         return (Win32.ComboBox_GetStyle(hwndCtl) & CBS.NOINTEGRALHEIGHT) != 0;
      }
      public static bool ComboBox_GetSorted(IntPtr hwndCtl)
      {
         return (Win32.ComboBox_GetStyle(hwndCtl) & CBS.SORT) != 0;
      }
      /// <summary>
      /// Returns the full window style cast to CBS, so general window bits travel alongside the
      /// combo box bits. ComboBox_SetStyle casts back to WS, so setters keep every bit they don't
      /// change.
      /// </summary>
      private static CBS ComboBox_GetStyle(IntPtr hwndCtl)
      {
         return (CBS)Win32.GetWindowStyle(hwndCtl);
      }
      public static String ComboBox_GetText(IntPtr hwndCtl)
      {
         return Win32.GetWindowText(hwndCtl);
      }
      public static int ComboBox_InsertItemData(IntPtr hwndCtl, int index, IntPtr data)
      {
         return Win32.SNDMSG(hwndCtl, CB.INSERTSTRING, index, data);
      }
      public static int ComboBox_InsertString(IntPtr hwndCtl, int index, String lpsz)
      {
         return Win32.SNDMSG(hwndCtl, CB.INSERTSTRING, index, lpsz);
      }
      public static int ComboBox_LimitText(IntPtr hwndCtl, int cchLimit)
      {
         return Win32.SNDMSG(hwndCtl, CB.LIMITTEXT, cchLimit, null);
      }
      public static int ComboBox_ResetContent(IntPtr hwndCtl)
      {
         return Win32.SNDMSG(hwndCtl, CB.RESETCONTENT, null, null);
      }
      public static int ComboBox_SelectItemData(IntPtr hwndCtl, int indexStart, IntPtr data)
      {
         return Win32.SNDMSG(hwndCtl, CB.SELECTSTRING, indexStart, data);
      }
      public static int ComboBox_SelectString(IntPtr hwndCtl, int indexStart, string lpszSelect)
      {
         return Win32.SNDMSG(hwndCtl, CB.SELECTSTRING, indexStart, lpszSelect);
      }
      public static void ComboBox_SetAutoHScroll(IntPtr hwndCtl, bool value)
      {
         CBS style = Win32.ComboBox_GetStyle(hwndCtl);
         style = (value) ? (style | CBS.AUTOHSCROLL) : (style & ~CBS.AUTOHSCROLL);
         Win32.ComboBox_SetStyle(hwndCtl, style);
      }
      public static void ComboBox_SetCharacterCasing(IntPtr hwndCtl, CharacterCasing value)
      {
         Win32.Edit_SetCharacterCasing(Win32.GetWindow(hwndCtl, GW.CHILD), value);
      }
      public static void ComboBox_SetComboBoxStyle(IntPtr hwndCtl, ComboBoxStyle value)
      {
         // Maps the WinForms style to its CBS bit. Any value other than DropDown or DropDownList
         // maps to CBS.SIMPLE.
         CBS style = (
            (value == ComboBoxStyle.DropDown) ? CBS.DROPDOWN : (
            (value == ComboBoxStyle.DropDownList) ? CBS.DROPDOWNLIST : CBS.SIMPLE));

         // Clears all three type bits before OR-ing in the new one. For example, switching
         // DropDown to DropDownList clears DROPDOWN and sets DROPDOWNLIST, and all other style
         // bits are kept.
         CBS oldStyle = Win32.ComboBox_GetStyle(hwndCtl) & ~CBS.SIMPLE & ~CBS.DROPDOWN & ~CBS.DROPDOWNLIST;

         CBS newStyle = oldStyle | style;
         Win32.ComboBox_SetStyle(hwndCtl, newStyle);
      }
      public static int ComboBox_SetCurSel(IntPtr hwndCtl, int index)
      {
         return Win32.SNDMSG(hwndCtl, CB.SETCURSEL, index, null);
      }
      public static int ComboBox_SetEditSel(IntPtr hwndCtl, int ichStart, int ichEnd)
      {
         // Start and end are packed into the low and high words of lParam after narrowing to
         // ushort. For example, 2 and 5 give low word 2 and high word 5, and -1 becomes 0xFFFF.
         // wParam is unused.
         return Win32.SNDMSG(hwndCtl, CB.SETEDITSEL, null, Win32.MAKELPARAM((ushort)ichStart, (ushort)ichEnd));
      }
      public static int ComboBox_SetExtendedUI(IntPtr hwndCtl, bool flags)
      {
         return Win32.SNDMSG(hwndCtl, CB.SETEXTENDEDUI, flags, null);
      }
      public static void ComboBox_SetItemData(IntPtr hwndCtl, int index, IntPtr data)
      {
         Win32.SNDMSG(hwndCtl, CB.SETITEMDATA, index, data);
      }
      public static int ComboBox_SetItemHeight(IntPtr hwndCtl, int index, int cyItem)
      {
         // The new height travels as lParam, and index selects the item or field as wParam.
         return Win32.SNDMSG(hwndCtl, CB.SETITEMHEIGHT, index, cyItem);
      }
      public static void ComboBox_SetNoIntegralHeight(IntPtr hwndCtl, bool value)
      {
         CBS style = Win32.ComboBox_GetStyle(hwndCtl);
         style = (value) ? (style | CBS.NOINTEGRALHEIGHT) : (style & ~CBS.NOINTEGRALHEIGHT);
         Win32.ComboBox_SetStyle(hwndCtl, style);
      }
      public static void ComboBox_SetSorted(IntPtr hwndCtl, bool value)
      {
         CBS style = Win32.ComboBox_GetStyle(hwndCtl);
         style = (value) ? (style | CBS.SORT) : (style & ~CBS.SORT);
         Win32.ComboBox_SetStyle(hwndCtl, style);
      }
      private static void ComboBox_SetStyle(IntPtr hwndCtl, CBS style)
      {
         Win32.SetWindowStyle(hwndCtl, (WS)style);
      }
      public static void ComboBox_SetText(IntPtr hwndCtl, String lpsz)
      {
         Win32.SetWindowText(hwndCtl, lpsz);
      }
      public static bool ComboBox_ShowDropdown(IntPtr hwndCtl, bool fShow)
      {
         // The bool is converted explicitly to 1 or 0 for wParam, and a non-zero message result is
         // reported as true.
         return Win32.SNDMSG(hwndCtl, CB.SHOWDROPDOWN, fShow ? 1 : 0, null) != 0;
      }

      /// <summary>
      /// Funnel for every combo box message: casts the CB code to uint and forwards the object
      /// parameters to the SendMessage overload. Callers pass null for an unused parameter.
      /// </summary>
      private static int SNDMSG(IntPtr hwndCtl, CB msg, object wParam, object lParam)
      {
         return Win32.SendMessage(hwndCtl, (uint)msg, wParam, lParam);
      }

      internal static int SelectClipRgn(SafeHandle hdc, IntPtr hrgn)
      {
         // No null check: a null hdc throws NullReferenceException from DangerousGetHandle.
         return Win32.SelectClipRgn(hdc.DangerousGetHandle(), hrgn);
      }
		//---------------------------------------------------------------------

		//---------------------------------------------------------------------
      public static SafeHandle RequestPowerNotifications(SafeHandle hMsgQ, PBT flags)
      {
         // The message queue handle is unwrapped without validation. A zero result is treated as
         // failure, and a non-zero one becomes an owning SafePowerNotificationHandle.
         IntPtr value = Win32.MustNotEqual<IntPtr>(Win32.RequestPowerNotifications(hMsgQ.DangerousGetHandle(), flags), IntPtr.Zero);
         return new Win32.SafePowerNotificationHandle(value, true);
      }
      public static void DevicePowerNotify(string device, DEVICE_POWER_STATE deviceState)
      {
         // Passes a fixed flags value of 1u along with the device name and state.
         Win32.DevicePowerNotify(device, deviceState, 1u);
      }
      public static SYSTEM_POWER_STATUS_EX GetSystemPowerStatusEx(bool update)
      {
         SYSTEM_POWER_STATUS_EX status = new SYSTEM_POWER_STATUS_EX();
         // The native call fills the structure in place, and a false return is routed through
         // MustEqual. The update flag is forwarded unchanged.
         Win32.MustEqual<bool>(GetSystemPowerStatusEx(ref status, update), true);
         return status;
      }
      public static POWER_STATE GetSystemPowerState(out String systemStateName)
      {
         POWER_STATE systemState;
         // A 256-character buffer receives the state name, and its capacity is passed as the
         // buffer length so the native side knows the limit.
         StringBuilder sb = new StringBuilder(256);
         Win32.GetSystemPowerState(sb, (uint)sb.Capacity, out systemState);
         systemStateName = sb.ToString();
         return systemState;
      }
      public static void SetSystemPowerState(POWER_STATE systemState)
      {
         // Using the POWER_FORCE flag without guidance may result in data loss or corruption. We recommend that you do not use the POWER_FORCE flag.
         const uint flags = 0;
         // No state name is given, so the target state is chosen only by systemState.
         IntPtr systemStateName = IntPtr.Zero;
         Win32.SetSystemPowerState(systemStateName, systemState, flags);
      }
		//---------------------------------------------------------------------

		//---------------------------------------------------------------------
      public static ASYNC_KEY_STATES GetAsyncKeyState(Keys key)
      {
         // Keeps only bits 15 and 0 of the 16-bit native state, which the ASYNC_KEY_STATES cast
         // then names. All other bits are dropped.
         return (ASYNC_KEY_STATES)(ushort)(Win32.GetAsyncKeyState_(key) & 0x8001);
      }
      public static IntPtr GetFocus()
      {
         return Win32.GetFocus_();
      }
      /// <summary>
      /// Translates WinForms modifier flags in a Keys value into MOD flags for hotkey registration.
      /// For example, Keys.Control | Keys.Shift | Keys.A yields MOD.CONTROL | MOD.SHIFT.
      /// </summary>
      public static MOD GetKeyModifiers(Keys key)
      {
         MOD modifiers = MOD.NONE;

         if ((key & Keys.Alt) != 0)
         {
            modifiers |= MOD.ALT;
         }

         if ((key & Keys.Control) != 0)
         {
            modifiers |= MOD.CONTROL;
         }

         if ((key & Keys.Shift) != 0)
         {
            modifiers |= MOD.SHIFT;
         }

         // A further bit, tested as 0x80000 in the raw Keys value, sets MOD.WIN.
         if (((int)key & 0x80000) != 0)
         {
            modifiers |= MOD.WIN;
         }
         return modifiers;
      }
      public static KEY_STATES GetKeyState(Keys key)
      {
         // Same bit mask as GetAsyncKeyState, but applied to the synchronous key state.
         return (KEY_STATES)(Win32.GetKeyState_(key) & 0x8001);
      }
      public static VKF GetVirtualKeyCode(Keys key)
      {
         // Masking with Keys.KeyCode strips modifier flags. For example, Keys.Control | Keys.A
         // gives the code of A alone.
         return (VKF)((uint)(key & Keys.KeyCode));
      }
      public static bool IsKeyPressed(Keys keys)
      {
         // Built on GetKeyState, so it reflects the key state as seen by the calling thread's
         // message input.
         return (Win32.GetKeyState(keys) & KEY_STATES.Pressed) != 0;
      }
      public static bool IsKeyToggled(Keys keys)
      {
         return (Win32.GetKeyState(keys) & KEY_STATES.Toggled) != 0;
      }
      public static void RegisterHotKey(IntPtr hWnd, int id, MOD modifiers, VKF vk)
      {
         Win32.MustEqual<bool>(Win32.RegisterHotKey_(hWnd, id, modifiers, vk), true);
      }
      /// <summary>
      /// Interlocked.Increment gives each registration a distinct id even across threads. The int
      /// is narrowed to short, so counter values above 32767 wrap to negative ids. The caller must
      /// keep the id to pass to UnregisterHotKey.
      /// </summary>
      public static short RegisterHotKey(IntPtr hWnd, Keys key)
      {
         Int16 id = (short)Interlocked.Increment(ref _CurrentHotKeyId);
         // Splits the Keys value into its MOD modifiers and bare virtual key; registration failure
         // goes through MustEqual.
         Win32.RegisterHotKey(hWnd, (int)id, Win32.GetKeyModifiers(key), Win32.GetVirtualKeyCode(key));
         return id;
      }
      public static void UnregisterHotKey(IntPtr hWnd, int id)
      {
         Win32.MustEqual<bool>(Win32.UnregisterHotKey_(hWnd, id), true);
      }
		//---------------------------------------------------------------------

		//---------------------------------------------------------------------
      public static bool TryFindMimeFromData(byte[] buffer, int bufferOffset, int bufferSize, FMFD dwMimeFlags, out String result)
      {
         // pMimeOut: The MIME type string must be freed by calling CoTaskMemFree.

         result = null;

         // Accepts the range only if the buffer is non-null, the offset is between 0 and Length
         // minus 3, the size exceeds 2 and the buffer holds at least size bytes. For example, a
         // 256-byte buffer with offset 0 and size 10 passes, while size 2 fails and returns false
         // without any native call.
         if ((buffer != null) && (bufferOffset > -1) && (bufferOffset < (buffer.Length - 2)) && (bufferSize > 2) && (buffer.Length >= bufferSize))
         {
            using (SafeHandle hBuffer = Win32.Alloc(bufferSize))
            {
               // The bytes are copied into unmanaged memory that lives only for the using block,
               // which also covers the native call.
               Win32.MarshalSafe.Copy(buffer, bufferOffset, hBuffer, bufferSize);

               IntPtr ppwzMimeOut;
               if (Win32.FindMimeFromData(0, null, hBuffer.DangerousGetHandle(), bufferSize, null, dwMimeFlags, out ppwzMimeOut, 0) == ERROR.SUCCESS)
               {
                  try
                  {
                     result = Marshal.PtrToStringUni(ppwzMimeOut);
                  }
                  finally
                  {
                     // The returned string pointer is freed in finally even if marshalling the
                     // string throws.
                     Marshal.FreeCoTaskMem(ppwzMimeOut);
                  }
               }
            }
         }
         // Success means the native call returned ERROR.SUCCESS and produced a string.
         return result != null;
      }
      public static bool TryFindMimeFromData(byte[] buffer, FMFD dwMimeFlags, out String result)
      {
         result = null;
         // A null buffer short-circuits to false, leaving result null.
         return (buffer != null) && Win32.TryFindMimeFromData(buffer, 0, buffer.Length, dwMimeFlags, out result);
      }
      public static bool TryFindMimeFromData(byte[] buffer, out String result)
      {
         result = null;
         return (buffer != null) && Win32.TryFindMimeFromData(buffer, 0, buffer.Length, FMFD.DEFAULT, out result);
      }
      public static bool TryFindMimeFromData(Stream stream, FMFD dwMimeFlags, out String result)
      {
         bool ok = false;
         result = null;

         if ((stream != null) && stream.CanRead)
         {
            // Only one Read of at most 256 bytes is sniffed, so a stream that returns 2 bytes or
            // fewer fails the size check. The stream position advances by the bytes read, and
            // nothing rewinds it.
            byte[] buffer = new byte[256];
            int bufferSize = stream.Read(buffer, 0, buffer.Length);
            ok = Win32.TryFindMimeFromData(buffer, 0, bufferSize, dwMimeFlags, out result);
         }
         return ok;
      }
      public static bool TryFindMimeFromData(Stream stream, out String result)
      {
         return Win32.TryFindMimeFromData(stream, FMFD.DEFAULT, out result);
      }
      public static bool TryGetExtensionsFromData(byte[] buffer, int bufferOffset, int bufferSize, FMFD dwMimeFlags, out String[] result)
      {
         result = null;
         // Both steps must succeed: the MIME type is detected first, and only then looked up in
         // MimeTypeLookup.Default. If detection fails, result stays null.
         return
            Win32.TryFindMimeFromData(buffer, bufferOffset, bufferSize, dwMimeFlags, out String mimeType) &&
            MimeTypeLookup.Default.TryGetExtensions(mimeType, out result);
      }
      public static bool TryGetExtensionsFromData(byte[] buffer, FMFD dwMimeFlags, out String[] result)
      {
         result = null;
         return (buffer != null) && Win32.TryGetExtensionsFromData(buffer, 0, buffer.Length, dwMimeFlags, out result);
      }
      public static bool TryGetExtensionsFromData(byte[] buffer, out String[] result)
      {
         result = null;
         return (buffer != null) && Win32.TryGetExtensionsFromData(buffer, 0, buffer.Length, FMFD.DEFAULT, out result);
      }
      public static bool TryGetExtensionsFromData(Stream stream, FMFD dwMimeFlags, out String[] result)
      {
         bool ok = false;
         result = null;

         if ((stream != null) && stream.CanRead)
         {
            byte[] buffer = new byte[256];
            // Same single 256-byte read as the MIME stream overload, with the same position side
            // effect.
            int bufferSize = stream.Read(buffer, 0, buffer.Length);
            ok = Win32.TryGetExtensionsFromData(buffer, 0, bufferSize, dwMimeFlags, out result);
         }
         return ok;
      }
      public static bool TryGetExtensionsFromData(Stream stream, out String[] result)
      {
         return Win32.TryGetExtensionsFromData(stream, FMFD.DEFAULT, out result);
      }
		//---------------------------------------------------------------------

		//---------------------------------------------------------------------
      public static bool TryFindMediaTypeClass(String mediaType, out Guid result)
      {
         // Success is judged by a non-empty Guid, so a native success that yields Guid.Empty is
         // reported as failure.
         result = Guid.Empty;
         if (!String.IsNullOrEmpty(mediaType))
         {
            Guid value = new Guid();
            if (FindMediaTypeClass(0, mediaType, ref value, 0) == ERROR.SUCCESS)
            {
               result = value;
            }
         }
         return result != Guid.Empty;
      }
      public static bool TryFindMimeTypeClass(String mimeType, out Guid result)
      {
         result = new Guid();
         // A null or empty MIME type short-circuits to false with result left as an empty Guid.
         return
            (!String.IsNullOrEmpty(mimeType)) &&
            (GetClassFileOrMime(0, null, null, 0, mimeType, 0, ref result) == ERROR.SUCCESS);
      }
      public static bool TryFindMimeClassFromData(byte[] buffer, out Guid result)
      {
         result = new Guid();
         // The whole buffer is passed as data, with no file name or MIME type.
         return
            (buffer != null) &&
            (GetClassFileOrMime(0, null, buffer, buffer.Length, null, 0, ref result) == ERROR.SUCCESS);
      }
		//---------------------------------------------------------------------

		//---------------------------------------------------------------------
      public static SafeHandle CreateEvent(SafeHandle hSecurityAttributes, bool manualReset, bool initialState, string name)
      {
         // A zero handle is treated as failure. The null-attribute overloads reach this point with
         // a null hSecurityAttributes passed through GetHandleOrZero.
         IntPtr value = Win32.MustNotEqual<IntPtr>(Win32.CreateEvent(Win32.GetHandleOrZero(hSecurityAttributes), manualReset, initialState, name), IntPtr.Zero);
         return new Win32.SafeEventHandle(value);
      }
      internal static bool TryCreateEvent(SafeHandle hSecurityAttributes, bool manualReset, bool initialState, string name, out SafeHandle result, out ERROR error)
      {
         IntPtr value = Win32.CreateEvent(Win32.GetHandleOrZero(hSecurityAttributes), manualReset, initialState, name);
         if (value == IntPtr.Zero)
         {
            result = null;
         }
         else
         {
            result = new Win32.SafeEventHandle(value);
         }
         // The last Win32 error is read on success as well as failure. For a named event that
         // already existed, error can be non-success even though a handle is returned.
         error = (ERROR)Marshal.GetLastWin32Error();
         return result != null;
      }
      public static SafeHandle CreateEvent(bool manualReset, bool initialState, string name)
      {
         return CreateEvent(null, manualReset, initialState, name);
      }
      internal static bool TryCreateEvent(bool manualReset, bool initialState, string name, out SafeHandle result, out ERROR error)
      {
         return TryCreateEvent(null, manualReset, initialState, name, out result, out error);
      }
      public static SafeHandle CreateEvent(ref SECURITY_ATTRIBUTES eventAttributes, bool manualReset, bool initialState, String name)
      {
         IntPtr value = Win32.MustNotEqual<IntPtr>(Win32.CreateEvent_(ref eventAttributes, manualReset, initialState, name), IntPtr.Zero);
         return new Win32.SafeEventHandle(value);
      }
      internal static bool TryCreateEvent(ref SECURITY_ATTRIBUTES eventAttributes, bool manualReset, bool initialState, String name, out SafeHandle result, out ERROR error)
      {
         // Unlike the SafeHandle overload, success sets error to ERROR.SUCCESS and reads the last
         // error only on failure.
         IntPtr value = Win32.CreateEvent_(ref eventAttributes, manualReset, initialState, name);
         if (value == IntPtr.Zero)
         {
            result = null;
            error = (ERROR)Marshal.GetLastWin32Error();
         }
         else
         {
            result = new Win32.SafeEventHandle(value);
            error = ERROR.SUCCESS;
         }
         return result != null;
      }
      public static SafeHandle CreateEvent(bool manualReset, bool initialState)
      {
         return CreateEvent(null, manualReset, initialState, null);
      }
      internal static bool TryCreateEvent(bool manualReset, bool initialState, out SafeHandle result, out ERROR error)
      {
         return TryCreateEvent(null, manualReset, initialState, null, out result, out error);
      }
      public static SafeHandle CreateMutex(bool initialOwner, string name)
      {
         // No security attributes are passed. The returned SafeWaitHandle owns the mutex handle
         // and closes it on dispose.
         IntPtr value = Win32.MustNotEqual<IntPtr>(Win32.CreateMutex(IntPtr.Zero, initialOwner, name), IntPtr.Zero);
         return new Microsoft.Win32.SafeHandles.SafeWaitHandle(value, true);
      }
      public static SafeHandle CreateSemaphore(int initialCount, int maximumCount, string name)
      {
         // Initial and maximum counts are passed through unchecked, so the native call decides
         // whether they are valid; a zero result fails MustNotEqual.
         IntPtr value = Win32.MustNotEqual<IntPtr>(Win32.CreateSemaphore_(IntPtr.Zero, initialCount, maximumCount, name), IntPtr.Zero);
         return new Microsoft.Win32.SafeHandles.SafeWaitHandle(value, true);
      }
      public static SafeHandle GlobalLock(IntPtr hBuffer)
      {
         // A zero pointer from the native lock is treated as failure. The non-zero pointer is
         // wrapped in an owning SafeGlobalLockHandle.
         IntPtr value = Win32.MustNotEqual<IntPtr>(Win32.GlobalLock_(hBuffer), IntPtr.Zero);
         return new Win32.SafeGlobalLockHandle(value, true);
      }
      /// <summary>
      /// Validates the SafeHandle, then delegates to the raw-pointer overload with its unwrapped
      /// value.
      /// </summary>
      public static SafeHandle GlobalLock(SafeHandle hBuffer)
      {
         if (hBuffer == null)
         {
            throw new ArgumentNullException("hBuffer");
         }
         else if (hBuffer.IsInvalid)
         {
            throw new ArgumentException("Handle is invalid", "hBuffer");

         }
         return GlobalLock(hBuffer.DangerousGetHandle());
      }
      internal static SafeHandle OpenEvent(EVENT_ACCESS desiredAccess, bool inheritHandle, string name)
      {
         // http://msdn.microsoft.com/en-us/library/ms896139.aspx
         IntPtr value = Win32.OpenEvent_(desiredAccess, inheritHandle, name);
         return new Win32.SafeEventHandle(value);
      }
      public static SafeHandle OpenSemaphore(SEMAPHORE_ACCESS desiredAccess, bool inheritHandle, string name)
      {
         if (name == null)
         { 
            throw new ArgumentNullException(SHIC_CLASS_NAME); 
         }
         // A zero result is treated as failure, and success is wrapped in an owning
         // SafeWaitHandle.
         IntPtr value = Win32.MustNotEqual<IntPtr>(Win32.OpenSemaphore_(desiredAccess, inheritHandle, name), IntPtr.Zero);
         return new Microsoft.Win32.SafeHandles.SafeWaitHandle(value, true);
      }
      public static void PulseEvent(IntPtr hEvent)
      {
         Win32.MustEqual<bool>(Win32.PulseEvent_(hEvent), true);
      }
      public static void PulseEvent(SafeHandle hEvent)
      {
         if (hEvent == null)
         {
            throw new ArgumentNullException("hEvent");
         }
         else if (hEvent.IsInvalid)
         {
            throw new ArgumentException("Handle is invalid", "hEvent");  
         }
         PulseEvent(hEvent.DangerousGetHandle());
      }
      public static bool ReleaseMutex(SafeHandle hMutex)
      {
         // No validation: a null handle throws NullReferenceException, and the native bool is
         // returned unchecked.
         return Win32.ReleaseMutex(hMutex.DangerousGetHandle());
      }
      /// <summary>
      /// Requires a valid handle and a release count of at least 1. previousCount receives the
      /// count before the release, as reported by the native call.
      /// </summary>
      internal static bool ReleaseSemaphore(SafeHandle hSemaphore, int releaseCount, out int previousCount)
      {
         if (hSemaphore == null)
         {
            throw new ArgumentNullException("hSemaphore");
         }
         else if (hSemaphore.IsInvalid)
         {
            throw new ArgumentException("Handle is invalid", "hSemaphore");
         }
         else if (releaseCount < 1)
         {
            throw new ArgumentOutOfRangeException("releaseCount");
         }
         return
            Win32.ReleaseSemaphore(hSemaphore.DangerousGetHandle(), releaseCount, out previousCount);
      }
      public static void ResetEvent(IntPtr hEvent)
      {
         Win32.MustEqual<bool>(Win32.ResetEvent_(hEvent), true);
      }
      public static void ResetEvent(SafeHandle hEvent)
      {
         if (hEvent == null)
         {
            throw new ArgumentNullException("hEvent");
         }
         else if (hEvent.IsInvalid)
         {
            throw new ArgumentException("Handle is invalid", "hEvent");  
         }
         Win32.ResetEvent(hEvent.DangerousGetHandle());
      }
      public static void SetEvent(WaitHandle waitHandle)
      {
         // Goes through the WaitHandle's raw Handle, so the WaitHandle must stay alive until the
         // call returns.
         SetEvent(waitHandle.Handle);
      }
      public static void SetEvent(IntPtr hEvent)
      {
         Win32.MustEqual<bool>(Win32.SetEvent_(hEvent), true);
      }
      public static void SetEvent(SafeHandle hEvent)
      {
         if (hEvent == null)
         {
            throw new ArgumentNullException("hEvent");
         }
         else if (hEvent.IsInvalid)
         {
            throw new ArgumentException("Handle is invalid", "hEvent");  
         }
         SetEvent(hEvent.DangerousGetHandle());
      }
      /// <summary>
      /// Builds a raw pointer array from the first count entries. A count larger than the array
      /// throws IndexOutOfRangeException. DangerousGetHandle takes no reference, so the caller must
      /// keep the SafeHandles alive while the pointers are in use.
      /// </summary>
      private static IntPtr[] ToHandles(SafeHandle[] hEvents, int count)
      {
         if (hEvents == null)
         {
            throw new ArgumentNullException("hEvents");
         }
         IntPtr[] handleArray = new IntPtr[count];
         for (int i = 0; i < count; i++)
         {
            if (hEvents[i] == null)
            {
               throw new ArgumentException("Array contains null item", "hEvents");
            }
            handleArray[i] = hEvents[i].DangerousGetHandle();
         }
         return handleArray;
      }
   }
}
