using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Modules.Modules.InputElements.Providers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Providers;
using System;
using System.Collections;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using UtilitiesEvents = Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.Modules.InputElements
{
    /// <summary>
    /// Adapter-like implementation for <see cref="IInputElement"/>.
    /// </summary>
    internal class InputElementViewController : Disposable, IVisualController
    {
        private int _ButtonClickState;
        private IInputElement _Element;
        private Control _Header;
        private IItemProviderAdapter _ItemProviderAdapter;
        private IItemsSourceAdapter _ItemsSourceAdapter;
        private Vellalor.digiTICKET.Modules.Modules.InputElements.Adapters.IValueAsStringAdapter _ValueAsStringAdapter;
        private Control _View;
        private int _ViewValueChangeState;

        /// <overloads>
        /// Occurs when this instance is disposed.
        /// </overloads>
        /// <summary>
        /// Occurs when this instance is disposed.
        /// </summary>
        public event EventHandler Disposed;

        public ControllerStates ControllerState
        {
            get { return IsDisposed ? ControllerStates.ControllerDisposeBegin | ControllerStates.ControllerDisposeEnd : IsDisposing ? ControllerStates.ControllerDisposeBegin : ControllerStates.None; }
        }

        /// <summary>
        /// Gets or sets the boundaries of the view.
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                // Each accessor that touches the control calls itself again through Invoke when
                // off the UI thread. The recursive call then runs on the UI thread, where
                // InvokeRequired is false, and it reads the control directly.
                return (_View.InvokeRequired) ? (Rectangle)_View.Invoke(new Func<Rectangle>(() => Bounds)) : _View.Bounds;
            }
            set
            {
                if (_View.InvokeRequired)
                {
                    _View.Invoke(new Action(() => Bounds = value));
                }
                else
                {
                    _View.Bounds = value;
                }
            }
        }

        public bool Enabled
        {
            get
            {
                bool enabled = false;

                // Complex controls report editability through IComplexControl instead of Enabled,
                // and this check is made before any thread marshalling. If the view does not
                // implement the interface, the getter returns false.
                if (_Element.ControlType == ControlType.Complex)
                {
                    IComplexControl complexControl = _View as IComplexControl;
                    if (complexControl != null)
                    {
                        enabled = complexControl.IsEditable;
                    }
                }
                else if (_View.InvokeRequired)
                {
                    enabled = (bool)_View.Invoke(new Func<bool>(() => Enabled));
                }
                else
                {
                    enabled = _View.Enabled;
                }

                return enabled;
            }
            set
            {
                // For complex controls, only IsEditable changes; the header is left as it is. For
                // other controls, the header is enabled or disabled along with the view.
                if (_Element.ControlType == ControlType.Complex)
                {
                    IComplexControl complexControl = _View as IComplexControl;
                    if (complexControl != null)
                    {
                        complexControl.IsEditable = value;
                    }
                }
                else if (_View.InvokeRequired)
                {
                    _View.Invoke(new Action(() => Enabled = value));
                }
                else
                {
                    _View.Enabled = value;

                    if (Header != null)
                    {
                        Header.Enabled = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a font with which to draw the inner content of a <see cref="Control"/>.
        /// </summary>
        public Font Font
        {
            get
            {
                return (_View.InvokeRequired) ? (Font)_View.Invoke(new Func<Font>(() => Font)) : _View.Font;
            }
            set
            {
                if (_View.InvokeRequired)
                {
                    _View.Invoke(new Action(() => Font = value));
                }
                else
                {
                    _View.Font = value;
                }
            }
        }

        /// <summary>
        /// Gets the foreground color of the <see cref="Control"/>.
        /// </summary>
        public Color ForeColor
        {
            get
            {
                return (_View.InvokeRequired) ? (Color)_View.Invoke(new Func<Color>(() => ForeColor)) : _View.ForeColor;
            }
            set
            {
                if (_View.InvokeRequired)
                {
                    _View.Invoke(new Action(() => ForeColor = value));
                }
                else
                {
                    _View.ForeColor = value;
                }
            }
        }

        public Control Header
        {
            get
            {
                return _Header;
            }
        }

        public string HeaderText
        {
            get
            {
                // A missing header yields an empty string without a UI-thread round trip. The
                // header is marshalled through the view's thread, so both must have been created
                // on the same thread.
                return (_Header == null) ? string.Empty : (_View.InvokeRequired) ? (string)_View.Invoke(new Func<string>(() => HeaderText)) : _Header.Text;
            }
            set
            {
                if (_Header != null)
                {
                    if (_View.InvokeRequired)
                    {
                        _View.Invoke(new Action(() => HeaderText = value));
                    }
                    else
                    {
                        _Header.Text = value;
                    }
                }
            }
        }

        public decimal Increment
        {
            get
            {
                // Increment, Maximum and Minimum cast the view to NumericUpDown. Calling them on
                // any other kind of view throws InvalidCastException.
                return (_View.InvokeRequired) ? (decimal)_View.Invoke(new Func<decimal>(() => Increment)) : ((NumericUpDown)_View).Increment;
            }
            set
            {
                if (_View.InvokeRequired)
                {
                    _View.Invoke(new Action(() => Increment = value));
                }
                else
                {
                    ((NumericUpDown)_View).Increment = value;
                }
            }
        }

        public IAssociatedItemProvider ItemProvider
        {
            get
            {
                return _ItemProviderAdapter.ItemProvider;
            }
            set
            {
                _ItemProviderAdapter.ItemProvider = value;
            }
        }

        public IEnumerable ItemsSource
        {
            get
            {
                return _ItemsSourceAdapter.ItemsSource;
            }
            set
            {
                _ItemsSourceAdapter.ItemsSource = value;
            }
        }

        public decimal Maximum
        {
            get
            {
                return (_View.InvokeRequired) ? (decimal)_View.Invoke(new Func<decimal>(() => Maximum)) : ((NumericUpDown)_View).Maximum;
            }
            set
            {
                if (_View.InvokeRequired)
                {
                    _View.Invoke(new Action(() => Maximum = value));
                }
                else
                {
                    ((NumericUpDown)_View).Maximum = value;
                }
            }
        }

        public decimal Minimum
        {
            get
            {
                return (_View.InvokeRequired) ? (decimal)_View.Invoke(new Func<decimal>(() => Minimum)) : ((NumericUpDown)_View).Minimum;
            }
            set
            {
                if (_View.InvokeRequired)
                {
                    _View.Invoke(new Action(() => Minimum = value));
                }
                else
                {
                    ((NumericUpDown)_View).Minimum = value;
                }
            }
        }

        /// <summary>
        /// Gets the internal name value of a <see cref="Control"/>.
        /// </summary>
        public string Name
        {
            get
            {
                return (_View.InvokeRequired) ? (string)_View.Invoke(new Func<string>(() => Name)) : _View.Name;
            }
            set
            {
                if (_View.InvokeRequired)
                {
                    _View.Invoke(new Action(() => Name = value));
                }
                else
                {
                    // Null is stored as an empty string, so the getter never hands null back to
                    // callers.
                    _View.Name = value ?? string.Empty;
                }
            }
        }

        public string Text
        {
            get
            {
                return (_View.InvokeRequired) ? (string)_View.Invoke(new Func<string>(() => Text)) : _View.Text;
            }
            set
            {
                if (_View.InvokeRequired)
                {
                    _View.Invoke(new Action(() => Text = value));
                }
                else
                {
                    _View.Text = value ?? string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the text associated with the value adapter of the view.
        /// </summary>
        public string Value
        {
            get
            {
                return _ValueAsStringAdapter.Value;
            }
            set
            {
                _ValueAsStringAdapter.Value = value;
            }
        }

        public bool Visible
        {
            get
            {
                return (_View.InvokeRequired) ? (bool)_View.Invoke(new Func<bool>(() => Visible)) : _View.Visible;
            }
            set
            {
                if (_View.InvokeRequired)
                {
                    _View.Invoke(new Action(() => Visible = value));
                }
                else
                {
                    _View.Visible = value;

                    if (_Header != null)
                    {
                        _Header.Visible = value;
                    }
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InputElementViewController" /> class.
        /// </summary>
        /// <param name="element">
        /// The <see cref="IInputElement"/> for which to adapt.
        /// </param>
        /// <exceptions>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="element"/> is a <b>null</b> (<b>Nothing</b> in Visual Basic) reference.
        /// </exception>
        /// </exceptions>
        public InputElementViewController([NotNull] IInputElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            _Element = element;

            Control header;

            if (HeaderProvider.Default.TryGetItem(element, out header))
            {
                _Header = header;
            }

            _View = InputElementViewProvider.Default.GetItem(element);

            // Adapters are looked up only for the uses flagged in Utilization. If a flag is
            // absent, the matching field stays null, and ItemsSource, ItemProvider or Value will
            // throw NullReferenceException when accessed.
            if ((element.Utilization & InputElementUtilization.ItemsSource) != 0)
            {
                _ItemsSourceAdapter = _View.FindExtension<IItemsSourceAdapter>();

                _ItemProviderAdapter = _View.FindExtension<IItemProviderAdapter>();
            }

            if ((element.Utilization & InputElementUtilization.Value) != 0)
            {
                _ValueAsStringAdapter = _View.FindExtension<Adapters.IValueAsStringAdapter>();

                // The view is seeded from the element before ValueChanged is subscribed. This
                // keeps the initial assignment from being written back to the element.
                string value = element.Value;

                _ValueAsStringAdapter.Value = value;

                _ValueAsStringAdapter.ValueChanged += OnViewValueChanged;
            }

            // Only Button elements subscribe to Click. TryDestroyView still unsubscribes for every
            // view, which is harmless when no handler was attached.
            if (element.ControlType == ControlType.Button)
            {
                _View.Click += this.OnButtonClick;
            }
        }

        // if the view was created, then allow it to be destroyed
        /// <summary>
        /// Attempts to destroy the managed view associated with this management extension.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the managed view was present and destroyed; otherwise <b>false</b>.
        /// </returns>
        public bool TryDestroyView()
        {
            bool result = false;

            // Each field is swapped to null atomically before disposal, so a second call to
            // TryDestroyView, for example from Dispose, finds null and disposes nothing twice. The
            // empty using block just disposes the value, and it tolerates null.
            using (Interlocked.Exchange(ref _ItemsSourceAdapter, null))
            {
            }

            using (Interlocked.Exchange(ref _ItemProviderAdapter, null))
            {
            }

            var view = Interlocked.Exchange(ref _View, null);

            // The view is disposed in finally, so it is released even if unhooking Click throws.
            try
            {
                if (view != null)
                {
                    result = true;
                    view.Click -= this.OnButtonClick;
                }
            }
            finally
            {
                if (view != null) view.Dispose();
            }

            // The header is disposed after the view. Once this runs, HeaderText returns empty and
            // header updates are ignored.
            using (Interlocked.Exchange(ref _Header, null))
            {
            }

            return result;
        }

        /// <summary>
        /// Attempts to retrieves a visual representation of this instance, but does not create one from scratch.
        /// </summary>
        /// <param name="result">
        /// The visual of this instance, if created; otherwise <b>null</b> (<b>Nothing</b> in Visual Basic) reference.
        /// </param>
        /// <returns>
        /// Always <b>true</b>.
        /// </returns>
        /// <remarks>
        /// If this function returns <b>true</b> , it does <b>not</b> guarantee that <paramref name="result"/> is <b>true</b> .
        /// Calls to mangeable members must protect against the case where <paramref name="result"/> is <b>null</b> (<b>Nothing</b> in Visual Basic)
        /// reference.
        /// </remarks>
        public bool TryGetExistingView(out Control result)
        {
            // This can return null after TryDestroyView, which is why the method always returns
            // true and callers must check the result.
            result = _View;

            return true;
        }

        // return whether the view exists or can be created
        /// <summary>
        /// Attempts to retrieve a visual representation of this instance, and should a visual not exist then attempty to
        /// create one.
        /// </summary>
        /// <param name="context">
        /// The <see cref="ViewContext"/> associated with the view.
        /// </param>
        /// <param name="result">
        /// The visual of this instance; otherwise <b>null</b> (<b>Nothing</b> in Visual Basic) reference.
        /// </param>
        /// <returns>
        /// <b>true</b> if the object exists or can be created; otherwise <b>false</b>.
        /// </returns>
        /// <remarks>
        /// If this function returns <b>true</b> , it does <b>not</b> guarantee that <paramref name="result"/> is <b>true</b> .
        /// Calls to mangeable members must protect against the case where <paramref name="result"/> is <b>null</b> (<b>Nothing</b> in Visual Basic)
        /// reference.
        /// </remarks>
        public bool TryGetOrCreateView(ViewContext context, out Control result)
        {
            result = null;

            // A disposed instance never hands out a view. During disposal, an existing view is
            // still returned, but a missing one is not re-created.
            if (context != null && !IsDisposed)
            {
                if (_View != null)
                {
                    result = _View;
                }
                else if (!IsDisposing)
                {
                    Control view;

                    if (TryCreateView(context, out view))
                    {
                        // Caching the created view means later calls reuse the same control
                        // instead of creating another.
                        _View = result = view;
                    }
                }
            }

            return (result != null);
        }


        /// <summary>
        /// Reentrancy guard: the flag moves 0 to 1 only when no click is in progress, so a click
        /// raised while triggers are still running is dropped rather than queued. The flag is reset
        /// in the finally block, so a trigger that throws still leaves the button usable.
        /// </summary>
        public void OnButtonClick(object sender, EventArgs e)
        {
            if (Interlocked.CompareExchange(ref _ButtonClickState, 1, 0) == 0)
            {
                try
                {
                    foreach (Trigger trigger in _Element.Triggers)
                    {
                        trigger.Evaluate(null, null);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Handle(ex);
                }
                finally
                {
                    Interlocked.Exchange(ref _ButtonClickState, 0);
                }
            }
        }

        public void OnViewValueChanged(object sender, UtilitiesEvents::ValueChangedEventArgs<string> e)
        {
            // Unlike the button guard, a nested value change throws LockRecursionException instead
            // of being ignored. Setting the element's value must therefore not raise ValueChanged
            // on the same adapter again, or the inner call fails.
            int state = Interlocked.CompareExchange(ref _ViewValueChangeState, 1, 0);

            if (state != 0)
            {
                throw new LockRecursionException();
            }

            try
            {
                // Exceptions from the element are passed to ExceptionHandler rather than rethrown,
                // so a rejected value leaves the view showing the edited text while the element
                // keeps its previous value.
                _Element.Value = e.Value;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            finally
            {
                Interlocked.Exchange(ref _ViewValueChangeState, 0);
            }
        }

        public void SetStatus(InteractionStatuses value)
        {
            // at this point we're initialized, so don't need target context
            Control control;
            // ViewContext.Empty only has to be non-null here. When no view exists, the call
            // returns false and no status is set.
            if (TryGetOrCreateView(ViewContext.Empty, out control))
            {
                control.SetStatus(value);
            }
        }

        private bool TryCreateView([NotNull] ViewContext context, out Control result)
        {
            // No control is built here; success only reflects whether a view is already held. This
            // means a destroyed view is never re-created.
            result = _View;

            return result != null;
        }

        /// <overloads>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </overloads>
        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing">
        /// A value that specifies that this instance is currently disposing.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The value handler is detached before the view is destroyed, so a final
                // ValueChanged from the disposing control cannot write into _Element after it is
                // cleared.
                var valueAsString = Interlocked.Exchange(ref _ValueAsStringAdapter, null);
                if (valueAsString != null)
                {
                    valueAsString.ValueChanged -= OnViewValueChanged;
                }

                TryDestroyView();

                // Any member that reads _Element, such as Enabled or a pending click, will throw
                // NullReferenceException after disposal.
                _Element = null;

                // get the event copy
                var e = Disposed;

                // fire the copy of the event
                // always send empty as there should be no way to dispose with a result value
                if (e != null) e(this, EventArgs.Empty);

                // clear out the original
                Disposed = null;
            }

            base.Dispose(disposing);
        }
    }
}
