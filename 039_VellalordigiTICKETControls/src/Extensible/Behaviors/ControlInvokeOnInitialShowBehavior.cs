/*
 * Runs an action the first time a control is actually shown on screen. A control counts as shown
 * once its handle exists, it has a parent and the window is visible. InitialShowEventHandlerAdd
 * stores the callback and invokes it at once if the control is already shown; otherwise it waits
 * for HandleCreated, ParentChanged, an ancestor's VisibleChanged, or a window-message hook. Each
 * of these handlers removes itself and re-checks, which either fires the callback or sets up the
 * next wait. InitialShowEventHandlerRemove tears down whichever waits are still pending.
 */
using System;
using System.Native;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
	internal partial class ControlInvokeOnInitialShowBehavior<TComponent> :
		InvokeOnInitialShowBehaviorBase<TComponent>
		where TComponent : Control
	{
		private nint _AssociatedObjectHandle;
		/// <summary>
		/// The window message after which the hook re-checks whether the control is shown.
		/// </summary>
		private readonly WM _CheckIsShownOnMessage;
		private EventHandler _EventHandler;
		private EventHandler _HandleCreatedEventHandler;
		private Control _NonVisibleAncestor;
		private EventHandler _ParentChangedEventHandler;
		private System.Runtime.InteropServices.SafeHandle _SafeHook;
		private EventHandler _VisibleChangedEventHandler;

		public ControlInvokeOnInitialShowBehavior(Action parameterlessAction, WM checkIsShownOnMessage)
			: base(parameterlessAction)
		{
			_CheckIsShownOnMessage = checkIsShownOnMessage;
		}

		public ControlInvokeOnInitialShowBehavior(Action<TComponent> action, WM checkIsShownOnMessage)
			: base(action)
		{
			_CheckIsShownOnMessage = checkIsShownOnMessage;
		}

		private void CheckAddInitialShowEventHandler(TComponent component)
		{
			if (GetIsShown(component))
			{
				_EventHandler(component, EventArgs.Empty);
			}
			else
			{
				AddInitialShowEventHandler(component);
			}
		}

		protected override bool GetIsShown([Utilities.Annotations.NotNull] TComponent component)
		{
			if (component == null) { throw new ArgumentNullException("component"); }
			// A disposed control throws instead of reporting false.
			if (component.IsDisposed) { throw new ObjectDisposedException(typeof(ControlInvokeOnInitialShowBehavior<TComponent>).FriendlyName()); }

			// All three must hold. For example, a control with a handle but no parent is not
			// shown, whatever its visibility.
			return (component.IsHandleCreated && (component.Parent != null) && Win32.IsWindowVisible(component.Handle));
		}

		protected override void InitialShowEventHandlerAdd(TComponent component, EventHandler eventHandler)
		{
			_EventHandler = eventHandler;
			CheckAddInitialShowEventHandler(component);
		}

		protected override void InitialShowEventHandlerRemove(TComponent component, EventHandler eventHandler)
		{
			if (_HandleCreatedEventHandler != null)
			{
				((Control)component).HandleCreated -= _HandleCreatedEventHandler;
				_HandleCreatedEventHandler = null;
			}

			if (_ParentChangedEventHandler != null)
			{
				((Control)component).ParentChanged -= _ParentChangedEventHandler;
				_ParentChangedEventHandler = null;
			}

			if (_VisibleChangedEventHandler != null)
			{
				_NonVisibleAncestor.VisibleChanged -= _VisibleChangedEventHandler;
				_VisibleChangedEventHandler = null;
			}

			if (_SafeHook != null)
			{
				_SafeHook.Dispose();
				_SafeHook = null;
			}

			_EventHandler = null;
		}

		/// <summary>
		/// The next hook is called first and its result is returned, so other hooks in the chain
		/// keep working; the message is inspected afterwards.
		/// </summary>
		public IntPtr OnCallWndRetProc(HC code, IntPtr wParam, ref CWPRETSTRUCT lParam)
		{
			IntPtr result = Win32.CallNextHookEx(code, wParam, ref lParam);

			OnMessage(lParam.hWnd, (WM)lParam.Message);

			return result;
		}

		/// <summary>
		/// This is a one-shot handler: it unsubscribes itself and then checks again.
		/// </summary>
		private void OnHandleCreated(object sender, EventArgs e)
		{
			TComponent component = (TComponent)sender;

			((Control)component).HandleCreated -= _HandleCreatedEventHandler;
			_HandleCreatedEventHandler = null;

			CheckAddInitialShowEventHandler(component);
		}

		private void OnMessage(IntPtr hWnd, WM msg)
		{
			// Only this control's handle with the configured message, and only once it is shown,
			// counts. The hook is disposed before the callback runs, so the callback fires only
			// once.
			if ((hWnd == _AssociatedObjectHandle) && (msg == _CheckIsShownOnMessage) && (GetIsShown(Component)))
			{
				_SafeHook.Dispose();
				_SafeHook = null;

				_EventHandler(Component, EventArgs.Empty);
			}
		}

		private void OnParentChanged(object sender, EventArgs e)
		{
			TComponent component = (TComponent)sender;

			((Control)component).ParentChanged -= _ParentChangedEventHandler;
			_ParentChangedEventHandler = null;

			CheckAddInitialShowEventHandler(component);
		}

		private void OnVisibleChanged(Object sender, EventArgs e)
		{
			TComponent component = (TComponent)sender;

			_NonVisibleAncestor.VisibleChanged -= _VisibleChangedEventHandler;
			_VisibleChangedEventHandler = null;

			CheckAddInitialShowEventHandler(component);
		}
	}
}
