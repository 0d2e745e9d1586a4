/*
 * Relays the non-client messages of Metro controls to overridable handlers. PreFilterMessage
 * routes each id in RelayNcPaintMessageIds, plus any ids a subclass adds through the protected
 * constructor. WM.NCPAINT and WM.PRINT go straight to NonClientHelper. WM.NCCALCSIZE and
 * WM.NCHITTEST go to NonClientHelper with a callback that finds the owning component and calls the
 * virtual OnNcCalcSize or OnNcHitTest. The other messages look up the owner and may invalidate its
 * borders, background or non-client area.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Native;
using System.Windows.Forms;

using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages
{
    /// <summary>
    ///   Represents a filter that renders non-clients.
    ///   이 클래스는 비클라이언트를 렌더하는 필터를 나타낸다.
    /// </summary>
    internal class RenderOnNcPaintFilter : MessageFilterBase
    {
        /// <summary>
        ///   Gets an array of window message identifiers.
        /// </summary>
        public static readonly int[] RelayNcPaintMessageIds =
        {
            // Win32Api
            (int)WM.DWMNCRENDERINGCHANGED,

            // WndProc
            (int)WM.NCCALCSIZE,
            (int)WM.NCPAINT,
            (int)WM.NCHITTEST,
            (int)WM.EXITSIZEMOVE,

            (int)WM.PRINT,
            (int)WM.NCPAINT,
            
            // MetroForm
            (int)MetroMessage.BORDER_THICKNESS_CHANGED,
            (int)MetroMessage.BORDER_COLOR_CHANGED,
            (int)MetroMessage.PADDING_CHANGED,
        };

        /// <summary>
        ///   Initializes a new instance of the <see cref="RenderOnNcPaintFilter"/> class.
        /// </summary>
        public RenderOnNcPaintFilter()
            : this(null)
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="RenderOnNcPaintFilter"/> class.
        /// </summary>
        protected RenderOnNcPaintFilter(IEnumerable<int> messageIds)
            : base(ConcatMessageIds(messageIds, RelayNcPaintMessageIds))
        {
        }

        private bool MmBorderColorChanged(ref Message m)
        {
            // The three MetroMessage handlers, like the DWM and exit-size-move ones, act only when
            // a Metro component is registered for the window, and they always return false.
            IMetroNcComponent owner;
            if (MetroComponent.TryGetFromHandle(m.HWnd, out owner))
            {
                OnBorderColorChanged(m.HWnd, owner);
            }

            return false;
        }

        private bool MmBorderThicknessChanged(ref Message m)
        {
            IMetroNcComponent owner;
            if (MetroComponent.TryGetFromHandle(m.HWnd, out owner))
            {
                OnBorderThicknessChanged(m.HWnd, owner);
            }

            return false;
        }

        private bool MmPaddingChanged(ref Message m)
        {
            IMetroNcComponent owner;
            if (MetroComponent.TryGetFromHandle(m.HWnd, out owner))
            {
                OnPaddingChanged(m.HWnd, owner);
            }

            return false;
        }

        protected virtual void OnBorderColorChanged(IntPtr hWnd,
                                                    IMetroNcComponent owner)
        {
            NonClientHelper.InvalidateBorders(hWnd, owner);
        }

        protected virtual void OnBorderThicknessChanged(IntPtr hWnd,
                                                        IMetroNcComponent owner)
        {
            NonClientHelper.InvalidateBorders(hWnd, owner);
        }

        protected virtual void OnDwmNcRenderingChanged(IntPtr hWnd,
                                                       IMetroNcComponent owner,
                                                       bool enabled)
        {
            // A nonzero wParam means DWM non-client rendering is on; the border bounds are
            // invalidated only when it turns off.
            if (!enabled)
            {
                NonClientHelper.InvalidateNc(hWnd, owner.GetBounds(MetroBoundsPortion.Borders), System.IntPtr.Zero);
            }
        }

        protected virtual void OnExitSizeMove(IntPtr hWnd,
                                              IMetroNcComponent owner)
        {
            // After a move or resize ends, the border bounds are handed to
            // NonClientHelper.InvalidateNc.
            NonClientHelper.InvalidateNc(hWnd, owner.GetBounds(MetroBoundsPortion.Borders), System.IntPtr.Zero);
        }

        /// <summary>
        /// By default the owner computes the layout; InternalScrollBars overrides this to also
        /// subtract scroll bar thickness.
        /// </summary>
        protected virtual Rectangle OnNcCalcSize(IntPtr hWnd,
                                                 IMetroNcComponent owner,
                                                 Rectangle value)
        {
            // 받아온 값
            return owner.NcCalcSize(value);
        }

        protected virtual HT OnNcHitTest(IntPtr hWnd,
                                         IMetroNcComponent owner,
                                         Point value)
        {
            // By default the owner does the hit test; overrides can classify regions themselves.
            return owner.NcHitTest(value);
        }

        protected virtual void OnPaddingChanged(IntPtr hWnd,
                                                IMetroNcComponent owner)
        {
            // On a padding change the background is invalidated instead of the borders.
            NonClientHelper.InvalidateBackground(hWnd, owner);
        }

        protected override bool PreFilterMessage(ref Message m)
        {
            // NCPAINT and PRINT return whatever NonClientHelper decides. The border, padding, DWM
            // and exit-size-move cases return false, as do unlisted ids.
            switch (m.Msg)
            {
                case (int)WM.DWMNCRENDERINGCHANGED:
                    return WmDwmNcRenderingChanged(ref m);
                case (int)WM.NCCALCSIZE:
                    return WmNcCalcSize(ref m);
                case (int)WM.NCPAINT:
                    return NonClientHelper.WmNcPaint(ref m);
                case (int)WM.NCHITTEST:
                    return WmNcHitTest(ref m);
                case (int)WM.EXITSIZEMOVE:
                    return WmExitSizeMove(ref m);
                case (int)WM.PRINT:
                    return NonClientHelper.WmPrint(ref m);
                case (int)MetroMessage.BORDER_THICKNESS_CHANGED:
                    return MmBorderThicknessChanged(ref m);
                case (int)MetroMessage.BORDER_COLOR_CHANGED:
                    return MmBorderColorChanged(ref m);
                case (int)MetroMessage.PADDING_CHANGED:
                    return MmPaddingChanged(ref m);
                default:
                    return false;
            }
        }

        private bool TryGetHitTest(IntPtr hWnd,
                                   Point value,
                                   out HT result)
        {
            IMetroNcComponent owner;
            bool found;

            // Callback for NonClientHelper.WmNcHitTest; with no registered owner it reports
            // HT.NOWHERE and false.
            if (MetroComponent.TryGetFromHandle(hWnd, out owner))
            {
                result = OnNcHitTest(hWnd, owner, value);
                found = true;
            }
            else
            {
                result = HT.NOWHERE;
                found = false;
            }

            return found;
        }

        private bool TryNcCalcSize(IntPtr hWnd,
                                   Rectangle rect,
                                   out Rectangle result)
        {
            IMetroNcComponent item;
            // Callback for NonClientHelper.WmNcCalcSize; without an owner the rectangle comes back
            // unchanged and the result is false.
            if (MetroComponent.TryGetFromHandle(hWnd, out item))
            {
                result = OnNcCalcSize(hWnd, item, rect);
                return true;
            }

            result = rect;
            return false;
        }

        private bool WmDwmNcRenderingChanged(ref Message m)
        {
            IMetroNcComponent owner;
            if (MetroComponent.TryGetFromHandle(m.HWnd, out owner))
            {
                OnDwmNcRenderingChanged(m.HWnd, owner, m.WParam != System.IntPtr.Zero);
            }

            return false;
        }

        private bool WmExitSizeMove(ref Message m)
        {
            IMetroNcComponent owner;
            if (MetroComponent.TryGetFromHandle(m.HWnd, out owner))
            {
                OnExitSizeMove(m.HWnd, owner);
            }

            return false;
        }

        /// <summary>
        ///   WM_NCCALCSIZE 메시지를 처리한다.
        /// </summary>
        protected virtual bool WmNcCalcSize(ref Message m)
        {
            // Virtual, so a subclass can replace all WM_NCCALCSIZE handling, not only the
            // OnNcCalcSize hook.
            return NonClientHelper.WmNcCalcSize(ref m, TryNcCalcSize);
        }

        /// <summary>
        ///   WM_NCHITTEST 메시지를 처리한다.
        /// </summary>
        protected virtual bool WmNcHitTest(ref Message m)
        {
            return NonClientHelper.WmNcHitTest(ref m, TryGetHitTest);
        }
    }
}
