using System.Drawing;
using System.ComponentModel;
using System.Security.Permissions;
using System.Native;
using System;

#if PocketPC
namespace System.Windows.Forms
#elif Smartphone
namespace System.Windows.Forms
#elif WindowsCE
namespace System.Windows.Forms
#else
namespace System.Windows.Forms
#endif
{
    public class TabControlCF : TabControl
    {
        /// <summary>Occurs when the Margin property of the control changes.</summary>
        public event EventHandler MarginChanged;

        /// <summary>Occurs when the Padding property of the control changes.</summary>
        public event EventHandler PaddingChanged;

        /// <summary>Occurs when the Font property of the control changes.</summary>
        public event EventHandler FontChanged;

        /// <summary>Occurs when the BackColor property of the control changes.</summary>
        public event EventHandler BackColorChanged;

        /// <summary>Occurs when the ForeColor property of the control changes.</summary>
        public event EventHandler ForeColorChanged;

        /// <summary>Occurs when the Visible property of the control changes.</summary>
        public event EventHandler VisibleChanged;

        /// <summary>Occurs when the AutoSize property value changes.</summary>
        public event EventHandler AutoSizeChanged;

        private Padding _Margin;
        private Padding _Padding;
        private Size _MinimumSize;
        private Size _MaximumSize;
        private bool _AutoSize;

        /// <summary>Gets or sets the space between controls.</summary>
        public Padding Margin
        {
            get
            {
                return _Margin;
            }

            set
            {
                if (Margin != value)
                {
                    this._Margin = value;

                    this.OnMarginChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>Gets or sets the padding within the control.</summary>
        public Padding Padding
        {
            get
            {
                return _Padding;
            }

            set
            {
                if (this.Padding != value)
                {
                    this._Padding = value;

                    this.OnPaddingChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>Gets or sets the smallest size that the control can be resized to.</summary>
        public virtual Size MinimumSize
        {
            get
            {
                return _MinimumSize;
            }

            set
            {
                if (_MinimumSize != value)
                {
                    this._MinimumSize = value;
                    this.OnMinimumSizeChanged();
                }
            }
        }

        /// <summary>Gets or sets the maximum size that the control can be resized to.</summary>
        public virtual Size MaximumSize
        {
            get
            {
                return _MaximumSize;
            }

            set
            {
                if (_MaximumSize != value)
                {
                    this._MaximumSize = value;
                    this.OnMaximumSizeChanged();
                }
            }
        }

        /// <summary>Gets or sets a value indicating whether a control should automatically size itself to fit its contents.</summary>
        [Browsable(true)]
        [DefaultValue(false)]
        public virtual bool AutoSize
        {
            get
            {
                return _AutoSize;
            }

            set
            {
                if (AutoSize != value)
                {
                    this._AutoSize = value;

                    if (Parent != null)
                    {
                        Parent.Refresh();
                    }

                    this.OnAutoSizeChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>Gets a value indicating whether the control's handle has ever been created.</summary>
        [Browsable(false)]
        public bool IsHandleCreated
        {
            get
            {
                return true;
            }
        }
        private bool _Visible = true;

        /// <summary>Gets or sets a value indicating whether the control is displayed.</summary>
        [Browsable(false)]
        [Bindable(false)]
        [DefaultValue(true)]
        public bool Visible
        {
            get
            {
                return _Visible;
            }

            set
            {
                base.Visible = value;
                // Now, we will actually fire the event only if the value changed.
                if (this._Visible != value)
                {
                    this._Visible = value;
                    this.OnVisibleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>Gets or sets the font of the text displayed by the control.</summary>
        public override Font Font
        {
            get { return base.Font; }
            set
            {
                if (base.Font != value)
                {
                    base.Font = value;
                    OnFontChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>Gets or sets the background color for the control.</summary>
        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                if (base.BackColor != value)
                {

                    base.BackColor = value;
                    OnBackColorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>Gets or sets the foreground color of the control.</summary>
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                if (base.ForeColor != value)
                {
                    base.ForeColor = value;
                    OnForeColorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>Raises the MarginChanged event.</summary>
        public void OnMarginChanged(EventArgs e)
        {
            EventHandler h = MarginChanged;
            if (h != null)
                h(this, e);
        }

        /// <summary>Raises the PaddingChanged event.</summary>
        public void OnPaddingChanged(EventArgs e)
        {
            EventHandler h = PaddingChanged;
            if (h != null)
                h(this, e);
        }

        private void OnMinimumSizeChanged()
        {
            Invalidate();
        }

        private void OnMaximumSizeChanged()
        {
            Invalidate();
        }

        /// <summary>Raises the AutoSizeChanged event.</summary>
        protected virtual void OnAutoSizeChanged(EventArgs e)
        {
            if (this.AutoSizeChanged != null)
            {
                this.AutoSizeChanged(this, e);
            }
        }

        /// <summary>Raises the VisibleChanged event.</summary>
        protected virtual void OnVisibleChanged(EventArgs e)
        {
            if (this.VisibleChanged != null)
            {
                this.VisibleChanged(this, e);
            }
        }
        /// <summary>Raises the BackColorChanged event.</summary>
        protected virtual void OnBackColorChanged(EventArgs e)
        {
            if (BackColorChanged != null)
            {
                BackColorChanged(this, e);
            }
        }


        /// <summary>Raises the ForeColorChanged event.</summary>
        protected virtual void OnForeColorChanged(EventArgs e)
        {
            if (ForeColorChanged != null)
            {
                ForeColorChanged(this, e);
            }
        }

        /// <summary>Raises the FontChanged event.</summary>
        protected virtual void OnFontChanged(EventArgs e)
        {
            if (FontChanged != null)
            {
                FontChanged(this, e);
            }
        }
    }
}
