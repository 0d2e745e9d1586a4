using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing;

namespace System.Native
{
    public static partial class Win32
    {
        /// <summary>
        /// Puts a state image index into bits 12 to 15 of an item state value. For example, index 2
        /// becomes 0x2000.
        /// </summary>
        private static int INDEXTOSTATEIMAGEMASK(int i)
        {
            return i << 12;
        }

        /// <summary>The ListView_ApproximateViewRect macro calculates the approximate size required to display a specified number of list view items.</summary>
        /// <param name="hwnd">Handle to the list-view control.</param>
        /// <param name="iWidth">Specifies the width, in pixels, of an individual list-view item. If this value is -1, the current width is used.</param>
        /// <param name="iHeight">Specifies the height, in pixels, of an individual list-view item. If this value is -1, the current height is used.</param>
        /// <param name="iCount">Specifies the number of items in the list-view control. If this value is -1, the total number of items in the list-view control will be determined and used.</param>
        /// <returns></returns>
        public static int ListView_ApproximateViewRect(IntPtr hwnd, int iWidth, int iHeight, int iCount)
        {
            // Casting to ushort keeps only the low 16 bits, so -1 (meaning "use the current
            // value") travels as 0xFFFF in its half of lParam. The item count goes whole in
            // wParam.
            return IntPtrToInt32(SendMessage(hwnd, LVM_APPROXIMATEVIEWRECT, (IntPtr)iCount, MAKELPARAM((ushort)iWidth, (ushort)iHeight)));
        }

        /// <summary>The ListView_Arrange macro arranges list view items.</summary>
        /// <param name="hwndLV">Handle to the list-view control.</param>
        /// <param name="code">Identifies the arrangement code. For a list of possible code values, see the Remarks section of LVM_ARRANGE. If no arrangement is specified, the control selects the arrangement. Set this parameter to LVA_SNAPTOGRID if no arrangement is specified but positioned items are to be snapped to the grid.</param>
        /// <returns></returns>
        public static bool ListView_Arrange(IntPtr hwndLV, uint code)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwndLV, LVM_ARRANGE, (IntPtr)code, IntPtr.Zero));
        }

        /// <summary>The ListView_CreateDragImage macro creates a drag image list for the specified item in a list-view control. Specify a handle to the drag image list in the phIml parameter when responding to an LVN_BEGINDRAG or LVN_BEGINRDRAG notification.</summary>
        /// <param name="hwnd">Handle to the list-view control in which the item resides.</param>
        /// <param name="i">Item index of the item for which the drag image will be created.</param>
        /// <param name="upperLeft">The initial location for the drag image, in client view coordinates. This location is the upper-left corner of the drag image.</param>
        /// <returns></returns>
        public static IntPtr ListView_CreateDragImage(IntPtr hwnd, int i, Point upperLeft)
        {
            // The Win32 message needs a POINT it can point to, so the managed Point is copied into
            // a local that is passed by ref.
            var point = (POINT)upperLeft;
            return SendMessage(hwnd, LVM_CREATEDRAGIMAGE, (IntPtr)i, ref point);
        }

        /// <summary>The ListView_DeleteAllItems macro deletes all items from a list-view control.</summary>
        /// <param name="hwnd">Handle to the list-view control.</param>
        /// <returns></returns>
        public static bool ListView_DeleteAllItems(IntPtr hwnd)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, LVM_DELETEALLITEMS, IntPtr.Zero, IntPtr.Zero));
        }

        /// <summary>
        /// The ListView_DeleteColumn macro removes a column from a list-view control in report view.
        /// </summary>
        /// <param name="hwnd">Handle to the list-view control.</param>
        /// <param name="iCol">Specifies the zero-based index of the column to remove.</param>
        /// <returns></returns>
        /// <remarks>This macro sends an LVM_DELETECOLUMN message to the specified control.</remarks>
        public static bool ListView_DeleteColumn(IntPtr hwnd, int iCol)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, LVM_DELETECOLUMN, (IntPtr)iCol, IntPtr.Zero));
        }

        /// <summary>The ListView_DeleteItem macro removes an item from a list-view control.</summary>
        /// <param name="hwnd">Handle to the list-view control.</param>
        /// <param name="i">Zero-based index of the item to delete.</param>
        /// <returns></returns>
        public static bool ListView_DeleteItem(IntPtr hwnd, int i)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, LVM_DELETEITEM, (IntPtr)i, IntPtr.Zero));
        }


        /// <summary>The ListView_EditLabel macro begins in-place editing of the specified list-view item's text.</summary>
        /// <param name="hwndLV">Handle to the list-view control in which the item resides.</param>
        /// <param name="i">Item index of the item to edit.</param>
        /// <returns></returns>
        public static IntPtr ListView_EditLabel(IntPtr hwndLV, int i)
        {
            return SendMessage(hwndLV, 0x1076u, (IntPtr)i, IntPtr.Zero);
        }

        /// <summary>The ListView_EnableGroupView macro enables a list-view control's display of groups.</summary>
        /// <param name="hwnd">Handle to the list-view control.</param>
        /// <param name="fEnable">Specifies whether the display of groups is enabled.</param>
        /// <returns></returns>
        public static int ListView_EnableGroupView(IntPtr hwnd, bool fEnable)
        {
            return IntPtrToInt32(SendMessage(hwnd, LVM_ENABLEGROUPVIEW, BooleanIntPtrConverter.To(fEnable), IntPtr.Zero));
        }
        
        /// <summary>The ListView_EnsureVisible macro ensures that a list-view item is either entirely or partially visible, scrolling the list-view control if necessary.</summary>
        /// <param name="hwndLV">Handle to the list-view control.</param>
        /// <param name="i">Item index of the list-view item.</param>
        /// <param name="fPartialOK">Partial visibility flag. If the item is already visible, or if fPartialOK is FALSE and the item was fully visible, the control is not scrolled. Otherwise, the item is scrolled into view.</param>
        /// <returns></returns>
        public static bool ListView_EnsureVisible(IntPtr hwndLV, int i, bool fPartialOK)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwndLV, LVM_ENSUREVISIBLE, (IntPtr)i, MAKELPARAM(fPartialOK ? 1 : 0, 0)));
        }

        /// <summary>The ListView_FindItem macro searches a list-view control for an item with the specified characteristics.</summary>
        /// <param name="hwnd">Handle to the list-view control.</param>
        /// <param name="iStart">Zero-based index of the item at which the search is to begin or -1 to find the first item that matches the specified characteristics.</param>
        /// <param name="plvfi">Pointer to an LVFINDINFO structure specifying what to search for and how to perform the search. When the macro returns, if the search was successful, the structure receives information about the item found.</param>
        /// <returns></returns>
        public static int ListView_FindItem(IntPtr hwnd, int iStart, ref LV_FINDINFO plvfi)
        {
            return IntPtrToInt32(SendMessage(hwnd, 0x1053u, (IntPtr)iStart, ref plvfi));
        }

        /// <summary>The ListView_GetBkColor macro gets the background color of the list-view control.</summary>
        /// <param name="hwnd">Handle to the list-view control.</param>
        /// <returns>If the operation succeeds, the return value is the background color of the list-view control.</returns>
        public static System.Drawing.Color ListView_GetBkColor(IntPtr hwnd)
        {
            return ColorIntPtrConverter.FromWin32(SendMessage(hwnd, LVM_GETBKCOLOR, IntPtr.Zero, IntPtr.Zero));
        }

        /// <summary>The ListView_GetBkImage macro gets the background image for a list-view control.</summary>
        /// <param name="hwnd">Handle to the list-view control.</param>
        /// <param name="plvbki">Pointer to an LVBKIMAGE structure that receives the background image properties.</param>
        /// <returns></returns>
        public static bool ListView_GetBkImage(IntPtr hwnd, IntPtr plvbki)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, 0x108Bu, IntPtr.Zero, plvbki));
        }

        /// <summary>The ListView_GetCallbackMask macro retrieves the callback mask for a list-view control.</summary>
        /// <param name="hwnd">Handle to the list-view control.</param>
        /// <returns>The callback mask. For possible mask constants, see LVM_GETCALLBACKMASK.</returns>
        public static LVIS ListView_GetCallbackMask(IntPtr hwnd)
        {
            // The return value is a bit mask of LVIS flags and is cast straight to the enum
            // without checking.
            return (LVIS)(int)SendMessage(hwnd, LVM_GETCALLBACKMASK, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>The ListView_GetCheckState macro determines an item's check state.</summary>
        /// <param name="hwndLV">Handle to the list-view control.</param>
        /// <param name="i">Item index of the list-view item.</param>
        /// <returns>Returns false if the item's state image index is 1 (unchecked); otherwise it returns true.</returns>
        public static bool ListView_GetCheckState(IntPtr hwndLV, int i)
        {
            // LVIS_STATEIMAGEMASK limits the result to the state image bits. An index of 1 maps to
            // false and any other index, 0 included, maps to true.
            return (((STATEIMAGETOINDEX(IntPtrToInt32(SendMessage(hwndLV, LVM_GETITEMSTATE, (IntPtr)i, (IntPtr)LVIS_STATEIMAGEMASK))) - 1 == 0) ? false : true));
        }

        /// <summary>The ListView_GetColumn macro retrieves the attributes of a list-view column. The additional parameters and return value are identical to those of the LVM_GETCOLUMN message.</summary>
        /// <param name="hwnd">Handle to the list-view control.</param>
        /// <param name="iCol">Specifies the zero-based index of the column.</param>
        /// <returns></returns>
        public static LV_COLUMN ListView_GetColumn(IntPtr hwnd, int iCol)
        {
            var result = new LV_COLUMN();
            // A zero return means the column could not be read, so the method throws instead of
            // handing back an empty LV_COLUMN.
            if (SendMessage(hwnd, 0x105Fu, (IntPtr)iCol, ref result) == IntPtr.Zero)
            {
                throw new System.ComponentModel.Win32Exception();
            }
            return result;
        }

        /// <summary>The ListView_GetColumnWidth macro retrieves the width of a column in report or list view.</summary>
        /// <param name="hwnd">Handle to the list-view control.</param>
        /// <param name="iCol">Specifies the zero-based index of the column.</param>
        /// <returns></returns>
        public static int ListView_GetColumnWidth(IntPtr hwnd, int iCol)
        {
            return IntPtrToInt32(SendMessage(hwnd, LVM_GETCOLUMNWIDTH, (IntPtr)iCol, IntPtr.Zero));
        }

        /// <summary>The ListView_GetCountPerPage macro calculates the number of items that can fit vertically in the visible area of a list-view control when in list or report view. Only fully visible items are counted.</summary>
        /// <param name="hwndLV">Handle to the list-view control.</param>
        /// <returns></returns>
        public static int ListView_GetCountPerPage(IntPtr hwndLV)
        {
            return IntPtrToInt32(SendMessage(hwndLV, LVM_GETCOUNTPERPAGE, IntPtr.Zero, IntPtr.Zero));
        }

        /// <summary>The ListView_GetEditControl macro retrieves the handle to the edit control being used to edit a list-view item's text.</summary>
        /// <param name="hwndLV">Handle to the list-view control.</param>
        /// <returns></returns>
        public static IntPtr ListView_GetEditControl(IntPtr hwndLV)
        {
            return SendMessage(hwndLV, LVM_GETEDITCONTROL, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>The ListView_GetExtendedListViewStyle macro gets the current extended styles that are in use for a given list-view control.</summary>
        /// <param name="hwndLV">Handle to the list-view control.</param>
        /// <returns>If the message succeeds, the return value is a mask of the extended styles. For possible values, see LVM_GETEXTENDEDLISTVIEWSTYLE. Otherwise, this macro returns 0.</returns>
        public static int ListView_GetExtendedListViewStyle(IntPtr hwndLV)
        {
            return IntPtrToInt32(SendMessage(hwndLV, LVM_GETEXTENDEDLISTVIEWSTYLE, IntPtr.Zero, IntPtr.Zero));
        }

        /// <summary>The ListView_GetGroupCount macro retrieves the number of groups in a list-view control. The additional parameters and return value are identical to those of the LVM_GETGROUPCOUNT message.</summary>
        /// <param name="hwnd">Handle to the list-view control.</param>
        /// <returns></returns>
        public static int ListView_GetGroupCount(IntPtr hwnd)
        {
            return IntPtrToInt32(SendMessage(hwnd, LVM_GETGROUPCOUNT, IntPtr.Zero, IntPtr.Zero));
        }

        /// <summary>The ListView_GetGroupInfo macro retrieves information about a group in a list-view control.</summary>
        /// <param name="hwnd">Handle to the list-view control.</param>
        /// <param name="iGroupId">Specifies the ID of a group.</param>
        /// <param name="pgrp">Pointer to a LVGROUP structure that receives the data.</param>
        /// <returns></returns>
        public static int ListView_GetGroupInfo(IntPtr hwnd, int iGroupId, IntPtr pgrp)
        {
            return IntPtrToInt32(SendMessage(hwnd, LVM_GETGROUPINFO, (IntPtr)iGroupId, pgrp));
        }

        /// <summary>The ListView_GetGroupInfoByIndex macro retrieves information about a group in a list-view control, except for the mask member. To retrieve information about a group in a list-view control, with the mask member intact, use the ListView_GetGroupInfo macro.</summary>
        /// <param name="hwnd">Handle to the list-view control.</param>
        /// <param name="iIndex">Index of the group in the group table.</param>
        /// <returns></returns>
        public static SafeHandle ListView_GetGroupInfoByIndex(IntPtr hwnd, int iIndex)
        {
            // The caller owns the returned handle and must dispose it. The control writes into it
            // during the send, so it holds a cleared LVGROUP with cbSize set, as the message asks.
            var safeHandle = Alloc<LVGROUP>(new LVGROUP { cbSize = Marshal.SizeOf(typeof(LVGROUP)) });
            SendMessage(hwnd, LVM_GETGROUPINFOBYINDEX, (IntPtr)iIndex, safeHandle.DangerousGetHandle());
            return safeHandle;
        }

        /// <summary>The ListView_GetGroupMetrics macro retrieves the metrics of a group in a list-view control.</summary>
        /// <param name="hwnd">Handle to the list-view control.</param>
        /// <returns></returns>
        public static SafeHandle ListView_GetGroupMetrics(IntPtr hwnd)
        {
            // The caller owns the returned handle and must dispose it, as with the group info call
            // above. LVGROUPMETRICS is twelve 32-bit fields (48 bytes): cbSize is set, the rest
            // cleared.
            var safeHandle = Alloc(48, true);
            Marshal.WriteInt32(safeHandle.DangerousGetHandle(), 48);
            SendMessage(hwnd, LVM_GETGROUPMETRICS, IntPtr.Zero, safeHandle.DangerousGetHandle());
            return safeHandle;
        }

        /// <summary>The ListView_GetHeader macro retrieves the handle to the list-view control's header control.</summary>
        /// <param name="hwnd">Handle to the list-view control.</param>
        /// <returns></returns>
        public static IntPtr ListView_GetHeader(IntPtr hwnd)
        {
            return SendMessage(hwnd, LVM_GETHEADER, IntPtr.Zero, IntPtr.Zero);
        }
        
        /// <summary>The ListView_GetImageList macro retrieves the handle to an image list used to draw list-view items.</summary>
        /// <param name="hwnd">Handle to the list-view control.</param>
        /// <param name="iImageList">Type of image list to retrieve. This parameter can be one of the following values.</param>
        /// <returns></returns>
        public static IntPtr ListView_GetImageList(IntPtr hwnd, IntPtr iImageList)
        {
            return SendMessage(hwnd, LVM_GETIMAGELIST, iImageList, IntPtr.Zero);
        }

        /// <summary>The ListView_GetISearchString macro retrieves the current incremental search string for a list-view control. The additional parameters are identical to those of the LVM_GETISEARCHSTRING macro.</summary>
        /// <param name="hwndTV">Handle to the list-view control.</param>
        /// <param name="lpsz">Pointer to a null-terminated string that receives the incremental search string.</param>
        /// <returns></returns>
        public static bool ListView_GetISearchString(IntPtr hwndTV, IntPtr lpsz, out string result)
        {
            // Stays null when the search string is empty, which makes the method return false.
            result = null;
            // The first send passes no buffer and returns only the length in characters, so the
            // buffer can be sized before the second send.
            var len = IntPtrToInt32(SendMessage(hwndTV, 0x1075u, IntPtr.Zero, IntPtr.Zero));
            if (len > 0)
            {
                // Two bytes per UTF-16 character, plus one more character for the terminating
                // null. For example, a length of 5 gives 12 bytes.
                var lpszPtr = Marshal.AllocHGlobal((len + 1) * 2);
                try
                {
                    SendMessage(hwndTV, 0x1075u, IntPtr.Zero, lpszPtr);
                    // Reads up to the terminating null that the control wrote into the buffer.
                    result = Marshal.PtrToStringAuto(lpszPtr);
                }
                finally
                {
                    // Frees the buffer even if the send or the string read throws.
                    Marshal.FreeHGlobal(lpszPtr);
                }
            }
            return result != null;
        }

        /// <summary>The ListView_GetItem macro retrieves some or all of a list-view item's attributes.</summary>
        /// <param name="hwnd">Handle to the list-view control.</param>
        /// <param name="i">Item index of the list-view item.</param>
        /// <param name="subItem">subitem</param>
        /// <returns></returns>
        public static LVITEM ListView_GetItem(IntPtr hwnd, int i, int subItem)
        {
            // iItem and iSubItem choose which item and subitem the control fills in. Any other
            // members are left at their default values.
            var result = new LVITEM()
            {
                iItem = i,
                iSubItem = subItem
            };
            // A zero return means the item could not be read, so the method throws instead of
            // returning a partly filled struct.
            if (SendMessage(hwnd, 0x104Bu, IntPtr.Zero, ref result) == IntPtr.Zero)
            {
                throw new InvalidOperationException();
            }
            return result;
        }

        /// <summary>The ListView_GetItemCount macro retrieves the number of items in a list-view control.</summary>
        /// <param name="hwnd">Handle to the list-view control.</param>
        /// <returns>Returns the number of items in the list-view control.</returns>
        public static int ListView_GetItemCount(IntPtr hwnd)
        {
            return IntPtrToInt32(SendMessage(hwnd, LVM_GETITEMCOUNT, IntPtr.Zero, IntPtr.Zero));
        }

        /// <summary>The ListView_GetItemPosition macro retrieves the position of a list-view item.</summary>
        /// <param name="hwndLV">Handle to the list-view control.</param>
        /// <param name="i">Item index of the item to retrieve its position; specifies -1 to retrieve the position of a new item.</param>
        /// <returns></returns>
        public static Point ListView_GetItemPosition(IntPtr hwndLV, int i)
        {
            var result = new POINT();
            // With index -1 this asks for the position of a new item. A zero return throws.
            if (SendMessage(hwndLV, LVM_GETITEMPOSITION, (IntPtr)i, ref result) == IntPtr.Zero)
            {
                throw new InvalidOperationException();
            }

            return (Point)result;
        }
    }
}
