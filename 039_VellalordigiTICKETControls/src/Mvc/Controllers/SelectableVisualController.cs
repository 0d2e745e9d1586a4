namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
    using System;
    using System.Threading;
    using System.Windows.Forms;
    using Vellalor.digiTICKET.Utilities.Events;

    public abstract class SelectableVisualController<TController, TView> : NestedVisualController<TView>, ISelectableController<TController>, ISelectedView
        where TView : Control
        where TController : INestedController
    {
        #region Member Variables

        /// <summary>
        /// These are the states of the one-time initialisation gates: STATE_NONE is not started,
        /// STATE_SETTING is in progress, and STATE_SET is done.
        /// </summary>
        private const int STATE_NONE = 0;
        private const int STATE_SET = 2;
        private const int STATE_SETTING = 1;

        private int _InitialSelectedControllerState;
        private int _InitialSelectedViewState;
        private TController _SelectedController;
        private EventHandler<ValueChangedEventArgs<INestedController>> _SelectedControllerChanged;
        private Control _SelectedView;

        #endregion

        #region Construction

        protected SelectableVisualController()
        {
        }

        #endregion

        #region Methods

        protected abstract TController GetInitiallySelectedController();

        /// <summary>
        /// Gets the initially selected view (if there is one).
        /// </summary>
        /// <param name="context">The associated context.</param>
        /// <param name="result">Receives the view to select initially.</param>
        /// <returns>true if there is an initially selected view; otherwise, false.</returns>
        protected abstract bool TryGetInitiallySelectedView( ViewContext context, out Control result );

        #endregion

        #region ISelectableVisualController Implementation

        /// <summary>
        /// Invoked when the selected controller has changed.
        /// </summary>
        event EventHandler<ValueChangedEventArgs<INestedController>> ISelectableController.SelectedControllerChanged
        {
            add => _SelectedControllerChanged += value;
            remove => _SelectedControllerChanged -= value;
        }

        /// <summary>
        /// Gets or sets the selected controller.
        /// If no controller was previously set, this will return the initially selected controller.
        /// </summary>
        INestedController ISelectableController.SelectedController
        {
            get => SelectedController;
            set => SelectedController = (TController)value;
        }

        /// <summary>
        /// Invoked when the selected controller has changed.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<TController>> SelectedControllerChanged;

        /// <summary>
        /// Gets or sets the selected controller.
        /// If no controller was previously set, this will return the initially selected controller.
        /// </summary>
        public TController SelectedController
        {
            get
            {
                EnsureSelectedControllerSet();
                return _SelectedController;
            }
            set
            {
                // An explicit assignment before the first read means the initial controller is never loaded.
                Interlocked.CompareExchange( ref _InitialSelectedControllerState, STATE_SET, STATE_NONE );

                if( !Equals( _SelectedController, value ) )
                {
                    TController oldValue = _SelectedController;
                    _SelectedController = value;
                    OnSelectedControllerChanged( oldValue, value );
                }
            }
        }

        /// <summary>
        /// Invoked when the selected view has changed.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<Control>> SelectedViewChanged;

        /// <summary>
        /// Returns the initial view only once, on the first call. Later calls return whatever is
        /// cached, which is null while another caller is still creating it or when no view was
        /// created.
        /// </summary>
        public bool TryGetOrCreateSelectedView( ViewContext context, out Control result )
        {
            EnsureNotDisposed();
            result = null;

            // A null context, or a controller whose dispose has finished, always gives false with
            // no side effects.
            if( context != null )
            {
                if( !IsControllerState( ControllerStates.ControllerDisposeEnd ) )
                {
                    // Only the caller that moves the state from NONE to SETTING asks the subclass
                    // for the view, so it is created at most once.
                    if( Interlocked.CompareExchange( ref _InitialSelectedViewState, STATE_SETTING, STATE_NONE ) == STATE_NONE )
                    {
                        // If disposal has already begun, the state stays at SETTING, so the view
                        // is never created afterwards.
                        if( !IsControllerState( ControllerStates.ControllerDisposeBegin ) )
                        {
                            Control selectedView;
                            if( TryGetInitiallySelectedView( context, out selectedView ) )
                            {
                                _SelectedView = result = selectedView;
                                OnSelectedViewChanged( null, selectedView );
                            }

                            // Set to STATE_SET after the change callback, so OnSelectedViewChanged
                            // sees the gate still open, treats the change as happening during
                            // initialisation and raises no event.
                            Interlocked.Exchange( ref _InitialSelectedViewState, STATE_SET );
                        }
                    }
                    else
                    {
                        result = _SelectedView;
                    }
                }
            }

            return result != null;
        }

        /// <summary>
        /// Resolves the initial controller lazily on first read. Reentrant reads during
        /// GetInitiallySelectedController see the state at SETTING and get the current field value.
        /// </summary>
        private void EnsureSelectedControllerSet()
        {
            EnsureNotDisposed();
            if( Interlocked.CompareExchange( ref _InitialSelectedControllerState, STATE_SETTING, STATE_NONE ) == STATE_NONE )
            {
                // Throws if disposal has begun, and in that case the state stays at SETTING, so
                // the initial controller is never resolved.
                EnsureNotDisposing();
                TController initialController;
                try
                {
                    initialController = GetInitiallySelectedController();
                }
                catch
                {
                    // A failed lookup reopens the gate so a later read tries again.
                    Interlocked.Exchange( ref _InitialSelectedControllerState, STATE_NONE );
                    throw;
                }
                SelectedController = initialController;
                // Marked SET only after the setter has run, so the change made during
                // initialisation raises no events.
                Interlocked.Exchange( ref _InitialSelectedControllerState, STATE_SET );
            }
        }

        /// <summary>
        /// Invoked when the <see cref="SelectedController"/> has changed.
        /// </summary>
        /// <param name="oldValue">Represents the old controller.</param>
        /// <param name="newValue">Represents the new selected controller.</param>
        protected virtual void OnSelectedControllerChanged( TController oldValue, TController newValue )
        {
            // The CompareExchange with SET as both values is an atomic read. Events are suppressed
            // during initialisation and once disposal has begun.
            bool suppressEvents = Interlocked.CompareExchange( ref _InitialSelectedControllerState, STATE_SET, STATE_SET ) != STATE_SET ||
                               IsControllerState( ControllerStates.ControllerDisposeBegin );

            // The previous controller is owned by this one, so replacing it disposes it; callers
            // must not reuse a controller once it has been deselected.
            if( !Equals( oldValue, default( TController ) ) )
            {
                oldValue.Dispose();
            }

            if( !Equals( newValue, default( TController ) ) )
            {
                // Reparents the new controller to this one, whatever its previous owner was.
                newValue.SetParent( this );
            }

            if( !suppressEvents )
            {
                if( SelectedControllerChanged != null )
                    SelectedControllerChanged( this, new ValueChangedEventArgs<TController>( newValue ) );

                if( _SelectedControllerChanged != null )
                    _SelectedControllerChanged( this, new ValueChangedEventArgs<INestedController>( (INestedController)newValue ) );
            }
        }

        /// <summary>
        /// Invoked when the selected view has changed.
        /// </summary>
        /// <param name="oldValue">Represents the old value.</param>
        /// <param name="newValue">Represents the new selected view.</param>
        protected virtual void OnSelectedViewChanged( Control oldValue, Control newValue )
        {
            // This is an atomic read of the view gate; events are suppressed during the initial
            // selection and once disposal has begun.
            bool suppressEvents = Interlocked.CompareExchange( ref _InitialSelectedViewState, STATE_SET, STATE_SET ) != STATE_SET ||
                               IsControllerState( ControllerStates.ControllerDisposeBegin );

            // The replaced view is owned here and is disposed.
            if( oldValue != null )
            {
                oldValue.Dispose();
            }

            if( !suppressEvents )
            {
                if( SelectedViewChanged != null )
                    SelectedViewChanged( this, new ValueChangedEventArgs<Control>( newValue ) );
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// This runs before the base dispose so that the owned child controller is disposed through
        /// OnSelectedControllerChanged. It goes to the field setter directly and does not resolve
        /// an initial controller.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Ensure the selected controller is properly disposed.
            SelectedController = default( TController );
            base.Dispose( disposing );
        }

        #endregion
    }
}
