/*
 * Extends Panel so that size limits, AutoSize, Visible, Font, colors, Margin and Padding raise
 * events declared here, which hide the base events of the same names. Adding or removing a child
 * also invokes this class's ControlAdded and ControlRemoved delegates. The base gets its child
 * collection from CreateControlsInstance, which returns a cached ControlCollectionCF; that
 * collection calls back into the panel after each base Add or Remove. OnParentChanged runs
 * InitLayout once, the first time the panel gets a parent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms
{
    public class PanelCF : Panel
    {
        #region " Events "

        /// <summary>
        /// Handlers added through a PanelCF reference attach here and are raised only by the On...
        /// methods below. Handlers added through a base-typed reference stay on the base events.
        /// </summary>
        public new event EventHandler FontChanged;
        public new event EventHandler BackColorChanged;
        public new event EventHandler ForeColorChanged;

        public new event EventHandler VisibleChanged;
        public new event EventHandler AutoSizeChanged;

        public new event EventHandler MarginChanged;
        public new event EventHandler PaddingChanged;
        #endregion


        #region " Member Variables " 
       
        private bool _Visible = true;
        /// <summary>
        /// Starts as the system default font and is held only here, so setting Font never changes
        /// base.Font. Its check is by reference, so a distinct but equal Font instance still counts
        /// as a change.
        /// </summary>
        private Drawing.Font _Font = Drawing.SystemFonts.DefaultFont;

        /// <summary>
        /// Set the first time a parent appears, so InitLayout runs at most once per instance.
        /// </summary>
        private bool _InitLayoutCalled;
        /// <summary>
        /// These are public delegate fields rather than events, and they hide the base events. Any
        /// code holding a PanelCF can assign, clear or invoke them directly. Here they are invoked
        /// only by OnControlAdded and OnControlRemoved.
        /// </summary>
        public new ControlEventHandler ControlAdded;
        public new ControlEventHandler ControlRemoved;
        #endregion


        #region " Properties "
    
        private Size _MinimumSize;
        /// <summary>
        /// Kept only in this field, leaving the base MinimumSize unchanged, so a change just
        /// invalidates the panel. MaximumSize works the same way.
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
                // On a real change the parent, if any, is refreshed before AutoSizeChanged is
                // raised.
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
        /// Reports whether the window handle exists.
        /// </summary>
        public new bool IsHandleCreated
        {
            get { return base.IsHandleCreated; }
        }

        public new bool Visible
        {
            get { return _Visible; }
            set
            {
                base.Visible = value;
                // The base is set on every call, but the event follows the cached flag, which
                // starts true. The first assignment of true therefore raises nothing. The getter
                // returns the flag rather than base.Visible.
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
                return _Font;
            }
            set
            {
                if (!ReferenceEquals(_Font, value))
                {
                    _Font = value;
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
       
        Control.ControlCollection _ControlsInstance;
        /// <summary>
        /// Created on the first read and reused after that, so every call to CreateControlsInstance
        /// returns the same collection bound to this panel.
        /// </summary>
        private Control.ControlCollection ControlsInstance
        {
            get
            {
           
                if (_ControlsInstance == null)
                    _ControlsInstance = new ControlCollectionCF(this);

                return _ControlsInstance;
            }
        }

        /// <summary>
        /// Forwards each Add and Remove to the base collection and then raises the panel's own
        /// notification, so handlers see the child already added or already gone.
        /// </summary>
        private class ControlCollectionCF : Control.ControlCollection
        {
            private WeakReference _WeakOwner;
         

            private PanelCF Owner
            {
                get
                {
                    // The owner is held through a WeakReference. Once the owner has been
                    // collected, Add and Remove throw ObjectDisposedException instead of calling
                    // back.
                    if (!_WeakOwner.IsAlive)
                        throw new ObjectDisposedException(typeof(PanelCF).Name);

                    return (PanelCF)_WeakOwner.Target;
                }
            }

            public ControlCollectionCF(PanelCF owner):base(owner)
            {
                _WeakOwner = new WeakReference(owner);
            }

            public override void Add(Control value)
            {
                base.Add(value);
                Owner.OnControlAdded(new ControlEventArgs(value));
            }

            public override void Clear()
            {
                // The base removes each child through Remove, which raises ControlRemoved, from last
                // to first, so with children A, B, C the events fire for C, B, then A. Clearing an
                // empty panel raises nothing.
                base.Clear();
            }

            public override void Remove(Control value)
            {
                base.Remove(value);
                // Raised whenever base.Remove returns without throwing, for whatever control was
                // passed in.
                Owner.OnControlRemoved(new ControlEventArgs(value));
            }
          
        }

        /// <summary>
        /// Starts as Padding.Empty and stays in this field, leaving the base Margin untouched.
        /// Padding below follows the same rule.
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
        public PanelCF()
        {
        }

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

        /// <summary>
        /// Declared without override, so it hides the base InitLayout. OnParentChanged calls it
        /// before the base raises ParentChanged.
        /// </summary>
        protected virtual void InitLayout()        {
        }

        protected override void OnParentChanged(EventArgs e)
        {
            // The flag is never cleared, so moving the panel to another parent, or removing and
            // re-adding it, does not call InitLayout again.
            if (Parent != null && !_InitLayoutCalled)
            {
                _InitLayoutCalled = true;
                InitLayout();
            }

            base.OnParentChanged(e);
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

       
        /// <summary>
        /// The base control calls this when it needs its child collection. Returning the cached
        /// ControlCollectionCF routes every Add and Remove through that class.
        /// </summary>
        protected override Control.ControlCollection CreateControlsInstance()
        {
            return ControlsInstance;
        }

        /// <summary>
        /// Declared without override, so this hides the base method. The base collection code still
        /// calls the base version, while ControlCollectionCF calls this one.
        /// </summary>
        protected virtual void OnControlAdded(ControlEventArgs e)
        {
            if (ControlAdded != null)
                ControlAdded(this, e);
        }

        protected virtual void OnControlRemoved(ControlEventArgs e)
        {
            if (ControlRemoved != null)
                ControlRemoved(this, e);
        }

        public new void OnMarginChanged(EventArgs e)
        {
            // The delegate is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave a null to invoke.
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
