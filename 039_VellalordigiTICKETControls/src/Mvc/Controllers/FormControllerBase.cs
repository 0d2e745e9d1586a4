using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
    /// <summary>
    /// Controller for a form view. Closing is coordinated by two fields: _IsClosing lets the close
    /// sequence run once, and _InFormClosingCount tells CloseView when the form is already inside
    /// its own FormClosing handler.
    /// </summary>
    public abstract class FormControllerBase : HeaderVisualController, IFormController, ICloseApprover
    {
        private SynchronizedVisualPart<IEnumerable<IVisualToolItem>> _SynchronizedStatusStripItems;
        /// <summary>
        /// Nonzero only while OnFormClosing runs. CloseView then sets the results but skips
        /// view.Close(), because the form is already closing and e.Cancel decides the outcome.
        /// </summary>
        private int _InFormClosingCount;
        /// <summary>
        /// 0 or 1. Close sets it once with CompareExchange, and nothing here resets it to 0, so
        /// Close runs its body at most once per instance.
        /// </summary>
        private int _IsClosing;

        /// <summary>
        /// Occurs when <see cref="IVisualController.View"/> closes.
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// Gets a value indicating whether to close.
        /// </summary>
        public virtual bool CanClose
        {
            get
            {
                // A disposed or disposing view throws here instead of answering false.
                if (IsViewDisposing || IsViewDisposed) throw new ObjectDisposedException("View");
                ICloseApprover closeApprover;
                // False while the view is not created. Otherwise only the first descendant
                // ICloseApprover is asked; with none, closing is allowed.
                return IsViewCreated && (!this.GetDescendants().OfType<ICloseApprover>().TryGetFirst(out closeApprover) || closeApprover.CanClose);
            }
        }

        /// <summary>
        /// Gets the synchronized status strip items.
        /// </summary>
        /// <value>The synchronized status strip items.</value>
        protected SynchronizedVisualPart<IEnumerable<IVisualToolItem>> SynchronizedStatusStripItems
        {
            get
            {
                // Created lazily on first use. Throws once the controller is disposed.
                EnsureSynchronizedStatusStripItems();
                return _SynchronizedStatusStripItems;
            }
        }

        /// <summary>
        /// Occurs when <see cref="StatusStripItems"/> changes.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<IEnumerable<IVisualToolItem>>> StatusStripItemsChanged
        {
            add
            {
                SynchronizedStatusStripItems.PartChanged += value;
            }
            remove
            {
                SynchronizedStatusStripItems.PartChanged -= value;
            }
        }

        /// <summary>
        /// Sets <see cref="StatusStripItems"/>.
        /// </summary>
        /// <param name="values">The values.</param>
        public void SetStatusStripItems(IEnumerable<IVisualToolItem> values)
        {
            SynchronizedStatusStripItems.SetPart(values);
        }

        bool IStatusStripController.TryDestroyStatusStripItems()
        {
            return TryDestroyStatusStripItems();
        }

        /// <summary>
        /// Tries to get the existing <see cref="StatusStripItems"/>.
        /// </summary>
        /// <param name="result">The existing <see cref="StatusStripItems"/>.</param>
        /// <returns>A <see cref="System.Boolean"/> indicating whether the <see cref="StatusStripItems"/> existed.</returns>
        public bool TryGetExistingStatusStripItems(out IEnumerable<IVisualToolItem> result)
        {
            return SynchronizedStatusStripItems.TryGetExistingVisualPart(out result);
        }

        /// <summary>
        /// Tries to get or create the <see cref="StatusStripItems"/>.
        /// </summary>
        /// <param name="context">The <see cref="ViewContext"/>.</param>
        /// <param name="result">The <see cref="StatusStripItems"/>.</param>
        /// <returns>A <see cref="System.Boolean"/> indicating whether the <see cref="StatusStripItems"/> were successfully created.</returns>
        public bool TryGetOrCreateStatusStripItems(ViewContext context, out IEnumerable<IVisualToolItem> result)
        {
            return SynchronizedStatusStripItems.TryGetOrCreateVisualPart(context, out result);
        }

        /// <summary>
        /// Destroys the <see cref="StatusStripItems"/>.
        /// </summary>
        /// <param name="values">The <see cref="StatusStripItems"/> to destroy.</param>
        protected virtual void DestroyStatusStripItems([NotNull] IEnumerable<IVisualToolItem> values)
        {
            // The base only checks for null. Overrides release the items.
            if (values == null) throw new ArgumentNullException("values");
        }

        private void EnsureSynchronizedStatusStripItems()
        {
            EnsureNotDisposed();
            if (_SynchronizedStatusStripItems == null)
            {
                // Checked only when creating, so an existing instance stays reachable during
                // disposal and can still be destroyed.
                EnsureNotDisposing();
                _SynchronizedStatusStripItems = new SynchronizedVisualPart<IEnumerable<IVisualToolItem>>(
                    IsControllerState,
                    TryCreateStatusStripItems,
                    DestroyStatusStripItems);
            }
        }

        /// <summary>
        /// Tries to destroy the <see cref="StatusStripItems"/>.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the <see cref="StatusStripItems"/> existed and were successfully disposed; otherwise, <c>false</c>.
        /// </returns>
        protected bool TryDestroyStatusStripItems()
        {
            // Returns false without creating the part when it was never created.
            return _SynchronizedStatusStripItems != null && _SynchronizedStatusStripItems.TryDestroyVisualPart();
        }

        protected abstract bool TryCreateStatusStripItems(ViewContext context, out IEnumerable<IVisualToolItem> result);

        /// <summary>
        /// Gets a value indicating whether <see cref="View"/> is closing.
        /// </summary>
        protected bool IsClosing
        {
            get
            {
                return (_IsClosing == 1);
            }
        }

        /// <summary>
        /// Initializes a new <see cref="FormControllerBase"/>.
        /// </summary>
        protected FormControllerBase()
        {
        }

        /// <summary>
        /// Initializes a new <see cref="FormControllerBase"/>.
        /// </summary>
        /// <param name="parent">The parent <see cref="IController"/>.</param>
        protected FormControllerBase([NotNull] IController parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Closes this <see cref="FormControllerBase"/> and it's <see cref="IVisualController.View"/>.
        /// </summary>
        public void Close()
        {
            DebugX.WriteLine("{0}.Close - Begin", GetType().FriendlyName());
            // A plain Close has no result and counts as cancelled.
            Close(null, DialogResult.Cancel);
            DebugX.WriteLine("{0}.Close - End", GetType().FriendlyName());
        }

        /// <summary>
        /// Tries to invoke this <see cref="IFormController"/>.
        /// </summary>
        /// <typeparam name="TOut">The <see cref="Type"/> of the result.</typeparam>
        /// <param name="context">The <see cref="ViewContext"/>.</param>
        /// <param name="args">The args for <see cref="View"/>.</param>
        /// <param name="error">The <see cref="Exception"/> thrown while invoking this <see cref="IFormController"/> if it failed; otherwise, <c>null.</c></param>
        /// <param name="result">The result for this <see cref="IFormController"/> if it succeeded; otherwise, <c>null.</c></param>
        /// <returns><c>true</c> if this <see cref="IFormController"/> succeeded with a valid result.</returns>
        public virtual bool TryInvoke<TOut>(ViewContext context, object[] args, out Exception error, out TOut result)
        {
            bool succeeded = false;
            if (UiThread.InvokeRequired)
            {
                // Runs the whole call on the UI thread; the out values come back from there.
                succeeded = UiThread.Invoke(TryInvoke<TOut>, context, args,out error, out result);
            }
            else
            {
                error = null;
                result = default(TOut);
                // A controller shows its view only once: a view that exists, is being built or is
                // disposed is reported through error rather than thrown.
                if (this.IsViewDisposing || this.IsViewDisposed)
                {
                    error = new ObjectDisposedException("View");
                }
                else if (this.IsViewCreating)
                {
                    error = new InvalidOperationException("View is currently being created");
                }
                else if (this.IsViewCreated)
                {
                    error = new InvalidOperationException("View has already been created");
                }
                else
                {
                    try
                    {
                        FormViewBase view;
                        if (TryGetOrCreateView(context, out view))
                        {
                            ApplyArgsToView(view, args);
                            Form owner;
                            // Owner order: the form of context.Owner, else the first open form,
                            // else no owner. ShowDialog blocks until the form closes.
                            DialogResult dialogResult = context != null && context.Owner != null
                                ? view.ShowDialog(context.Owner.FindForm())
                                : (owner = Application.OpenForms.Cast<Form>().FirstOrDefault()) != null
                                  ? view.ShowDialog(owner)
                                  : view.ShowDialog();
                            // Only OK or Yes count as success. Any other result returns false with
                            // error null and result left at default.
                            if (dialogResult == DialogResult.OK || dialogResult == DialogResult.Yes)
                            {
                                // If view.Result is not a TOut, the cast throws and the exception
                                // is returned through error.
                                result = (TOut)view.Result;
                                succeeded = true;
                            }
                        }
                        else
                        {
                            // Creation failure yields an exception with no message.
                            error = new InvalidOperationException();
                        }
                    }
                    catch (Exception exception)
                    {
                        error = exception;
                        succeeded = false;
                    }
                }
            }
            return succeeded;
        }

        /// <summary>
        /// Tries to get the existing <see cref="View"/>.
        /// </summary>
        /// <param name="result">The existing <see cref="View"/>.</param>
        /// <returns>A <see cref="bool"/> indicating whether the <see cref="View"/> existed.</returns>
        public bool TryGetExistingView(out FormViewBase result)
        {
            Control control;
            // A view that exists but is not a FormViewBase counts as absent.
            result = TryGetExistingView(out control) ? control as FormViewBase : null;
            return result != null;
        }

        /// <summary>
        /// Tries to get or create the <see cref="View"/>.
        /// </summary>
        /// <param name="context">The <see cref="ViewContext"/>.</param>
        /// <param name="result">The <see cref="View"/>.</param>
        /// <returns>A <see cref="bool"/> indicating whether the <see cref="View"/> was successfully created.</returns>
        public bool TryGetOrCreateView(ViewContext context, out FormViewBase result)
        {
            Control control;
            result = TryGetOrCreateView(context, out control) ? control as FormViewBase : null;
            return result != null;
        }

        /// <summary>
        /// Applies the args to the <see cref="View"/>.
        /// </summary>
        /// <param name="view">The <see cref="FormViewBase"/>.</param>
        /// <param name="args">The args for <see cref="View"/>.</param>
        protected virtual void ApplyArgsToView([NotNull] FormViewBase view, object[] args)
        {
            if (view == null) throw new ArgumentNullException("view");
            view.Args = args;
        }

        /// <summary>
        /// Closes this <see cref="FormControllerBase"/> and it's <see cref="IVisualController.View"/>, if <see cref="CanClose"/>.
        /// </summary>
        protected void CheckClose()
        {
            if (CanClose) Close();
        }

        /// <summary>
        /// Closes this <see cref="FormControllerBase"/> and it's <see cref="IVisualController.View"/>.
        /// </summary>
        /// <param name="result">The result for this <see cref="FormControllerBase"/>.</param>
        /// <param name="dialogResult">The <see cref="DialogResult"/> for <see cref="View"/>.</param>
        protected virtual void Close(object result, DialogResult dialogResult)
        {
            // Only the first caller passes, so a Close re-entered through OnFormClosing or raised
            // from another thread does nothing.
            if (Interlocked.CompareExchange(ref _IsClosing, 1, 0) == 0)
            {
                // Runs before the view closes, so a descendant approver is closed first.
                OnClosing(result, dialogResult);
                FormViewBase view;
                if (TryGetExistingView(out view))
                {
                    CloseView(view, result, dialogResult);
                }
                else
                {
                    // With no view there will be no FormClosed event, so Closed is raised here
                    // instead.
                    OnClosed();
                }
            }
        }

        private void CloseView([NotNull] FormViewBase view, object result, DialogResult dialogResult)
        {
            if (view == null) throw new ArgumentNullException("view");
            if (view.InvokeRequired)
            {
                // Form members must be set on the thread that owns the form.
                view.Invoke(new Action<FormViewBase, object, DialogResult>(CloseView), view, result, dialogResult);
            }
            else
            {
                view.Result = result;
                view.DialogResult = dialogResult;
                // Inside FormClosing the form is already closing, so calling Close again is
                // skipped.
                if (_InFormClosingCount == 0) view.Close();
            }
        }

        /// <summary>
        /// Destroys <see cref="View"/>.
        /// </summary>
        /// <param name="value">The <see cref="Control"/> to destroy.</param>
        protected sealed override void DestroyView(Control value)
        {
            DestroyView((FormViewBase)value);
        }

        /// <summary>
        /// Destroys the <see cref="View"/>.
        /// </summary>
        /// <param name="value">The <see cref="FormViewBase"/> to destroy.</param>
        protected virtual void DestroyView([NotNull] FormViewBase value)
        {
            if (value == null) throw new ArgumentNullException("value");
            // Mirrors the subscriptions made in TryCreateViewImpl, so a destroyed view no longer
            // calls back.
            value.FormClosing -= OnFormClosing;
            value.FormClosed -= OnFormClosed;
            base.DestroyView(value);
        }

        /// <summary>
        /// Called when <see cref="Closed"/> is invoked.
        /// </summary>
        protected virtual void OnClosed()
        {
            // Copying to a local keeps a concurrent unsubscribe from nulling the delegate between
            // the check and the call.
            var temp = Closed;
            if (temp != null) temp(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called when closing this <see cref="FormControllerBase"/> and it's <see cref="View"/>.
        /// </summary>
        /// <param name="result">The result for this <see cref="FormControllerBase"/>.</param>
        /// <param name="dialogResult">The <see cref="DialogResult"/> for the <see cref="View"/>.</param>
        protected virtual void OnClosing(object result, DialogResult dialogResult)
        {
            ICloseApprover closeApprover;
            // Same first-approver rule as CanClose.
            if (this.GetDescendants().OfType<ICloseApprover>().TryGetFirst(out closeApprover))
            {
                closeApprover.Close();
            }
        }

        /// <summary>
        /// Called when <see cref="IController.ControllerState"/> changes.
        /// </summary>
        /// <param name="oldValue">The old state.</param>
        /// <param name="newValue">The new state.</param>
        protected override void OnControllerStateChanged(int oldValue, int newValue)
        {
            var newState = (ControllerStates)newValue;
            // Acts only between the start and end of disposal: the status strip items are
            // destroyed before base handling runs.
            if ((newState & ControllerStates.ControllerDisposeBegin) == ControllerStates.ControllerDisposeBegin
                && (newState & ControllerStates.ControllerDisposeEnd) == 0)
            {
                if (_SynchronizedStatusStripItems != null) _SynchronizedStatusStripItems.TryDestroyVisualPart();
            }
            base.OnControllerStateChanged(oldValue, newValue);
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // Closed is raised before the view is destroyed, so handlers can still reach it.
            OnClosed();
            TryDestroyView();
        }

        private void OnFormClosing(object sender, CancelEventArgs e)
        {
            // Lets CloseView, reached through Close, know the form is already closing.
            Interlocked.Increment(ref _InFormClosingCount);
            try
            {
                // A close started by the form itself, such as the window's close button, asks the
                // approvers. If they agree, Close sets _IsClosing.
                if (Interlocked.CompareExchange(ref _IsClosing, 0, 0) == 0 && CanClose)
                {
                    // Keeps a result the form has already set on itself.
                    var view = sender as FormViewBase;
                    if (view != null && view.DialogResult != DialogResult.None) Close(view.Result, view.DialogResult);
                    else Close();
                }
                // Cancels the form close unless the controller is now closing, e.g. when an
                // approver refused.
                e.Cancel = _IsClosing == 0;
            }
            finally
            {
                Interlocked.Decrement(ref _InFormClosingCount);
            }
        }

        /// <summary>
        /// Shows this <see cref="IFormController"/>'s <see cref="View"/> as a popup.
        /// </summary>
        /// <param name="context">The <see cref="ViewContext"/>.</param>
        /// <param name="args">The args for <see cref="View"/>.</param>
        /// <exception cref="ObjectDisposedException"><see cref="View"/> is disposed.</exception>
        /// <exception cref="InvalidOperationException">The <see cref="View"/> has already been created.</exception>
        public void Show(ViewContext context, params object[] args)
        {
            if (UiThread.InvokeRequired)
            {
                UiThread.Invoke(Show, context, args);
            }
            else
            {
                // These checks run outside the try, so they throw to the caller. Failures during
                // creation or showing go to ExceptionHandler instead.
                if (this.IsViewDisposing || this.IsViewDisposed) throw new ObjectDisposedException("View");
                if (this.IsViewCreating) throw new InvalidOperationException("View is currently being created");
                if (this.IsViewCreated) throw new InvalidOperationException("View has already been created");
                try
                {
                    FormViewBase view;
                    if (TryGetOrCreateView(context, out view))
                    {
                        ApplyArgsToView(view, args);
                        if (context != null && context.Owner != null)
                        {
                            // Modeless. Unlike TryInvoke, there is no fallback to the first open
                            // form as owner.
                            view.Show(context.Owner.FindForm());
                        }
                        else
                        {
                            view.Show();
                        }
                    }
                    else
                    {
                        throw new InvalidOperationException("Unable to create view");
                    }
                }
                catch (Exception exception)
                {
                    ExceptionHandler.Handle(exception);
                }
            }
        }

        /// <summary>
        /// Tries to create <see cref="View"/> if it isn't created.
        /// </summary>
        /// <param name="context">The <see cref="ViewContext"/>.</param>
        /// <param name="result">The <see cref="View"/>.</param>
        /// <returns>
        ///     <c>true</c> if <see cref="View"/> is not disposed and was created; otherwise, <c>false</c>.
        /// </returns>
        protected abstract bool TryCreateView(ViewContext context, out FormViewBase result);

        /// <summary>
        /// Tries to create <see cref="View"/> if it isn't created.
        /// </summary>
        /// <param name="context">The <see cref="ViewContext"/>.</param>
        /// <param name="result">The <see cref="View"/>.</param>
        /// <returns>
        ///     <c>true</c> if <see cref="View"/> is not disposed and was created; otherwise, <c>false</c>.
        /// </returns>
        protected sealed override bool TryCreateView(ViewContext context, out Control result)
        {
            return TryCreateViewImpl(context, out result);
        }

        private bool TryCreateViewImpl(ViewContext context, out Control result)
        {
            result = null;
            FormViewBase view;
            if (TryCreateView(context, out view))
            {
                Control header;
                // Header and toolbar items are optional: when they can't be obtained, the view
                // properties stay unset.
                if (TryGetOrCreateHeader(context, out header)) view.Header = header;
                IEnumerable<IVisualToolItem> visualToolItems;
                if (TryGetOrCreateToolBarItems(context, out visualToolItems)) view.ToolBarItemsSource = visualToolItems;
                // Unsubscribed again in DestroyView(FormViewBase).
                view.FormClosing += OnFormClosing;
                view.FormClosed += OnFormClosed;
                result = view;
            }
            return result != null;
        }
    }
}
