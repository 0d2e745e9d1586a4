using System;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    /// <summary>
    /// A NumericUpDown that reports the mouse entering and leaving the control as a whole:
    /// moving between the control and its edit and button children raises neither
    /// <see cref="OnMouseEnterEx"/> nor <see cref="OnMouseLeaveEx"/>.
    /// </summary>
    internal abstract class NumericUpDownExBase : NumericUpDown
    {
        private bool _IsMouseOver;

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.MouseEnter += OnChildMouseEnter;
            e.Control.MouseLeave += OnChildMouseLeave;
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            e.Control.MouseEnter -= OnChildMouseEnter;
            e.Control.MouseLeave -= OnChildMouseLeave;
            base.OnControlRemoved(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            CheckMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            CheckMouseLeave(e);
        }

        protected virtual void OnMouseEnterEx(EventArgs e)
        {
        }

        /// <summary>
        /// The text is drawn by the derived control, so a new alignment only needs a repaint.
        /// </summary>
        protected virtual void OnTextAlignChanged(EventArgs e)
        {
            Invalidate(true);
        }


        protected virtual void OnMouseLeaveEx(EventArgs e)
        {
        }

        private void OnChildMouseEnter(object sender, EventArgs e)
        {
            CheckMouseEnter(e);
        }

        private void OnChildMouseLeave(object sender, EventArgs e)
        {
            CheckMouseLeave(e);
        }

        private void CheckMouseEnter(EventArgs e)
        {
            if (!_IsMouseOver)
            {
                _IsMouseOver = true;
                OnMouseEnterEx(e);
            }
        }

        private void CheckMouseLeave(EventArgs e)
        {
            // Leaving for a child keeps the pointer inside the control's bounds.
            if (_IsMouseOver && !ClientRectangle.Contains(PointToClient(MousePosition)))
            {
                _IsMouseOver = false;
                OnMouseLeaveEx(e);
            }
        }
    }
}
