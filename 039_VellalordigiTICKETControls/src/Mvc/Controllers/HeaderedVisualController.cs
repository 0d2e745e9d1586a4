/*
 * Adds a lazily built header, menu items and tool bar items to a visual controller and tracks
 * their life cycle in one flags value. Each part is created on first read through its Ensure
 * method and a virtual factory. It is destroyed through a wrapper that sets Begin and End dispose
 * flags around the virtual destroy method, and Dispose runs these wrappers before the base. The
 * low bits of ControllerState mirror the base class's VisualControllerStates, and changes pass
 * both ways through OnVisualControllerStateChanged and OnHeaderedControllerStateChanged. Setting
 * Header, MenuItems or ToolBarItems destroys the old value, rewrites that part's flags and raises
 * the matching changed event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Comparers;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
	public abstract class HeaderedVisualController : VisualController, IHeadered
	{
		/// <summary>
		/// 4095 is 0xFFF, the low 12 bits; only these bits of ControllerState are passed to the
		/// base as VisualControllerStates.
		/// </summary>
		private const int VisualControllerStatesMask = 4095;

		private HeaderedVisualControllerStates _ControllerState;
		private object _Header;
		private IEnumerable<IVisualToolItem> _MenuItems;
		private IEnumerable<IVisualToolItem> _ToolBarItems;

		protected HeaderedVisualControllerStates ControllerState
		{
			get { return _ControllerState; }
			set
			{
				// Notifies only when the flags actually differ, so writing the same value again
				// does not reach the base.
				if (_ControllerState != value)
				{
					var oldValue = _ControllerState;
					_ControllerState = value;
					OnHeaderedControllerStateChanged(oldValue, value);
				}
			}
		}

		protected HeaderedVisualController() :
			base() { }

		protected HeaderedVisualController([NotNull] object parent) :
			base(parent) { }

		/// <summary>
		/// Creates the header at most once per created state; a disposed controller is rejected
		/// first by EnsureNotDisposed.
		/// </summary>
		private void EnsureHeader()
		{
			EnsureNotDisposed();

			// The Begin flag makes creation happen once, so a factory that returned null is not
			// asked again. On failure both flags are cleared and the next read retries. For
			// example, a throwing HeaderCreate leaves _Header as it was and the header flags
			// clear.
			if ((_ControllerState & HeaderedVisualControllerStates.HeaderCreateBegin) == 0)
			{
				ControllerState |= HeaderedVisualControllerStates.HeaderCreateBegin;
				try
				{
					_Header = HeaderCreate();
					ControllerState |= HeaderedVisualControllerStates.HeaderCreateEnd;
				}
				catch (Exception e)
				{
					ExceptionHandler.Handle(e);
					ControllerState &= ~(HeaderedVisualControllerStates.HeaderCreateEnd);
					ControllerState &= ~(HeaderedVisualControllerStates.HeaderCreateBegin);
				}
			}
		}

		private void EnsureMenuItems()
		{
			EnsureNotDisposed();

			if ((_ControllerState & HeaderedVisualControllerStates.MenuItemsCreateBegin) == 0)
			{
				ControllerState |= HeaderedVisualControllerStates.MenuItemsCreateBegin;
				try
				{
					var retVal = MenuItemsCreate();
					// ToArray takes a snapshot, so a lazy sequence from MenuItemsCreate is
					// enumerated once and later reads see the same items.
					_MenuItems = retVal != null ? retVal.ToArray() : null;
					ControllerState |= HeaderedVisualControllerStates.MenuItemsCreateEnd;
				}
				catch (Exception e)
				{
					ExceptionHandler.Handle(e);
					ControllerState &= ~(HeaderedVisualControllerStates.MenuItemsCreateEnd);
					ControllerState &= ~(HeaderedVisualControllerStates.MenuItemsCreateBegin);
				}
			}
		}

		private void EnsureToolBarItems()
		{
			EnsureNotDisposed();

			if ((_ControllerState & HeaderedVisualControllerStates.ToolBarItemsCreateBegin) == 0)
			{
				ControllerState |= HeaderedVisualControllerStates.ToolBarItemsCreateBegin;
				try
				{
					var retVal = ToolBarItemsCreate();
					// Same snapshot as for menu items: the factory's sequence is enumerated once
					// here.
					_ToolBarItems = retVal != null ? retVal.ToArray() : null;
					ControllerState |= HeaderedVisualControllerStates.ToolBarItemsCreateEnd;
				}
				catch (Exception e)
				{
					ExceptionHandler.Handle(e);
					ControllerState &= ~(HeaderedVisualControllerStates.ToolBarItemsCreateEnd);
					ControllerState &= ~(HeaderedVisualControllerStates.ToolBarItemsCreateBegin);
				}
			}
		}

		/// <summary>
		/// The default gives no header; subclasses override this to build one on the first read of
		/// Header.
		/// </summary>
		protected virtual object HeaderCreate()
		{
			return null;
		}

		protected virtual void HeaderDestroy(object value)
		{
			// These guards match the wrapper's except for HeaderDisposeBegin, which the wrapper
			// sets before calling here.
			if ((_ControllerState & HeaderedVisualControllerStates.HeaderCreateBegin) == 0)
				throw new InvalidOperationException("Header has not been created");
			else if ((_ControllerState & HeaderedVisualControllerStates.HeaderCreateEnd) == 0)
				throw new InvalidOperationException("Header is currently being created");
			else if ((_ControllerState & HeaderedVisualControllerStates.HeaderDisposeEnd) != 0)
				throw new InvalidOperationException("Header has already been disposed");

			// Only disposable headers need cleanup; any other object is simply dropped.
			var disposable = value as IDisposable;
			if (disposable != null)
				disposable.Dispose();
		}

		private void HeaderDestroyWrapper(object header)
		{
			// Rejects destruction of a header that was never created, is still being created, or
			// whose destruction has started or ended.
			if ((_ControllerState & HeaderedVisualControllerStates.HeaderCreateBegin) == 0)
				throw new InvalidOperationException("Header has not been created");
			else if ((_ControllerState & HeaderedVisualControllerStates.HeaderCreateEnd) == 0)
				throw new InvalidOperationException("Header is currently being created");
			else if ((_ControllerState & HeaderedVisualControllerStates.HeaderDisposeEnd) != 0)
				throw new InvalidOperationException("Header has already been disposed");
			else if ((_ControllerState & HeaderedVisualControllerStates.HeaderDisposeBegin) != 0)
				throw new InvalidOperationException("Header is already being disposed");

			// Errors from HeaderDestroy are handled, and the finally always marks the header
			// disposed, so Dispose does not try again.
			try
			{
				try
				{
					ControllerState |= HeaderedVisualControllerStates.HeaderDisposeBegin;
					HeaderDestroy(header);
				}
				catch (Exception e)
				{
					ExceptionHandler.Handle(e);
				}

			}
			finally
			{
				// Clears the field only if it still holds the destroyed header. When called from
				// the Header setter, the field already holds the new value and keeps it.
				if (object.ReferenceEquals(_Header, header))
					_Header = null;
				ControllerState |= HeaderedVisualControllerStates.HeaderDisposeEnd;
			}
		}

		protected virtual IEnumerable<IVisualToolItem> MenuItemsCreate()
		{
			return null;
		}

		protected virtual void MenuItemsDestroy(IEnumerable<IVisualToolItem> values)
		{
			if ((_ControllerState & HeaderedVisualControllerStates.MenuItemsCreateBegin) == 0)
				throw new InvalidOperationException("Menu items have not been created");
			else if ((_ControllerState & HeaderedVisualControllerStates.MenuItemsCreateEnd) == 0)
				throw new InvalidOperationException("Menu items are currently being created");
			else if ((_ControllerState & HeaderedVisualControllerStates.MenuItemsDisposeEnd) != 0)
				throw new InvalidOperationException("Menu items have already been disposed");

			// Each item is disposed; a null set is allowed and does nothing.
			if (values != null)
				values.ForEach(x => x.Dispose());
		}

		private void MenuItemsDestroyWrapper()
		{
			if ((_ControllerState & HeaderedVisualControllerStates.MenuItemsCreateBegin) == 0)
				throw new InvalidOperationException("Menu items have not been created");
			else if ((_ControllerState & HeaderedVisualControllerStates.MenuItemsCreateEnd) == 0)
				throw new InvalidOperationException("Menu items are currently being created");
			else if ((_ControllerState & HeaderedVisualControllerStates.MenuItemsDisposeEnd) != 0)
				throw new InvalidOperationException("Menu items have already been disposed");
			else if ((_ControllerState & HeaderedVisualControllerStates.MenuItemsDisposeBegin) != 0)
				throw new InvalidOperationException("Menu items are already being disposed");

			// Same pattern as the header wrapper: a failing MenuItemsDestroy is handled, and the
			// items still end up marked disposed.
			try
			{
				try
				{
					ControllerState |= HeaderedVisualControllerStates.MenuItemsDisposeBegin;
					MenuItemsDestroy(_MenuItems);
				}
				catch (Exception e)
				{
					ExceptionHandler.Handle(e);
				}
			}
			finally
			{
				// The field is cleared even if destruction failed, so the old items are not handed
				// out again.
				_MenuItems = null;
				ControllerState |= HeaderedVisualControllerStates.MenuItemsDisposeEnd;
			}
		}

		protected virtual void OnHeaderChanged(object oldValue, object newValue)
		{
			// The old header goes through the wrapper, which sets both header dispose flags; the
			// flags are then rewritten for the new value below.
			if (oldValue != null)
				HeaderDestroyWrapper(oldValue);

			var controllerState = ControllerState;
			// A non-null value counts as fully created. Null clears every header flag, so the next
			// read of Header calls HeaderCreate again; for example, setting null after a header
			// existed also clears the dispose flags the wrapper just set.
			if (newValue != null)
			{
				controllerState &= ~(HeaderedVisualControllerStates.HeaderDisposeBegin | HeaderedVisualControllerStates.HeaderDisposeEnd);
				controllerState |= HeaderedVisualControllerStates.HeaderCreateBegin | HeaderedVisualControllerStates.HeaderCreateEnd;
			}
			else
			{
				controllerState &= ~(HeaderedVisualControllerStates.HeaderDisposeBegin | HeaderedVisualControllerStates.HeaderDisposeEnd);
				controllerState &= ~(HeaderedVisualControllerStates.HeaderCreateBegin | HeaderedVisualControllerStates.HeaderCreateEnd);
			}

			ControllerState = controllerState;

			OnHeaderChanged(new ValueChangedEventArgs(newValue));
		}

		protected virtual void OnHeaderChanged(ValueChangedEventArgs eventArgs)
		{
			var handler = this.HeaderChanged;
			if (handler != null)
				handler(this, eventArgs);
		}

		protected virtual void OnHeaderedControllerStateChanged(HeaderedVisualControllerStates oldValue, HeaderedVisualControllerStates newValue)
		{
			// Passes on only the low 12 bits, so the base sees values within its own state range.
			base.OnVisualControllerStateChanged((VisualControllerStates)((int)oldValue & VisualControllerStatesMask), (VisualControllerStates)((int)newValue & VisualControllerStatesMask));
		}

		protected virtual void OnMenuItemsChanged(IEnumerable<IVisualToolItem> oldValue, IEnumerable<IVisualToolItem> newValue)
		{
			// The old items are disposed through MenuItemsDestroy itself, whose guards require
			// both create flags and no MenuItemsDisposeEnd.
			if (oldValue != null)
				MenuItemsDestroy(oldValue);

			var controllerState = ControllerState;
			if (newValue != null)
			{
				controllerState &= ~(HeaderedVisualControllerStates.MenuItemsDisposeBegin | HeaderedVisualControllerStates.MenuItemsDisposeEnd);
				controllerState |= HeaderedVisualControllerStates.MenuItemsCreateBegin | HeaderedVisualControllerStates.MenuItemsCreateEnd;
			}
			else
			{
				controllerState &= ~(HeaderedVisualControllerStates.MenuItemsDisposeBegin | HeaderedVisualControllerStates.MenuItemsDisposeEnd);
				controllerState &= ~(HeaderedVisualControllerStates.MenuItemsCreateBegin | HeaderedVisualControllerStates.MenuItemsCreateEnd);
			}

			ControllerState = controllerState;

			OnMenuItemsChanged(new ValueChangedEventArgs<IEnumerable<IVisualToolItem>>(newValue));
		}

		protected virtual void OnMenuItemsChanged(ValueChangedEventArgs<IEnumerable<IVisualToolItem>> eventArgs)
		{
			var handler = this.MenuItemsChanged;
			if (handler != null)
				handler(this, eventArgs);
		}

		protected virtual void OnToolBarItemsChanged(ValueChangedEventArgs<IEnumerable<IVisualToolItem>> eventArgs)
		{
			var handler = this.ToolBarItemsChanged;
			if (handler != null)
				handler(this, eventArgs);
		}

		protected virtual void OnToolBarItemsChanged(IEnumerable<IVisualToolItem> oldValue, IEnumerable<IVisualToolItem> newValue)
		{
			// Same rule as for menu items: ToolBarItemsDestroy is called directly and its guards
			// apply to the current flags.
			if (oldValue != null)
				ToolBarItemsDestroy(oldValue);

			var controllerState = ControllerState;
			if (newValue != null)
			{
				controllerState &= ~(HeaderedVisualControllerStates.ToolBarItemsDisposeBegin | HeaderedVisualControllerStates.ToolBarItemsDisposeEnd);
				controllerState |= HeaderedVisualControllerStates.ToolBarItemsCreateBegin | HeaderedVisualControllerStates.ToolBarItemsCreateEnd;
			}
			else
			{
				controllerState &= ~(HeaderedVisualControllerStates.ToolBarItemsDisposeBegin | HeaderedVisualControllerStates.ToolBarItemsDisposeEnd);
				controllerState &= ~(HeaderedVisualControllerStates.ToolBarItemsCreateBegin | HeaderedVisualControllerStates.ToolBarItemsCreateEnd);
			}

			ControllerState = controllerState;

			OnToolBarItemsChanged(new ValueChangedEventArgs<IEnumerable<IVisualToolItem>>(newValue));
		}

		protected override void OnVisualControllerStateChanged(VisualControllerStates oldValue, VisualControllerStates newValue)
		{
			// Keeps the bits selected by HeaderedVisualControllerStates.Mask and takes the rest
			// from the base's new value. The setter then sends the change back through
			// OnHeaderedControllerStateChanged.
			ControllerState = (_ControllerState & HeaderedVisualControllerStates.Mask) | (HeaderedVisualControllerStates)newValue;
		}

		protected virtual IEnumerable<IVisualToolItem> ToolBarItemsCreate()
		{
			return null;
		}

		protected virtual void ToolBarItemsDestroy(IEnumerable<IVisualToolItem> values)
		{
			if ((_ControllerState & HeaderedVisualControllerStates.ToolBarItemsCreateBegin) == 0)
				throw new InvalidOperationException("Tool bar items have not been created");
			else if ((_ControllerState & HeaderedVisualControllerStates.ToolBarItemsCreateEnd) == 0)
				throw new InvalidOperationException("Tool bar items are currently being created");
			else if ((_ControllerState & HeaderedVisualControllerStates.ToolBarItemsDisposeEnd) != 0)
				throw new InvalidOperationException("Tool bar items have already been disposed");

			if (values != null)
				values.ForEach(x => x.Dispose());
		}

		private void ToolBarItemsDestroyWrapper()
		{
			// Rejects destruction of tool bar items that were never created, are still being
			// created, or whose destruction has started or ended.
			if ((_ControllerState & HeaderedVisualControllerStates.ToolBarItemsCreateBegin) == 0)
				throw new InvalidOperationException("Tool bar items have not been created");
			else if ((_ControllerState & HeaderedVisualControllerStates.ToolBarItemsCreateEnd) == 0)
				throw new InvalidOperationException("Tool bar items are currently being created");
			else if ((_ControllerState & HeaderedVisualControllerStates.ToolBarItemsDisposeEnd) != 0)
				throw new InvalidOperationException("Tool bar items have already been disposed");
			else if ((_ControllerState & HeaderedVisualControllerStates.ToolBarItemsDisposeBegin) != 0)
				throw new InvalidOperationException("Tool bar items are already being disposed");

			try
			{
				try
				{
					ControllerState |= HeaderedVisualControllerStates.ToolBarItemsDisposeBegin;
					ToolBarItemsDestroy(_ToolBarItems);
				}
				catch (Exception e)
				{
					ExceptionHandler.Handle(e);
				}
			}
			finally
			{
				_ToolBarItems = null;
				ControllerState |= HeaderedVisualControllerStates.ToolBarItemsDisposeEnd;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Each part is destroyed only if its creation finished and its destruction has not
			// begun. The header goes through Synchronize, so a header that is an ISynchronizable,
			// or a control needing Invoke, is destroyed on its own thread.
			if ((_ControllerState & HeaderedVisualControllerStates.HeaderCreateEnd) != 0 &&
				(_ControllerState & HeaderedVisualControllerStates.HeaderDisposeBegin) == 0)
				Synchronize(_Header, (Action<object>)HeaderDestroyWrapper, _Header);

			if ((_ControllerState & HeaderedVisualControllerStates.MenuItemsCreateEnd) != 0 &&
				(_ControllerState & HeaderedVisualControllerStates.MenuItemsDisposeBegin) == 0)
				MenuItemsDestroyWrapper();

			if ((_ControllerState & HeaderedVisualControllerStates.ToolBarItemsCreateEnd) != 0 &&
				(_ControllerState & HeaderedVisualControllerStates.ToolBarItemsDisposeBegin) == 0)
				ToolBarItemsDestroyWrapper();

			base.Dispose(disposing);
		}

		private static object Synchronize(object host, Delegate method, params object[] args)
		{
			object retVal;
			// Marshals the call: ISynchronizable hosts use InvokeSync, controls needing Invoke use
			// Control.Invoke, and anything else, including null, runs the method directly through
			// reflection on the current thread.
			var synchronizable = host as ISynchronizable;
			if (synchronizable != null)
				retVal = synchronizable.InvokeSync(method, args);
			else
			{
				var control = host as System.Windows.Forms.Control;
				if (control != null && control.InvokeRequired)
					retVal = control.Invoke(method, args);
				else
					retVal = method.Method.Invoke(method.Target, args);
			}

			return retVal;
		}

		public event EventHandler<ValueChangedEventArgs> HeaderChanged;
		public event EventHandler<ValueChangedEventArgs<IEnumerable<IVisualToolItem>>> MenuItemsChanged;
		public event EventHandler<ValueChangedEventArgs<IEnumerable<IVisualToolItem>>> ToolBarItemsChanged;

		public virtual object Header
		{
			get
			{
				// Reading the header triggers HeaderCreate on first use, which is why a null
				// result is stored and returned without a second attempt.
				EnsureHeader();
				return _Header;
			}
			protected set
			{
				// Uses Equals, so an equal but different object is not stored and raises no change
				// event.
				if (!object.Equals(_Header, value))
				{
					var oldValue = _Header;
					_Header = value;
					OnHeaderChanged(oldValue, value);
				}
			}
		}

		public virtual IEnumerable<IVisualToolItem> MenuItems
		{
			get
			{
				EnsureMenuItems();
				return _MenuItems;
			}
			protected set
			{
				// Creates the items first, so the comparison and OnMenuItemsChanged see the
				// factory's items rather than an unset field.
				EnsureMenuItems();
				if (!EnumerableComparer<IVisualToolItem>.IsEqual(_MenuItems, value))
				{
					var oldValue = _MenuItems;
					_MenuItems = value;
					OnMenuItemsChanged(oldValue, value);
				}
			}
		}

		public virtual IEnumerable<IVisualToolItem> ToolBarItems
		{
			get
			{
				EnsureToolBarItems();
				return _ToolBarItems;
			}
			protected set
			{
				// No EnsureToolBarItems here: if the items were never read, _ToolBarItems is null
				// and the new value is compared against null.
				if (!EnumerableComparer<IVisualToolItem>.IsEqual(_ToolBarItems, value))
				{
					var oldValue = _ToolBarItems;
					_ToolBarItems = value;
					OnToolBarItemsChanged(oldValue, value);
				}
			}
		}
	}
}
