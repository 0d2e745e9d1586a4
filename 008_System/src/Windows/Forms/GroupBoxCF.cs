using System;

using System.Drawing;

namespace System.Windows.Forms
{
    /// <summary>
    /// Represents the GroupBox in a .NET Compact Framework 2.0-based application.
    /// </summary>
    public class GroupBoxCF : GroupBox
    {
        #region Events and Delegates

        /// <summary>Occurs when the font of the GroupBox is changed.</summary>
        public new event EventHandler FontChanged;
        /// <summary>Occurs when the background color of the GroupBox is changed.</summary>
        public new event EventHandler BackColorChanged;
        /// <summary>Occurs when the foreground color of the GroupBox is changed.</summary>
        public new event EventHandler ForeColorChanged;
        /// <summary>Occurs when the visibility of the GroupBox is changed.</summary>
        public new event EventHandler VisibleChanged;
        /// <summary>Occurs when the <see cref="AutoSize"/> value is changed.</summary>
        public event EventHandler AutoSizeChanged;
        /// <summary>Occurs when the margin is changed.</summary>
        public new event EventHandler MarginChanged;
        /// <summary>Occurs when the padding is changed.</summary>
        public new event EventHandler PaddingChanged;

        #endregion


        #region Public Properties

        /// <summary>
        /// Gets or sets the minimum size the <see cref="GroupBox"/> can be resized to.
        /// </summary>
        public virtual Size MinimumSize
        {
            get { return _MinimumSize; }
            set
            {
                // The size is kept in this class's own field. A real change only repaints the
                // control, and setting the same value does nothing.
                if (_MinimumSize != value)
                {
                    _MinimumSize = value;
                    OnMinimumSizeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum size the <see cref="GroupBox"/> can be resized to.
        /// </summary>
        public virtual Size MaximumSize
        {
            get { return _MaximumSize; }
            set
            {
                if (_MaximumSize != value)
                {
                    _MaximumSize = value;
                    // As with MinimumSize, only a real change triggers the repaint.
                    this.OnMaximumSizeChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control automatically resizes 
        /// to fit its contents.
        /// </summary>
        /// <value><c>true</c> if the control should be automatically resized to fit its contents; otherwise, <c>false</c>.</value>
        public virtual new bool AutoSize
        {
            get { return _AutoSize; }
            set
            {
                // The check reads through the virtual property, so a derived getter decides
                // whether a set counts as a change.
                if (this.AutoSize != value)
                {
                    _AutoSize = value;
                    // Parent is null until the control is added to a container. The parent is
                    // repainted before the event, so handlers run after the refresh.
                    if (Parent != null)
                    {
                        Parent.Refresh();
                    }
                    this.OnAutoSizeChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Win32 handle for the control has been created.
        /// </summary>
        public new bool IsHandleCreated { get { return true; } }

        /// <summary>
        /// Gets or sets a value indicating whether a control and all its child controls 
        /// are displayed.
        /// </summary>
        /// <remarks>
        /// The setter forwards the change to the base class so that the control 
        /// is still shown/hidden.
        /// </remarks>
        public new bool Visible
        {
            get { return base.Visible; }
            set
            {

                // The base is assigned on every call, even when the value is unchanged, so the
                // control is shown or hidden every time. Only this class's VisibleChanged event is
                // gated on the cached flag, and the getter reads the base control's visibility.
                base.Visible = value;

                if (_Visible != value)
                {
                    _Visible = value;

                    OnVisibleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the font of the GroupBox
        /// </summary>
        public override Font Font
        {
            get { return base.Font; }
            set
            {
                if (base.Font != value)
                {
                    base.Font = value;
                    // This raises the FontChanged declared here, which hides the base event.
                    // Handlers attached through a Control or GroupBox reference are on the base
                    // event, which the base setter raises on its own.
                    this.OnFontChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the background color for the GroupBox
        /// </summary>
        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                if (base.BackColor != value)
                {
                    // Raises this class's BackColorChanged, separate from the hidden base event.
                    base.BackColor = value;

                    this.OnBackColorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the foreground color for the GroupBox
        /// </summary>
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                if (base.ForeColor != value)
                {
                    base.ForeColor = value;
                    // Raises this class's ForeColorChanged, separate from the hidden base event.
                    this.OnForeColorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the margin for the GroupBox
        /// </summary>
        public Padding Margin
        {
            get { return _Margin; }
            set
            {
                // Only the local field is written; the base control's margin is not assigned here.
                // The event fires only on a real change.
                if (Margin != value)
                {
                    _Margin = value;
                    OnMarginChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the padding for the GroupBox
        /// </summary>
        public Padding Padding
        {
            get { return _Padding; }
            set
            {
                // Only the local field is written; the base control's padding is not assigned
                // here. The event fires only on a real change.
                if (Padding != value)
                {
                    this._Padding = value;
                    this.OnPaddingChanged(EventArgs.Empty);
                }
            }
        }
        #endregion
        #region Event Handling

        private void OnMinimumSizeChanged()
        {
            // This only repaints; nothing here clamps the current size to the new limit.
            base.Invalidate();
        }

        private void OnMaximumSizeChanged()
        {
            base.Invalidate();
        }

        protected virtual void OnAutoSizeChanged(EventArgs e)
        {
            // The event field is null while nobody is subscribed.
            if (AutoSizeChanged != null)
            {
                AutoSizeChanged(this, e);
            }
        }

        protected virtual void OnVisibleChanged(EventArgs e)
        {
            if (VisibleChanged != null)
            {
                VisibleChanged(this, e);
            }
        }

        protected virtual void OnBackColorChanged(EventArgs e)
        {
            if (BackColorChanged != null)
            {
                BackColorChanged(this, e);
            }
        }

        protected virtual void OnForeColorChanged(EventArgs e)
        {
            if (ForeColorChanged != null)
            {
                ForeColorChanged(this, e);
            }
        }

        protected virtual void OnFontChanged(EventArgs e)
        {
            if (FontChanged != null)
            {
                FontChanged(this, e);
            }
        }

        /// <exclude/>
        public void OnMarginChanged(EventArgs e)
        {
            // Copying to a local first means a handler removed on another thread between the check
            // and the call cannot turn the call into a null invoke.
            EventHandler eh = MarginChanged;
            if (eh != null)
            {
                eh(this, e);
            }
        }

        /// <exclude/>
        public void OnPaddingChanged(EventArgs e)
        {
            EventHandler eh = PaddingChanged;
            if (eh != null)
            {
                eh(this, e);
            }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Starts true to match a control's default visibility, so the first assignment of false
        /// raises VisibleChanged.
        /// </summary>
        private bool _Visible = true;

        private Size _MinimumSize;

        private Size _MaximumSize;

        private bool _AutoSize;

        private Padding _Margin;

        private Padding _Padding;

        #endregion
    }
}
