/*
 * Declares value types whose field order and widths must match native Windows structures, because
 * struct instances are marshaled field by field in declaration order (sequential layout by
 * default). Unused native slots are kept as private fields so later fields land at the right
 * offsets, and a few types use explicit offsets or packing where the native layout needs it.
 * Reordering, removing or resizing any field shifts every field after it.
 */
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
    public struct LV_COLUMN
    {
        public uint Mask;
        public int Format;
        public int X;
        public IntPtr Text;
        public int TextMax;
        public int SubItem;
        public int Image;
        public int Order;
    }

    public struct LV_FINDINFO
    {
        public uint Flags;
        public IntPtr Text;
        public IntPtr lParam;

        /// <summary>
        /// Kept, though private, so that Direction sits at the native offset after the point.
        /// </summary>
        POINT Point;

        public uint Direction;
    }

    public struct LV_HITTESTINFO
    {
        public POINT Point;
        public uint Flags;
        public int Item;
        public int SubItem;
    }

    public struct MARGINS
    {
        public int cxLeftWidth;
        public int cxRightWidth;
        public int cyTopHeight;
        public int cyBottomHeight;
    }

    public struct MAT2
    {
        public FIXED eM11;
        public FIXED eM12;
        public FIXED eM21;
        public FIXED eM22;
    }

    public struct MCHITTESTINFO
    {
        public int cbSize;
        public POINT pt;
        public MCHT uHit;
        public SYSTEMTIME st;
    }

    public struct MEASUREITEMSTRUCT
    {
        public ODT CtlType;
        public uint CtlID;
        public uint itemID;
        public uint itemWidth;
        public uint itemHeight;
        public IntPtr itemData;
    }

    struct MEMORY_BASIC_INFORMATION
    {
        public IntPtr BaseAddress;
        public IntPtr AllocationBase;
        public uint AllocationProtect;
        public UIntPtr RegionSize;
        public MEM State;
        public PAGE Protect;
        public uint Type;
    }

    public struct MENUBARINFO
    {
        public uint cbSize;
        public RECT rcBar;
        public IntPtr hMenu;
        public IntPtr hwndMenu;
        /// <summary>
        /// Natively fBarFocused and fFocused are bit fields, the low two bits of this one 4-byte
        /// value.
        /// </summary>
        uint focusFlags;
        /// <summary>
        /// Both flags are read from the same stored value; for example, a focusFlags of 3 makes
        /// both properties true, and a value of 2 makes only fFocused true.
        /// </summary>
        public bool fBarFocused { get { return (focusFlags & 1) != 0; } }
        public bool fFocused { get { return (focusFlags & 2) != 0; } }
    }

    public struct MENUINFO
    {
        public int cbSize;
        public MIM fMask;
        public MNS dwStyle;
        public int cyMax;
        public IntPtr hbrBack;
        public int dwContextHelpID;
        public IntPtr dwMenuData;
    }

    public struct METAFILEPICT
    {
        public int mm;
        public int xExt;
        public int yExt;
        public IntPtr hMF;
    }

    /// <summary>
    /// Pack = 2 places each int on a 2-byte boundary, so mtSize starts at offset 6 and mtMaxRecord
    /// at 12, for 18 bytes in total. Default packing would insert padding and move both.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    public struct METAHEADER
    {
        public ushort mtType;
        public ushort mtHeaderSize;
        public ushort mtVersion;
        public int mtSize;
        public ushort mtNoObjects;
        public int mtMaxRecord;
        public ushort mtNoParameters;
    }

    public struct METARECORD
    {
        public int rdSize;
        public ushort rdFunction;

        /// <summary>
        /// The array marshals as exactly one inline ushort, so only the first parameter word is
        /// copied.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public ushort[] rdParm;
    }

    public struct MINIMIZEDMETRICS
    {
        public int cbSize;
        public int iWidth;
        public int iHorzGap;
        public int iVertGap;
        public ARW iArrange;
    }

    public struct MINMAXINFO
    {
        /// <summary>
        /// Unused, but kept so the public points fall at their native offsets.
        /// </summary>
        POINT Reserved;
        public POINT MaxSize;
        public POINT MaxPosition;
        public POINT MinTrackSize;
        public POINT MaxTrackSize;
    }

    /// <summary>
    /// A union: every member after Type shares offset 4, and Type tells which one holds the value.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 12)]
    struct MMTIME
    {
        [FieldOffset(0)]
        public TIME Type;
        [FieldOffset(4)]
        public uint Milliseconds;
        [FieldOffset(4)]
        public uint Samples;
        [FieldOffset(4)]
        public int Size;
        [FieldOffset(4)]
        public uint Ticks;
    }
}
