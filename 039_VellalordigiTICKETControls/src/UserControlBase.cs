/*
 * Gives derived user controls a fixed life cycle for building, laying out and tearing down their
 * child controls. An integer state moved with Interlocked calls guards it: none, creating, ready,
 * laying out, destroying, destroyed. The constructor creates the controls and lays them out once
 * inside a counted layout suspension. Later layout runs on demand or on resize, and disposal
 * destroys the controls only from the ready state. Layout requests made while a pass is running
 * are counted and replayed by that pass rather than nested.
 */
namespace Vellalor.digiTICKET.Controls
{
    using System;
    using Vellalor.digiTICKET.Controls.Metro.Controls;

    using System.Threading;
    using System.Windows.Forms;

    public abstract class UserControlBase : MetroUserControl
    {
        /// <summary>
        /// Only the first of nested calls suspends WinForms layout; later calls just raise the
        /// depth counter.
        /// </summary>
        private void SuspendLayoutImpl()
        {
            if (Interlocked.Increment(ref this._SuspendLayoutState) == 1)
            { base.SuspendLayout(); }
        }


        /// <summary>
        /// Values of _ControlsState. Steps go from an expected state by CompareExchange, and
        /// finally blocks restore them with Exchange: none to creating to ready, ready to laying
        /// out and back, ready to destroying to destroyed.
        /// </summary>
        private const int STATE_CONTROLS_CREATING = 1;
        private const int STATE_CONTROLS_DESTROYED = 5;
        private const int STATE_CONTROLS_DESTROYING = 4;
        private const int STATE_CONTROLS_LAYING_OUT = 3;
        private const int STATE_CONTROLS_READY_TO_LAYOUT = 2;
        private const int STATE_NONE = 0;
        private EventHandler LoadedFiled;
        private EventHandler UnloadedFiled;
        /// <summary>
        /// Counts LayoutControls calls since the current pass began; a nonzero value after
        /// OnLayoutControls returns makes the running pass go again.
        /// </summary>
        private int _LayoutRequestCount;
        /// <summary>
        /// Nesting depth of SuspendLayoutImpl calls not yet matched by ResumeLayoutImpl.
        /// </summary>
        private int _SuspendLayoutState;
        private int _ControlsState;

        /// <summary>
        /// Same lock-free CompareExchange retry loop as the other events, so concurrent
        /// subscriptions are not lost.
        /// </summary>
        public event EventHandler Loaded
        {
            add
            {
                EventHandler oldValue = LoadedFiled;
                EventHandler comparand;
                do
                {
                    comparand = oldValue;
                    EventHandler newValue = comparand + value;
                    oldValue = Interlocked.CompareExchange(ref LoadedFiled, newValue, comparand);
                }
                while (oldValue != comparand);
            }
            remove
            {
                EventHandler oldValue = LoadedFiled;
                EventHandler comparand;
                do
                {
                    comparand = oldValue;
                    EventHandler newValue = comparand - value;
                    oldValue = Interlocked.CompareExchange(ref LoadedFiled, newValue, comparand);
                }
                while (oldValue != comparand);
            }
        }

        public event EventHandler Unloaded
        {
            add
            {
                EventHandler oldValue = UnloadedFiled;
                EventHandler comparand;
                do
                {
                    comparand = oldValue;
                    EventHandler newValue = comparand + value;
                    oldValue = Interlocked.CompareExchange(ref UnloadedFiled, newValue, comparand);
                }
                while (oldValue != comparand);
            }
            remove
            {
                EventHandler oldValue = UnloadedFiled;
                EventHandler comparand;
                do
                {
                    comparand = oldValue;
                    EventHandler newValue = comparand - value;
                    oldValue = Interlocked.CompareExchange(ref UnloadedFiled, newValue, comparand);
                }
                while (oldValue != comparand);
            }
        }

        protected bool IsDesignMode
        {
            get
            {
                return ControlExtends.IsDesignMode(this);
            }
        }

        /// <summary>
        /// Children are laid out before base.OnSizeChanged, so the SizeChanged and Resize handlers
        /// it triggers see them arranged.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            if (this.LayoutControlOnResize)
            { this.LayoutControls(); }

            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Layout resumes only when the depth returns to zero. In the constructor the depth goes 1,
        /// then 2 inside LayoutControls, back to 1, then 0 at the end, where one
        /// ResumeLayout(false) and PerformLayout follow.
        /// </summary>
        private void ResumeLayoutImpl()
        {
            if (Interlocked.Decrement(ref this._SuspendLayoutState) == 0)
            {
                base.ResumeLayout(false);
                base.PerformLayout();
            }
        }

        protected void LayoutControls()
        {
            SuspendLayoutImpl();
            try
            {
                // Recorded before the state test, so a call made while a pass is running still
                // leaves a request behind.
                Interlocked.Increment(ref _LayoutRequestCount);

                // Only the caller that moves the state from ready to laying out runs passes. Calls
                // in any other state, including reentrant ones from OnLayoutControls, just return.
                if (Interlocked.CompareExchange(ref _ControlsState,
                    STATE_CONTROLS_LAYING_OUT, STATE_CONTROLS_READY_TO_LAYOUT) == STATE_CONTROLS_READY_TO_LAYOUT)
                {
                    try
                    {
                        do
                        {
                            // The count is cleared before each pass. If OnLayoutControls resizes
                            // the control and OnSizeChanged calls back in, the count becomes 1 and
                            // the loop runs once more.
                            Interlocked.Exchange(ref this._LayoutRequestCount, 0);
                            OnLayoutControls();
                        }
                        while (_LayoutRequestCount > 0);
                    }
                    finally
                    {
                        // Restored even when OnLayoutControls throws, so later layout requests are
                        // not locked out.
                        Interlocked.Exchange(ref _ControlsState, STATE_CONTROLS_READY_TO_LAYOUT);
                    }
                }
            }
            finally
            {
                ResumeLayoutImpl();
            }
        }

        /// <summary>
        /// When true, every size change triggers LayoutControls.
        /// </summary>
        protected abstract bool LayoutControlOnResize { get; }

        private void CreateControls()
        {

            // Runs OnCreateControls at most once, and only from the none state.
            if (Interlocked.CompareExchange(ref _ControlsState, STATE_CONTROLS_CREATING, STATE_NONE) == STATE_NONE)
            {
                try
                {
                    // Automatic scaling is switched off before any child control is created.
                    base.AutoScaleMode = AutoScaleMode.None;
                    OnCreateControls();
                }
                finally
                {
                    // Set to ready even when OnCreateControls throws, so layout and destruction
                    // still proceed.
                    Interlocked.Exchange(ref _ControlsState, STATE_CONTROLS_READY_TO_LAYOUT);
                }
            }
        }

        protected abstract void OnCreateControls();

        protected abstract void OnDestroyControls();

        protected abstract void OnLayoutControls();

        /// <summary>
        /// OnCreateControls and OnLayoutControls run here, inside the base constructor. Derived
        /// field initializers have already run, but derived constructor bodies have not.
        /// </summary>
        protected UserControlBase()
        {
            SuspendLayoutImpl();

            try
            {
                CreateControls();
                LayoutControls();
            }
            finally
            {
                ResumeLayoutImpl();
            }
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            // Raised after the handle is gone; WinForms also destroys the handle when it recreates
            // it, so this can fire without disposal.
            OnUnloaded();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Raised after base.OnLoad has run the Load event.
            OnLoaded();
        }

        protected virtual void OnLoaded()
        {
            EventHandler h = this.LoadedFiled;
            if (h != null)
            { h(this, new EventArgs()); }
        }

        protected bool IsLayingOutControls
        {
            get
            {
                // CompareExchange with equal values acts as an atomic read of the state.
                return Interlocked.CompareExchange(ref _ControlsState, STATE_CONTROLS_LAYING_OUT, STATE_CONTROLS_LAYING_OUT) == STATE_CONTROLS_LAYING_OUT;
            }
        }

        protected virtual void OnUnloaded()
        {
            EventHandler h = this.UnloadedFiled;
            if (h != null)
            { h(this, EventArgs.Empty); }
        }

        private void CheckDestroyControls()
        {
                // OnDestroyControls runs only from the ready state; a control in any other state
                // is disposed without it.
                if (Interlocked.CompareExchange(ref _ControlsState,
                    STATE_CONTROLS_DESTROYING, STATE_CONTROLS_READY_TO_LAYOUT) == STATE_CONTROLS_READY_TO_LAYOUT)
                {
                    this.OnDestroyControls();
                    // Throws if the state is no longer destroying when OnDestroyControls returns.
                    if (Interlocked.CompareExchange(ref _ControlsState, STATE_CONTROLS_DESTROYED, STATE_CONTROLS_DESTROYING) != STATE_CONTROLS_DESTROYING)
                    { throw new InvalidOperationException(); }
                }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Child teardown happens before base.Dispose releases the router and the control.
                this.CheckDestroyControls();
            }
            base.Dispose(disposing);
        }
    }
}
