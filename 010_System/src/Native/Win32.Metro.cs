using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace System.Native
{
    // Members the Metro controls (039) call on the Win32 layer, with their SDK values.
    public static partial class Win32
    {
        public const int WM_SIZE = 0x0005, WM_MOUSEACTIVATE = 0x0021, WM_NCCREATE = 0x0081, WM_NCHITTEST = 0x0084;
        public const int HTCLIENT = 1;

        [DllImport("comctl32.dll")] public static extern bool ImageList_GetIconSize(IntPtr himl, ref int cx, ref int cy);
    }

    /// <summary>winuser.h WM_NCCALCSIZE results (WVR_*).</summary>
    public enum WVR { VALIDRECTS = 0x0400 }

    /// <summary>winuser.h window styles under their WS_ names.</summary>
    [Flags]
    public enum WindowStyles : uint { WS_MAXIMIZEBOX = 0x00010000, WS_BORDER = 0x00800000 }

    /// <summary>Day bits: day 1 is bit 0 (commctrl.h BOLDDAY).</summary>
    public partial struct MONTHDAYSTATE
    {
        public bool this[int day]
        {
            get { return (Value & (1u << (day - 1))) != 0; }
            set { Value = value ? Value | (1u << (day - 1)) : Value & ~(1u << (day - 1)); }
        }

        public static MONTHDAYSTATE operator |(MONTHDAYSTATE a, MONTHDAYSTATE b) { return new MONTHDAYSTATE { Value = a.Value | b.Value }; }
    }

    public static class Win32MetroExtends
    {
        // A disabled item's text is grey text, or the colour lightened when it is not the default text colour.
        public static Color GetDisabledForeColor(this Color color)
        {
            return color == SystemColors.WindowText || color == SystemColors.ControlText ? SystemColors.GrayText : ControlPaint.Light(color);
        }

        // A disabled item's window background is drawn in the control colour, as a disabled text box.
        public static Brush GetDisabledBackBrush(this Color color)
        {
            return color == SystemColors.Window ? SystemBrushes.Control : new SolidBrush(ControlPaint.Light(color));
        }

        extension(RECT rect)
        {
            public int Width => rect.right - rect.left;
            public int Height => rect.bottom - rect.top;
        }

        // rgstate: 0 the bar, 1 top or right arrow, 2 page up or right, 3 thumb, 4 page down or left, 5 bottom or left arrow.
        extension(SCROLLBARINFO info)
        {
            public STATE_SYSTEM ThumbState => info.GetState(3);

            public STATE_SYSTEM GetRightOrDownArrowState(Orientation orientation) => info.GetState(orientation == Orientation.Horizontal ? 1 : 5);
            public STATE_SYSTEM GetLeftOrUpArrowState(Orientation orientation) => info.GetState(orientation == Orientation.Horizontal ? 5 : 1);
            public STATE_SYSTEM GetPageRightOrDownState(Orientation orientation) => info.GetState(orientation == Orientation.Horizontal ? 2 : 4);
            public STATE_SYSTEM GetPageLeftOrUpState(Orientation orientation) => info.GetState(orientation == Orientation.Horizontal ? 4 : 2);

            private STATE_SYSTEM GetState(int index) => info.rgstate == null ? 0 : info.rgstate[index];
        }

        // A scroll bar control keeps its SBS_ bits in the low word of its window style.
        extension(WS)
        {
            public static SBS operator &(WS style, SBS bits) => (SBS)((uint)style & (uint)bits);
        }
    }
}
