/*
 * Static helpers connect custom scroll bar rendering to native Win32 scroll bars. Some query
 * window styles, class names and scroll bar info to choose orientation, RTL layout and thumb
 * presence. Others scroll by sending WM_HSCROLL or WM_VSCROLL commands, or, for SB.CTL scroll bar
 * controls, by editing SCROLLINFO directly. TryGetThumbStartAndLength turns a scroll range and
 * value into thumb pixels within a track.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Native;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal static class ScrollBarHelper
    {
        private const int WS_HSCROLL = 0x00100000;

        public static bool GetHasHorizontalScrollBar(IntPtr hwnd)
        {
            // True when the window style carries the WS_HSCROLL bit.
            return ((int) Win32.GetWindowStyle(hwnd) & WS_HSCROLL) == WS_HSCROLL;
        }

        /// <summary>
        /// There is no thumb when the range holds a single value or when the page covers the whole
        /// range. Otherwise the bar's area must be positive and below 1,000,000. Its length must
        /// also reach two and a half arrow sizes under integer division: with 17-pixel arrows the
        /// threshold is 85/2 = 42, so a 42-pixel bar has a thumb and a 41-pixel bar does not.
        /// </summary>
        public static bool GetHasThumb(Orientation orientation, RECT rcScrollBar, int nMax, int nMin, int nPage)
        {
            var hasThumb = false;
            if ((nMax != nMin) && (nPage != nMax - nMin + 1))
            {
                long area = rcScrollBar.Width * rcScrollBar.Height;
                if (area > 0 && area < 1000000)
                {
                    switch (orientation)
                    {
                        case Orientation.Horizontal:
                            hasThumb = rcScrollBar.Width >= 5 * SystemInformation.HorizontalScrollBarArrowWidth / 2;
                            break;

                        case Orientation.Vertical:
                            hasThumb = rcScrollBar.Height >= 5 * SystemInformation.VerticalScrollBarArrowHeight / 2;
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
            return hasThumb;
        }

        public static bool GetIsLayoutRtl(IntPtr hwnd)
        {
            return ((Win32.GetWindowStyleEx(hwnd) & WS_EX.LAYOUTRTL) == WS_EX.LAYOUTRTL);
        }

        public static bool GetIsRichEdit(IntPtr hWnd)
        {
            // The class name is compared in lowercase, so any casing of "richedit" anywhere in the
            // name counts.
            return Win32.GetClassName(hWnd).ToLower(CultureInfo.InvariantCulture).Contains("richedit");
        }

        /// <summary>
        /// This is the highest position the track can reach. Example: nMax 100 and nPage 10 give 91
        /// normally but 90 for RichEdit. With nPage 0 the non-RichEdit result is nMax itself.
        /// </summary>
        public static int GetMaximum(bool isRichEdit, int nMax, int nPage)
        {
            return isRichEdit ? nMax - nPage : nMax - nPage + (nPage > 0 ? 1 : 0);
        }

        /// <summary>
        /// A scroll bar control (SB.CTL) is addressed as its own client object. SB.BOTH cannot name
        /// a single bar, so it is rejected.
        /// </summary>
        public static OBJID GetObjId(SB scrollbar)
        {
            switch (scrollbar)
            {
                case SB.HORZ:
                    return OBJID.HSCROLL;

                case SB.VERT:
                    return OBJID.VSCROLL;

                case SB.CTL:
                    return OBJID.CLIENT;

                case SB.BOTH:
                    throw new NotSupportedException();
            }
            throw new ArgumentOutOfRangeException(nameof(scrollbar), scrollbar, null);
        }

        /// <summary>
        /// For SB.CTL the orientation comes from the control's SBS style bits, with the vertical
        /// bit tested first. If neither bit matches, an InvalidOperationException is thrown.
        /// </summary>
        public static Orientation GetOrientation(IntPtr hWnd, SB scrollbar)
        {
            switch (scrollbar)
            {
                case SB.HORZ:
                    return Orientation.Horizontal;

                case SB.VERT:
                    return Orientation.Vertical;

                case SB.CTL:
                    var style = Win32.GetWindowStyle(hWnd);
                    if ((style & SBS.VERT) == SBS.VERT)
                    {
                        return Orientation.Vertical;
                    }
                    if ((style & SBS.HORZ) == SBS.HORZ)
                    {
                        return Orientation.Horizontal;
                    }
                    throw new InvalidOperationException();

                case SB.BOTH:
                    throw new NotSupportedException();
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only window scroll bars map to a scroll message; scroll bar controls and SB.BOTH are not
        /// supported here.
        /// </summary>
        private static WM GetScrollMessage(SB scrollbar)
        {
            switch (scrollbar)
            {
                case SB.HORZ:
                    return WM.HSCROLL;

                case SB.VERT:
                    return WM.VSCROLL;

                case SB.CTL:
                case SB.BOTH:
                    throw new NotSupportedException();

                default:
                    throw new ArgumentOutOfRangeException(nameof(scrollbar), scrollbar, null);
            }
        }

        public static bool IsEnabled(STATE_SYSTEM state)
        {
            return true;
        }

        /// <summary>
        /// True for the window's vertical bar, or for a scroll bar control whose style has the
        /// SBS.VERT bit.
        /// </summary>
        private static bool IsScrollBarVertical(IntPtr hWnd, SB scrollbar)
        {
            return scrollbar == SB.VERT || (scrollbar == SB.CTL && (Win32.GetWindowStyle(hWnd) & SBS.VERT) == SBS.VERT);
        }

        public static bool IsVisible(STATE_SYSTEM state)
        {
            return (state & STATE_SYSTEM.INVISIBLE) != STATE_SYSTEM.INVISIBLE;
        }

        public static void LineDecrease(IntPtr hWnd, SB scrollbar)
        {
            SendCommandMessage(hWnd, scrollbar, SBCommand.LINELEFT);
        }

        public static void LineIncrease(IntPtr hWnd, SB scrollbar)
        {
            SendCommandMessage(hWnd, scrollbar, SBCommand.LINERIGHT);
        }

        public static void PageDecrease(IntPtr hWnd, SB scrollbar)
        {
            SendCommandMessage(hWnd, scrollbar, SBCommand.PAGELEFT);
        }

        public static void PageIncrease(IntPtr hWnd, SB scrollbar)
        {
            SendCommandMessage(hWnd, scrollbar, SBCommand.PAGERIGHT);
        }

        /// <summary>
        /// The command and the 16-bit value are packed into wParam with MAKEDWORD, and lParam is
        /// zero. The message is sent synchronously, so scrolling has happened by the time the call
        /// returns.
        /// </summary>
        private static void SendCommandMessage(IntPtr hWnd, WM msg, SBCommand command, ushort value)
        {
            var wParam = new IntPtr((int) Win32.MAKEDWORD((ushort) command, value));
            Win32.SendMessage(hWnd, msg, wParam, IntPtr.Zero);
        }

        private static void SendCommandMessage(IntPtr hWnd, SB scrollBar, SBCommand command, ushort value)
        {
            SendCommandMessage(hWnd, GetScrollMessage(scrollBar), command, value);
        }

        private static void SendCommandMessage(IntPtr hWnd, SB scrollBar, SBCommand command)
        {
            SendCommandMessage(hWnd, GetScrollMessage(scrollBar), command, 0);
        }

        /// <summary>
        /// Only the page field is written; the two leading zeros fill the min and max slots of the
        /// values layout that SetScrollInfo expects.
        /// </summary>
        public static void SetLargeChange(IntPtr hWnd, SB scrollBar, int value, bool redraw)
        {
            SetScrollInfo(hWnd, scrollBar, SIF.PAGE, new[] {0, 0, value}, redraw);
        }

        /// <summary>
        /// Window scroll bars receive a THUMBPOSITION command whose value is cut to 16 bits, so
        /// 70000 arrives as 4464. Scroll bar controls instead have nPos written straight into their
        /// SCROLLINFO.
        /// </summary>
        public static void SetScrollBarPosition(IntPtr hWnd, SB scrollBar, int value)
        {
            switch (scrollBar)
            {
                case SB.HORZ:
                case SB.VERT:
                    SendCommandMessage(hWnd, scrollBar, SBCommand.THUMBPOSITION, unchecked((ushort) value));
                    break;

                case SB.CTL:
                    var scrollInfo = Win32.GetScrollInfo(hWnd, scrollBar, SIF.POS | SIF.TRACKPOS);
                    scrollInfo.nPos = value;
                    Win32.SetScrollInfo(hWnd, scrollBar, ref scrollInfo, true);
                    break;

                case SB.BOTH:
                    throw new NotSupportedException();

                default:
                    throw new ArgumentOutOfRangeException(nameof(scrollBar), scrollBar, null);
            }
        }

        /// <summary>
        /// For window scroll bars, THUMBPOSITION is sent before THUMBTRACK, both with the value cut
        /// to 16 bits. For scroll bar controls, nPos and nTrackPos are set together in a single
        /// SetScrollInfo call.
        /// </summary>
        public static void SetScrollBarTrackAndPosition(IntPtr hWnd, SB scrollBar, int value)
        {
            switch (scrollBar)
            {
                case SB.HORZ:
                case SB.VERT:
                    SendCommandMessage(hWnd, scrollBar, SBCommand.THUMBPOSITION, unchecked((ushort) value));
                    SendCommandMessage(hWnd, scrollBar, SBCommand.THUMBTRACK, unchecked((ushort) value));
                    break;

                case SB.CTL:
                    var scrollInfo = Win32.GetScrollInfo(hWnd, scrollBar, SIF.POS | SIF.TRACKPOS);
                    scrollInfo.nPos = value;
                    scrollInfo.nTrackPos = value;
                    Win32.SetScrollInfo(hWnd, scrollBar, ref scrollInfo, true);
                    break;

                case SB.BOTH:
                    throw new NotSupportedException();

                default:
                    throw new ArgumentOutOfRangeException(nameof(scrollBar), scrollBar, null);
            }
        }

        /// <summary>
        /// The values array is indexed by field: 0 min, 1 max, 2 page, 3 pos, 4 trackpos. It must
        /// be long enough for the highest field named in flags.
        /// </summary>
        private static void SetScrollInfo(IntPtr hWnd, SB scrollBar, SIF flags, [NotNull] int[] values, bool redraw)
        {
            if (hWnd == IntPtr.Zero)
            {
                throw new ArgumentException(nameof(scrollBar));
            }
            if (scrollBar == SB.BOTH)
            {
                throw new ArgumentException(nameof(scrollBar));
            }
            if (flags == 0)
            {
                throw new ArgumentException(nameof(flags));
            }
            if (values == null)
            {
                throw new ArgumentNullException(nameof(hWnd));
            }
            // A scroll bar control starts from its current range, page and positions, so fields
            // not named in flags are written back unchanged. A window scroll bar starts from a
            // fresh SCROLLINFO whose mask holds only the requested flags.
            var scrollInfo = (scrollBar == SB.CTL)
                                 ? Win32.GetScrollInfo(hWnd, scrollBar, SIF.RANGE | SIF.PAGE | SIF.POS | SIF.TRACKPOS)
                                 : new SCROLLINFO
                                       {
                                           cbSize = Marshal.SizeOf(typeof (SCROLLINFO)),
                                           fMask = flags
                                       };
            scrollInfo.fMask |= flags;
            if ((flags & SIF.RANGE) == SIF.RANGE)
            {
                if (values.Length < 2)
                {
                    throw new ArgumentException(nameof(values));
                }
                scrollInfo.nMin = values[0];
                scrollInfo.nMax = values[1];
            }
            if ((flags & SIF.PAGE) == SIF.PAGE)
            {
                if (values.Length < 3)
                {
                    throw new ArgumentException(nameof(values));
                }
                scrollInfo.nPage = values[2];
            }
            if ((flags & SIF.POS) == SIF.POS)
            {
                if (values.Length < 4)
                {
                    throw new ArgumentException(nameof(values));
                }
                scrollInfo.nPos = values[3];
            }
            if ((flags & SIF.TRACKPOS) == SIF.TRACKPOS)
            {
                if (values.Length < 5)
                {
                    throw new ArgumentException(nameof(values));
                }
                scrollInfo.nTrackPos = values[4];
            }
            Win32.SetScrollInfo(hWnd, scrollBar, ref scrollInfo, redraw);
        }

        /// <summary>
        /// Nothing happens when both bounds are null. A missing bound is read from the current
        /// range, and SB.BOTH is accepted but ignored.
        /// </summary>
        public static void SetScrollRange(IntPtr hWnd, SB scrollbar, int? minValue, int? maxValue, bool redraw)
        {
            if (minValue.HasValue || maxValue.HasValue)
            {
                var min = minValue ?? Win32.GetScrollInfo(hWnd, scrollbar, SIF.RANGE).nMin;
                var max = maxValue ?? Win32.GetScrollInfo(hWnd, scrollbar, SIF.RANGE).nMax;
                switch (scrollbar)
                {
                    case SB.HORZ:
                    case SB.VERT:
                    case SB.CTL:
                        var scrollInfo = new SCROLLINFO
                                             {
                                                 cbSize = Marshal.SizeOf(typeof (SCROLLINFO)),
                                                 fMask = SIF.RANGE,
                                                 nMin = min,
                                                 nMax = max
                                             };
                        Win32.SetScrollInfo(hWnd, scrollbar, ref scrollInfo, redraw);
                        break;

                    case SB.BOTH:
                        break;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(scrollbar), scrollbar, null);
                }
            }
        }

        /// <summary>
        /// Scroll bar info is fetched through the accessibility object id that GetObjId maps from
        /// the scroll bar kind.
        /// </summary>
        public static bool TryGetScrollBarInfo(IntPtr hWnd, SB scrollbar, out SCROLLBARINFO result)
        {
            return Win32.TryGetScrollBarInfo(hWnd, GetObjId(scrollbar), out result);
        }

        /// <summary>
        /// Example: area X 10, width 200, min 0, max 99, page 10, value 45. Steps are 200/100 = 2
        /// pixels, so the thumb starts at 10 + 90 = 100 and is 20 long. The start is rounded to the
        /// nearest pixel and the length is truncated. Invalid input leaves both outputs at 0 and
        /// returns false.
        /// </summary>
        public static bool TryGetThumbStartAndLength(Rectangle scrollableArea, Orientation orientation, float value, int min, int max, int page, out int thumbStart, out int thumbLength)
        {
            thumbStart = 0;
            thumbLength = 0;
            if (min < max && value >= min && value <= max && page > 0 && scrollableArea.Width > 0 && scrollableArea.Height > 0)
            {
                int size;
                switch (orientation)
                {
                    case Orientation.Horizontal:
                        size = scrollableArea.Width;
                        var widthInSteps = (float) size/(max - min + 1);
                        var x = (value - min)*widthInSteps;
                        thumbStart = scrollableArea.X + (int) (x + 0.5f);
                        thumbLength = (int) (page*widthInSteps);
                        break;

                    case Orientation.Vertical:
                        size = scrollableArea.Height;
                        var heightInSteps = (float) size/(max - min + 1);
                        var y = (value - min)*heightInSteps;
                        thumbStart = scrollableArea.Y + (int) (y + 0.5f);
                        thumbLength = (int) (page*heightInSteps);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            return thumbLength > 0;
        }
    }
}
