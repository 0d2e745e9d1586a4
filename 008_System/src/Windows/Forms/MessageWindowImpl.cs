/*
 * Adapts a MessageWindow to the IMessageWindow interface, sending each message that reaches its
 * WndProc to a delegate supplied at construction.
 */
using Microsoft.WindowsCE.Forms;
using System.Native;

namespace System.Windows.Forms
{
    internal class MessageWindowImpl : MessageWindow, IMessageWindow
    {
        #region ***** Initialization *****

        /// <summary>
        /// Null is rejected here so WndProc can call the delegate without checking.
        /// </summary>
        public MessageWindowImpl(MessageWindowWndProc wndProc)
        {
            if (wndProc == null) throw new ArgumentNullException("wndProc");
            _WndProc = wndProc;
        }

        #endregion

        #region ***** Members *****
        #region ***** IMessageWindow >Implementation< *****

        IntPtr IMessageWindow.Hwnd { get { return this.Hwnd; } }

        string IMessageWindow.Text
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        /// <summary>
        /// The delegate's return value becomes the message result. Base handling runs afterwards
        /// only when the delegate sets its out flag, and sealing stops subclasses from bypassing
        /// the delegate.
        /// </summary>
        protected sealed override void WndProc(ref Microsoft.WindowsCE.Forms.Message m)
        {
            bool shouldCallBaseClass;
            m.Result = _WndProc(m.HWnd, m.Msg, m.WParam, m.LParam, out shouldCallBaseClass);
            if (shouldCallBaseClass) base.WndProc(ref m);
        }
        #endregion
        #endregion

        #region ***** Fields *****

        private readonly MessageWindowWndProc _WndProc;
        #endregion
    }
}
