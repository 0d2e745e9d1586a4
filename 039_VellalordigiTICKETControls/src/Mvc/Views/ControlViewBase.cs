/*
 * Serves as the base for views built as a user control. The constructor creates the child controls
 * through OnCreateControls and lays them out through OnLayoutControls, both under one layout
 * suspension. _ControlsState moves from none to creating to ready, swings between ready and laying
 * out on each layout, and goes from ready through destroying to destroyed on Dispose. Every move
 * is an Interlocked compare-exchange, so creation and destruction each run at most once and layout
 * never reenters. The abstract members run from the base constructor, before the derived
 * constructor body.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.ViewProviders;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Mvc.Views
{
    /// <summary>
    /// Представляет базовый класс для классов, реализующих в приложении функциональность представления.
    /// </summary>
    public abstract class ControlViewBase : MetroUserControl
    {

        private const int STATE_CONTROLS_CREATING = 1;
        private const int STATE_CONTROLS_DESTROYED = 5;
        private const int STATE_CONTROLS_DESTROYING = 4;
        private const int STATE_CONTROLS_LAYING_OUT = 3;
        private const int STATE_CONTROLS_READY_TO_LAYOUT = 2;
        private const int STATE_NONE = 0;
        /// <summary>
        /// _LayoutRequestCount counts layout requests, including those made while a pass is
        /// running; _SuspendLayoutState is the nesting depth of SuspendLayoutImpl; _Disposing turns
        /// true once destruction starts.
        /// </summary>
        private int _LayoutRequestCount;
        private int _SuspendLayoutState;
        private int _ControlsState;
        private bool _Disposing;

        protected ControlViewBase(ViewContext context)
        {
            SuspendLayoutImpl();
            try
            {
                CreateControls(context);
                LayoutControls();

            }
            finally
            {
                ResumeLayoutImpl();
            }
        }

        public event EventHandler Loaded;

        public event EventHandler Unloaded;

        protected bool IsDesignMode
        {
            get { return ControlExtends.IsDesignMode(this); }
        }

        private void SuspendLayoutImpl()
        {
            // Only the outermost call really suspends, and ResumeLayoutImpl resumes only when the
            // depth returns to zero. For example, the constructor takes the depth to 1 and
            // LayoutControls takes it to 2 and back to 1; only the constructor's resume reaches 0
            // and calls ResumeLayout and PerformLayout.
            if (Interlocked.Increment(ref _SuspendLayoutState) == 1)
                SuspendLayout();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Layout runs before the base raises SizeChanged, and only for views that opt in.
            if (this.LayoutControlOnResize)
                LayoutControls();
            base.OnSizeChanged(e);
        }

        private void ResumeLayoutImpl()
        {
            if (Interlocked.Decrement(ref _SuspendLayoutState) == 0)
            {
                ResumeLayout(false);
                PerformLayout();
            }
        }

        protected virtual Rectangle CalculateTargetBounds()
        {
            return this.ClientRectangle;
        }

        protected void LayoutControls()
        {
            SuspendLayoutImpl();
            try
            {
                // The request is counted before trying to enter. If a pass is already running, for
                // example because OnLayoutControls resized this control and came back through
                // OnSizeChanged, the compare-exchange fails and this count makes the running loop
                // go round once more. In any state other than ready, the request does no layout.
                Interlocked.Increment(ref _LayoutRequestCount);
                if (Interlocked.CompareExchange(ref _ControlsState, STATE_CONTROLS_LAYING_OUT, STATE_CONTROLS_READY_TO_LAYOUT) == STATE_CONTROLS_READY_TO_LAYOUT)
                {
                    try
                    {
                        do
                        {
                            Interlocked.Exchange(ref _LayoutRequestCount, 0);
                            Rectangle targetBounds = CalculateTargetBounds();
                            OnLayoutControls(targetBounds);
                        } while (_LayoutRequestCount > 0);
                    }
                    finally
                    {
                        // Restored in finally so a throwing OnLayoutControls does not leave the
                        // view stuck in laying out.
                        Interlocked.Exchange(ref _ControlsState, STATE_CONTROLS_READY_TO_LAYOUT);
                    }
                }
            }
            finally
            {
                ResumeLayoutImpl();
            }
        }

        private void CreateControls(ViewContext context)
        {
            // Creation runs only from the none state; the ready state is set in finally so layout
            // and destruction stay possible even if OnCreateControls throws.
            if (Interlocked.CompareExchange(ref _ControlsState, STATE_CONTROLS_CREATING, STATE_NONE) == STATE_NONE)
            {
                try
                {
                    this.AutoScaleMode = AutoScaleMode.None;

                    OnCreateControls(context);
                }
                finally
                {
                    Interlocked.Exchange(ref _ControlsState, STATE_CONTROLS_READY_TO_LAYOUT);
                }
            }
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            OnUnloaded();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            OnLoaded();
        }

        protected virtual void OnLoaded()
        {
            EventHandler loaded = Loaded;
            if (loaded != null)
                loaded(this, new EventArgs());
        }

        protected bool IsLayingOutControls
        {
            // Swapping the value for itself is an atomic read that never changes the state.
            get { return (Interlocked.CompareExchange(ref _ControlsState, STATE_CONTROLS_LAYING_OUT, STATE_CONTROLS_LAYING_OUT) == STATE_CONTROLS_LAYING_OUT); }
        }

        protected virtual void OnUnloaded()
        {
            EventHandler unloaded = Unloaded;
            if (unloaded != null)
                unloaded(this, EventArgs.Empty);
        }

        private void CheckDestroyControls()
        {
            // Destruction runs only from ready, so a second Dispose, or one during creation or
            // layout, does nothing. _Disposing is set first so Disposing already reads true inside
            // OnDestroyControls. The state must still be destroying afterwards, or
            // InvalidOperationException is thrown.
            if (Interlocked.CompareExchange(ref _ControlsState, STATE_CONTROLS_DESTROYING, STATE_CONTROLS_READY_TO_LAYOUT) == STATE_CONTROLS_READY_TO_LAYOUT)
            {
                _Disposing = true;
                OnDestroyControls();
                if (Interlocked.CompareExchange(ref _ControlsState, STATE_CONTROLS_DESTROYED, STATE_CONTROLS_DESTROYING) != STATE_CONTROLS_DESTROYING)
                    throw new InvalidOperationException();
            }
        }

        protected abstract bool LayoutControlOnResize { get; }

        protected bool Disposing
        {
            get { return _Disposing || base.Disposing; }
        }

        protected abstract void OnCreateControls(ViewContext context);

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                CheckDestroyControls();
            base.Dispose(disposing);
        }

        protected abstract void OnDestroyControls();

        protected abstract void OnLayoutControls(Rectangle targetBounds);
    }
}
