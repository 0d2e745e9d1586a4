using System;
using System.Native;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
	/// <summary>
	/// Picks what a not yet shown control waits for: its handle, then a parent, then its own
	/// visibility (raised too when a hidden ancestor shows), and last, for a visible control whose
	/// window is not shown yet, the window message it is checked on.
	/// </summary>
	internal partial class ControlInvokeOnInitialShowBehavior<TComponent>
	{
		private CallWndRetProc _CallWndRetProc;

		private void AddInitialShowEventHandler(TComponent component)
		{
			if (!component.IsHandleCreated)
			{
				_HandleCreatedEventHandler = OnHandleCreated;
				component.HandleCreated += _HandleCreatedEventHandler;
			}
			else if (component.Parent == null)
			{
				_ParentChangedEventHandler = OnParentChanged;
				component.ParentChanged += _ParentChangedEventHandler;
			}
			else if (!component.Visible)
			{
				_NonVisibleAncestor = component;
				_VisibleChangedEventHandler = OnVisibleChanged;
				component.VisibleChanged += _VisibleChangedEventHandler;
			}
			else
			{
				_AssociatedObjectHandle = component.Handle;
				_CallWndRetProc = OnCallWndRetProc;
				_SafeHook = Win32.SetWindowsHookEx(_CallWndRetProc, IntPtr.Zero, Win32.GetCurrentThreadId());
			}
		}
	}
}
