/*
 * Keeps a Metro control's window at its preferred height. On WM.CREATE it resizes the new window
 * to that height while keeping its width. On each WM.WINDOWPOSCHANGING that carries a size it
 * rewrites the requested height, so later resizes can change only the width. Both steps are
 * skipped in design mode.
 */
#region Using Directives

using System.Collections.Generic;
using System.Drawing;
using System.Native;
using System.Windows.Forms;

using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages
{
    /// <summary>
    ///   Represents a notifier that forces a control's window to have a preferred height.
    /// </summary>
    internal class ForcePreferredHeightNotify : MessageNotifierBase
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="ForcePreferredHeightNotify"/> class.
        /// </summary>
        public ForcePreferredHeightNotify()
            : this(null)
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="ForcePreferredHeightNotify"/> class.
        /// </summary>
        public ForcePreferredHeightNotify(IEnumerable<int> messageIds)
            : base(ConcatMessageIds(messageIds, (int)WM.CREATE, (int)WM.WINDOWPOSCHANGING))
        {
        }

        /// <summary>
        ///   Sends a message to a collection of listeners.
        /// </summary>
        /// <param name="m">
        ///   A <see cref="Message"/>.
        /// </param>
        protected override void Notify(ref Message m)
        {
            TryNotify(ref m);
        }

        public bool TryNotify(ref Message m)
        {
            // True for either handled message outside design mode, even when no Metro component is
            // found for the handle.
            var result = false;

            if (!IsDesignMode)
            {
                switch (m.Msg)
                {
                    case (int)WM.CREATE:
                        WmCreate(ref m);
                        result = true;
                        break;
                    case (int)WM.WINDOWPOSCHANGING:
                        WmWindowPosChanging(ref m);
                        result = true;
                        break;
                }
            }

            return result;
        }

        protected virtual void WmCreate(ref Message m)
        {
            IMetroControl component;
            if (MetroComponent.TryGetFromHandle(m.HWnd, out component))
            {
                // Example: a preferred height of 23 and a 200 by 30 window give SetWindowPos to
                // 200 by 23; NOMOVE keeps the position, and the other flags leave z-order and
                // activation untouched.
                var preferredSize = component.GetPreferredSize(Size.Empty);
                var currentSize = Win32.GetWindowRect(m.HWnd)
                                       .Size;
                if (preferredSize.Height != currentSize.Height)
                {
                    Win32.SetWindowPos(m.HWnd,
                                       HWND.NULL,
                                       0,
                                       0,
                                       currentSize.Width,
                                       preferredSize.Height,
                                       SWP.NOACTIVATE | SWP.NOMOVE | SWP.NOOWNERZORDER | SWP.NOZORDER);
                }
            }
        }

        private static void WmWindowPosChanging(ref Message m)
        {
            // Only cy is replaced; the position, cx and flags keep the caller's values.
            var windowPos = (WINDOWPOS)m.GetLParam(typeof(WINDOWPOS));
            // Messages flagged SWP.NOSIZE carry no size, so they are left alone.
            if ((windowPos.flags & SWP.NOSIZE) == 0)
            {
                IMetroControl component;
                if (MetroComponent.TryGetFromHandle(m.HWnd, out component))
                {
                    // 높이만 바꾼다.
                    windowPos.cy = component.GetPreferredSize(Size.Empty)
                                            .Height;

                    // The edited WINDOWPOS is copied back into the buffer that lParam points to,
                    // which is how the new height reaches the system.
                    System.Runtime.InteropServices.Marshal.StructureToPtr(windowPos, m.LParam, false);
                }
            }
        }
    }
}
