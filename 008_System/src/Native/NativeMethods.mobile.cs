using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace System.Native
{
    public static partial class Win32
    {
        public static LV_COLUMN ListView_GetColumn(IntPtr hwnd, int iCol)
        {
            LV_COLUMN result;
            using (SafeHandle lParam = Alloc<LV_COLUMN>())
            {
                if (SNDMSG(hwnd, LVM.GETCOLUMNW, iCol, lParam.DangerousGetHandle()) == 0)
                {
                    throw new Win32Exception();
                }
                else
                {
                    result = MarshalSafe.ToStruct<LV_COLUMN>(lParam);
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the width of a column in report or list view.
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="iCol"></param>
        /// <returns>Returns the column width, if the function is in report or list view mode and the initial index is valid; otherwise, the return value is zero.</returns>
        /// <remarks>
        /// <para>
        /// This macro is named <c>ListView_GetColumnWidth</c>, does not have any built-in error checking, and is defined as follows:
        /// <c>SNDMSG((hwnd), LVM_GETCOLUMNWIDTH, (WPARAM)(int)(iCol), 0)</c>
        /// </para>
        /// </remarks>
        public static int ListView_GetColumnWidth(IntPtr hwnd, int iCol)
        {
            return SNDMSG(hwnd, LVM.GETCOLUMNWIDTH, iCol, null);
        }

        /// <summary>
        /// Gets the number of visible items.
        /// </summary>
        /// <param name="hwndLV"></param>
        /// <returns>Returns the number of visible elements.</returns>
        /// <remarks>
        /// <para>
        /// This macro is named <c>ListView_GetCountPerPage</c>, does not have any built-in error checking, and is defined as follows:
        /// <c>SNDMSG((hwndLV), LVM_GETCOUNTPERPAGE, 0, 0L)</c>
        /// </para>
        /// </remarks>
        public static int ListView_GetCountPerPage(IntPtr hwndLV)
        {
            return SNDMSG(hwndLV, LVM.GETCOUNTPERPAGE, null, null);
        }

        public static IntPtr ListView_GetEditControl(IntPtr hwndLV)
        {
            return new IntPtr(SNDMSG(hwndLV, LVM.GETEDITCONTROL, null, null));
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="hwndLV"></param>
        /// <returns></returns>
        /// <remarks>
        /// This macro is named <c>ListView_GetExtendedListViewStyle</c>, does not have any built-in error checking, and is defined as follows:
        /// <code language="c">
        /// #define ListView_GetExtendedListViewStyle(hwndLV) \
        ///             SNDMSG((hwndLV), LVM_GETEXTENDEDLISTVIEWSTYLE, 0, 0)
        /// </code>
        /// </remarks>
        public static int ListView_GetExtendedListViewStyle(IntPtr hwndLV)
        {
            return SNDMSG(hwndLV, LVM.GETEXTENDEDLISTVIEWSTYLE, null, null);
        }

        /// <summary>
        /// Retrieves the number of listview groups.
        /// </summary>
        /// <param name="hwnd">Handle to the listview control.</param>
        /// <returns>The number of listview groups.</returns>
        /// <remarks>
        /// This macro is named ListView_GetGroupCount, does not have any built-in error checking, and is defined as follows:
        /// <code language="c">  
        /// #define ListView_GetGroupCount(hwnd) \
        ///             ((int) SNDMSG((hwnd), LVM_GETGROUPCOUNT, 0, 0))
        /// </code>
        /// </remarks>
        public static int ListView_GetGroupCount(IntPtr hwnd)
        {
            return SNDMSG(hwnd, LVM.GETGROUPCOUNT, null, null);
        }

        /// <summary>
        /// Gets information about a specific listview.
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="iGroupId"></param>
        /// <param name="pgrp"></param>
        /// <returns>This macro returns the group identifier assigned to the group.  Otherwise, it returns a value of -1.</returns>
        /// <remarks>
        /// This macro is named ListView_GetGroupInfo, does not have any built-in error checking, and is defined as follows:
        /// <code language="c">
        /// #define ListView_GetGroupInfo(hwnd, iGroupId, pgrp) \
        ///             ((int) SNDMSG((hwnd), LVM_GETGROUPINFO, (WPARAM) (iGroupId), (LPARAM) (pgrp)))
        /// </code>
        /// </remarks>
        public static int ListView_GetGroupInfo(IntPtr hwnd, int iGroupId, IntPtr pgrp)
        {
            return SNDMSG(hwnd, LVM.GETGROUPINFO, iGroupId, pgrp);
        }

        /// <summary>
        /// Gets information about the group at the specified index.
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="iIndex"></param>
        /// <returns></returns>
        public static SafeHandle ListView_GetGroupInfoByIndex(IntPtr hwnd, int iIndex)
        {
            // The returned buffer holds a cleared LVGROUP with cbSize set, as the message asks, and
            // the message's return value is ignored. The caller owns the handle and must dispose it.
            var hMemGroupInfo = Alloc<LVGROUP>(new LVGROUP { cbSize = Marshal.SizeOf(typeof(LVGROUP)) });
            SNDMSG(hwnd, LVM.GETGROUPINFOBYINDEX, iIndex, hMemGroupInfo.DangerousGetHandle());
            return hMemGroupInfo;
        }

        /// <summary>
        /// Gets the dimensions of a group.
        /// </summary>
        /// <param name="hwnd">Handle to the listview control.</param>
        /// <returns>Returns an <see cref="SafeHandle"/> to pointer to a <see cref="LVGROUPMETRICS"/> structure that receives the metrics.</returns>
        /// <remarks>
        /// This macro is named ListView_GetGroupMetrics, does not have any built-in error checking, and is defined as follows:
        /// <code>
        /// #define ListView_GetGroupMetrics(hwnd, pGroupMetrics) \
        ///             ((int) SNDMSG((hwnd), LVM_GETGROUPMETRICS, 0, (LPARAM) (pGroupMetrics)))
        /// </code>
        /// </remarks>
        public static SafeHandle ListView_GetGroupMetrics(IntPtr hwnd)
        {
            // As with GetGroupInfoByIndex, the caller receives and must dispose the buffer, and no
            // failure is reported.
            var result = Alloc(Marshal.SizeOf(typeof(LVGROUPMETRICS)));
            Marshal.WriteInt32(result.DangerousGetHandle(), Marshal.SizeOf(typeof(LVGROUPMETRICS)));
            SNDMSG(hwnd, LVM.GETGROUPMETRICS, null, result);
            return result;
        }

        public static IntPtr ListView_GetHeader(IntPtr hwnd)
        {
            return new IntPtr(SNDMSG(hwnd, LVM.GETHEADER, null, null));
        }

        public static IntPtr ListView_GetImageList(IntPtr hwnd, IntPtr iImageList)
        {
            return new IntPtr(SNDMSG(hwnd, LVM.GETIMAGELIST, iImageList, null));
        }

        public static string ListView_GetISearchString(IntPtr hwndLV)
        {
            // The buffer size is named MAX_PATH but is 512, and it is passed as the byte count to
            // Alloc. Reading it back relies on MarshalSafe.ToStringAuto finding a terminator
            // within it.
            const int MAX_PATH = 512;
            using (var hMem = Alloc(MAX_PATH))
            {
                // A zero return is treated as failure and raises Win32Exception. An empty search
                // string therefore surfaces as an exception, not as "".
                if (SNDMSG(hwndLV, LVM.GETISEARCHSTRINGW, null, hMem.DangerousGetHandle()) == 0)
                {
                    throw new Win32Exception();
                }
                return MarshalSafe.ToStringAuto(hMem);
            }
        }

        /// <summary>
        /// Gets some or all of a list-view control's item attributes.
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="i"></param>
        /// <param name="subItem"></param>
        /// <returns></returns>
        public static LV_ITEM ListView_GetItem(IntPtr hwnd, int i, int subItem)
        {
            LV_ITEM item = new LV_ITEM
            {
                Item = i,
                SubItem = subItem,
            };
            // Alloc copies the item, with its item and subitem indexes, into unmanaged memory so
            // that the control can fill in the rest in place. The finally block frees that memory
            // even when the send fails.
            var hItem = Alloc(item);
            try
            {
                if (SNDMSG(hwnd, LVM.GETITEMW, null, hItem.DangerousGetHandle()) == 0)
                {
                    // A failure here is reported as InvalidOperationException without a Win32
                    // error code, unlike GetColumn, which throws Win32Exception.
                    throw new InvalidOperationException();
                }
                else
                {
                    item = MarshalSafe.ToStruct<LV_ITEM>(hItem);
                }
            }
            finally
            {
                hItem.Dispose();
            }
            return item;
        }

        public static int ListView_GetItemCount(IntPtr hwnd)
        {
            return SNDMSG(hwnd, LVM.GETITEMCOUNT, null, null);
        }

        public static Point ListView_GetItemPosition(IntPtr hwndLV, int i)
        {
            POINT pt;
            using (var hpt = Alloc<POINT>())
            {
                if (SNDMSG(hwndLV, LVM.GETITEMPOSITION, i, hpt.DangerousGetHandle()) == 0)
                {
                    throw new InvalidOperationException();
                }
                pt = MarshalSafe.ToStruct<POINT>(hpt);
            }
            return pt;
        }


        /// <summary>
        /// Gets the bounding rectangle of all or part of an item in the current list-view control view.
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="i"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        /// <exception cref="Win32Exception">This represents GetLastError().</exception>
        public static Rectangle ListView_GetItemRect(IntPtr hwnd, int i, int code)
        {
            // For LVM_GETITEMRECT, the Left field carries the portion code into the message, and
            // the control overwrites the whole rectangle on return.
            RECT rect = new RECT { Left = code };
            var hrc = Alloc(rect);
            try
            {
                if (SNDMSG(hwnd, LVM.GETITEMRECT, i, hrc.DangerousGetHandle()) == 0)
                {
                    throw new Win32Exception();
                }
                else
                {
                    rect = MarshalSafe.ToStruct<RECT>(hrc);
                }
            }
            finally
            {
                hrc.Dispose();
            }
            return rect;
        }

        /// <summary>
        /// Determines the spacing between items.
        /// </summary>
        /// <param name="hwndLV"></param>
        /// <param name="fSmall"></param>
        /// <returns></returns>
        /// <remarks>
        /// <para>This macro is named ListView_GetItemSpacing, does not have any built-in error checking, and is defined as follows:
        /// <code>
        /// #define ListView_GetItemSpacing(hwndLV, fSmall) \
        ///             SNDMSG((hwndLV), LVM_GETITEMSPACING, (WPARAM)(BOOL)(fSmall), 0L)
        /// </code>
        /// </para>
        /// </remarks>
        public static int ListView_GetItemSpacing(IntPtr hwndLV, bool fSmall)
        {
            return SNDMSG(hwndLV, LVM.GETITEMSPACING, fSmall ? 1 : 0, null);
        }

        /// <summary>
        /// Gets the state of an item.
        /// </summary>
        /// <param name="hwndLV"></param>
        /// <param name="i"></param>
        /// <param name="mask"></param>
        /// <returns></returns>
        public static LVIS ListView_GetItemState(IntPtr hwndLV, int i, LVIS mask)
        {
            return (LVIS)SNDMSG(hwndLV, LVM.GETITEMSTATE, i, mask);
        }

        /// <summary>
        /// Gets the text of a list-view control item or subitem.
        /// </summary>
        /// <param name="hwndLV"></param>
        /// <param name="i"></param>
        /// <param name="iSubItem"></param>
        /// <param name="pszText"></param>
        /// <param name="cchTextMax"></param>
        /// <returns></returns>
        public static string ListView_GetItemText(IntPtr hwndLV, int i, int iSubItem, string pszText, int cchTextMax)
        {
            // Item is left at 0 because the index travels in wParam. Text and TextMax describe the
            // caller's buffer, and the return value of the send is ignored, so failure just
            // returns whatever Text marshals back as.
            LV_ITEM item = new LV_ITEM
            {
                SubItem = iSubItem,
                TextMax = cchTextMax,
                Text = pszText
            };
            var lvi = Alloc(item);
            try
            {
                SNDMSG(hwndLV, LVM.GETITEMTEXTW, i, lvi.DangerousGetHandle());
                item = MarshalSafe.ToStruct<LV_ITEM>(lvi);
            }
            finally
            {
                lvi.Dispose();
            }
            return item.Text;
        }


        public static int ListView_GetNextItem(IntPtr hwnd, int i, LVNI flags)
        {
            // The flags are truncated to 16 bits and placed in the low word of lParam. Any flag
            // bits above 0xFFFF are dropped.
            var val = SNDMSG(hwnd, LVM.GETNEXTITEM, i, MAKELPARAM((ushort)flags, 0));
            // A result of 0 is also a valid item index. It is turned into -1 only when the handle
            // no longer names a window, so a destroyed control reads as "no item" rather than item
            // 0.
            return (val == 0 && !IsWindow(hwnd)) ? -1 : val;
        }

        /// <summary>
        /// Retrieves the number of working areas in a list view control.
        /// </summary>
        /// <param name="hwnd">A handle to the list view control.</param>
        /// <returns>The number of working areas for the list view control.</returns>
        /// <remarks>
        /// This macro is named ListView_GetNumberOfWorkAreas, does not have any built-in error checking, and is defined as follows:
        /// <code language="c">
        /// #define ListView_GetNumberOfWorkAreas(hwnd, prc) \
        ///             (void) SNDMSG((hwnd), LVM_GETNUMBEROFWORKAREAS, 0, (LPARAM) (prc))
        /// </code>
        /// </remarks>
        public static int ListView_GetNumberOfWorkAreas(IntPtr hwnd)
        {
            int result;
            // The count is written by the control into an int-sized buffer and read back
            // afterwards. A zero message result is treated as failure.
            using (var piWorkAreas = Alloc<int>())
            {
                if (SNDMSG(hwnd, LVM.GETNUMBEROFWORKAREAS, null, piWorkAreas.DangerousGetHandle()) == 0)
                {
                    throw new Win32Exception();
                }
                result = MarshalSafe.ReadInt32(piWorkAreas);
            }
            return result;

        }

        /// <summary>
        /// Gets the current view origin.
        /// </summary>
        /// <param name="hwndLV">Window handle to the list-view control.</param>
        /// <returns>Returns a <see cref="Point"/> that is equal to the x- and y-coordinates of the list-view control view relative to its origin (0,0).</returns>
        public static Point ListView_GetOrigin(IntPtr hwndLV)
        {
            POINT pt;
            using (var hpt = Alloc<POINT>())
            {
                if (SNDMSG(hwndLV, LVM.GETORIGIN, null, hpt.DangerousGetHandle()) == 0)
                {
                    throw new Win32Exception();
                }
                pt = MarshalSafe.ToStruct<POINT>(hpt);
            }
            return pt;
        }


        /// <summary>
        /// Gets the number of selected items.
        /// </summary>
        /// <param name="hwndLV"></param>
        /// <returns></returns>
        public static int ListView_GetSelectedCount(IntPtr hwndLV)
        {
            return SNDMSG(hwndLV, LVM.GETSELECTEDCOUNT, null, null);
        }

        /// <summary>
        /// Gets the index of the selection mark.
        /// </summary>
        /// <param name="hwnd">Window handle to the list-view control.</param>
        /// <returns>Returns the index of the selection mark if successful. Otherwise, it returns –1.</returns>
        public static int ListView_GetSelectionMark(IntPtr hwnd)
        {
            return SNDMSG(hwnd, LVM.GETSELECTIONMARK, null, null);
        }

        /// <summary>
        /// Determines the width of a specified string using the specified list-view's current font
        /// </summary>
        /// <param name="hwndLV"></param>
        /// <param name="psz"></param>
        /// <returns></returns>
        public static int ListView_GetStringWidth(IntPtr hwndLV, string psz)
        {
            return SNDMSG(hwndLV, LVM.GETSTRINGWIDTHW, null, psz);
        }


        /// <summary>
        /// Gets information about an item in a list-view control in the details view.
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="iItem"></param>
        /// <param name="iSubItem"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        /// <exception cref="Win32Exception">This represents GetLastError().</exception>
        public static Rectangle ListView_GetSubItemRect(IntPtr hwnd, int iItem, int iSubItem, int code)
        {
            // For LVM_GETSUBITEMRECT, Top carries the subitem index and Left carries the portion
            // code. Both are inputs that the control replaces with the result.
            RECT rect = new RECT { Top = iSubItem, Left = code };
            var hrc = Alloc(rect);
            try
            {
                if (SNDMSG(hwnd, LVM.GETSUBITEMRECT, iItem, hrc.DangerousGetHandle()) == 0)
                {
                    throw new Win32Exception();
                }
                else
                {
                    rect = MarshalSafe.ToStruct<RECT>(hrc);
                }
            }
            finally
            {
                hrc.Dispose();
            }
            return rect;
        }


        /// <summary>
        /// Gets the background color of list-view control text.
        /// </summary>
        /// <param name="hwnd"></param>
        /// <returns></returns>
        public static Color ListView_GetTextBkColor(IntPtr hwnd)
        {
            // The 32-bit result is reinterpreted as unsigned without an overflow check before
            // converting through COLORREF.
            return (COLORREF)unchecked((uint)SNDMSG(hwnd, LVM.GETTEXTBKCOLOR, null, null));
        }

        /// <summary>
        /// Gets the text color of list-view control text.
        /// </summary>
        /// <param name="hwnd">Window handle to the list-view control.</param>
        /// <returns>Returns a COLORREF value that represents the text color of a list-view control.</returns>
        public static Color ListView_GetTextColor(IntPtr hwnd)
        {
            return (COLORREF)unchecked((uint)SNDMSG(hwnd, LVM.GETTEXTCOLOR, null, null));
        }

        public static IntPtr ListView_GetToolTips(IntPtr hwndLV)
        {
            return new IntPtr(SNDMSG(hwndLV, LVM.GETTOOLTIPS, null, null));
        }

        public static int ListView_GetTopIndex(IntPtr hwndLV)
        {
            return SNDMSG(hwndLV, LVM.GETTOPINDEX, null, null);
        }


        /// <summary>
        /// Gets the bounding rectangle of all of the items in the current list-view control view.
        /// </summary>
        /// <param name="hwnd"></param>
        /// <returns></returns>
        /// <exception cref="Win32Exception">This represents GetLastError().</exception>
        public static Rectangle ListView_GetViewRect(IntPtr hwnd)
        {
            RECT rect;
            using (var hrc = Alloc<RECT>())
            {
                if (SNDMSG(hwnd, LVM.GETVIEWRECT, null, hrc.DangerousGetHandle()) == 0)
                {
                    throw new Win32Exception();
                }
                else
                {
                    rect = MarshalSafe.ToStruct<RECT>(hrc);
                }
            }
            return rect;
        }

        /// <summary>
        /// Retrieves the working areas of a list view control.
        /// </summary>
        /// <param name="hwnd">A handle to the list view control.</param>
        /// <param name="nWorkAreas">The number of working areas to retrieve.</param>
        /// <returns>A structure that receives the bounding rectangle of the working area.</returns>
        /// <remarks>
        /// To determine the number of working areas in your list view use <see cref="ListView_GetNumberOfWorkAreas(IntPtr)"/>.
        /// <para>This macro is named ListView_GetWorkAreas, does not have any built-in error checking, and is defined as follows:
        /// <code>
        /// #define ListView_GetWorkAreas(hwnd, nWorkAreas, prc) \
        ///             (void) SNDMSG((hwnd), LVM_GETWORKAREAS, (WPARAM) (nWorkAreas), (LPARAM) (prc))
        /// </code>
        /// </para>
        /// </remarks>
        public static Rectangle ListView_GetWorkAreas(IntPtr hwnd, int nWorkAreas)
        {
            RECT result;
            using (var rc = Alloc(Marshal.SizeOf(typeof(RECT)) * Math.Max(nWorkAreas, 1)))
            {
                // The buffer holds nWorkAreas rectangles, and only the first one is returned.
                if (SNDMSG(hwnd, LVM.GETWORKAREAS, nWorkAreas, rc.DangerousGetHandle()) == 0)
                {
                    throw new Win32Exception();
                }
                result = MarshalSafe.ToStruct<RECT>(rc);
            }
            return result;
        }


        public static bool ListView_HasGroup(IntPtr hwnd, int dwGroupId)
        {
            return SNDMSG(hwnd, LVM.HASGROUP, dwGroupId, null) != 0;
        }


        /// <summary>
        /// Determines which list-view item, if any, is at a specified position.
        /// </summary>
        /// <param name="hwndLV"></param>
        /// <param name="pinfo"></param>
        /// <returns></returns>
        public static int ListView_HitTest(IntPtr hwndLV, ref LV_HITTESTINFO pinfo)
        {
            return SNDMSG(hwndLV, LVM.HITTEST, null, pinfo);
        }

        /// <summary>
        /// Inserts a new column in a list-view control.
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="iCol"></param>
        /// <param name="pcol"></param>
        /// <returns></returns>
        public static int ListView_InsertColumn(IntPtr hwnd, int iCol, ref LV_COLUMN pcol)
        {
            return SNDMSG(hwnd, LVM.INSERTCOLUMNW, iCol, pcol);
        }

        public static int ListView_InsertGroup(IntPtr hwnd, int index, IntPtr pgrp)
        {
            return SNDMSG(hwnd, LVM.INSERTGROUP, index, pgrp);
        }

        /// <summary>
        /// Inserts a new sorted listview group in a listview control that has grouping enabled.
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="structInsert"></param>
        /// <returns></returns>
        /// <remarks>
        /// This macro is named <c>ListView_InsertGroupSorted</c>, does not have any built-in error checking, and is defined as follows:
        /// <code language="c">
        /// #define ListView_InsertGroupSorted(hwnd, structInsert) \
        ///             (void) SNDMSG((hwnd), LVM_INSERTGROUPSORTED, (LPARAM)(structInsert), 0)
        /// </code>
        /// </remarks>
        internal static int ListView_InsertGroupSorted(IntPtr hwnd, ref LVINSERTGROUPSORTED structInsert)
        {
            return SNDMSG(hwnd, LVM.INSERTGROUPSORTED, structInsert, null);
        }

        public static int ListView_InsertItem(IntPtr hwnd, ref LV_ITEM pitem)
        {
            return SNDMSG(hwnd, LVM.INSERTITEMW, null, pitem);
        }

        /// <summary>
        /// Determines whether a list-view has enabled grouped view.
        /// </summary>
        /// <param name="hwnd">Handle to the listview control.</param>
        /// <returns>Returns nonzero if grouped view is enabled.Otherwise it returns zero.</returns>
        /// <remarks>
        /// This macro is named <c>ListView_IsGroupViewEnabled</c>, does not have any built-in error checking, and is defined as follows:
        /// <code language="c">
        /// #define ListView_IsGroupViewEnabled(hwndLV) \
        ///             (BOOL) SNDMSG((hwndLV), LVM_ISGROUPVIEWENABLED, 0, 0)
        /// </code>
        /// </remarks>
        public static bool ListView_IsGroupViewEnabled(IntPtr hwnd)
        {
            return SNDMSG(hwnd, LVM.ISGROUPVIEWENABLED, null, null) != 0;
        }


        public static int ListView_MapIDToIndex(IntPtr hwnd, uint id)
        {
            return SNDMSG(hwnd, LVM.MAPIDTOINDEX, id, null);
        }

        public static uint ListView_MapIndexToID(IntPtr hwnd, int index)
        {
            return (uint)SNDMSG(hwnd, LVM.MAPINDEXTOID, index, null);
        }


        /// <summary>
        /// Moves a group within the listview control.
        /// </summary>
        /// <param name="hwnd">Handle to the listview control.</param>
        /// <param name="iGroupId">ID of the group to move.</param>
        /// <param name="toIndex">Index to which the group should be moved.</param>
        /// <returns>Returns TRUE prior to Windows Vista; otherwise the group index is returned. -1 if the listview control is not in grouped mode.</returns>
        /// <remarks>
        /// This macro is named ListView_MoveGroup, does not have any built-in error checking, and is defined as follows:
        /// <code>
        /// #define ListView_MoveGroup(hwnd, iGroupId, toIndex) \
        ///             ((int)SNDMSG((hwnd), LVM_MOVEGROUP, (WPARAM)(iGroupId), (LPARAM)(toIndex)))
        /// </code>
        /// </remarks>
        public static int ListView_MoveGroup(IntPtr hwnd, int iGroupId, int toIndex)
        {
            return SNDMSG(hwnd, LVM.MOVEGROUP, iGroupId, toIndex);
        }

        public static int ListView_MoveItemToGroup(IntPtr hwnd, int idItemFrom, int idGroupTo)
        {
            return SNDMSG(hwnd, LVM.MOVEITEMTOGROUP, idItemFrom, idGroupTo);
        }

        public static bool ListView_RedrawItems(IntPtr hwndLV, int iFirst, int iLast)
        {
            return SNDMSG(hwndLV, LVM.REDRAWITEMS, iFirst, iLast) != 0;
        }

        public static int ListView_RemoveAllGroups(IntPtr hwnd)
        {
            return SNDMSG(hwnd, LVM.REMOVEALLGROUPS, null, null);
        }

        public static int ListView_RemoveGroup(IntPtr hwnd, int iGroupId)
        {
            return SNDMSG(hwnd, LVM.REMOVEGROUP, iGroupId, null);
        }


        /// <summary>
        /// Scrolls the content of a list view.
        /// </summary>
        /// <param name="hwndLV"></param>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        /// <returns></returns>
        public static bool ListView_Scroll(IntPtr hwndLV, int dx, int dy)
        {
            return SNDMSG(hwndLV, LVM.SCROLL, dx, dy) != 0;
        }

        /// <summary>
        /// Sets the background color of a listview control.
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="clrBk"></param>
        /// <returns></returns>
        public static bool ListView_SetBkColor(IntPtr hwnd, Color clrBk)
        {
            // The colour is converted to COLORREF and then to an unsigned value, and that value is
            // passed directly as lParam rather than as a pointer.
            return SNDMSG(hwnd, LVM.SETBKCOLOR, null, new IntPtr((uint)(COLORREF)clrBk)) != 0;
        }

        public static bool ListView_SetBkImage(IntPtr hwnd, IntPtr plvbki)
        {
            return SNDMSG(hwnd, LVM.SETBKIMAGEW, null, plvbki) != 0;
        }

        public static bool ListView_SetCallbackMask(IntPtr hwnd, uint mask)
        {
            return SNDMSG(hwnd, LVM.SETCALLBACKMASK, mask, null) != 0;
        }

        public static void ListView_SetCheckState(IntPtr hwndLV, int i, bool fCheck)
        {
            // The state-image index 2 means checked and 1 means unchecked. Only the state-image
            // bits are changed, because the mask is STATEIMAGEMASK.
            ListView_SetItemState(hwndLV, i,
                INDEXTOSTATEIMAGEMASK(fCheck ? 2 : 1), LVIS.STATEIMAGEMASK);
        }


        public static bool ListView_SetColumn(IntPtr hwnd, int iCol, ref LV_COLUMN pcol)
        {
            return SNDMSG(hwnd, LVM.SETCOLUMNW, iCol, pcol) != 0;
        }

        public static bool ListView_SetColumnWidth(IntPtr hwnd, int iCol, int cx)
        {
            // The width is truncated to 16 bits in the low word. A negative cx becomes its 16-bit
            // two's-complement form, for example -1 becomes 0xFFFF.
            return SNDMSG(hwnd, LVM.SETCOLUMNWIDTH, iCol, MAKELPARAM((ushort)cx, 0)) != 0;
        }

        public static int ListView_SetExtendedListViewStyle(IntPtr hwndLV, int dw)
        {
            return SNDMSG(hwndLV, LVM.SETEXTENDEDLISTVIEWSTYLE, null, dw);
        }

        public static int ListView_SetExtendedListViewStyleEx(IntPtr hwndLV, int dwMask, int dw)
        {
            return SNDMSG(hwndLV, LVM.SETEXTENDEDLISTVIEWSTYLE, dwMask, dw);
        }

        /// <summary>
        /// Sets the properties of a listview control group.
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="iGroupId"></param>
        /// <param name="pgrp"></param>
        /// <returns>This macro returns the ID of the group if successful. Otherwise, it returns -1.</returns>
        /// <remarks>
        /// This macro is named <c>ListView_SetGroupInfo</c>, does not have any built-in error checking, and is defined as follows:
        /// <code language="c">
        /// #define ListView_SetGroupInfo(hwnd, iGroupId, pgrp) \
        ///             (int) SNDMSG((hwnd), LVM_SETGROUPINFO, (WPARAM)(int) (iGroupId), (LPARAM) (pgrp))
        /// </code>
        /// </remarks>
        public static int ListView_SetGroupInfo(IntPtr hwnd, int iGroupId, IntPtr pgrp)
        {
            return SNDMSG(hwnd, LVM.SETGROUPINFO, iGroupId, pgrp);
        }

        public static int ListView_SetGroupMetrics(IntPtr hwnd, IntPtr pGroupMetrics)
        {
            return SNDMSG(hwnd, LVM.SETGROUPMETRICS, null, pGroupMetrics);
        }

        public static int ListView_SetIconSpacing(IntPtr hwndLV, int cx, int cy)
        {
            // cx goes in the low word and cy in the high word. Each value is cut to 16 bits, so
            // values outside the ushort range wrap.
            return SNDMSG(hwndLV, LVM.SETICONSPACING, null, MAKELONG((ushort)cx, (ushort)cy));
        }

        public static IntPtr ListView_SetImageList(IntPtr hwnd, IntPtr himl, IntPtr iImageList)
        {
            return new IntPtr(SNDMSG(hwnd, LVM.SETIMAGELIST, iImageList, himl));
        }

        public static bool ListView_SetInfoTip(IntPtr hwndLV, IntPtr plvInfoTip)
        {
            return SNDMSG(hwndLV, LVM.SETINFOTIP, null, plvInfoTip) != 0;
        }

        public static bool ListView_SetItem(IntPtr hwnd, ref LV_ITEM pitem)
        {
            return SNDMSG(hwnd, LVM.SETITEMW, null, pitem) != 0;
        }

        /// <summary>
        ///  Prepares a list-view control for adding a large number of items.
        /// </summary>
        /// <param name="hwndLV"></param>
        /// <param name="cItems"></param>
        public static void ListView_SetItemCount(IntPtr hwndLV, int cItems)
        {
            SNDMSG(hwndLV, LVM.SETITEMCOUNT, cItems, null);
        }

        /// <summary>
        /// Prepares a list-view control for adding a large number of items.
        /// </summary>
        /// <param name="hwndLV"></param>
        /// <param name="cItems"></param>
        /// <param name="dwFlags"></param>
        public static void ListView_SetItemCountEx(IntPtr hwndLV, int cItems, int dwFlags)
        {
            SNDMSG(hwndLV, LVM.SETITEMCOUNT, cItems, dwFlags);
        }

        public static bool ListView_SetItemPosition(IntPtr hwndLV, int i, Point position)
        {
            // Each coordinate is cast to ushort, so positions outside 0 to 65535 wrap. Use
            // SETITEMPOSITION32 for full 32-bit points.
            return SNDMSG(hwndLV,
                LVM.SETITEMPOSITION,
                i,
                MAKELPARAM((ushort)position.X, (ushort)position.Y)) != 0;
        }

        public static void ListView_SetItemPosition32(IntPtr hwndLV, int i, Point position)
        {
            POINT pt = position;
            SNDMSG(hwndLV, LVM.SETITEMPOSITION32, i, pt);
        }



        public static void ListView_SetItemState(IntPtr hwndLV, int i, LVIS data, LVIS mask)
        {
            // Only the state and state mask are set. The item index travels in wParam.
            LV_ITEM item = new LV_ITEM
            {
                StateMask = mask,
                State = data
            };
            SNDMSG(hwndLV, LVM.SETITEMSTATE, i, item);
        }

        public static void ListView_SetItemText(IntPtr hwndLV, int i, int iSubItem, string pszText)
        {
            LV_ITEM item = new LV_ITEM
            {
                SubItem = iSubItem,
                Text = pszText
            };
            SNDMSG(hwndLV, LVM.SETITEMTEXTW, i, item);
        }

        public static int ListView_SetSelectionMark(IntPtr hwnd, int i)
        {
            return SNDMSG(hwnd, LVM.SETSELECTIONMARK, null, i);
        }

        public static bool ListView_SetTextBkColor(IntPtr hwnd, Color color)
        {
            COLORREF clrTextBk = color;
            return SNDMSG(hwnd, LVM.SETTEXTBKCOLOR, null, clrTextBk) != 0;
        }

        public static bool ListView_SetTextColor(IntPtr hwnd, Color color)
        {
            COLORREF clrText = color;
            return SNDMSG(hwnd, LVM.SETTEXTCOLOR, null, clrText) != 0;
        }

        public static IntPtr ListView_SetToolTips(IntPtr hwndLV, IntPtr hwndNewHwnd)
        {
            return new IntPtr(SNDMSG(hwndLV, LVM.SETTOOLTIPS, hwndNewHwnd, null));
        }

        /// <summary>
        /// Prepares work areas to use when arranging list view items.
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="nWorkAreas"></param>
        /// <param name="area"></param>
        /// <returns></returns>
        public static bool ListView_SetWorkAreas(IntPtr hwnd, int nWorkAreas, Rectangle area)
        {
            RECT rc = area;
            return SNDMSG(hwnd, LVM.SETWORKAREAS, nWorkAreas, rc) != 0;
        }

        internal static int ListView_SortGroups(IntPtr hwnd, FNLVGROUPCOMPARE pfnGroupCompare, IntPtr plv)
        {
            // The comparison delegate must stay alive until the send returns, because native code
            // calls it during the sort.
            return SNDMSG(hwnd, LVM.SORTGROUPS, pfnGroupCompare, plv);
        }

        internal static bool ListView_SortItems(IntPtr hwndLV, FNLVCOMPARE _pfnCompare, int _lPrm)
        {
            // For LVM_SORTITEMS, the caller's value goes in wParam and the comparison callback in
            // lParam. The delegate must stay reachable for the length of the call.
            return SNDMSG(hwndLV, LVM.SORTITEMS, _lPrm, _pfnCompare) != 0;
        }


        public static int ListView_SubItemHitTest(IntPtr hwnd, ref LVHITTESTINFO plvhti)
        {
            return SNDMSG(hwnd, LVM.SUBITEMHITTEST, null, plvhti);
        }

        public static bool ListView_Update(IntPtr hwndLV, int i)
        {
            return SNDMSG(hwndLV, LVM.UPDATE, i, null) != 0;
        }

        private static int SNDMSG(IntPtr hwndCtl, LVM msg, object wParam, object lParam)
        {
            // Every list-view wrapper funnels through here, and the pointer-sized result is cut to
            // int. Handles returned this way, such as the header or tooltip window, are rebuilt
            // from 32 bits.
            return (int)SendMessage(hwndCtl, (uint)msg, wParam, lParam);
        }



        /// <summary>
        /// Adds an icon or cursor to an image list.
        /// </summary>
        /// <param name="himl"></param>
        /// <param name="hicon"></param>
        /// <returns></returns>
        public static int ImageList_AddIcon(IntPtr himl, IntPtr hicon)
        {
            // An index of -1 tells ImageList_ReplaceIcon to append the icon rather than replace
            // one.
            return ImageList_ReplaceIcon(himl, -1, hicon);
        }

        public static void ImageList_Draw(IntPtr hImageList, int i, SafeHandle hDC, int x, int y, ILD style)
        {
            // Drawing failure is routed through MustEqual with an expected value of true.
            MustEqual(ImageList_Draw(hImageList, i, hDC.DangerousGetHandle(), x, y, style), true);
        }

        public static void ImageList_DrawEx(IntPtr himl, int i,
            SafeHandle hdcDst, int x, int y, int dx, int dy,
            Color rgbBk, Color rgbFg, ILD fStyle)
        {
            ImageList_DrawEx(himl, i, hdcDst.DangerousGetHandle(), x, y, dx, dy, (COLORREF)rgbBk, (COLORREF)rgbFg, fStyle);
        }

        public static IntPtr ImageList_ExtractIcon(IntPtr himl, int i)
        {
            return ImageList_GetIcon(himl, i, 0);
        }

        public static IntPtr ImageList_LoadBitmap(IntPtr hi, string lpbmp, int cx, int cGrow, Color crMask)
        {
            return ImageList_LoadImage(hi, lpbmp, cx, cGrow, (COLORREF)crMask, IMAGE.BITMAP, 0);
        }

        public static bool ImageList_RemoveAll(IntPtr himl)
        {
            // An index of -1 removes every image.
            return ImageList_Remove(himl, -1);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="imageList"></param>
        /// <param name="hBitmap"></param>
        /// <remarks>See <see cref="ImageListAdd(ImageList, SafeHandle, SafeHandle)"/>.</remarks>
        public static void ImageListAdd(ImageList imageList, SafeHandle hBitmap)
        {
            ImageListAdd(imageList, hBitmap, null);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="imageList"></param>
        /// <param name="hBitmap"></param>
        /// <param name="hMask"></param>
        /// <remarks>See Windows API <c>ImageList_Add.html</c>.</remarks>
        /// <exception cref="ArgumentNullException">Argument <paramref name="imageList"/> was <c>null</c>.
        /// -or- The <paramref name="hBitmap"/> argument is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">Argument <paramref name="hBitmap"/> references an invalid handle.</exception>
        public static void ImageListAdd(ImageList imageList, SafeHandle hBitmap, SafeHandle hMask)
        {
            if (imageList == null) throw new ArgumentNullException("imageList");
            if (hBitmap == null) throw new ArgumentNullException("hBitmap");
            if (hBitmap.IsInvalid) throw new ArgumentException("Handle is invalid", "hBitmap");
            // A null mask handle becomes zero through GetHandleOrZero. A result of -1 means the
            // add failed and is raised with the last Win32 error.
            if (ImageList_Add(imageList.Handle, hBitmap.DangerousGetHandle(), GetHandleOrZero(hMask)) == -1)
            {
                throw new Win32Exception();
            }
        }

        public static int GetSystemMetrics(SM index)
        {
            return GetSystemMetrics_(index);
        }

        private static bool Heap32First(SafeHandle hSnapshot, SafeHandle heapEntry, int processId, int heapId)
        {
            return Heap32First(hSnapshot.DangerousGetHandle(), heapEntry.DangerousGetHandle(), processId, heapId);
        }

        private static bool Heap32ListFirst(SafeHandle hSnapshot, SafeHandle heapList)
        {
            return Heap32ListFirst(hSnapshot.DangerousGetHandle(), heapList.DangerousGetHandle());
        }

        private static bool Heap32ListNext(SafeHandle hSnapshot, SafeHandle heapList)
        {
            return Heap32ListNext(hSnapshot.DangerousGetHandle(), heapList.DangerousGetHandle());
        }

        private static bool Heap32Next(SafeHandle hSnapshot, SafeHandle heapEntry)
        {
            return Heap32Next(hSnapshot.DangerousGetHandle(), heapEntry.DangerousGetHandle());
        }

        private static bool Module32First(SafeHandle hSnapshot, SafeHandle moduleEntry)
        {
            return Module32First(hSnapshot.DangerousGetHandle(), moduleEntry.DangerousGetHandle());
        }

        private static bool Module32Next(SafeHandle hSnapshot, SafeHandle moduleEntry)
        {
            return Module32Next(hSnapshot.DangerousGetHandle(), moduleEntry.DangerousGetHandle());
        }

        private static bool Process32First(SafeHandle hSnapshot, SafeHandle processEntry)
        {
            return Process32First(hSnapshot.DangerousGetHandle(), processEntry.DangerousGetHandle());
        }

        private static bool Process32Next(SafeHandle hSnapshot, SafeHandle processEntry)
        {
            return Process32Next(hSnapshot.DangerousGetHandle(), processEntry.DangerousGetHandle());
        }

        private static bool Thread32First(SafeHandle hSnapshot, SafeHandle threadEntry)
        {
            return Thread32First(hSnapshot.DangerousGetHandle(), threadEntry.DangerousGetHandle());
        }

        private static bool Thread32Next(SafeHandle hSnapshot, SafeHandle threadEntry)
        {
            return Thread32Next(hSnapshot.DangerousGetHandle(), threadEntry.DangerousGetHandle());
        }

        /// <summary>
        /// Gets the size, in bytes, of the <see cref="HEAPENTRY32"/> structures associated with a process. 
        /// </summary>
        /// <param name="processId">The process for which to obtain memory usage information.</param>
        /// <returns>The amount of memory that has been used in the process's heap.</returns>
        internal static uint GetMemoryUsage(int processId)
        {
            uint size = 0;
            // Block sizes from every heap of the process are summed into a uint. The addition runs
            // in the default unchecked context, so a total beyond uint.MaxValue wraps around
            // instead of throwing. For example, blocks of 4096 and 1024 bytes across two heaps
            // give 5120.
            foreach (var heapEntries in GetHeapListHeapEntries(processId).Values)
            {
                foreach (var entry in heapEntries)
                {
                    size += entry.BlockSize;
                }
            }
            return size;
        }

        internal static SafeHandle CreateToolhelp32Snapshot(TH32CS flags)
        {
            // A process id of 0 is passed, so the snapshot is not tied to one process.
            return CreateToolhelp32Snapshot(flags, 0);
        }

        internal static SafeHandle CreateToolhelp32Snapshot(TH32CS flags, int processId)
        {
            // The raw snapshot handle is wrapped with ownsHandle set to true, so disposing the
            // returned SafeHandle releases the snapshot. Callers must dispose it.
            return new SafeToolhelp32SnapshotHandle(CreateToolhelp32Snapshot_(flags, processId), true);
        }

        public static bool TryGetProcessEntry(int processId, out PROCESSENTRY32 result)
        {
            bool success = false;
            result = default(PROCESSENTRY32);
            // This runs a linear scan over every process entry and stops at the first matching id.
            // When nothing matches, it returns false and result keeps its default value.
            foreach (var item in EnumerateProcessEntries())
            {
                if (item.ProcessId == processId)
                {
                    result = item;
                    success = true;
                    break;
                }
            }
            return success;
        }

        public static PROCESSENTRY32[] GetProcessEntries()
        {
            var result = new List<PROCESSENTRY32>();
            // SNAPNOHEAPS is combined with SNAPPROCESS so that only process entries are captured,
            // without the cost of heap lists.
            using (SafeHandle hSnapshot = CreateToolhelp32Snapshot(Win32.TH32CS.SNAPPROCESS | TH32CS.SNAPNOHEAPS))
            {
                // Fill in the size of the structure before using it. 
                var structure = new PROCESSENTRY32 { Size = Marshal.SizeOf(typeof(PROCESSENTRY32)) };
                using (var hProcessEntry = Alloc(structure))
                {
                    // The first entry is read only if Process32First succeeds. Each later entry is
                    // added only while Process32Next keeps filling the same buffer, so a failed
                    // snapshot gives an empty array.
                    if (Process32First(hSnapshot, hProcessEntry))
                    {
                        do
                        {
                            // The struct is copied out of the shared buffer on every pass, because
                            // the next call overwrites that buffer.
                            result.Add(MarshalSafe.ToStruct<PROCESSENTRY32>(hProcessEntry));
                        } while (Process32Next(hSnapshot, hProcessEntry));
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Gets an iterator for each of the heaps of a process, then enumerates the entries of the heap.
        /// </summary>
        /// <param name="processId"></param>
        /// <returns></returns>
        internal static IReadOnlyDictionary<HEAPLIST32, HEAPENTRY32[]> GetHeapListHeapEntries(int processId)
        {
            IDictionary<HEAPLIST32, HEAPENTRY32[]> result = new Dictionary<HEAPLIST32, HEAPENTRY32[]>();
            using (SafeHandle hSnapshot = CreateToolhelp32Snapshot(Win32.TH32CS.SNAPHEAPLIST, processId))
            {
                IntPtr hSnapshotHandle = hSnapshot.DangerousGetHandle();
                // Fill in the size of the structure before using it. 
                HEAPLIST32 item = new HEAPLIST32 { Size = Marshal.SizeOf(typeof(HEAPLIST32)) };
                using (var hHeapList = Alloc(item))
                {
                    IntPtr hHeapListHandle = hHeapList.DangerousGetHandle();
                    // Fill in the size of the structure before using it. 
                    HEAPENTRY32 entry = new HEAPENTRY32 { Size = Marshal.SizeOf(typeof(HEAPENTRY32)) };
                    using (var hHeapEntry = Alloc(entry))
                    {
                        IntPtr hHeapEntryHandle = hHeapEntry.DangerousGetHandle();
                        // Walk the heap list, then traverse all of the heap's heaps.
                        if (Heap32ListFirst(hSnapshotHandle, hHeapListHandle))
                        {
                            do
                            {
                                // The heap-list buffer is read back on every pass because
                                // Heap32ListNext overwrites it in place. Its ProcessId and HeapId
                                // must be current before Heap32First is called for that heap.
                                item = MarshalIntPtr.ToStruct<HEAPLIST32>(hHeapListHandle);
                                var heapEntries = new List<HEAPENTRY32>();
                                // One entry buffer is reused for every heap. Its Size field, set
                                // once before the walk, must stay in place for each Heap32First
                                // and Heap32Next call.
                                if (Heap32First(hSnapshotHandle, hHeapEntryHandle, item.ProcessId, item.HeapId))
                                {
                                    do
                                    {
                                        heapEntries.Add(MarshalIntPtr.ToStruct<HEAPENTRY32>(hHeapEntryHandle));
                                    } while (Heap32Next(hSnapshotHandle, hHeapEntryHandle));
                                }
                                // HEAPLIST32 is the dictionary key, so two heap lists that marshal
                                // to equal structs would make Add throw ArgumentException.
                                result.Add(item, heapEntries.ToArray());
                            } while (Heap32ListNext(hSnapshotHandle, hHeapListHandle));
                        }
                    }
                }
            }
            // The heap lists and their entries are collected into a plain dictionary and handed
            // out read-only, so callers cannot add or remove heaps. A process whose snapshot has
            // no heap lists yields an empty dictionary rather than null.
            return new System.Collections.ObjectModel.ReadOnlyDictionary<HEAPLIST32, HEAPENTRY32[]>(result);
        }


    }
}
