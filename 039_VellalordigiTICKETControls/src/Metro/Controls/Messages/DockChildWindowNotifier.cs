using System;
using System.Drawing;
using System.Native;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages
{
    /// <summary>
    /// Keeps a native child window docked in its parent's client area: whenever the child is moved
    /// or sized, it is put back where the dock style places it.
    /// </summary>
    internal class DockChildWindowNotifier : MessageNotifierBase
    {
        public DockChildWindowNotifier(DockStyle dock)
            : base((int)WM.WINDOWPOSCHANGED)
        {
            Dock = dock;
        }

        public DockStyle Dock { get; private set; }

        protected override void Notify(ref Message m)
        {
            if (Enabled)
                Refresh(m.HWnd, Dock);
        }

        /// <summary>
        /// Moves the child to its docked place; it is left alone when already there, so the move
        /// does not notify again.
        /// </summary>
        public static void Refresh(IntPtr handle, DockStyle dock)
        {
            var parent = Win32.GetParent(handle);
            if (parent == IntPtr.Zero || dock == DockStyle.None)
                return;

            var client = Win32.GetClientRect(parent);
            var current = Win32.GetClientRect(handle);

            Rectangle bounds;
            switch (dock)
            {
                case DockStyle.Top: bounds = new Rectangle(0, 0, client.Width, current.Height); break;
                case DockStyle.Bottom: bounds = new Rectangle(0, client.Height - current.Height, client.Width, current.Height); break;
                case DockStyle.Left: bounds = new Rectangle(0, 0, current.Width, client.Height); break;
                case DockStyle.Right: bounds = new Rectangle(client.Width - current.Width, 0, current.Width, client.Height); break;
                default: bounds = new Rectangle(Point.Empty, client.Size); break;
            }
            Win32.MoveWindow(handle, bounds.X, bounds.Y, bounds.Width, bounds.Height, true);
        }
    }
}
