using System;
using System.Drawing;
using System.Windows.Forms;
using System.Native;

namespace System.Windows.Forms
{
    /// <summary>
    /// A TextBox implementation that is similar to that of the Full .Net Framework
    /// </summary>
    public class TextBoxCF : TextBox
    {
        /// <summary>
        /// Starts true and tracks only values set through this Visible property. Changes made
        /// through the base class are not seen by the getter.
        /// </summary>
        private bool _Visible = true;

        /// <summary>
        /// Allows for text casing to be set on a TextBox control
        /// </summary>
        /// <remarks>
        /// The behavior is a little different in a TextBoxCF for CE due to the Win32 native implementation,
        /// here's the official MS explanation:
        /// The ES_UPPERCASE and ES_LOWERCASE styles are mutually exclusive (see MSDN Library)
        /// and it is not possible to mix and match case conversion settings between multiline and single-line Edit controls.
        /// </remarks>
        public CharacterCasing CharacterCasing
        {
            get
            {
                // Read from the native edit control on every access, so it needs the window handle
                // and is not cached.
                return Win32.Edit_GetCharacterCasing(Handle);
            }
            set
            {
                Win32.Edit_SetCharacterCasing(Handle, value);
            }
        }

        /// <summary>
        /// <see cref="Control.FontChanged"/>
        /// </summary>
        public event EventHandler FontChanged;

        /// <summary>
        /// <see cref="Control.BackColorChanged"/>
        /// </summary>
        public event EventHandler BackColorChanged;

        /// <summary>
        /// <see cref="Control.ForeColorChanged"/>
        /// </summary>
        public event EventHandler ForeColorChanged;

        /// <summary>
        /// <see cref="Control.VisibleChanged"/>
        /// </summary>
        public event EventHandler VisibleChanged;

        /// <summary>
        /// <see cref="Control.AutoSizeChanged"/>
        /// </summary>
        public event EventHandler AutoSizeChanged;

        /// <summary>
        /// <see cref="Control.MarginChanged"/>
        /// </summary>
        public event EventHandler MarginChanged;

        /// <summary>
        /// <see cref="Control.PaddingChanged"/>
        /// </summary>
        public event EventHandler PaddingChanged;

        /// <summary>
        /// MinimumSize and MaximumSize are only stored and trigger a repaint. Nothing in this class
        /// clamps Size to them.
        /// </summary>
        private Size _MinimumSize;

        /// <summary>
        /// <see cref="Control.MinimumSize"/>
        /// </summary>
        public virtual Size MinimumSize
        {
            get { return _MinimumSize; }
            set
            {
                if (_MinimumSize != value)
                {
                    _MinimumSize = value;
                    OnMinimumSizeChanged();
                }
            }
        }

        private void OnCharacterCasingChanged(CharacterCasing value)
        {
        }

        private void OnMinimumSizeChanged()
        {
            Invalidate();
        }

        private Size _MaximumSize;

        /// <summary>
        /// <see cref="Control.MaximumSize"/>
        /// </summary>
        public virtual Size MaximumSize
        {
            get { return _MaximumSize; }
            set
            {
                if (_MaximumSize != value)
                {
                    _MaximumSize = value;
                    OnMaximumSizeChanged();
                }
            }
        }

        private void OnMaximumSizeChanged()
        {
            Invalidate();
        }

        private bool _AutoSize;

        /// <summary>
        /// <see cref="Control.AutoSize"/>
        /// </summary>
        public virtual bool AutoSize
        {
            get { return _AutoSize; }
            set
            {
                // The parent refreshes before AutoSizeChanged is raised, so handlers see the
                // parent already redrawn.
                if (AutoSize != value)
                {
                    _AutoSize = value;
                    if (Parent != null)
                    {
                        Parent.Refresh();
                    }
                    OnAutoSizeChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// <see cref="Control.IsHandleCreated"/>
        /// </summary>
        public bool IsHandleCreated
        {
            // Always true, whatever the actual handle state.
            get { return true; }
        }

        /// <summary>
        /// <see cref="Control.Visible"/>
        /// </summary>
        public new bool Visible
        {
            get { return _Visible; }
            set
            {
                // base.Visible is set on every call. VisibleChanged fires only when the cached
                // value changes.
                base.Visible = value;
                if (_Visible != value)
                {
                    _Visible = value;
                    OnVisibleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// <see cref="Control.Font"/>
        /// </summary>
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                // Font is compared by reference, so an equal but distinct Font instance still
                // counts as a change and raises FontChanged.
                if (base.Font != value)
                {
                    base.Font = value;
                    OnFontChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// <see cref="Control.BackColor"/>
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                if (base.BackColor != value)
                {
                    base.BackColor = value;
                    OnBackColorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// <see cref="Control.ForeColor"/>
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                if (base.ForeColor != value)
                {
                    base.ForeColor = value;
                    OnForeColorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Margin and Padding are stored values with change events only. They do not affect layout
        /// here.
        /// </summary>
        private Padding _Margin;

        /// <summary>
        /// <see cref="Control.Margin"/>
        /// </summary>
        public Padding Margin
        {
            get { return _Margin; }
            set
            {
                if (Margin != value)
                {
                    _Margin = value;
                    OnMarginChanged(EventArgs.Empty);
                }
            }
        }

        private Padding _Padding;

        /// <summary>
        /// <see cref="Control.Padding"/>
        /// </summary>
        public Padding Padding
        {
            get { return _Padding; }
            set
            {
                if (Padding != value)
                {
                    _Padding = value;
                    OnPaddingChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Raises the AutoSizeChanged event
        /// </summary>
        /// <param name="e"><see cref="AutoSizeChanged"/> event data</param>
        protected virtual void OnAutoSizeChanged(EventArgs e)
        {
            if (AutoSizeChanged != null)
            {
                AutoSizeChanged(this, e);
            }
        }
        
        /// <summary>
        /// Raises the <see cref="VisibleChanged"/> event
        /// </summary>
        /// <param name="e"><see cref="VisibleChanged"/> event data</param>
        protected virtual void OnVisibleChanged(EventArgs e)
        {
            if (VisibleChanged!= null)
            {
                VisibleChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="BackColorChanged"/> event
        /// </summary>
        /// <param name="e"><see cref="BackColorChanged"/> event data</param>
        protected virtual void OnBackColorChanged(EventArgs e)
        {
            if (BackColorChanged != null)
            {
                BackColorChanged(this, e);
            }
        }


        /// <summary>
        /// Raises the <see cref="ForeColorChanged"/> event
        /// </summary>
        /// <param name="e"><see cref="ForeColorChanged"/> event data</param>
        protected virtual void OnForeColorChanged(EventArgs e)
        {
            if (ForeColorChanged != null)
            {
                ForeColorChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="FontChanged"/> event
        /// </summary>
        /// <param name="e"><see cref="FontChanged"/> event data</param>
        protected virtual void OnFontChanged(EventArgs e)
        {
            if (FontChanged != null)
            {
                FontChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="MarginChanged"/> event
        /// </summary>
        /// <param name="e"><see cref="MarginChanged"/> event data</param>
        public void OnMarginChanged(EventArgs e)
        {
            // Public, unlike the other raisers, so outside code can raise MarginChanged without a
            // change.
            if (MarginChanged != null)
            {
                MarginChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="PaddingChanged"/> event
        /// </summary>
        /// <param name="e"><see cref="PaddingChanged"/> event data</param>
        public void OnPaddingChanged(EventArgs e)
        {
            if (PaddingChanged != null)
            {
                PaddingChanged(this, e);
            }
        }
    }
}
