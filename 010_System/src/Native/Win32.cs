using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
    using Microsoft.Win32.SafeHandles;

    public static partial class Win32
    {
        public static MouseButtons MouseButtons
        {
            get
            {
                var retVal = MouseButtons.None;

                // GetKeyState sets the high bit of its 16-bit result while the button is down, so
                // a negative value means pressed. The low, toggle bit is ignored. Several flags
                // can be combined when more than one button is held.
                if (GetKeyState(Keys.LButton) < 0)
                    retVal |= MouseButtons.Left;

                if (GetKeyState(Keys.RButton) < 0)
                    retVal |= MouseButtons.Right;

                if (GetKeyState(Keys.MButton) < 0)
                    retVal |= MouseButtons.Middle;

                if (GetKeyState(Keys.XButton1) < 0)
                    retVal |= MouseButtons.XButton1;

                if (GetKeyState(Keys.XButton2) < 0)
                    retVal |= MouseButtons.XButton2;

                return retVal;
            }
        }

        public static IntPtr GetCapture()
        {
            // Returns zero when no window holds the capture.
            return GetCapture_();
        }

        public static TimeSpan GetDoubleClickTime()
        {
            return TimeSpan.FromMilliseconds(GetDoubleClickTime_());
        }

        public static void mouse_event(MOUSEEVENTF flags, uint x, uint y, uint data, uint extraInfo)
        {
            // The 32-bit extra info is widened to a pointer-sized value to match the native
            // signature.
            mouse_event(flags, x, y, data, new UIntPtr(extraInfo));
        }

        public static void ReleaseCapture()
        {
            MustEqual(ReleaseCapture_(), true);
        }

        public static void SetCapture(IntPtr hWnd)
        {
            // The previous capture holder is returned; a zero result means no window held the
            // capture before.
            SetCapture_(hWnd);
        }

        public static void SetDoubleClickTime(TimeSpan interval)
        {
            // The cast drops any fractional milliseconds. For example, 500.9 ms is set as 500.
            MustEqual(SetDoubleClickTime((uint)interval.TotalMilliseconds), true);
        }

        public static InputContext ImmGetContext(IntPtr hWnd)
        {
            IntPtr hIMC = MustNotEqual(ImmGetContext_(hWnd), IntPtr.Zero);
            // The context is wrapped together with the window it came from.
            return new InputContext(hWnd, hIMC, true);
        }

        #region PROGRESS_CLASS messages and macros

        public static int Progress_DeltaPos(IntPtr hwnd, int value)
        {
            return IntPtrToInt32(SendMessage(hwnd, msg: (uint)PBM.DELTAPOS, wParam: new IntPtr(value), lParam: IntPtr.Zero));
        }

        public static int Progress_GetPos(IntPtr hwnd)
        {
            return IntPtrToInt32(SendMessage(hwnd, (uint)PBM.GETPOS, IntPtr.Zero, IntPtr.Zero));
        }

        public static int Progress_GetRange(IntPtr hwnd, bool minimum)
        {
            // True in wParam asks for the low limit, and false asks for the high limit.
            IntPtr wParam = BooleanIntPtrConverter.To(minimum);
            return IntPtrToInt32(SendMessage(hwnd, (uint)PBM.GETRANGE, wParam: wParam, lParam: IntPtr.Zero));
        }

        public static int Progress_SetPos(IntPtr hwnd, int value)
        {
            return IntPtrToInt32(SendMessage(hwnd, (uint)PBM.SETPOS, wParam: new IntPtr(value), lParam: IntPtr.Zero));
        }

        public static KeyValuePair<ushort, ushort> Progress_SetRange(IntPtr hwnd, ushort minimum, ushort maximum)
        {
            // The minimum goes in the low word and the maximum in the high word. For example, 0
            // and 100 give 0x00640000. Both limits must fit in 16 bits.
            IntPtr lParam = MAKELPARAM(minimum, maximum);
            IntPtr retVal = SendMessage(hwnd, (uint)PBM.SETRANGE, wParam: IntPtr.Zero, lParam: lParam);
            // The reply packs the previous range the same way, low word minimum and high word
            // maximum.
            return new KeyValuePair<ushort, ushort>(LOWORD(retVal), HIWORD(retVal));
        }

        public static KeyValuePair<ushort, ushort> Progress_SetRange32(IntPtr hwnd, ushort minimum, ushort maximum)
        {
            // The 32-bit message takes the minimum in wParam and the maximum in lParam.
            IntPtr retVal = SendMessage(hwnd, (uint)PBM.SETRANGE32, wParam: new IntPtr(minimum), lParam: new IntPtr(maximum));
            return new KeyValuePair<ushort, ushort>(LOWORD(retVal), HIWORD(retVal));
        }

        public static int Progress_SetStep(IntPtr hwnd, int value)
        {
            return IntPtrToInt32(SendMessage(hwnd, (uint)PBM.SETSTEP, wParam: new IntPtr(value), lParam: IntPtr.Zero));
        }

        public static int Progress_StepIt(IntPtr hwnd)
        {
            return IntPtrToInt32(SendMessage(hwnd, (uint)PBM.STEPIT, wParam: IntPtr.Zero, lParam: IntPtr.Zero));
        }

        #endregion

        #region HEADER_CLASS messages and macros

        public static int Header_ClearAllFilters(IntPtr hwnd)
        {
            // An index of -1 clears the filters of every column at once.
            return IntPtrToInt32(SendMessage(hwnd, msg: (uint)HDM.CLEARFILTER, wParam: new IntPtr(-1), lParam: IntPtr.Zero));
        }

        public static int Header_ClearFilter(IntPtr hwnd, int i)
        {
            return IntPtrToInt32(SendMessage(hwnd, msg: (uint)HDM.CLEARFILTER, wParam: new IntPtr(i), lParam: IntPtr.Zero));
        }

        public static IntPtr Header_CreateDragImage(IntPtr hwnd, int i)
        {
            return SendMessage(hwnd, (uint)HDM.CREATEDRAGIMAGE, wParam: new IntPtr(i), lParam: IntPtr.Zero);
        }

        public static bool Header_DeleteItem(IntPtr hwndHD, int i)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwndHD, (uint)HDM.DELETEITEM, wParam: new IntPtr(i), lParam: IntPtr.Zero));
        }

        public static bool Header_EditFilter(IntPtr hwnd, int i, bool fDiscardChanges)
        {
            IntPtr lParam = BooleanIntPtrConverter.To(fDiscardChanges);
            return BooleanIntPtrConverter.From(SendMessage(hwnd, msg: (uint)HDM.EDITFILTER, wParam: new IntPtr(i), lParam: lParam));
        }

        /// <summary>
        /// Use to retrieve the width of the bitmap margin for the specified header control.
        /// </summary>
        public static int Header_GetBitmapMargin(IntPtr hwnd)
        {
            return IntPtrToInt32(SendMessage(hwnd, msg: (uint)HDM.GETBITMAPMARGIN, wParam: IntPtr.Zero, lParam: IntPtr.Zero));
        }

        /// <summary>
        /// Use to retrieve the index of the focused item in the specified header control.
        /// </summary>
        public static int Header_GetFocusedItem(IntPtr hwnd)
        {
            return IntPtrToInt32(SendMessage(hwnd, msg: (uint)HDM.GETFOCUSEDITEM, wParam: IntPtr.Zero, lParam: IntPtr.Zero));
        }

        public static IntPtr Header_GetImageList(IntPtr hwnd)
        {
            // The normal and state image lists share one message, and wParam selects which list is
            // meant.
            return SendMessage(hwnd, msg: (uint)HDM.GETIMAGELIST, wParam: new IntPtr((int)HDSIL.NORMAL), lParam: IntPtr.Zero);
        }

        /// <summary>
        /// Use to retrieve information about an item in a header control.
        /// </summary>
        /// <remarks>
        /// To get information about an item, set the mask member of the <see cref="HDITEM" /> structure 
        /// to indicate which attributes to retrieve, and initialize the other members as described in 
        /// the following list. When the handler returns, the item information is contained in the items
        /// that have been initialized by the HDM_GETITEM message.
        /// </remarks>
        public static bool Header_GetItem(IntPtr hwndHD, int i, out HDITEM phdi)
        {
            // The structure starts fully zeroed, mask included, before it is handed to the
            // control.
            phdi = default(HDITEM);
            return BooleanIntPtrConverter.From(SendMessage(hwndHD, (uint)HDM.GETITEM, wParam: new IntPtr(i), lParam: ref phdi));
        }

        /// <summary>
        /// Use to determine how many items are in each header control in the specified list.
        /// </summary>
        public static int Header_GetItemCount(IntPtr hwndHD)
        {
            return IntPtrToInt32(SendMessage(hwndHD, msg: (uint)HDM.GETITEMCOUNT, wParam: IntPtr.Zero, lParam: IntPtr.Zero));
        }

        public static bool Header_GetItemDropDownRect(IntPtr hwnd, int iItem, out Rectangle result)
        {
            var temp = default(RECT);
            // The RECT filled by the control is converted to a Rectangle even when the call fails.
            // In that case the result holds the zeroed default.
            bool retVal = BooleanIntPtrConverter.From(SendMessage(hwnd, (uint)HDM.GETITEMDROPDOWNRECT, wParam: new IntPtr(iItem), lParam: ref temp));
            result = (Rectangle)temp;
            return retVal;
        }

        public static bool Header_GetItemRect(IntPtr hwnd, int iItem, out Rectangle result)
        {
            var temp = default(RECT);
            bool retVal = BooleanIntPtrConverter.From(SendMessage(hwnd, (uint)HDM.GETITEMRECT, wParam: new IntPtr(iItem), lParam: ref temp));
            result = (Rectangle)temp;
            return retVal;
        }

        public static bool Header_GetOrderArray(IntPtr hwnd, int iCount, IntPtr lpi)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, msg: (uint)HDM.GETORDERARRAY, wParam: new IntPtr(iCount), lParam: lpi));
        }

        public static void Header_GetOverflowRect(IntPtr hwnd, out Rectangle result)
        {
            var temp = default(RECT);

            // The return value of this message is ignored, and the rectangle is converted whatever
            // the outcome.
            SendMessage(hwnd, (uint)HDM.GETOVERFLOWRECT, wParam: IntPtr.Zero, lParam: ref temp);

            result = (Rectangle)temp;
        }

        public static IntPtr Header_GetStateImageList(IntPtr hwnd)
        {
            return SendMessage(hwnd, msg: (uint)HDM.GETIMAGELIST, wParam: new IntPtr((int)HDSIL.STATE), lParam: IntPtr.Zero);
        }

        /// <summary>
        /// Use to retrieve the Unicode character format flag for the control.
        /// </summary>
        public static bool Header_GetUnicodeFormat(IntPtr hwnd)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, msg: (uint)CCM.GETUNICODEFORMAT, wParam: IntPtr.Zero, lParam: IntPtr.Zero));
        }

        /// <summary>
        /// Use to test a point to determine whether it is over a control item. 
        /// </summary>
        public static int Header_HitTest(IntPtr hwnd, ref HDHITTESTINFO lpht)
        {
            // When the control reports no hit flags, -1 is returned instead of the item index.
            int retVal = -1;
            SendMessage(hwnd, msg: (uint)HDM.HITTEST, wParam: IntPtr.Zero, lParam: ref lpht);
            if (lpht.flags != 0)
                retVal = lpht.iItem;
            return retVal;
        }

        /// <summary>
        /// Use to insert a new item in a header control.
        /// </summary>
        public static int Header_InsertItem(IntPtr hwndHD, int i, ref HDITEM phdi)
        {
            return IntPtrToInt32(SendMessage(hwndHD, msg: (uint)HDM.INSERTITEM, wParam: new IntPtr(i), lParam: ref phdi));
        }

        public static bool Header_Layout(IntPtr hwndHD, out HDLAYOUT playout)
        {
            playout = default(HDLAYOUT);
            return BooleanIntPtrConverter.From(SendMessage(hwndHD, msg: (uint)HDM.LAYOUT, wParam: IntPtr.Zero, lParam: ref playout));
        }

        public static int Header_OrderToIndex(IntPtr hwnd, int i)
        {
            return IntPtrToInt32(SendMessage(hwnd, msg: (uint)HDM.ORDERTOINDEX, wParam: new IntPtr(i), lParam: IntPtr.Zero));
        }

        /// <summary>
        /// Sets the width of the bitmap margin for the specified header control.
        /// </summary>
        public static int Header_SetBitmapMargin(IntPtr hwnd, int iWidth)
        {
            return IntPtrToInt32(SendMessage(hwnd, msg: (uint)HDM.SETBITMAPMARGIN, wParam: new IntPtr(iWidth), lParam: IntPtr.Zero));
        }

        /// <summary>
        /// Set the time in milliseconds that the filter attribute will wait after the user finishes typing
        /// before the win32 will update the data.
        /// </summary>
        /// <remarks>
        /// if i is -1, there is no timeout and the header control will not send a<see cref="HDN.FILTERCHANGE" />
        /// message until the user activates the feature. if i is 0, the grid will send a
        /// <see cref="HDN.FILTERCHANGE" /> message immediately after the user changes the filter attribute.
        /// Otherwise, i specifies the wait time.
        /// </remarks>
        public static int Header_SetFilterChangeTimeout(IntPtr hwnd, int i)
        {
            // The timeout travels in lParam, and wParam stays zero.
            return IntPtrToInt32(SendMessage(hwnd, msg: (uint)HDM.SETFILTERCHANGETIMEOUT, wParam: IntPtr.Zero, lParam: new IntPtr(i)));
        }

        /// <summary>
        /// Use to set the focus to a given item in a header control.
        /// </summary>
        public static bool Header_SetFocusedItem(IntPtr hwnd, int iItem)
        {
            // The item index travels in lParam, and wParam stays zero.
            return BooleanIntPtrConverter.From(SendMessage(hwnd, msg: (uint)HDM.SETFOCUSEDITEM, wParam: IntPtr.Zero, lParam: new IntPtr(iItem)));
        }

        /// <summary>
        /// Use to set the location of the hot divider in the header control.
        /// </summary>
        /// <returns>
        /// The old location of the hot divider in the header control.
        /// </returns>
        public static int Header_SetHotDivider(IntPtr hwnd, bool fPos, int dw)
        {
            // fPos chooses whether dw is read as a point or as a divider index.
            return IntPtrToInt32(SendMessage(hwnd, msg: (uint)HDM.SETHOTDIVIDER, wParam: BooleanIntPtrConverter.To(fPos), lParam: new IntPtr(dw)));
        }

        public static IntPtr Header_SetImageList(IntPtr hwnd, IntPtr himl)
        {
            return SendMessage(hwnd, msg: (uint)HDM.SETIMAGELIST, wParam: new IntPtr((int)HDSIL.NORMAL), lParam: himl);
        }

        public static bool Header_SetItem(IntPtr hwndHD, int i, ref HDITEM phdi)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwndHD, msg: (uint)HDM.SETITEM, wParam: new IntPtr(i), lParam: ref phdi));
        }

        public static bool Header_SetOrderArray(IntPtr hwnd, int iCount, IntPtr lpi)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, msg: (uint)HDM.SETORDERARRAY, wParam: new IntPtr(iCount), lParam: lpi));
        }

        public static IntPtr Header_SetStateImageList(IntPtr hwnd, IntPtr himl)
        {
            return SendMessage(hwnd, msg: (uint)HDM.SETIMAGELIST, wParam: new IntPtr((int)HDSIL.STATE), lParam: himl);
        }

        /// <summary>
        /// Use to set the Unicode character format flag for the control.
        /// </summary>
        /// <remarks>
        /// This message allows you to change the character set used by the control at run time rather
        /// than having to re-create the control.
        /// </remarks>
        public static bool Header_SetUnicodeFormat(IntPtr hwnd, bool fUnicode)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, msg: (uint)CCM.SETUNICODEFORMAT, wParam: BooleanIntPtrConverter.To(fUnicode), lParam: IntPtr.Zero));
        }

        #endregion

        /// <summary>
        /// Notifies the caller about changes to the attributes or contents of a specified registry key.
        /// </summary>
        /// <param name="hKey">
        /// A handle to an open registry key. The caller must have been granted the KEY_NOTIFY
        /// access right as part of the registry key's security descriptor.
        /// If hKey was returned by the RegConnectRegistry function, then it is a handle to a key
        /// on a remote computer, and the caller also requires the KEY_NOTIFY access right in the
        /// view of the registry on the remote computer.
        /// Note that key handles returned by RegCreateKeyEx or RegOpenKeyEx cannot request
        /// KEY_NOTIFY access if the key is on a remote computer.
        /// </param>
        /// <param name="bWatchSubtree">
        /// If this parameter is TRUE, the function reports changes in the specified key and its subkeys.
        /// If the parameter is FALSE, the function reports changes only in the specified key.
        /// </param>
        /// <param name="dwNotifyFilter">
        /// A value that indicates the changes that should be reported.
        /// </param>
        /// <param name="hEvent">
        /// A handle to an event. If the fAsynchronous parameter is TRUE, RegNotifyChangeKeyValue
        /// returns immediately and signals this event when a change occurs. If fAsynchronous is
        /// FALSE, the event is reset and it must not be used as a synchronization object. If this
        /// parameter is NULL, fAsynchronous must be FALSE.
        /// </param>
        /// <param name="fAsynchronous">
        /// If this parameter is TRUE, RegNotifyChangeKeyValue reports changes by signaling the
        /// specified event and returns immediately. If the parameter is FALSE, the function does
        /// not return until a change has occurred.
        /// </param>
        /// <returns>
        /// If the function succeeds, the return value is ERROR_SUCCESS.
        /// If the function fails, the return value is a nonzero error code defined in Winerror.h.
        /// </returns>
        public static int RegNotifyChangeKeyValue(SafeHandle hKey, bool bWatchSubtree, REG_NOTIFY_CHANGE dwNotifyFilter, SafeHandle hEvent, bool fAsynchronous)
        {
            // The raw key handle is passed on without taking a reference, so hKey must stay open
            // for the whole call. In synchronous mode that lasts until a change occurs.
            return RegNotifyChangeKeyValue(
                hKey.DangerousGetHandle(),
                bWatchSubtree,
                dwNotifyFilter,
                GetHandleOrZero(hEvent),
                fAsynchronous
            );
        }

        #region -- HKEY_* --

        /// <summary>
        /// <para>Registry entries subordinate to this key define the types (or classes) of
        /// documents and the properties associated with those types. Shell and COM applications
        /// use the information stored under this key.</para>
        /// <para>The HKEY_CLASSES_ROOT key provides a view of the registry that merges the
        /// information from two sources: HKEY_LOCAL_MACHINE\Software\Classes and
        /// HKEY_CURRENT_USER\Software\Classes. For more information, see Merged View of the
        /// HKEY_CLASSES_ROOT Key.</para>
        /// <para>The following registry entries can be stored in both the HKEY_CURRENT_USER and 
        /// HKEY_LOCAL_MACHINE keys: file name extensions, COM class registrations, and type libraries.</para>
        /// <para>When merging this information, the keys and values stored in HKEY_CURRENT_USER take
        /// precedence over those stored in HKEY_LOCAL_MACHINE. In the case of a conflict between keys
        /// and values, the order of precedence is as follows:</para>
        /// <list type="number">
        /// <item>HKEY_CURRENT_USER\Software\Classes</item>
        /// <item>HKEY_LOCAL_MACHINE\Software\Classes</item>
        /// </list>
        /// </summary>
        internal static SafeHandle HKEY_CLASSES_ROOT
        {
            // The predefined root handles are wrapped with ownsHandle false, so disposing the
            // wrapper never closes the root key. Each read of these properties returns a new
            // wrapper.
            get { return new SafeRegistryHandle(HKEY_CLASSES_ROOT_PTR, false); }
        }

        /// <summary>
        /// <para>Contains information about the current hardware profile of the local computer system.</para>
        /// <para>The HKEY_CURRENT_CONFIG key contains only the Software and System subkeys, which are also
        /// found in the HKEY_LOCAL_MACHINE key. Registry functions that access the HKEY_CURRENT_CONFIG
        /// key let you access the Software and System subkeys directly, without having the path
        /// prepended to the subkey. For example, the path
        /// HKEY_CURRENT_CONFIG\System\CurrentControlSet is equivalent to the path
        /// HKEY_LOCAL_MACHINE\System\CurrentControlSet\HardwareProfiles\Current.</para>
        /// </summary>
        internal static SafeHandle HKEY_CURRENT_CONFIG
        {
            get { return new SafeRegistryHandle(HKEY_CURRENT_CONFIG_PTR, false); }
        }

        /// <summary>
        /// <para>Contains information about the currently logged-on user. The content of the HKEY_CURRENT_USER
        /// key is a mirror of the information stored under the corresponding user subkey in HKEY_USERS
        /// key.</para>
        /// <para>The Registry editor always lists the subkeys and values of the HKEY_CURRENT_USER key, but they
        /// are empty if no user is logged on to the computer.</para>
        /// </summary>
        internal static SafeHandle HKEY_CURRENT_USER
        {
            get { return new SafeRegistryHandle(HKEY_CURRENT_USER_PTR, false); }
        }

        internal static SafeHandle HKEY_DYN_DATA
        {
            get { return new SafeRegistryHandle(HKEY_DYN_DATA_PTR, false); }
        }

        /// <summary>
        /// Contains configuration data for the local machine, including hardware and operating system
        /// information.
        /// </summary>
        internal static SafeHandle HKEY_LOCAL_MACHINE
        {
            get { return new SafeRegistryHandle(HKEY_LOCAL_MACHINE_PTR, false); }
        }

        /// <summary>
        /// Performance data is stored in hives. For example, data under the Software key is stored in the
        /// registry hive of the owner of the data.
        /// </summary>
        internal static SafeHandle HKEY_PERFORMANCE_DATA
        {
            get { return new SafeRegistryHandle(HKEY_PERFORMANCE_DATA_PTR, false); }
        }

        /// <summary>
        /// <para>Contains all the actively loaded user profiles on the computer.</para>
        /// <para>Each user is identified either by his or her security identifier (SID), or by the
        /// user's security identifier suffixed by “_Classes”. This key always has two subkeys,
        /// .DEFAULT, which contains the default user profile for the local computer, and
        /// S-1-5-18, which holds the local system profile. The actual user profiles are stored
        /// in subkeys beneath this key.</para>
        /// </summary>
        internal static SafeHandle HKEY_USERS
        {
            get { return new SafeRegistryHandle(HKEY_USERS_PTR, false); }
        }
        #endregion

        #region SUBKEYS

        /// <summary>
        /// <para>Enumerates the subkeys of the specified open registry key. The function retrieves
        /// information about one subkey each time it is called.</para>
        /// <para>To enumerate subkeys, an application should initially call the <see cref="GetSubkeyCount" />
        /// function.</para>
        /// </summary>
        /// <param name="hKey">
        /// Handle to an open registry key.
        /// </param>
        /// <returns>
        /// The number of subkeys for the specified open registry key.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// The value is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// The value is empty -or- The value's handle is invalid.
        /// </exception>
        /// <exception cref="OverflowException">
        /// The number of subkeys is greater than Int32.MaxValue.
        /// </exception>
        /// <exception cref="Win32Exception">
        /// The function failed.
        /// </exception>
        public static int GetSubkeyCount(SafeHandle hKey)
        {
            if (hKey == null)
                throw new ArgumentNullException("hKey");
            if (hKey.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hKey");

            // The class buffer is null, so its size is given as zero. Only the counts are wanted.
            uint cchClass = 0U;
            uint lpcSubKeys;
            MustEqual(
                RegQueryInfoKey(
                        hKey: GetHandleOrZero(hKey),
                        lpClass: null,
                        lpcClass: ref cchClass,
                        lpReserved: IntPtr.Zero,
                        lpcSubKeys: out lpcSubKeys,
                        lpcMaxSubKeyLen: out uint _,
                        lpcMaxClassLen: out uint _,
                        lpcValues: out uint _,
                        lpcMaxValueNameLen: out uint _,
                        lpcMaxValueLen: out uint _,
                        lpcbSecurityDescriptor: out uint _,
                        lpftLastWriteTime: out System.Runtime.InteropServices.ComTypes.FILETIME _
                ),
            ERROR.SUCCESS);

            // The count arrives as a uint and is returned as an int.
            return (int)lpcSubKeys;
        }

        /// <summary>
        /// <para>Retrieves the names of the subkeys that are associated with the specified open
        /// registry key.</para>
        /// <para>To get subkeys by index, an application should repeatedly call the
        /// <see cref="RegEnumKeyEx(IntPtr, uint, StringBuilder, ref uint, IntPtr, StringBuilder, ref uint, out System.Runtime.InteropServices.ComTypes.FILETIME)" />
        /// function.</para>
        /// </summary>
        /// <param name="hKey">
        /// Handle to an open registry key.
        /// </param>
        /// <returns>
        /// An array of strings that contains the subkey name(s).
        /// </returns>
        public static string[] GetSubkeyNames(SafeHandle hKey)
        {
            if (hKey == null)
                throw new ArgumentNullException("hKey");
            if (hKey.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hKey");

            // The count is read once, up front. The loop then asks for each index from 0 to count
            // - 1.
            int count = GetSubkeyCount(hKey);
            var result = new string[count];

            if (count > 0)
            {
                // The name buffer is sized for 255 characters, the registry's key-name limit. The
                // class buffer holds 260.
                var name = new StringBuilder(255);
                var className = new StringBuilder(260);

                for (uint i = 0U; i < count; i++)
                {
                    // The sizes are reset on every pass, because each call overwrites them with
                    // the length actually written.
                    uint cchName = (uint)name.Capacity;
                    uint cchClass = (uint)className.Capacity;
                    MustEqual(
                            RegEnumKeyEx(
                                    hKey: GetHandleOrZero(hKey),
                                    dwIndex: i,
                                    lpName: name,
                                    lpcbName: ref cchName,
                                    lpReserved: IntPtr.Zero,
                                    lpClass: className,
                                    lpcbClass: ref cchClass,
                                    lpftLastWriteTime: out System.Runtime.InteropServices.ComTypes.FILETIME _
                            ),
                    ERROR.SUCCESS);

                    result[i] = name.ToString();
                }
            }

            return result;
        }

        internal static string GetSystemKeyName(IntPtr hKey)
        {
            string result;
            // Only the predefined root handles have names. Any other handle throws
            // ArgumentOutOfRangeException.
            if (hKey == Win32.HKEY_CLASSES_ROOT_PTR)
                result = "HKEY_CLASSES_ROOT";
            else if (hKey == Win32.HKEY_CURRENT_USER_PTR)
                result = "HKEY_CURRENT_USER";
            else if (hKey == Win32.HKEY_LOCAL_MACHINE_PTR)
                result = "HKEY_LOCAL_MACHINE";
            else if (hKey == Win32.HKEY_USERS_PTR)
                result = "HKEY_USERS";
            else if (hKey == Win32.HKEY_PERFORMANCE_DATA_PTR)
                result = "HKEY_PERFORMANCE_DATA";
            else if (hKey == Win32.HKEY_CURRENT_CONFIG_PTR)
                result = "HKEY_CURRENT_CONFIG";
            else if (hKey == Win32.HKEY_DYN_DATA_PTR)
                result = "HKEY_DYN_DATA";
            else
                throw new ArgumentOutOfRangeException("hKey");
            return result;
        }

        /// <summary>
        /// <para>Enumerates the values for the specified open registry key. The function
        /// retrieves information about one value each time it is called.</para>
        /// <para>To enumerate values, an application should initially call the <see cref="GetValueCount" />
        /// function.</para>
        /// </summary>
        /// <param name="hKey">
        /// Handle to an open registry key.
        /// </param>
        /// <returns>
        /// The number of values for the specified open registry key.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// The value is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// The value is empty -or- The value's handle is invalid.
        /// </exception>
        /// <exception cref="OverflowException">
        /// The number of values is greater than Int32.MaxValue.
        /// </exception>
        /// <exception cref="Win32Exception">
        /// The function failed.
        /// </exception>
        public static int GetValueCount(SafeHandle hKey)
        {
            if (hKey == null)
                throw new ArgumentNullException("hKey");
            if (hKey.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hKey");

            // Only the value count is read. Every other out parameter is discarded.
            uint cchClass = 0U;
            uint valueCount;
            MustEqual(
                RegQueryInfoKey(
                        hKey: GetHandleOrZero(hKey),
                        lpClass: null,
                        lpcClass: ref cchClass,
                        lpReserved: IntPtr.Zero,
                        lpcSubKeys: out uint _,
                        lpcMaxSubKeyLen: out uint _,
                        lpcMaxClassLen: out uint _,
                        lpcValues: out valueCount,
                        lpcMaxValueNameLen: out uint _,
                        lpcMaxValueLen: out uint _,
                        lpcbSecurityDescriptor: out uint _,
                        lpftLastWriteTime: out System.Runtime.InteropServices.ComTypes.FILETIME _
                ),
            ERROR.SUCCESS);

            return (int)valueCount;
        }

        /// <summary>
        /// <para>Retrieves the names of the values that are associated with the specified open
        /// registry key.</para>
        /// <para>To get values by index, an application should repeatedly call the
        /// <see cref="RegEnumValue(IntPtr, uint, StringBuilder, ref uint, IntPtr, out RegistryValueKind, byte[], out uint)" />
        /// function.</para>
        /// </summary>
        /// <param name="hKey">
        /// Handle to an open registry key.
        /// </param>
        /// <returns>
        /// An array of strings that contains the value name(s).
        /// </returns>
        public static string[] GetValueNames(SafeHandle hKey)
        {
            if (hKey == null)
                throw new ArgumentNullException("hKey");
            if (hKey.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hKey");

            int count = GetValueCount(hKey);
            var result = new string[count];

            if (count > 0)
            {
                for (uint i = 0U; i < count; i++)
                {
                    RegistryValueKind dwType;
                    // The first call passes no buffer and only learns the name length in cchName.
                    // The second call reads the name into a buffer of that size.
                    uint cchName = 0U;
                    MustEqual(
                            RegEnumValue(
                                    hKey: GetHandleOrZero(hKey),
                                    dwIndex: i,
                                    lpValueName: null,
                                    lpcbValueName: ref cchName,
                                    lpReserved: IntPtr.Zero,
                                    lpType: out dwType,
                                    lpData: null,
                                    lpcbData: out uint _
                            ),
                    ERROR.SUCCESS);

                    // cchName still holds the size from the first call and is passed again as the
                    // buffer length.
                    var name = new StringBuilder((int)cchName);
                    MustEqual(
                            RegEnumValue(
                                    hKey: GetHandleOrZero(hKey),
                                    dwIndex: i,
                                    lpValueName: name,
                                    lpcbValueName: ref cchName,
                                    lpReserved: IntPtr.Zero,
                                    lpType: out dwType,
                                    lpData: null,
                                    lpcbData: out uint _
                            ),
                    ERROR.SUCCESS);

                    result[i] = name.ToString();
                }
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Establishes a connection to a predefined registry handle on another computer.
        /// </summary>
        /// <param name="machineName">
        /// Name of the remote computer.
        /// If this parameter is NULL, the local computer name is used.
        /// </param>
        /// <param name="hKey">
        /// Predefined registry handle to be mapped to a registry handle on the remote computer.
        /// The operating system requires the <see cref="HKEY_USERS" /> and <see cref="HKEY_LOCAL_MACHINE" />
        /// root keys to be passed.
        /// <para>
        /// Remote computer registry handles are passed to the system, so they are not in use when
        /// referenced by a remote application.
        /// </para>
        /// </param>
        /// <returns>
        /// If the operation is successful, the function returns <see cref="ERROR.SUCCESS" />.
        /// If the operation is not successful, it returns the system error code.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// The value is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// The value is empty -or- The value's handle is invalid.
        /// </exception>
        /// <exception cref="Win32Exception">
        /// The function failed.
        /// </exception>
        public static SafeHandle RegConnectRegistry(string machineName, SafeHandle hKey)
        {
            if (machineName == null)
                throw new ArgumentNullException("machineName");
            // An empty machine name is refused here, although the native call would take null for
            // the local machine. This wrapper always needs a name.
            if (machineName == string.Empty)
                throw new ArgumentException("Value is empty", "machineName");
            if (hKey == null)
                throw new ArgumentNullException("hKey");
            if (hKey.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hKey");

            IntPtr lphResult;
            MustEqual(RegConnectRegistry(lpMachineName: machineName, hKey: GetHandleOrZero(hKey), phkResult: out lphResult), ERROR.SUCCESS);

            // The connected handle is owned, so disposing the returned wrapper closes it.
            return new SafeRegistryHandle(lphResult, true);
        }

        private static string RegConvertRawValueToString(byte[] data)
        {
            string result;
            if (data == null || data.Length == 0)
                result = string.Empty;
            else if (IsUnicode(data))
                result = Encoding.Unicode.GetString(data).TrimEnd(new[] { (char)0 });
            else
                result = Encoding.ASCII.GetString(data).TrimEnd(new[] { (char)0 });
            return result;
        }

        private static byte[] RegConvertToRawValue(SafeHandle hKey, string valueName, RegistryValueKind type, object value)
        {
            if (valueName == null)
                throw new ArgumentNullException("valueName");
            if (valueName == string.Empty)
                throw new ArgumentException("Value is empty", "valueName");

            byte[] result;
            if (value == null)
            {
                switch (type)
                {
                    case RegistryValueKind.Unknown: // Compatible with 0; currently defined as the REG_NONE
                    case RegistryValueKind.String:
                    case RegistryValueKind.ExpandString:
                    case RegistryValueKind.Binary:
                    case RegistryValueKind.MultiString:
                        result = null;
                        break;
                    case RegistryValueKind.DWord:
                    case RegistryValueKind.QWord:
                        throw new ArgumentOutOfRangeException("value", "Value type does not support null");
                    default:
                        throw new ArgumentOutOfRangeException("type");
                }
            }
            else
            {
                Type dataType = value.GetType();
                var valueData = value as byte[];

                switch (type)
                {
                    case RegistryValueKind.Unknown:
                    case RegistryValueKind.Binary:
                        if (valueData == null)
                            throw new ArgumentOutOfRangeException("value",
                                    string.Format(CultureInfo.InvariantCulture,
                                            "Cannot convert value of type '{0}' to {1}",
                                            dataType.Name, "a byte array"));
                        result = valueData;
                        break;
                    case RegistryValueKind.DWord:
                        // A byte array never counts as an Int32, so isInt32 and valueData are
                        // never both set. Exactly one of the two branches below runs.
                        bool isInt32 = valueData == null && typeof(int).IsAssignableFrom(dataType);
                        if (!isInt32 && valueData == null)
                            throw new ArgumentOutOfRangeException("value",
                                    string.Format(CultureInfo.InvariantCulture,
                                            "Cannot convert value of type '{0}' to {1}",
                                            dataType.Name, "an Int32"));
                        if (isInt32)
                            result = BitConverter.GetBytes((int)value);
                        else
                        {
                            // A DWord given as raw bytes must be exactly 4 bytes long. Any other
                            // length is refused rather than padded or cut.
                            if (valueData.Length != 4)
                                throw new ArgumentOutOfRangeException("value",
                                        string.Format(CultureInfo.InvariantCulture,
                                                "Cannot convert byte array to {0}.  Invalid array length",
                                                "an Int32"));
                            result = valueData;
                        }
                        break;
                    case RegistryValueKind.String:
                    case RegistryValueKind.ExpandString:
                        string strValueData = valueData == null ? value as string : null;
                        if (strValueData == null && valueData == null)
                            throw new ArgumentOutOfRangeException("value",
                                    string.Format(CultureInfo.InvariantCulture,
                                            "Cannot convert value of type '{0}' to {1}",
                                            dataType.Name, "a string"));
                        if (strValueData != null)
                        {
                            // The encoding is chosen the same way as for multi-strings: ASCII only
                            // when the existing value under this name is judged ASCII, otherwise
                            // Unicode.
                            if (RegIsExistingValueAscii(hKey, valueName))
                                result = Encoding.ASCII.GetBytes(strValueData);
                            else
                                result = Encoding.Unicode.GetBytes(strValueData);
                        }
                        else
                            result = valueData;
                        break;
                    case RegistryValueKind.MultiString:
                        string multiStrValueData = valueData == null ? value as string : null;
                        string[] multiStrValuesData = valueData == null && multiStrValueData == null ? value as string[] : null;
                        if (multiStrValueData == null && valueData == null && multiStrValuesData == null)
                            throw new ArgumentOutOfRangeException("value",
                                    string.Format(CultureInfo.InvariantCulture,
                                            "Cannot convert value of type '{0}' to {1}",
                                            dataType.Name, "a string"));
                        // An array of strings is joined with single null characters. For example,
                        // { "a", "b" } becomes "a\0b". No terminating nulls are added here.
                        if (multiStrValuesData != null)
                            multiStrValueData = string.Join("\0", multiStrValuesData);
                        if (multiStrValueData != null)
                        {
                            // The encoding follows the value already stored under this name, so a
                            // rewrite keeps ASCII data in ASCII. In any other case the data is
                            // written as UTF-16, two bytes per character.
                            if (RegIsExistingValueAscii(hKey, valueName))
                                result = Encoding.ASCII.GetBytes(multiStrValueData);
                            else
                                result = Encoding.Unicode.GetBytes(multiStrValueData);
                        }
                        else
                            result = valueData;
                        break;
                    case RegistryValueKind.QWord:
                        // The same pattern as DWord applies here, but a raw QWord array may be 4
                        // or 8 bytes long.
                        bool isInt64 = valueData == null && typeof(long).IsAssignableFrom(dataType);
                        if (!isInt64 && valueData == null)
                            throw new ArgumentOutOfRangeException("value",
                                    string.Format(CultureInfo.InvariantCulture,
                                            "Cannot convert value of type '{0}' to {1}",
                                            dataType.Name, "an Int64"));
                        if (isInt64)
                            result = BitConverter.GetBytes((long)value);
                        else
                        {
                            switch (valueData.Length)
                            {
                                // A 4-byte array is read as a signed Int32 and widened to Int64,
                                // so the sign is carried into the high bytes. For example, FF FF
                                // FF FF reads as -1 and becomes eight FF bytes, while 01 00 00 00
                                // becomes 01 followed by seven zero bytes.
                                case 4:
                                    result = BitConverter.GetBytes((long)BitConverter.ToInt32(valueData, 0));
                                    break;
                                case 8:
                                    result = valueData;
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException("value",
                                            string.Format(CultureInfo.InvariantCulture,
                                                    "Cannot convert byte array to {0}.  Invalid array length",
                                                    "an Int64"));
                            }
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("type");
                }
            }
            return result;
        }

        internal static object RegConvertValue(RegistryValueKind valueType, byte[] buffer)
        {
            // With this overload, expandable strings come back with their %VAR% references left
            // unexpanded.
            return RegConvertValue(valueType, buffer, true);
        }

        internal static object RegConvertValue(RegistryValueKind valueType, byte[] buffer, bool doNotExpand)
        {
            object result;
            switch (valueType)
            {
                case RegistryValueKind.Unknown:
                case RegistryValueKind.Binary:
                    result = buffer;
                    break;
                case RegistryValueKind.DWord:
                    // BitConverter reads in machine byte order and needs at least 4 bytes from
                    // offset 0. A null or shorter buffer makes it throw.
                    result = BitConverter.ToInt32(buffer, 0);
                    break;
                case RegistryValueKind.ExpandString:
                    string strValue = RegConvertRawValueToString(buffer);
                    // Expansion runs only when the caller asks for it. Unknown variables stay as
                    // literal %NAME% text.
                    if (!doNotExpand)
                        strValue = Environment.ExpandEnvironmentVariables(strValue);
                    result = strValue;
                    break;
                case RegistryValueKind.MultiString:
                    string multiStrValue = RegConvertRawValueToString(buffer);                    
                    // Empty entries are dropped, so both the terminating nulls and any empty
                    // strings in the middle of the list are lost. For example, "a\0\0b\0\0" gives
                    // { "a", "b" }.
                    result = multiStrValue.Split(new[]{ '\0' }, StringSplitOptions.RemoveEmptyEntries);
                    break;
                case RegistryValueKind.QWord:
                    // This read needs at least 8 bytes. A 4-byte QWord buffer makes it throw.
                    result = BitConverter.ToInt64(buffer, 0);
                    break;
                case RegistryValueKind.String:
                    result = RegConvertRawValueToString(buffer);
                    break;
                default:
                    // Any kind other than the six handled above, including None, throws here.
                    throw new ArgumentException("Invalid Enum value", "valueType");

            }
            return result;
        }

        public static SafeHandle RegCreateKeyEx(SafeHandle hKey, string subkeyName, REG_OPTION options, REGSAM desired, SECURITY_ATTRIBUTES securityAttributes)
        {
            if (hKey == null)
                throw new ArgumentNullException("hKey");
            if (hKey.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hKey");
            if (subkeyName == null)
                throw new ArgumentNullException("subkeyName");
            if (subkeyName == string.Empty)
                throw new ArgumentException("Value is empty", "subkeyName");

            IntPtr handle;
            REG lpdwDisposition;
            MustEqual(
                    RegCreateKeyEx(
                            hKey: GetHandleOrZero(hKey),
                            lpSubKey: subkeyName,
                            Reserved: 0,
                            lpClass: null,
                            dwOptions: options,
                            samDesired: desired,
                            lpSecurityAttributes: ref securityAttributes,
                            phkResult: out handle,
                            lpdwDisposition: out lpdwDisposition
                    ),
            ERROR.SUCCESS);

            // The new or opened key is owned by the returned wrapper. The disposition, created
            // versus opened, is discarded.
            return new SafeRegistryHandle(handle, true);
        }

        public static SafeHandle RegCreateKeyEx(SafeHandle hKey, string subkeyName)
        {
            if (hKey == null)
                throw new ArgumentNullException("hKey");
            if (hKey.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hKey");
            if (subkeyName == null)
                throw new ArgumentNullException("subkeyName");
            if (subkeyName == string.Empty)
                throw new ArgumentException("Value is empty", "subkeyName");
            // The defaults are a non-volatile key, full access and an inheritable handle. Length
            // must be set to the structure size.
            return RegCreateKeyEx(hKey, subkeyName, REG_OPTION.NON_VOLATILE, REGSAM.ALL_ACCESS,
                    new SECURITY_ATTRIBUTES
                    {
                        Length = Marshal.SizeOf(typeof(SECURITY_ATTRIBUTES)),
                        InheritHandle = true
                    });
        }

        public static void RegDeleteKey(SafeHandle hKey, string subkeyName)
        {
            if (hKey == null)
                throw new ArgumentNullException("hKey");
            if (hKey.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hKey");
            if (subkeyName == null)
                throw new ArgumentNullException("subkeyName");
            if (subkeyName == string.Empty)
                throw new ArgumentException("Value is empty", "subkeyName");

            // The deletion fails unless the key named by subkeyName is itself empty of subkeys.
            MustEqual(RegDeleteKey(hKey: GetHandleOrZero(hKey), lpSubKey: subkeyName), ERROR.SUCCESS);
        }

        public static void RegDeleteKeyEx(SafeHandle hKey, string subkeyName, REGSAM desired)
        {
            if (hKey == null)
                throw new ArgumentNullException("hKey");
            if (hKey.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hKey");
            if (subkeyName == null)
                throw new ArgumentNullException("subkeyName");
            if (subkeyName == string.Empty)
                throw new ArgumentException("Value is empty", "subkeyName");

            // desired selects the registry view, 32- or 64-bit, where the key is deleted.
            MustEqual(RegDeleteKeyEx(hKey: GetHandleOrZero(hKey), lpSubKey: subkeyName, samDesired: desired, Reserved: 0), ERROR.SUCCESS);
        }

        public static void RegFlushKey(SafeHandle hKey)
        {
            if (hKey == null)
                throw new ArgumentNullException("hKey");
            if (hKey.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hKey");
            // This forces the key's changes to be written out before returning. The call can
            // block.
            MustEqual(RegFlushKey(GetHandleOrZero(hKey)), ERROR.SUCCESS);
        }

        public static SafeHandle RegGetSystemKey(string keyName)
        {
            if (keyName == null)
                throw new ArgumentNullException("keyName");
            if (keyName == string.Empty)
                throw new ArgumentException("Value is empty", "keyName");
            SafeHandle result;
            // The match ignores case by upper-casing with the current culture. The name must be a
            // whole root name such as HKEY_LOCAL_MACHINE, with no abbreviations and no subkey
            // path.
            switch (keyName.ToUpper(CultureInfo.CurrentCulture))
            {
                case "HKEY_CLASSES_ROOT":
                    // These root handles are not owned by the returned wrapper, so disposing it
                    // leaves the root key open.
                    result = Win32.HKEY_CLASSES_ROOT;
                    break;
                case "HKEY_CURRENT_USER":
                    result = Win32.HKEY_CURRENT_USER;
                    break;
                case "HKEY_LOCAL_MACHINE":
                    result = Win32.HKEY_LOCAL_MACHINE;
                    break;
                case "HKEY_USERS":
                    result = Win32.HKEY_USERS;
                    break;
                case "HKEY_PERFORMANCE_DATA":
                    result = Win32.HKEY_PERFORMANCE_DATA;
                    break;
                case "HKEY_CURRENT_CONFIG":
                    result = Win32.HKEY_CURRENT_CONFIG;
                    break;
                case "HKEY_DYN_DATA":
                    result = Win32.HKEY_DYN_DATA;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("keyName");
            }
            return result;
        }

        public static SafeHandle RegGetSystemKey(RegistryHive hive)
        {
            SafeHandle result;
            switch (hive)
            {
                case RegistryHive.ClassesRoot:
                    result = Win32.HKEY_CLASSES_ROOT;
                    break;
                case RegistryHive.CurrentConfig:
                    result = Win32.HKEY_CURRENT_CONFIG;
                    break;
                case RegistryHive.CurrentUser:
                    result = Win32.HKEY_CURRENT_USER;
                    break;
                case RegistryHive.DynData:
                    result = Win32.HKEY_DYN_DATA;
                    break;
                case RegistryHive.LocalMachine:
                    result = Win32.HKEY_LOCAL_MACHINE;
                    break;
                case RegistryHive.PerformanceData:
                    result = Win32.HKEY_PERFORMANCE_DATA;
                    break;
                case RegistryHive.Users:
                    result = Win32.HKEY_USERS;
                    break;
                default:
                    // Any value outside the seven hives throws InvalidEnumArgumentException.
                    throw new InvalidEnumArgumentException("hive", (int)hive, typeof(RegistryHive));
            }
            return result;
        }
    }
}
