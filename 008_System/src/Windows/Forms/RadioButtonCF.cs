/*
 * Extends a radio button with layout and appearance properties that keep their own backing state
 * and raise their own change events. Each setter compares against the current value, and only on a
 * real change does it store the value and call the matching On method, which raises the event
 * declared here. The size limits repaint the control instead of raising an event. The events
 * declared with new hide the base ones, so handlers attached through this type hear only these
 * setters and not the base class's notifications.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace System.Windows.Forms
{
    public class RadioButtonCF : RadioButton
    {
        #region fields
        /// <summary>
        /// Kept only here; nothing in this class applies the size limits to the control's bounds.
        /// </summary>
        private Size _MinimumSize;
        private Size _MaximumSize;
        private Boolean _AutoSize;
        /// <summary>
        /// Margin and Padding are held locally and are never passed to the base control.
        /// </summary>
        private Padding _Margin;
        private Padding _Padding;
        /// <summary>
        /// Starts true and tracks the value last assigned through Visible; the getter returns this
        /// rather than base.Visible.
        /// </summary>
        private Boolean _Visible = true;
        #endregion

        #region event
        public new event EventHandler FontChanged;
        public new event EventHandler BackColorChanged;
        public new event EventHandler ForeColorChanged;
        public new event EventHandler VisibleChanged;

        public event EventHandler AutoSizeChanged;

        public event EventHandler MarginChanged;
        public event EventHandler PaddingChanged;

        #endregion

        #region 属性
        public virtual Size MinimumSize
        {
            get
            {
                return _MinimumSize;
            }
            set
            {
                if(_MinimumSize!=value)
                {
                    _MinimumSize = value;
                    this.OnMinimumSizeChanged();
                }
            }
        }
        public virtual Size MaximumSize
        {
            get
            {
                return _MaximumSize;
            }
            set
            {
                if(_MaximumSize!=value)
                {
                    _MaximumSize=value;
                    this.OnMaximumSizeChanged();
                }
            }
        }


        public virtual Boolean AutoSize
        {
            get
            {
                return this._AutoSize;
            }
            set
            {
                // Parent is refreshed before AutoSizeChanged is raised; with no parent, only the
                // event is raised.
                if(this.AutoSize!=value)
                {
                    this._AutoSize=value;
                    if(this.Parent!=null)
                    {
                        this.Parent.Refresh();
                    }
                    this.OnAutoSizeChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Always reports true, whatever the state of the base control's handle.
        /// </summary>
        public Boolean IsHandleCreated
        {
            get
            {
                return true;
            }
        }
        public new Boolean Visible
        {
            get
            {
                return this._Visible;
            }
            set
            {
                // base.Visible is assigned on every set, but VisibleChanged fires only when the
                // tracked value changes; for example, setting true twice raises nothing.
                base.Visible=value;
                if(this._Visible!=value)
                {
                    this._Visible=value;
                    this.OnVisibleChanged(EventArgs.Empty);
                }
            }
        }
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                // Fonts are compared by reference, so assigning a different Font object with
                // identical settings still counts as a change and raises FontChanged.
                if(!ReferenceEquals(this.Font,value))
                {
                    base.Font=value;
                    this.OnFontChanged(EventArgs.Empty);
                }
            }
        }

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // Color equality also compares name and kind, so a named color and an ARGB color
                // with the same components count as different and raise the event.
                if(base.BackColor!=value)
                {
                    base.BackColor=value;
                    this.OnBackColorChanged(EventArgs.Empty);
                }
            }
        }

        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                if(base.ForeColor!=value)
                {
                    base.ForeColor=value;
                    this.OnForeColorChanged(EventArgs.Empty);
                }
            }
        }
        #region
        public Padding Margin
        {
            get
            {
                return _Margin;
            }
            set
            {
                if(Margin!=value)
                {
                    _Margin=value;
                    OnMarginChanged(EventArgs.Empty);
                }
            }
        }

        public Padding Padding
        {
            get
            {
                return _Padding;
            }
            set
            {
                if(this.Padding!=value)
                {
                    _Padding=value;
                    this.OnPaddingChanged(EventArgs.Empty);
                }
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Only repaints; the control is not resized to the new limit.
        /// </summary>
        private void OnMinimumSizeChanged()
        {
            this.Invalidate();
        }

        private void OnMaximumSizeChanged()
        {
            this.Invalidate();
        }

        protected virtual void OnAutoSizeChanged(EventArgs e)
        {
            if(this.AutoSizeChanged!=null)
            {
                this.AutoSizeChanged(this,e);
            }
        }
        protected virtual void OnVisibleChanged(EventArgs e)
        {
            if(this.VisibleChanged!=null)
            {
                this.VisibleChanged(this,e);
            }
        }
        protected virtual void OnBackColorChanged(EventArgs e)
        {
            if(this.BackColorChanged!=null)
            {
                this.BackColorChanged(this,e);
            }
        }
        protected virtual void OnForeColorChanged(EventArgs e)
        {
            if(this.ForeColorChanged!=null)
            {
                this.ForeColorChanged(this,e);
            }
        }
        protected virtual void OnFontChanged(System.EventArgs e)
        {
            if(this.FontChanged!=null)
            {
                this.FontChanged(this,e);
            }
        }
        #region
        public void OnMarginChanged(EventArgs e)
        {
            // Copying the handler to a local before the null check means an unsubscribe on another
            // thread between check and call cannot cause a null invocation.
            EventHandler handler=this.MarginChanged;
            if(handler!=null)
            {
                handler(this,e);
            }
        }
        public void OnPaddingChanged(EventArgs e)
        {
            EventHandler handler=this.PaddingChanged;
            if(handler!=null)
            {
                handler(this,e);
            }
        }
        #endregion

        
    }
}
