/*
 * Runs a modal dialog for a controller and coordinates how it closes. TryInvoke, on the UI thread,
 * briefly allows view creation, shows the dialog built by ViewDialogCreate and hands back its
 * Result when the user confirms. Closing can start from code (Close, CheckClose) or from the form
 * itself through FormClosing, and both paths meet in Close(result, dialogResult). That method acts
 * only once per controller: it closes the first descendant close approver, then closes the view on
 * the view's own context. _IsClosing and _InFormClosingCount are shared by these paths to stop
 * re-entry.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Synchronization;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
	public abstract class DialogController : HeaderedVisualController, IDialogController, ICloseApprover
	{
		/// <summary>
		/// Set only while TryInvoke runs, and reported by CanCreateView, so the View getter can
		/// build the dialog inside that window.
		/// </summary>
		private bool _CanCreateView;
		/// <summary>
		/// Above zero while OnFormClosing runs; CloseView then skips View.Close because the form is
		/// already closing.
		/// </summary>
		private int _InFormClosingCount;
		/// <summary>
		/// Holds 0 or 1. The first Close(result, dialogResult) sets it to 1 through Interlocked,
		/// and nothing here resets it, so a controller closes once.
		/// </summary>
		private int _IsClosing;

		protected override bool CanCreateView
		{
			get { return _CanCreateView; }
		}

		protected bool IsClosing
		{
			get { return _IsClosing == 1; }
		}

		protected DialogController() :
			base() { }

		protected DialogController([NotNull] object parent) :
			base(parent) { }

		public event EventHandler Closed;

		public void Close()
		{
			DebugX.WriteLine("{0}.Close - Begin", GetType().FriendlyName());
			Close(null, DialogResult.Cancel);
			DebugX.WriteLine("{0}.Close - End", GetType().FriendlyName());
		}

		public virtual bool GetCanClose()
		{
			// Guards in order: a view being disposed or already disposed throws, then a view whose
			// creation has not ended.
			if ((ControllerState & (HeaderedVisualControllerStates.ViewDisposeBegin | HeaderedVisualControllerStates.ViewDisposeEnd)) != 0)
				throw new ObjectDisposedException("View");
			else if ((ControllerState & HeaderedVisualControllerStates.ViewCreateEnd) == 0)
				throw new InvalidOperationException("Dialog has not been created");
			else if ((ControllerState & HeaderedVisualControllerStates.ViewCreateBegin) == 0 && (ControllerState & HeaderedVisualControllerStates.ViewCreateEnd) != 0)
				throw new InvalidOperationException("Dialog is being created");

			// The first descendant approver decides; with no approver among the descendants,
			// closing is allowed.
			var tmp = this.GetDescendants().OfType<ICloseApprover>();

			ICloseApprover dialogController;
			return !tmp.TryGetFirst(out dialogController) || dialogController.GetCanClose();
		}

		protected abstract DialogBase ViewDialogCreate();

		public virtual bool TryInvoke<TOut>(object[] args, out TOut result)
		{
			if ((ControllerState & (HeaderedVisualControllerStates.ViewDisposeBegin | HeaderedVisualControllerStates.ViewDisposeEnd)) != 0)
				throw new ObjectDisposedException("View");
			else if ((ControllerState & HeaderedVisualControllerStates.ViewCreateEnd) != 0)
				throw new InvalidOperationException("View has already been created");
			else if ((ControllerState & HeaderedVisualControllerStates.ViewCreateBegin) != 0)
				throw new InvalidOperationException("View is already being created");

			// Re-enters this method on the UI thread with the same args and copies back its out
			// result.
			if (UiThread.InvokeRequired)
			{
				InvokeVal1Out1Delegate<object[], TOut, bool> action = this.TryInvoke;
				return UiThread.Invoke(action, args, out result);
			}

			try
			{
				// Opens the creation window so that reading View can build the dialog. The finally
				// block closes it again even if showing throws.
				_CanCreateView = true;
				var dialog = this.View;
				ApplyArgsToView(dialog, args);

				var dialogResult = dialog.ShowDialog();
				// Only OK or Yes count as success; Cancel or No, for example, give false and
				// default(TOut). A Result that is not a TOut makes the cast throw, and the catch
				// turns that into false.
				if (dialogResult == DialogResult.OK || dialogResult == DialogResult.Yes)
				{
					result = (TOut)dialog.Result;
					return true;
				}

				result = default(TOut);
				return false;
			}
			catch (Exception e)
			{
				result = default(TOut);
				ExceptionHandler.Handle(e);
				return false;
			}
			finally
			{
				_CanCreateView = false;
			}
		}

		public virtual new DialogBase View
		{
			get { return (DialogBase)base.View; }
		}

		protected virtual void ApplyArgsToView(DialogBase view, object[] args)
		{
			view.Args = args;
		}

		protected void CheckClose()
		{
			if (GetCanClose())
				Close();
		}

		protected virtual void Close(object result, DialogResult dialogResult)
		{
			// Only the first caller gets past this line; later calls, including those from
			// OnFormClosing, do nothing.
			if (Interlocked.CompareExchange(ref _IsClosing, 1, 0) == 0)
			{
				OnClosing(result, dialogResult);
				// Without a view there is no FormClosed event to raise Closed, so it is raised
				// here directly.
				if (ViewExists)
					View.Context.InvokeSync((Action<object, DialogResult>)this.CloseView, result, dialogResult);
				else
					OnClosed();
			}
		}

		private void CloseView(object result, DialogResult dialogResult)
		{
			View.Result = result;
			View.DialogResult = dialogResult;
			// Inside FormClosing the form is already closing, so only the result values are set.
			// Otherwise DialogResult is assigned again after View.Close so this value is the one
			// left on the form.
			if (_InFormClosingCount == 0)
			{
				View.Close();
				View.DialogResult = dialogResult;
			}
		}

		protected virtual void OnClosed()
		{
			var handler = this.Closed;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		protected virtual void OnClosing(object result, DialogResult dialogResult)
		{
			ICloseApprover dialogController;
			if (this.GetDescendants().OfType<ICloseApprover>().TryGetFirst(out dialogController))
				dialogController.Close();
		}

		private void OnFormClosed(object sender, FormClosedEventArgs e)
		{
			OnClosed();
		}

		private void OnFormClosing(object sender, CancelEventArgs e)
		{
			Interlocked.Increment(ref _InFormClosingCount);
			try
			{
				// Atomic read of _IsClosing. If code has already started closing, this handler
				// only decides whether to cancel.
				if (Interlocked.CompareExchange(ref _IsClosing, 0, 0) == 0 && GetCanClose())
				{
					// Keeps a result the form has already set on itself.
					var view = sender as DialogBase;
					if (view != null && view.DialogResult != DialogResult.None)
						Close(view.Result, view.DialogResult);
					else
						Close();
				}

				// The form closes only if a Close call has taken effect. For example, an approver
				// refusing in GetCanClose leaves _IsClosing at 0, so the close is cancelled and
				// the dialog stays open.
				e.Cancel = (_IsClosing == 0);
			}
			finally
			{
				Interlocked.Decrement(ref _InFormClosingCount);
			}
		}

		protected sealed override Control ViewControlCreate()
		{
			var retVal = ViewDialogCreate();

			retVal.Header = this.Header;
			// Each OnDispose action undoes one wiring step, so a disposed view drops its header,
			// its menu items and both form handlers.
			retVal.OnDispose.Add(() => retVal.Header = null);

			retVal.MenuItemsSource = this.MenuItems;
			retVal.OnDispose.Add(() => retVal.MenuItemsSource = null);

			retVal.FormClosing += OnFormClosing;
			retVal.OnDispose.Add(() => retVal.FormClosing -= OnFormClosing);

			retVal.FormClosed += OnFormClosed;
			retVal.OnDispose.Add(() => retVal.FormClosed -= OnFormClosed);

			return retVal;
		}

		protected sealed override void ViewControlDestroy(Control value)
		{
			var view = value as DialogBase;
			// Throws for null and also for any control that is not a DialogBase.
			if (view == null)
				throw new ArgumentNullException("value");

			ViewDialogDestroy(view);
		}

		protected virtual void ViewDialogDestroy(DialogBase value)
		{
			base.ViewControlDestroy(value);
		}
	}
}
