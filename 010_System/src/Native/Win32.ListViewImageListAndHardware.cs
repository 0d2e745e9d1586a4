using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Native;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace System.Native
{
    public static partial class Win32
    {
        public static Rectangle ListView_GetItemRect(nint hwnd, int i, ItemBoundsPortion code)
        {
            var rect = new RECT { left = (int)code };
            return SendMessage(hwnd, LVM_GETITEMRECT, (IntPtr)i, ref rect) == IntPtr.Zero ? throw new Win32Exception() : (Rectangle)rect;
        }
        public static int ListView_GetItemSpacing(nint hwndLV, bool fSmall)
        {
            return IntPtrToInt32(SendMessage(hwndLV, LVM_GETITEMSPACING, (IntPtr)BooleanIntPtrConverter.To(fSmall), IntPtr.Zero));
        }
        public static LVIS ListView_GetItemState(nint hwndLV, int i, LVIS mask)
        {
            return (LVIS)(int)SendMessage(hwndLV, LVM_GETITEMSTATE, (IntPtr)i, (IntPtr)(int)mask);
        }
        public static string ListView_GetItemText(nint hwndLV, int i, int iSubItem, string pszText, int cchTextMax)
        {
            var item = new LVITEM
            {
                iSubItem = iSubItem,
                cchTextMax = cchTextMax,
                pszText = pszText
            };
            SendMessage(hwndLV, LVM_GETITEMTEXT, (IntPtr)i, ref item);
            return item.pszText;
        }
        public static int ListView_GetNextItem(nint hwnd, int i, LVNI flags)
        {
            var result = SendMessage(hwnd, LVM_GETNEXTITEM, (IntPtr)i, MAKELPARAM((ushort)flags, (ushort)0));
            return result == IntPtr.Zero && !IsWindow(hwnd) ? -1 : IntPtrToInt32(result);
        }
        public static int ListView_GetNumberOfWorkAreas(nint hwnd)
        {
            var count = default(int);
            return SendMessage(hwnd, LVM_GETNUMBEROFWORKAREAS, IntPtr.Zero, ref count) == IntPtr.Zero ? throw new Win32Exception() : count;
        }
        public static Point ListView_GetOrigin(nint hwndLV)
        {
            var point = default(POINT);
            return SendMessage(hwndLV, LVM_GETORIGIN, IntPtr.Zero, ref point) == IntPtr.Zero ? throw new Win32Exception() : (Point)point;
        }
        public static int ListView_GetSelectedColumn(nint hwndLV)
        {
            return IntPtrToInt32(SendMessage(hwndLV, LVM_GETSELECTEDCOLUMN, IntPtr.Zero, IntPtr.Zero));
        }
        public static int ListView_GetSelectedCount(nint hwndLV)
        {
            return IntPtrToInt32(SendMessage(hwndLV, LVM_GETSELECTEDCOUNT, IntPtr.Zero, IntPtr.Zero));
        }
        public static int ListView_GetSelectionMark(nint hwnd)
        {
            return IntPtrToInt32(SendMessage(hwnd, LVM_GETSELECTIONMARK, IntPtr.Zero, IntPtr.Zero));
        }
        public static int ListView_GetStringWidth(nint hwndLV, string psz)
        {
            return IntPtrToInt32(SendMessage(hwndLV, LVM_GETSTRINGWIDTH, IntPtr.Zero, psz));
        }
        public static Rectangle ListView_GetSubItemRect(nint hwnd, int iItem, int iSubItem, ItemBoundsPortion code)
        {
            var rect = new RECT { top = iSubItem, left = (int)code };
            return SendMessage(hwnd, LVM_GETSUBITEMRECT, (IntPtr)iItem, ref rect) == IntPtr.Zero ? throw new Win32Exception() : (Rectangle)rect;
        }
        public static Color ListView_GetTextBkColor(nint hwnd)
        {
            return ColorIntPtrConverter.FromWin32(SendMessage(hwnd, LVM_GETTEXTBKCOLOR, IntPtr.Zero, IntPtr.Zero));
        }
        public static Color ListView_GetTextColor(nint hwnd)
        {
            return ColorIntPtrConverter.FromWin32(SendMessage(hwnd, LVM_GETTEXTCOLOR, IntPtr.Zero, IntPtr.Zero));
        }
        public static nint ListView_GetToolTips(nint hwndLV)
        {
            return SendMessage(hwndLV, LVM_GETTOOLTIPS, IntPtr.Zero, IntPtr.Zero);
        }
        public static int ListView_GetTopIndex(nint hwndLV)
        {
            return IntPtrToInt32(SendMessage(hwndLV, LVM_GETTOPINDEX, IntPtr.Zero, IntPtr.Zero));
        }
        public static Rectangle ListView_GetViewRect(nint hwnd)
        {
            var rect = new RECT();
            return SendMessage(hwnd, LVM_GETVIEWRECT, IntPtr.Zero, ref rect) == IntPtr.Zero ? throw new Win32Exception() : (Rectangle)rect;
        }
        public static Rectangle ListView_GetWorkAreas(nint hwnd, int nWorkAreas)
        {
            var rect = default(RECT);
            return SendMessage(hwnd, LVM_GETWORKAREAS, (IntPtr)nWorkAreas, ref rect) == IntPtr.Zero ? throw new Win32Exception() : (Rectangle)rect;
        }
        public static bool ListView_HasGroup(nint hwnd, int dwGroupId)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, LVM_HASGROUP, (IntPtr)dwGroupId, IntPtr.Zero));
        }
        public static int ListView_HitTest(nint hwndLV, ref LV_HITTESTINFO pinfo)
        {
            return IntPtrToInt32(SendMessage(hwndLV, LVM_HITTEST, IntPtr.Zero, ref pinfo));
        }
        public static int ListView_InsertColumn(nint hwnd, int iCol, ref LV_COLUMN pcol)
        {
            return IntPtrToInt32(SendMessage(hwnd, LVM_INSERTCOLUMN, (IntPtr)iCol, ref pcol));
        }
        public static int ListView_InsertGroup(nint hwnd, int index, nint pgrp)
        {
            return IntPtrToInt32(SendMessage(hwnd, LVM_INSERTGROUP, (IntPtr)index, pgrp));
        }
        internal static int ListView_InsertGroupSorted(nint hwnd, ref LVINSERTGROUPSORTED structInsert)
        {
            return IntPtrToInt32(SendMessage(hwnd, LVM_INSERTGROUPSORTED, ref structInsert, IntPtr.Zero));
        }
        public static int ListView_InsertItem(nint hwnd, ref LVITEM pitem)
        {
            return IntPtrToInt32(SendMessage(hwnd, LVM_INSERTITEM, IntPtr.Zero, ref pitem));
        }
        public static bool ListView_IsGroupViewEnabled(nint hwnd)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, LVM_ISGROUPVIEWENABLED, IntPtr.Zero, IntPtr.Zero));
        }
        public static int ListView_MapIDToIndex(nint hwnd, uint id)
        {
            return IntPtrToInt32(SendMessage(hwnd, LVM_MAPIDTOINDEX, (IntPtr)(int)id, IntPtr.Zero));
        }
        public static uint ListView_MapIndexToID(nint hwnd, int index)
        {
            return (uint)(int)SendMessage(hwnd, LVM_MAPINDEXTOID, (IntPtr)index, IntPtr.Zero);
        }
        public static int ListView_MoveGroup(nint hwnd, int iGroupId, int toIndex)
        {
            return IntPtrToInt32(SendMessage(hwnd, LVM_MOVEGROUP, (IntPtr)iGroupId, (IntPtr)toIndex));
        }
        public static int ListView_MoveItemToGroup(nint hwnd, int idItemFrom, int idGroupTo)
        {
            return IntPtrToInt32(SendMessage(hwnd, LVM_MOVEITEMTOGROUP, (IntPtr)idItemFrom, (IntPtr)idGroupTo));
        }
        public static bool ListView_RedrawItems(nint hwndLV, int iFirst, int iLast)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwndLV, LVM_REDRAWITEMS, (IntPtr)iFirst, (IntPtr)iLast));
        }
        public static int ListView_RemoveAllGroups(nint hwnd)
        {
            return IntPtrToInt32(SendMessage(hwnd, LVM_REMOVEALLGROUPS, IntPtr.Zero, IntPtr.Zero));
        }
        public static int ListView_RemoveGroup(nint hwnd, int iGroupId)
        {
            return IntPtrToInt32(SendMessage(hwnd, LVM_REMOVEGROUP, (IntPtr)iGroupId, IntPtr.Zero));
        }
        public static bool ListView_Scroll(nint hwndLV, int dx, int dy)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwndLV, LVM_SCROLL, (IntPtr)dx, (IntPtr)dy));
        }
        public static bool ListView_SetBkColor(nint hwnd, Color clrBk)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, LVM_SETBKCOLOR, IntPtr.Zero, ColorIntPtrConverter.ToWin32(clrBk)));
        }
        public static bool ListView_SetBkImage(nint hwnd, nint plvbki)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, LVM_SETBKIMAGE, IntPtr.Zero, plvbki));
        }
        public static bool ListView_SetCallbackMask(nint hwnd, LVIS mask)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, LVM_SETCALLBACKMASK, (IntPtr)(int)mask, IntPtr.Zero));
        }
        public static void ListView_SetCheckState(nint hwndLV, int i, bool fCheck)
        {
            ListView_SetItemState(hwndLV, i, (LVIS)INDEXTOSTATEIMAGEMASK(fCheck ? 2 : 1), LVIS.STATEIMAGEMASK);
        }
        public static bool ListView_SetColumn(nint hwnd, int iCol, ref LV_COLUMN pcol)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, LVM_SETCOLUMN, (IntPtr)iCol, ref pcol));
        }
        public static bool ListView_SetColumnOrderArray(nint hwnd, int iCount, int pi)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, LVM_SETCOLUMNORDERARRAY, (IntPtr)iCount, (IntPtr)pi));
        }
        public static bool ListView_SetColumnWidth(nint hwnd, int iCol, int cx)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, LVM_SETCOLUMNWIDTH, (IntPtr)iCol, MAKELPARAM(cx, 0)));
        }
        public static int ListView_SetExtendedListViewStyle(nint hwndLV, int dw)
        {
            return IntPtrToInt32(SendMessage(hwndLV, LVM_SETEXTENDEDLISTVIEWSTYLE, IntPtr.Zero, (IntPtr)dw));
        }
        public static int ListView_SetExtendedListViewStyleEx(nint hwndLV, int dwMask, int dw)
        {
            return IntPtrToInt32(SendMessage(hwndLV, LVM_SETEXTENDEDLISTVIEWSTYLE, (IntPtr)dwMask, (IntPtr)dw));
        }
        public static int ListView_SetGroupInfo(nint hwnd, int iGroupId, nint pgrp)
        {
            return IntPtrToInt32(SendMessage(hwnd, LVM_SETGROUPINFO, (IntPtr)iGroupId, pgrp));
        }
        public static int ListView_SetGroupMetrics(nint hwnd, nint pGroupMetrics)
        {
            return IntPtrToInt32(SendMessage(hwnd, LVM_SETGROUPMETRICS, IntPtr.Zero, pGroupMetrics));
        }
        public static int ListView_SetIconSpacing(nint hwndLV, int cx, int cy)
        {
            return IntPtrToInt32(SendMessage(hwndLV, LVM_SETICONSPACING, IntPtr.Zero, MAKELPARAM(cx, cy)));
        }
        public static nint ListView_SetImageList(nint hwnd, nint himl, nint iImageList)
        {
            return SendMessage(hwnd, LVM_SETIMAGELIST, iImageList, himl);
        }
        public static bool ListView_SetInfoTip(nint hwndLV, nint plvInfoTip)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwndLV, LVM_SETINFOTIP, IntPtr.Zero, plvInfoTip));
        }
        public static bool ListView_SetItem(nint hwnd, ref LVITEM pitem)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, LVM_SETITEM, IntPtr.Zero, ref pitem));
        }
        public static void ListView_SetItemCount(nint hwndLV, int cItems)
        {
            SendMessage(hwndLV, LVM_SETITEMCOUNT, (IntPtr)cItems, IntPtr.Zero);
        }
        public static void ListView_SetItemCountEx(nint hwndLV, int cItems, int dwFlags)
        {
            SendMessage(hwndLV, LVM_SETITEMCOUNT, (IntPtr)cItems, (IntPtr)dwFlags);
        }
        public static bool ListView_SetItemPosition(nint hwndLV, int i, Point position)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwndLV, LVM_SETITEMPOSITION, (IntPtr)i, MAKELPARAM((ushort)position.X, (ushort)position.Y)));
        }
        public static void ListView_SetItemPosition32(nint hwndLV, int i, Point position)
        {
            var point = (POINT)position;
            SendMessage(hwndLV, LVM_SETITEMPOSITION32, (IntPtr)i, ref point);
        }
        public static void ListView_SetItemState(nint hwndLV, int i, LVIS data, LVIS mask)
        {
            var item = new LVITEM
            {
                stateMask = mask,
                state = data
            };
            SendMessage(hwndLV, LVM_SETITEMSTATE, (IntPtr)i, ref item);
        }
        public static void ListView_SetItemText(nint hwndLV, int i, int iSubItem, string pszText)
        {
            var item = new LVITEM
            {
                iSubItem = iSubItem,
                pszText = pszText
            };
            SendMessage(hwndLV, LVM_SETITEMTEXT, (IntPtr)i, ref item);
        }
        public static int ListView_SetSelectionMark(nint hwnd, int i)
        {
            return IntPtrToInt32(SendMessage(hwnd, LVM_SETSELECTIONMARK, IntPtr.Zero, (IntPtr)i));
        }
        public static bool ListView_SetTextBkColor(nint hwnd, Color color)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, LVM_SETTEXTBKCOLOR, IntPtr.Zero, ColorIntPtrConverter.ToWin32(color)));
        }
        public static bool ListView_SetTextColor(nint hwnd, Color color)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, LVM_SETTEXTCOLOR, IntPtr.Zero, ColorIntPtrConverter.ToWin32(color)));
        }
        public static nint ListView_SetToolTips(nint hwndLV, nint hwndNewHwnd)
        {
            return SendMessage(hwndLV, LVM_SETTOOLTIPS, hwndNewHwnd, IntPtr.Zero);
        }
        public static bool ListView_SetWorkAreas(nint hwnd, int nWorkAreas, Rectangle area)
        {
            var rect = (RECT)area;
            return BooleanIntPtrConverter.From(SendMessage(hwnd, LVM_SETWORKAREAS, (IntPtr)nWorkAreas, ref rect));
        }
        internal static int ListView_SortGroups(nint hwnd, FNLVGROUPCOMPARE pfnGroupCompare, nint plv)
        {
            var functionPointerForDelegate = Marshal.GetFunctionPointerForDelegate(pfnGroupCompare);
            return IntPtrToInt32(SendMessage(hwnd, LVM_SORTGROUPS, functionPointerForDelegate, plv));
        }
        internal static bool ListView_SortItems(nint hwndLV, FNLVCOMPARE pfnCompare, int lPrm)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwndLV, LVM_SORTITEMS, (IntPtr)lPrm, Marshal.GetFunctionPointerForDelegate(pfnCompare)));
        }
        public static int ListView_SubItemHitTest(nint hwnd, ref LVHITTESTINFO plvhti)
        {
            return IntPtrToInt32(SendMessage(hwnd, LVM_SUBITEMHITTEST, IntPtr.Zero, ref plvhti));
        }
        public static bool ListView_TryGetItemRect(nint hwnd, int i, ItemBoundsPortion code, out Rectangle result)
        {
            var rect = new RECT { left = (int)code };
            if (BooleanIntPtrConverter.From(SendMessage(hwnd, LVM_GETITEMRECT, (IntPtr)i, ref rect)))
            {
                result = (Rectangle)rect;
                return true;
            }
            result = default(Rectangle);
            return false;
        }
        public static bool ListView_TryGetSubItemRect(nint hwnd, int iItem, int iSubItem, ItemBoundsPortion code, out Rectangle result)
        {
            var rect = new RECT
            {
                top = iSubItem,
                left = (int)code
            };
            if (BooleanIntPtrConverter.From(SendMessage(hwnd, LVM_GETSUBITEMRECT, (IntPtr)iItem, ref rect)))
            {
                result = (Rectangle)rect;
                return true;
            }
            result = new Rectangle();
            return false;
        }
        public static bool ListView_Update(nint hwndLV, int i)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwndLV, LVM_UPDATE, (IntPtr)i, IntPtr.Zero));
        }
        private static int STATEIMAGETOINDEX(int i)
        {
            return i >> 12;
        }
        public static int ImageList_AddIcon(nint himl, nint hicon)
        {
            return ImageList_ReplaceIcon(himl, -1, hicon);
        }

        public static void ImageList_Draw(nint hImageList, int i, SafeHandle hDC, int x, int y, ILD style)
        {
            MustEqual(ImageList_Draw(hImageList, i, hDC.DangerousGetHandle(), x, y, style), true);
        }

        public static void ImageList_DrawEx(nint himl, int i, SafeHandle hdcDst, int x, int y, int dx, int dy, Color rgbBk, Color rgbFg, ILD fStyle)
        {
            ImageList_DrawEx(himl, i, hdcDst.DangerousGetHandle(), x, y, dx, dy, (COLORREF)rgbBk, (COLORREF)rgbFg, fStyle);
        }

        public static nint ImageList_ExtractIcon(nint himl, int i)
        {
            return ImageList_GetIcon(himl, i, 0);
        }
        public static nint ImageList_LoadBitmap(nint hi, string lpbmp, int cx, int cGrow, Color crMask)
        {
            return ImageList_LoadImage(hi, lpbmp, cx, cGrow, (COLORREF)crMask, IMAGE.BITMAP, 0);
        }
        public static bool ImageList_RemoveAll(nint himl)
        {
            return ImageList_Remove(himl, -1);
        }

        public static void ImageListAdd(ImageList imageList, SafeHandle hBitmap)
        {
            ImageListAdd(imageList, hBitmap, null);
        }
        public static void ImageListAdd(ImageList imageList, SafeHandle hBitmap, SafeHandle hMask)
        {
            if (imageList == null)
            {
                throw new ArgumentNullException("imageList");
            }
            if (hBitmap == null)
            {
                throw new ArgumentNullException("hBitmap");
            }
            if (hBitmap.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hBitmap");
            }
            if (ImageList_Add(imageList.Handle, hBitmap.DangerousGetHandle(), GetHandleOrZero(hMask)) == -1)
            {
                throw new System.ComponentModel.Win32Exception();
            }
        }

        private static StreamReader ExecuteAndRead(string command)
        {
            var cmdProcess = new Process
            {
                StartInfo =
                {
                    FileName = Path.Combine(Environment.SystemDirectory, "cmd.exe"),
                    UseShellExecute = false,
                    Arguments = string.Format("/c \"{0}\"",command),
                    RedirectStandardOutput = true,
                    CreateNoWindow = true,
                }
            };
            cmdProcess.Start();
            return cmdProcess.StandardOutput;
        }
        private static Guid GetHardwareGuid(Byte[] byteInput)
        {
            var M = new uint[16];
            var H = new uint[] { 0x67452301, 0xefcdab89, 0x98badcfe, 0x10325476 };
            var T = new uint[]{
                0xd76aa478, 0xe8c7b756, 0x242070db, 0xc1bdceee,
                0xf57c0faf, 0x4787c62a, 0xa8304613, 0xfd469501,
                0x698098d8, 0x8b44f7af, 0xffff5bb1, 0x895cd7be,
                0x6b901122, 0xfd987193, 0xa679438e, 0x49b40821,
                0xf61e2562, 0xc040b340, 0x265e5a51, 0xe9b6c7aa,
                0xd62f105d, 0x02441453, 0xd8a1e681, 0xe7d3fbc8,
                0x21e1cde6, 0xc33707d6, 0xf4d50d87, 0x455a14ed,
                0xa9e3e905, 0xfcefa3f8, 0x676f02d9, 0x8d2a4c8a,
                0xfffa3942, 0x8771f681, 0x6d9d6122, 0xfde5380c,
                0xa4beea44, 0x4bdecfa9, 0xf6bb4b60, 0xbebfbc70,
                0x289b7ec6, 0xeaa127fa, 0xd4ef3085, 0x04881d05,
                0xd9d4d039, 0xe6db99e5, 0x1fa27cf8, 0xc4ac5665,
                0xf4292244, 0x432aff97, 0xab9423a7, 0xfc93a039,
                0x655b59c3, 0x8f0ccc92, 0xffeff47d, 0x85845dd1,
                0x6fa87e4f, 0xfe2ce6e0, 0xa3014314, 0x4e0811a1,
                0xf7537e82, 0xbd3af235, 0x2ad7d2bb, 0xeb86d391
            };
            var targetIndex = new int[] { 0, 3, 2, 1 };
            var bIndex = new int[] { 1, 0, 3, 2 };
            var cIndex = new int[] { 2, 1, 0, 3 };
            var dIndex = new int[] { 3, 2, 1, 0 };
            var shifts1 = new int[] { 7, 12, 17, 22 };
            var wordStart1 = new int[] { 0, 4, 8, 12 };
            var shifts2 = new int[] { 5, 9, 14, 20 };
            var wordStart2 = new int[] { 1, 5, 9, 13 };
            var shifts3 = new int[] { 4, 11, 16, 23 };
            var wordStart3 = new int[] { 5, 1, 13, 9 };
            var shifts4 = new int[] { 6, 10, 15, 21 };
            var wordStart4 = new int[] { 0, 12, 8, 4 };
            var h0 = new UInt32[4];
            int messageLength = byteInput.Length;
            // Initialize variables:
            var bitsToPad = (uint)(((448 - (messageLength * 8) % 512) + 512) % 512);
            if (bitsToPad == 0)
            {
                bitsToPad = 512;
            }
            var D = new Byte[messageLength + ((bitsToPad / 8)) + 8];

            Array.Copy(byteInput, D, messageLength);
            // this is done on a byte level as data is assumed to be byte aligned.
            D[messageLength] = 0x80;

            Int64 tmpLong = messageLength + (bitsToPad / 8) + 8;

            UInt64 s = (UInt64)messageLength * 8;
            D[tmpLong - 8] = (byte)(s);
            D[tmpLong - 7] = (byte)(s >> 8);
            D[tmpLong - 6] = (byte)(s >> 16);
            D[tmpLong - 5] = (byte)(s >> 24);
            D[tmpLong - 4] = (byte)(s >> 32);
            D[tmpLong - 3] = (byte)(s >> 40);
            D[tmpLong - 2] = (byte)(s >> 48);
            D[tmpLong - 1] = (byte)(s >> 56);
            
            UInt32 numOfBuffers = (uint)((D.Length) * 8) / 32;

            UInt32 k;

            for (k = 0; k < (numOfBuffers) / 16; k++)
            {
                var K = k << 6;
                uint j;
                // 16 Words per sub-buffer
                for (j = 0; j < 64 - 3; j = j + 4)
                {
                    M[j >> 2] =
                        ((UInt32)(D[K + j + 3])) << 24 |
                        ((UInt32)(D[K + j + 2])) << 16 |
                        ((UInt32)(D[K + j + 1])) << 8 |
                        (UInt32)(D[K + j]);
                }
                for (j = 0; j < 4; j++)
                {
                    h0[j] = H[j];
                }
                UInt32 F;
                var Ui = 0;
                for (; Ui < 16; Ui++)
                {
                    j = (uint)Ui % 4;
                    F = H[targetIndex[j]] + ((H[bIndex[j]] & H[cIndex[j]]) | (~H[bIndex[j]] & H[dIndex[j]])) + M[wordStart1[Ui / 4] + j] + T[Ui];
                    H[targetIndex[j]] = H[bIndex[j]] + ((F >> (32 - shifts1[j])) | (F << shifts1[j]));

                }
                for (Ui = 0; Ui < 16; Ui++)
                {
                    j = (uint)Ui % 4;
                    F = H[targetIndex[j]] + ((H[bIndex[j]] & H[dIndex[j]]) | (H[cIndex[j]] & ~H[dIndex[j]])) + M[(wordStart2[Ui / 4] + 5 * j) % 16] + T[Ui + 16];
                    H[targetIndex[j]] = (H[bIndex[j]] + ((F >> (32 - shifts2[j])) | (F << shifts2[j])));

                }
                for (Ui = 0; Ui < 16; Ui++)
                {
                    j = (uint)Ui % 4;
                    F = H[targetIndex[j]] + (H[bIndex[j]] ^ H[cIndex[j]] ^ H[dIndex[j]]) + M[(wordStart3[Ui / 4] + 3 * j) % 16] + T[Ui + 32];
                    H[targetIndex[j]] = (H[bIndex[j]] + ((F >> (32 - shifts3[j])) | (F << shifts3[j])));

                }
                for (Ui = 0; Ui < 16; Ui++)
                {
                    j = (uint)Ui % 4;
                    F = H[targetIndex[j]] + (H[cIndex[j]] ^ (H[bIndex[j]] | ~H[dIndex[j]])) + M[(wordStart4[Ui / 4] + 7 * j) % 16] + T[Ui + 48];
                    H[targetIndex[j]] = H[bIndex[j]] + ((F >> (32 - shifts4[j])) | (F << shifts4[j]));

                }
                for (j = 0; j < 4; j++)
                {
                    H[j] += h0[j];
                }
            }
            return new Guid(new byte[]{
                (byte) (H[0]),
                (byte) (H[0] >> 8),
                (byte) (H[0] >> 16),
                (byte) (H[0] >> 24),
                (byte) (H[1]),
                (byte) (H[1] >> 8),
                (byte) (H[1] >> 16),
                (byte) (H[1] >> 24),
                (byte) (H[2]),
                (byte) (H[2] >> 8),
                (byte) (H[2] >> 16),
                (byte) (H[2] >> 24),
                (byte) (H[3]),
                (byte) (H[3] >> 8),
                (byte) (H[3] >> 16),
                (byte) (H[3] >> 24)
            });
        }


        public static Guid GetHardwareId()
        {
            if (_HardwareId == Guid.Empty)
            {
                try
                {
                    var information = new StringBuilder();
                    int validCount = 0;
                    string result;
                    string[] stringsResult;
                    if (TryGetManagementObjectValue<string>("Win32_Processor", "UniqueId", out stringsResult) ||
                        TryGetManagementObjectValue<string>("Win32_Processor", "ProcessorId", out stringsResult))
                    {
                        foreach (var item in stringsResult)
                        {
                            information.Append(item);
                            validCount++;
                        }
                    }
                    else
                    {
                        UInt64 processor_id;
                        if (TryGetProcessorId(out processor_id))
                        {
                            information.AppendFormat("{0:X}", processor_id);
                            validCount++;
                        }
                    }
#if DEBUG
                    Debug.WriteLine("TryGetManagementObjectValue - Win32_BIOS");
#endif
                    if (TryGetManagementObjectValue("Win32_BIOS", "SerialNumber", out result))
                    {
                        information.Append(result);
                        validCount++;
                    }
#if DEBUG
                    Debug.WriteLine("TryGetHardDriveSerialNumber");
#endif
                    if (TryGetHardDriveSerialNumber(out result))
                    {
                        information.Append(result);
                        validCount++;
                    }
#if DEBUG
                    Debug.WriteLine("TryGetManagementObjectValue - Win32_ComputerSystemProduct");
#endif
                    if (TryGetManagementObjectValue("Win32_ComputerSystemProduct", "UUID", out result))
                    {
                        information.Append(result);
                        validCount++;
                    }
                    if (validCount == 0 && string.Equals(ProcessorId(), "ND"))
                    {
                        information.Append(ProcessorId());
                        validCount++;
                    }

                    if (validCount < 1)
                    {
                        throw new InvalidOperationException("Unable to get unique hardware identifier");
                    }

                    _HardwareId = GetHardwareGuid( Encoding.Default.GetBytes(information.ToString()));
                }
                catch
                {
                    _HardwareId = Guid.Empty;
                }
            }
            return _HardwareId;
        }

        public static int GetSystemMetrics(SM index)
        {
            return GetSystemMetrics_(index);
        }

        public static string ProcessorId()
        {
            UInt64 id;
            return TryGetProcessorId(out id) ? string.Format("{0:X}", id) : "ND";
        }

        /// <summary>
        /// Tries to get information by using cmd.exe.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        private static bool TryGetFromProcess(string command, out string result)
        {
            result = null;
            var lines =
                ExecuteAndRead(command).ReadToEnd().Trim().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            if (lines.Length > 1)
            {
                result = lines[1];
            }

            return result != null;
        }

        /// <summary>
        /// Tries to get information by using cmd.exe.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        private static bool TryGetFromProcess(string command, out string[] result)
        {
            result = null;
            var cmdProcess = new Process
            {
                StartInfo =
                {
                    FileName = Environment.SystemDirectory + "\\cmd.exe",
                    UseShellExecute = false,
                    Arguments = "/c " + command,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                }
            };
            cmdProcess.Start();
            var lines =
                cmdProcess.StandardOutput.ReadToEnd().Trim().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Skip(1).ToArray();

            if (lines.Length > 0)
            {
                result = lines;
            }

            return result != null;
        }

        /// <summary>
        /// Retrieves the serial number of the drive holding the system directory.
        /// </summary>
        /// <returns></returns>
        static bool TryGetHardDriveSerialNumber(out string result)
        {
            result = null;

            try
            {
                var driveLetter = Path.GetPathRoot(Environment.SystemDirectory);
                var driveLetterWithoutBackslash = driveLetter.Substring(0, driveLetter.IndexOf("\\", StringComparison.Ordinal));

                using (var query = new System.Management.ManagementObjectSearcher($"SELECT * FROM Win32_LogicalDisk WHERE Name = '{driveLetterWithoutBackslash.Replace("'", "\\'")}'"))
                using (var queryCollection = query.Get())
                {
                    if (queryCollection.Count == 1)
                    {
                        // get partition
                        var diskPartition = queryCollection.Cast<System.Management.ManagementObject>().First();
                        using (var relatedPartitions = diskPartition.GetRelated("Win32_DiskPartition"))
                        {
                            if (relatedPartitions.Count == 1)
                            {
                                // get drive
                                var partition = relatedPartitions.Cast<System.Management.ManagementObject>().First();
                                using (var relatedDrives = partition.GetRelated("Win32_DiskDrive"))
                                {
                                    if (relatedDrives.Count == 1)
                                    {
                                        var drive = relatedDrives.Cast<System.Management.ManagementObject>().First();
                                        result = (string)drive["SerialNumber"];
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                result = null;
            }

            return !string.IsNullOrEmpty(result);
        }

        static bool TryGetManagementObjectValue(string wmiClass, string wmiProperty, out string result)
        {
            result = null;

            try
            {
                using (var mc = new System.Management.ManagementClass(wmiClass))
                {
                    if (mc.Properties.Cast<System.Management.PropertyData>().Any(p => p.Name == wmiProperty))
                    {
                        using (var moc = mc.GetInstances())
                        {
                            if (moc.Count == 1)
                            {
                                using (var mo = moc.Cast<System.Management.ManagementBaseObject>().First())
                                {
                                    result = (string)mo[wmiProperty];
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                result = null;
            }

            return !string.IsNullOrEmpty(result);
        }
    }
}
