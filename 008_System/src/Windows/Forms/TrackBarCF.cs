/*
 * Extends TrackBar so that changes to size limits, AutoSize, Visible, Font, colors, Margin and
 * Padding raise events declared here, which hide the base events of those names. Every setter
 * compares the incoming value with the current one; only on a difference does it store the value
 * and call the matching On... method, which invokes the event when it has subscribers. Size
 * limits, AutoSize, Margin and Padding live only in fields of this class, while Font and colors
 * are written to the base TrackBar.
 */
using System;
using System.Drawing;

namespace System.Windows.Forms
{
    public class TrackBarCF : TrackBar
    {

        #region " Member Variables "
        bool _Visible = true;
        #endregion

        #region " Events "   
        /// <summary>
        /// Only handlers added through a TrackBarCF reference land here. Those added through a
        /// base-typed reference stay on the base events, which these setters do not raise.
        /// </summary>
        public new event EventHandler FontChanged;
        public new event EventHandler BackColorChanged;
        public new event EventHandler ForeColorChanged;

        public new event EventHandler VisibleChanged;
        public new event EventHandler AutoSizeChanged;

        public new event EventHandler MarginChanged;
        public new event EventHandler PaddingChanged;
        #endregion

        #region " Properties "  
        private Size _MinimumSize;
        /// <summary>
        /// Held only in this field, leaving the base MinimumSize unchanged, so a change merely
        /// invalidates the control. MaximumSize behaves the same.
        /// </summary>
        public virtual new Size MinimumSize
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

        private Size _MaximumSize;
        public virtual new Size MaximumSize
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
       
     
        private bool _AutoSize;
        public virtual new bool AutoSize
        {
            get { return _AutoSize; }
            set
            {
                // The comparison goes through the getter, which returns the field. On a change the
                // parent, if any, is refreshed before AutoSizeChanged fires.
                if (AutoSize != value)
                {
                    _AutoSize = value;
                    if (Parent != null)
                        Parent.Refresh();
                    OnAutoSizeChanged(EventArgs.Empty);
                }
            }
        }

       

        /// <summary>
        /// Always reports true to callers using this type, independent of the base window state.
        /// </summary>
        public new bool IsHandleCreated
        {
            get { return true; }
        }

        public new bool Visible
        {
            get { return _Visible; }
            set
            {
                base.Visible = value;
                // base.Visible is written on every call, while the event tracks the cached flag,
                // which starts true. Setting false on a new control raises VisibleChanged once,
                // and setting false again raises nothing. The getter returns the cached flag.
                if (_Visible != value)
                {
                    _Visible = value;                   
                    OnVisibleChanged(EventArgs.Empty);
                }
            }
        }
       

      

        public override Drawing.Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                // Reference comparison: a new but equal Font instance still reaches the base and
                // raises FontChanged.
                if (!ReferenceEquals(base.Font, value))
                {
                    base.Font = value;
                    OnFontChanged(EventArgs.Empty);
                }
            }
        }


        public override Drawing.Color BackColor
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

        public override Drawing.Color ForeColor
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
        /// Starts as Padding.Empty and never reaches the base control, so only MarginChanged
        /// reports a change. Padding works the same way.
        /// </summary>
        private Padding _Margin;

        public new Padding Margin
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
        public new Padding Padding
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
        #endregion

   


        #region " Methods "      

        private void OnMinimumSizeChanged()
        {
            Invalidate();
        }

        private void OnMaximumSizeChanged()
        {
            Invalidate();
        }

        protected virtual new void OnAutoSizeChanged(EventArgs e)
        {
            if (AutoSizeChanged != null)
                AutoSizeChanged(this, e);
        }

        protected virtual new void OnVisibleChanged(EventArgs e)
        {
            if (VisibleChanged != null)
                VisibleChanged(this, e);
        }

        protected virtual new void OnBackColorChanged(EventArgs e)
        {
            if (BackColorChanged != null)
                BackColorChanged(this, e);
        }

        protected virtual new void OnForeColorChanged(EventArgs e)
        {
            if (ForeColorChanged != null)
                ForeColorChanged(this, e);
        }

        protected virtual new void OnFontChanged(EventArgs e)
        {
            if (FontChanged != null)
                FontChanged(this, e);
        }

        public new void OnMarginChanged(EventArgs e)
        {
            // The handler is read once into a local, so an unsubscribe between the check and the
            // call cannot leave a null to invoke.
            EventHandler handler = this.MarginChanged;
            if (handler != null)
                handler(this, e);
        }

        public new void OnPaddingChanged(EventArgs e)
        {
            EventHandler handler = this.PaddingChanged;
            if (handler != null)
                handler(this, e);
        }
        #endregion

    }
}
