/*
 * A Control subclass that, when given a non-default window class or style, discards the window the
 * base produced and creates a new one. It then subclasses that window, so every message passes
 * through an overridable WndProc before reaching the window's own procedure. Native messages enter
 * InternalWndProc and are wrapped in a Message for WndProc, and the Message's Result is returned
 * to the system. Most internal members simply forward to ControlExtends helpers with this instance
 * as the first argument.
 */
using System.Drawing;
using System.ComponentModel;
using System.Native;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

namespace System.Windows.Forms
{
    public class HijackedControl : Control
    {
        private nint _OriginalWndProc;
        private nint _WndProc;
        private WndProc _WndProcDelegate;

        /// <summary>
        /// True when the focused window is this control's window or any descendant of it; a zero
        /// focus handle gives false.
        /// </summary>
        public bool ContainsFocus
        {
            get
            {
                IntPtr hWndFocus = Win32.GetFocus();

                if (hWndFocus == IntPtr.Zero)
                    return false;

                return (hWndFocus == base.Handle) || Win32.IsChild(base.Handle, hWndFocus);
            }
        }

        /// <summary>
        /// WC.BASE with style 0 is the one combination that keeps the base window and installs no
        /// hook.
        /// </summary>
        public HijackedControl()
            : this(WC.BASE, 0)
        { }

        public HijackedControl(WC wc)
            : this(wc, 0)
        { }

        public HijackedControl(WC wc, uint style)
        {
            // Any other class or style rebuilds the window; with the default pair, InternalWndProc
            // is never installed and _OriginalWndProc stays zero.
            if (wc != WC.BASE || style != 0)
            {
                // The existing GC handle is freed and the existing window destroyed before
                // _InitInstance creates the replacement with the requested class and style.
                ControlExtends.Get_m_gch(this).Free();
                Win32.DestroyWindow(ControlExtends.Get_m_hwn(this));

                _InitInstance(wc, style);

                // The procedure read here belongs to the new window and is saved so WndProc can
                // pass messages on to it.
                _OriginalWndProc = Win32.GetWndProc(ControlExtends.Get_m_hwn(this));
                // The delegate is kept in a field because native code holds only the function
                // pointer. If the delegate were collected, the next callback would call into freed
                // memory.
                _WndProcDelegate = new WndProc(InternalWndProc);
                _WndProc = Marshal.GetFunctionPointerForDelegate(_WndProcDelegate);

                // The pointer is installed last, so messages reach InternalWndProc only after
                // _OriginalWndProc has been set.
                Win32.SetWndProc(ControlExtends.Get_m_hwn(this), _WndProc);
            }
        }

        /// <summary>
        /// Each internal member from here to SuspendAllLayout does nothing itself: it passes this
        /// control and its arguments to the ControlExtends method of the same name and returns that
        /// result.
        /// </summary>
        internal void _EndUpdate()
        {
            ControlExtends._EndUpdate(this);
        }

        internal bool _FEnabled()
        {
            return ControlExtends._FEnabled(this);
        }

        internal Control _FindValidationControl()
        {
            return ControlExtends._FindValidationControl(this);
        }

        internal void _FriendlyFinalize()
        {
            ControlExtends._FriendlyFinalize(this);
        }

        internal AutoValidate _GetContainerAutoValidate(AutoValidate autovalid)
        {
            return ControlExtends._GetContainerAutoValidate(this, autovalid);
        }

        internal void _InitInstance(WC wnt, uint dwStyle)
        {
            ControlExtends._InitInstance(this, wnt, dwStyle);
        }

        internal ERROR _InternalWnProc(WM wm, int wParam, int lParam)
        {
            return ControlExtends._InternalWnProc(this, wm, wParam, lParam);
        }

        internal void _InvokeAll()
        {
            ControlExtends._InvokeAll(this);
        }

        internal void _SetBoundsCore(Rectangle rect, BoundsSpecified bsSpecified)
        {
            ControlExtends._SetBoundsCore(this, rect, bsSpecified);
        }

        /// <summary>
        /// _SetParent, _SetVisibleNotify and Scale are virtual, so a subclass can add behavior
        /// around the forwarded call.
        /// </summary>
        internal virtual void _SetParent(Control ctlParent)
        {
            ControlExtends._SetParent(this, ctlParent);
        }

        internal virtual void _SetVisibleNotify(bool fVis)
        {
            ControlExtends._SetVisibleNotify(this, fVis);
        }

        internal void _SyncEnabled()
        {
            ControlExtends._SyncEnabled(this);
        }

        internal void AdjustInternalGCHandle(bool fAddReasonToBeStrong)
        {
            ControlExtends.AdjustInternalGCHandle(this, fAddReasonToBeStrong);
        }

        internal CancelEventArgs DoValidation(bool fFromLostFocus)
        {
            return ControlExtends.DoValidation(this, fFromLostFocus);
        }

        internal object InvokeHelper(Delegate method, bool fSynchronous, object[] rgobjArgs)
        {
            return ControlExtends.InvokeHelper(this, method, fSynchronous, rgobjArgs);
        }

        internal void ResumeAllLayout(Control start, bool performLayout)
        {
            ControlExtends.ResumeAllLayout(this, start, performLayout);
        }

        internal virtual void Scale(SizeF includedFactor, SizeF excludedFactor, Control requestingControl)
        {
            ControlExtends.Scale(this, includedFactor, excludedFactor, requestingControl);
        }

        internal void ScaleChildControls(SizeF includedFactor, SizeF excludedFactor, Control requestingControl)
        {
            ControlExtends.ScaleChildControls(this, includedFactor, excludedFactor, requestingControl);
        }

        internal void ScaleControl(SizeF includedFactor, SizeF excludedFactor, Control requestingControl)
        {
            ControlExtends.ScaleControl(this, includedFactor, excludedFactor, requestingControl);
        }

        internal void SuspendAllLayout(Control start)
        {
            ControlExtends.SuspendAllLayout(this, start);
        }

        /// <summary>
        /// Called by the window for every message once the hook is installed. The raw arguments are
        /// wrapped in a Message, WndProc handles it, and whatever Result is left on the Message is
        /// returned.
        /// </summary>
        nint InternalWndProc(nint hWnd, int messgae, nint wParam, nint lParam)
        {
            Message msg = Message.Create(hWnd, messgae, wParam, lParam);
            WndProc(ref msg);

            return msg.Result;
        }

        /// <summary>
        /// Overrides that want default handling should call this base, which hands the message by
        /// reference to the saved original procedure.
        /// </summary>
        protected virtual void WndProc(ref Message messgae)
        {
            Win32.CallWindowProc(_OriginalWndProc, ref messgae);
        }

        /// <summary>
        /// Sends to the window returned by Get_m_hwn, which after a rebuild is the replacement
        /// window.
        /// </summary>
        protected int SendMessage(uint messge, object wParam, object lParam)
        {
            return Win32.SendMessage(ControlExtends.Get_m_hwn(this), messge, wParam, lParam);
        }
    }
}
