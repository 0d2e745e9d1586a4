/*
 * Keeps a list of view controllers in step with one tool item that is held only through a
 * WeakReference. When a controller is added, it receives the item's alignment, enabled state,
 * image, statuses, text, tooltip, width and visibility. After that, it receives each of these
 * again whenever the item raises the matching change event. Adding the first controller subscribes
 * to those events by name through WeakEventManager. Removing the last one, through Remove, Clear
 * or pruning, unsubscribes them and calls OnBindingIsDead. The list is guarded by _SyncRoot, while
 * the add and remove hooks run outside the lock. Count, enumeration and the update helpers first
 * drop controllers whose IsAlive is false and fire the removal hooks for them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows;

using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding
{
	/// <summary>
	/// Derived bindings extend this by overriding the protected hooks and setters and calling base,
	/// so the standard item events stay subscribed.
	/// </summary>
	internal class VisualToolItemBinding<TVisualToolItem, TViewController>
		: VisualToolItemBinding
		where TVisualToolItem : class, IVisualToolItem
		where TViewController : class, IViewController
	{
		#region Constructors

		public VisualToolItemBinding([NotNull] TVisualToolItem item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			// Only a weak reference is stored, so the binding does not keep the item alive, and
			// every later access goes through TryGetItem.
			_WeakItem = new WeakReference(item);
		}

		#endregion

		#region Constants

		private const string ALIGNMENT_CHANGED = "AlignmentChanged";
		private const string ENABLED_CHANGED = "EnabledChanged";
		private const string IMAGE_CHANGED = "ImageChanged";
		private const string STATUSES_CHANGED = "StatusesChanged";
		private const string TEXT_CHANGED = "TextChanged";
		private const string TOOL_TIP_TEXT_CHANGED = "ToolTipTextChanged";
		private const string VISIBLE_CHANGED = "VisibleChanged";
		private const string WIDTH_CHANGED = "WidthChanged";

		#endregion

		#region Events handlers

		private void OnAlignmentChanged(object sender, EventArgs e)
		{
			// The value is read from the sender when the event fires and pushed to every live
			// controller; a sender that is not a TVisualToolItem throws InvalidCastException.
			var item = (TVisualToolItem)sender;
			UpdateViewControllers(SetAlignment, item.Alignment);
		}

		private void OnEnabledChanged(object sender, EventArgs e)
		{
			var item = (TVisualToolItem)sender;
			UpdateViewControllers(SetEnabled, item.Enabled);
		}

		private void OnImageChanged(object sender, EventArgs e)
		{
			var item = (TVisualToolItem)sender;
			UpdateViewControllers(SetImage, item.Image);
		}

		private void OnStatusesChanged(object sender, EventArgs e)
		{
			var item = (TVisualToolItem)sender;
			UpdateViewControllers(SetStatuses, item.Statuses);
		}

		private void OnTextChanged(object sender, EventArgs e)
		{
			var item = (TVisualToolItem)sender;
			UpdateViewControllers(SetText, item.Text);
		}

		private void OnToolTipTextChanged(object sender, EventArgs e)
		{
			var item = (TVisualToolItem)sender;
			UpdateViewControllers(SetToolTipText, item.ToolTipText);
		}

		private void OnVisibleChanged(object sender, EventArgs e)
		{
			var item = (TVisualToolItem)sender;
			UpdateViewControllers(SetVisible, item.Visible);
		}

		private void OnWidthChanged(object sender, EventArgs e)
		{
			var item = (TVisualToolItem)sender;
			UpdateViewControllers(SetWidth, item.Width);
		}

		#endregion

		#region Protected methods

		protected virtual void OnFirstViewControllerAdded(TVisualToolItem item)
		{
			 // The event names are passed as strings, so each constant must match the item's event
			 // name exactly.
			 AddWeakEventHandler<EventHandler>(item, ALIGNMENT_CHANGED, OnAlignmentChanged);
			 AddWeakEventHandler<EventHandler>(item, ENABLED_CHANGED, OnEnabledChanged);
			 AddWeakEventHandler<EventHandler>(item, IMAGE_CHANGED, OnImageChanged);
			 AddWeakEventHandler<EventHandler>(item, STATUSES_CHANGED, OnStatusesChanged);
			 AddWeakEventHandler<EventHandler>(item, TEXT_CHANGED, OnTextChanged);
			 AddWeakEventHandler<EventHandler>(item, TOOL_TIP_TEXT_CHANGED, OnToolTipTextChanged);
			 AddWeakEventHandler<EventHandler>(item, WIDTH_CHANGED, OnWidthChanged);
			 AddWeakEventHandler<EventHandler>(item, VISIBLE_CHANGED, OnVisibleChanged);
		}

		/// <summary>
		/// CommandingBinding removes its own handlers before calling this, because this method ends
		/// with OnBindingIsDead.
		/// </summary>
		protected virtual void OnLastViewControllerRemoved(TVisualToolItem item)
		{
			RemoveWeakEventHandler<EventHandler>(item, ALIGNMENT_CHANGED, OnAlignmentChanged);
			RemoveWeakEventHandler<EventHandler>(item, ENABLED_CHANGED, OnEnabledChanged);
			RemoveWeakEventHandler<EventHandler>(item, IMAGE_CHANGED, OnImageChanged);
			RemoveWeakEventHandler<EventHandler>(item, STATUSES_CHANGED, OnStatusesChanged);
			RemoveWeakEventHandler<EventHandler>(item, TEXT_CHANGED, OnTextChanged);
			RemoveWeakEventHandler<EventHandler>(item, TOOL_TIP_TEXT_CHANGED, OnToolTipTextChanged);
			RemoveWeakEventHandler<EventHandler>(item, WIDTH_CHANGED, OnWidthChanged);
			RemoveWeakEventHandler<EventHandler>(item, VISIBLE_CHANGED, OnVisibleChanged);

			// This is called only after every handler for the standard events has been removed.
			OnBindingIsDead();
		}

		protected virtual void OnViewControllerAdded([NotNull] TVisualToolItem item, [NotNull] TViewController viewController)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			if (viewController == null)
				throw new ArgumentNullException("viewController");

			// Hiding first and showing last means a visible item is shown only after alignment,
			// text and the rest are set, and a hidden item is hidden before they change.
			if (!item.Visible)
				SetVisible(viewController, item.Visible);

			SetAlignment(viewController, item.Alignment);
			SetEnabled(viewController, item.Enabled);
			SetImage(viewController, item.Image);
			SetStatuses(viewController, item.Statuses);
			SetText(viewController, item.Text);
			SetToolTipText(viewController, item.ToolTipText);
			SetWidth(viewController, item.Width);

			if (item.Visible)
				SetVisible(viewController, item.Visible);
		}

		/// <summary>
		/// The base implementation only checks its argument; CommandingBinding detaches the click
		/// handler here before calling it.
		/// </summary>
		protected virtual void OnViewControllerRemoved([NotNull] TVisualToolItem item, [NotNull] TViewController viewController)
		{
			if (viewController == null)
				throw new ArgumentNullException("viewController");
		}

		protected virtual bool Remove([NotNull] TViewController viewController)
		{
			if (viewController == null)
				throw new ArgumentNullException("viewController");

			TVisualToolItem item;
			// Returns false without removing anything once the item has been collected.
			return TryGetItem(out item) && Remove(item, viewController);
		}

		protected virtual void SetAlignment([NotNull] TViewController viewController, ContentAlignment value)
		{
			if (viewController == null)
				throw new ArgumentNullException("viewController");

			// A value that is not a single defined member, such as two alignment flags combined,
			// leaves the controller's alignment unchanged.
			if (Enum.IsDefined(typeof(ContentAlignment), value))
				viewController.Alignment = value;
		}

		protected virtual void SetEnabled([NotNull] TViewController viewController, bool value)
		{
			if (viewController == null)
				throw new ArgumentNullException("viewController");

			viewController.Enabled = value;
		}

		protected virtual void SetImage([NotNull] TViewController viewController, object value)
		{
			if (viewController == null)
				throw new ArgumentNullException("viewController");

			viewController.Image = value;
		}

		protected virtual void SetStatuses([NotNull] TViewController viewController, InteractionStatuses value)
		{
			if (viewController == null)
				throw new ArgumentNullException("viewController");

			viewController.Statuses = value;
		}

		protected virtual void SetText([NotNull] TViewController viewController, string value)
		{
			if (viewController == null)
				throw new ArgumentNullException("viewController");
			 
			viewController.Text = value;
		}

		protected virtual void SetToolTipText([NotNull] TViewController viewController, string value)
		{
			if (viewController == null)
				throw new ArgumentNullException("viewController");

			viewController.ToolTipText = value;
		}

		protected virtual void SetVisible([NotNull] TViewController viewController, bool value)
		{
			if (viewController == null)
				throw new ArgumentNullException("viewController");

			viewController.Visible = value;
		}

		protected virtual void SetWidth([NotNull] TViewController viewController, int value)
		{
			if (viewController == null)
				throw new ArgumentNullException("viewController");

			// Zero or negative widths are ignored and the controller keeps its current width.
			if (value > 0)
				viewController.Width = value;
		}

		protected bool TryGetItem(out TVisualToolItem result)
		{
			// Target is taken into a strong local first, so the item cannot be collected before
			// IsAlive is checked.
			result = _WeakItem.Target as TVisualToolItem;
			return _WeakItem.IsAlive && result != null;
		}

		/// <summary>
		/// Needs no live item; it prunes dead controllers and applies the value to the live ones in
		/// list order.
		/// </summary>
		protected void UpdateViewControllers<T>(Action<TViewController, T> updateMethod, T value)
		{
			IList<TViewController> viewControllers = new List<TViewController>();
			UpdateCurrentViewControllers(viewControllers);

			foreach (TViewController viewController in viewControllers)
				updateMethod(viewController, value);
		}

		/// <summary>
		/// Does nothing once the item is collected; otherwise it hands the item and each live
		/// controller to updateMethod.
		/// </summary>
		protected void UpdateViewControllers(Action<TVisualToolItem, TViewController> updateMethod)
		{
			TVisualToolItem item;

			if (TryGetItem(out item))
			{
				IList<TViewController> viewControllers = new List<TViewController>();
				UpdateCurrentViewControllers(viewControllers);

				foreach (TViewController viewController in viewControllers)
					updateMethod(item, viewController);
			}
		}

		protected static void AddWeakEventHandler<TEventHandler>(TVisualToolItem item, string eventName, TEventHandler handler)
			where TEventHandler : class
		{
			WeakEventManager.AddHandler<TVisualToolItem, TEventHandler>(item, eventName, handler);
		}

		protected static void RemoveWeakEventHandler<TEventHandler>(TVisualToolItem item, string eventName, TEventHandler handler)
			where TEventHandler : class
		{
			WeakEventManager.RemoveHandler<TVisualToolItem, TEventHandler>(item, eventName, handler);
		}

		#endregion

		#region Overriden public members

		/// <summary>
		/// Counting also prunes dead controllers, so reading Count can fire OnViewControllerRemoved
		/// and OnLastViewControllerRemoved.
		/// </summary>
		public override int Count
		{
			get
			{
				IList<TViewController> viewControllers = new List<TViewController>();
				UpdateCurrentViewControllers(viewControllers);

				return viewControllers.Count;
			}
		}

		/// <summary>
		/// Every add goes through the typed path: a controller that is not a TViewController throws
		/// InvalidCastException, and a collected item throws ObjectDisposedException.
		/// </summary>
		public sealed override void Add(IViewController viewController)
		{
			if (viewController == null)
				throw new ArgumentNullException("viewController");

			TVisualToolItem item;
			if (!TryGetItem(out item))
				throw new ObjectDisposedException(typeof(TVisualToolItem).Name);

			Add(item, (TViewController)viewController);
		}

		/// <summary>
		/// Throws ObjectDisposedException when the item is collected and leaves the list untouched.
		/// </summary>
		public override void Clear()
		{
			TVisualToolItem item;
			if (!TryGetItem(out item))
				throw new ObjectDisposedException(typeof(TVisualToolItem).Name);

			Clear(item);
		}

		/// <summary>
		/// Enumerates a pruned snapshot, so the binding may change while the caller iterates.
		/// </summary>
		public override IEnumerator<IViewController> GetEnumerator()
		{
			IList<TViewController> viewControllers = new List<TViewController>();
			UpdateCurrentViewControllers(viewControllers);

			return viewControllers.GetEnumerator();
		}

		public sealed override bool Remove(IViewController viewController)
		{
			if (viewController == null)
				throw new ArgumentNullException("viewController");

			return Remove((TViewController)viewController);
		}

		public override bool TryGetItem(out IVisualToolItem result)
		{
			result = _WeakItem.Target as IVisualToolItem;
			return _WeakItem.IsAlive && result != null;
		}

		#endregion

		#region Private methods

		private void Add(TVisualToolItem item, TViewController viewController)
		{
			if (viewController == null)
				throw new ArgumentNullException("viewController");

			bool first;
			// Only the list change is locked; the hooks run after the lock is released.
			lock (_SyncRoot)
			{
				first = _ViewControllers.Count == 0;
				_ViewControllers.Add(viewController);
			}

			// Per-controller setup runs before the first-controller hook, so the first controller
			// gets its values before the item's events are subscribed.
			OnViewControllerAdded(item, viewController);

			if (first)
			{
				OnFirstViewControllerAdded(item);
			}
		}

		private void Clear(TVisualToolItem item)
		{
			TViewController[] viewControllers;
			lock (_SyncRoot)
			{
				// Takes a snapshot and clears under the lock, then notifies outside it; an already
				// empty list fires no last-removed hook.
				viewControllers = _ViewControllers.ToArray();
				_ViewControllers.Clear();
			}

			foreach (var viewController in viewControllers)
				OnViewControllerRemoved(item, viewController);

			if (viewControllers.Length > 0)
			{
				OnLastViewControllerRemoved(item);
			}
		}

		private bool Remove([NotNull] TVisualToolItem item, [NotNull] TViewController viewController)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			if (viewController == null)
				throw new ArgumentNullException("viewController");

			bool result, last;
			lock (_SyncRoot)
			{
				// A controller that is not in the list makes this return false and fires no hooks.
				result = _ViewControllers.Remove(viewController);
				last = result && _ViewControllers.Count == 0;
			}

			if (result)
				OnViewControllerRemoved(item, viewController);

			// When other controllers remain, the list is still pruned with a null result, and
			// dropping dead entries there may fire the last-removed hook.
			if (last)
				OnLastViewControllerRemoved(item);
			else
				UpdateCurrentViewControllers(null);

			return result;
		}

		private void UpdateCurrentViewControllers(IList<TViewController> result)
		{
			bool last = false;
			IList<TViewController> removedViewControllers = new List<TViewController>();
			lock (_SyncRoot)
			{
				if (_ViewControllers.Count > 0)
				{
					// Walking backwards keeps RemoveAt from shifting unvisited entries, and
					// Insert(0) restores order: for [A, B, C] with B dead, C is inserted, B is
					// removed, then A is inserted, giving [A, C].
					for (int i = _ViewControllers.Count - 1; i > -1; --i)
					{
						TViewController viewController = _ViewControllers[i];
						if (!viewController.IsAlive)
						{
							_ViewControllers.RemoveAt(i);
							removedViewControllers.Add(viewController);
						}
						else if (result != null)
						{
							result.Insert(0, viewController);
						}
					}

					// This is true only when this pass emptied a list that had entries, so an
					// already empty list does not repeat the last-removed hook.
					last = _ViewControllers.Count == 0;
				}
			}

			// Hooks run after the lock is released; if the item is already collected, removed
			// controllers get no OnViewControllerRemoved and the last-removed hook is skipped.
			if (removedViewControllers.Count > 0)
			{
				TVisualToolItem item;
				if (TryGetItem(out item))
				{
					foreach (TViewController removedViewController in removedViewControllers)
						OnViewControllerRemoved(item, removedViewController);

					if (last)
					{
						OnLastViewControllerRemoved(item);
					}
				}
			}
		}

		#endregion

		#region Private fields

		private readonly object _SyncRoot = new object();
		private readonly WeakReference _WeakItem;
		/// <summary>
		/// Accessed only inside lock (_SyncRoot), and holds controllers in the order they were
		/// added.
		/// </summary>
		private IList<TViewController> _ViewControllers = new List<TViewController>();

		#endregion
	}
}
