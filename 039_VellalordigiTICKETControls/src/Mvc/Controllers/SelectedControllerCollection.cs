/*
 * Exposes, as a read-only list, the chain of selected controllers reached from a root: each
 * selectable controller contributes its SelectedController, and if that controller is itself
 * selectable, the walk continues through it. The chain is built lazily on the first read or the
 * first CollectionChanged subscription. The controllers that were walked are kept on a stack, with
 * the root at the bottom, and each one is subscribed to. When one of them reports a selection
 * change, entries above and including it are popped and their items removed from the end of the
 * list, and the chain is then walked again from that controller. List changes happen under a lock,
 * while CollectionChanged is raised only after the lock is released.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
	class SelectedControllerCollection
		: Disposable, IReadOnlyList<INestedController>, INotifyCollectionChanged
	{
		#region Fields

		private NotifyCollectionChangedEventHandler _CollectionChanged;
		private object _SyncRoot = new object();
		/// <summary>
		/// True when the top stack entry has a selection that forms the last list item. Removal
		/// checks it to decide whether popping that entry also removes an item.
		/// </summary>
		private bool _LastSelectableHasSelected = false;
		private ISelectableController _RootController;
		/// <summary>
		/// Null until the first build. Every entry except possibly the top has contributed exactly
		/// one item to the selected list.
		/// </summary>
		private Stack<ISelectableController> _SelectableControllers;
		/// <summary>
		/// The flattened selection path, in stack order from the root: one entry for each stacked
		/// controller that has a selection.
		/// </summary>
		private IList<INestedController> _SelectedControllers = new List<INestedController>();

		#endregion

		#region Constructors

		public SelectedControllerCollection(ISelectableController rootController)
		{
			_RootController = rootController;
		}

		#endregion

		#region Methods

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IEnumerator<INestedController> GetEnumerator()
		{
			lock (_SyncRoot)
			{
				EnsureSelectedControllers();
				return _SelectedControllers.GetEnumerator();
			}
		}

		#endregion

		#region Events

		public event NotifyCollectionChangedEventHandler CollectionChanged
		{
			add
			{
				_CollectionChanged += value;
				// Building here subscribes to the chain's controllers, so a new listener hears
				// about changes that happen from now on.
				EnsureSelectedControllers();
			}
			remove
			{
				_CollectionChanged -= value;
			}
		}

		#endregion

		#region Properties

		public int Count
		{
			get
			{
				lock (_SyncRoot)
				{
					EnsureSelectedControllers();
					return _SelectedControllers.Count;
				}
			}
		}

		public INestedController this[int index]
		{
			get
			{
				lock (_SyncRoot)
				{
					EnsureSelectedControllers();
					return _SelectedControllers[index];
				}
			}
		}

		#endregion

		#region Methods

		private void EnsureSelectedControllers()
		{
			if (_SelectableControllers == null)
			{
				_SelectableControllers = new Stack<ISelectableController>();
				
				int index;
				IList<INestedController> controllers;
				// The initial fill raises no event, so the index and items returned are discarded.
				TryAdd(_RootController, out index, out controllers);
			}
		}

		private void OnCollectionChanged(NotifyCollectionChangedEventArgs eventArgs)
		{
			NotifyCollectionChangedEventHandler handler = _CollectionChanged;
			if (handler != null)
			{
				handler(this, eventArgs);
			}
		}

		private void OnSelectedControllerChanged(object sender, ValueChangedEventArgs<INestedController> e)
		{
			ISelectableController source = (ISelectableController) sender;

			// Events are collected here and raised after the lock is released, so handlers do not
			// run while it is held.
			IList<NotifyCollectionChangedEventArgs> notifyEventArgss = new List<NotifyCollectionChangedEventArgs>();

			lock (_SyncRoot)
			{
				IList<INestedController> removedItems = new List<INestedController>();

				int removeIndex = -1;
				ISelectableController selectableController;
				do
				{
					// Only the top entry can lack an item. After the first pop the flag is set to
					// true, because every lower entry contributed one.
					if (_LastSelectableHasSelected)
					{
						removeIndex = _SelectedControllers.Count - 1;
						// Inserting at the front keeps the removed items in list order, and
						// removeIndex ends at the lowest removed position.
						removedItems.Insert(0, _SelectedControllers[removeIndex]);
						_SelectedControllers.RemoveAt(removeIndex);
					}

					selectableController = _SelectableControllers.Pop();
					selectableController.SelectedControllerChanged -= OnSelectedControllerChanged;
					_LastSelectableHasSelected = true;
				} while (_SelectableControllers.Count > 0 && selectableController != source);

				if (removeIndex > -1)
				{
					notifyEventArgss.Add(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove,
						removedItems, removeIndex));
				}

				IList<INestedController> addItems = new List<INestedController>();

				int addIndex = -1;
				// The chain is walked again from the source downward, in the same way TryAdd does
				// it. In the example above, A now selecting C adds C at index 1.
				ISelectableController current = source;
				while (current != null)
				{
					current.SelectedControllerChanged += OnSelectedControllerChanged;
					_SelectableControllers.Push(current);

					INestedController selectedController = current.SelectedController;
					if (selectedController != null)
					{
						_LastSelectableHasSelected = true;

						if (addIndex == -1)
						{
							addIndex = _SelectedControllers.Count;
						}
						_SelectedControllers.Add(selectedController);
						addItems.Add(selectedController);

						// A selection that is not an ISelectableController ends the walk here,
						// while the flag stays true because this entry contributed an item.
						current = selectedController as ISelectableController;
					}
					else
					{
						_LastSelectableHasSelected = false;
						current = null;
					}
				}

				if (addIndex > -1)
				{
					notifyEventArgss.Add(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
						addItems, addIndex));
				}
			}

			// Any Remove and Add arguments are passed through Merge before being raised, in the
			// order collected.
			foreach (NotifyCollectionChangedEventArgs notifyEventArgs in notifyEventArgss.Merge())
			{
				OnCollectionChanged(notifyEventArgs);
			}
		}

		private void OnSelectedControllerChanged_OLD(object sender, ValueChangedEventArgs<INestedController> e)
		{
			ISelectableController source = (ISelectableController) sender;

			int removeIndex;
			IList<INestedController> removedItems;
			bool removeCollectionChanged;
			int addIndex;
			IList<INestedController> addItems;
			bool addCollectionChanged;

			lock (_SyncRoot)
			{
				removeCollectionChanged = TryRemove(source, out removeIndex, out removedItems);
				addCollectionChanged = TryAdd(source, out addIndex, out addItems);
			}

			if (addCollectionChanged || removeCollectionChanged)
			{
				if (addCollectionChanged && removeCollectionChanged)
				{
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(
						NotifyCollectionChangedAction.Replace, addItems, removedItems, addIndex));
				}
				else if (addCollectionChanged)
				{
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(
						NotifyCollectionChangedAction.Add, addItems, addIndex));
				}
				else
				{
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(
						NotifyCollectionChangedAction.Remove, removedItems, removeIndex));
				}
			}
		}

		/// <summary>
		/// Walks from the given controller down the chain, pushing and subscribing to each
		/// selectable controller and appending each non-null selection. It returns true when at
		/// least one item was added, with the start index set to the list count before the first
		/// addition; a null starting controller adds nothing.
		/// </summary>
		private bool TryAdd(ISelectableController selectableController, out int newStartingIndex,
			out IList<INestedController> newItems)
		{
			newItems = new List<INestedController>();

			newStartingIndex = -1;
			ISelectableController current = selectableController;
			while (current != null)
			{
				current.SelectedControllerChanged += OnSelectedControllerChanged;
				_SelectableControllers.Push(current);

				INestedController selectedController = current.SelectedController;
				if (selectedController != null)
				{
					_LastSelectableHasSelected = true;

					if (newStartingIndex == -1)
					{
						newStartingIndex = _SelectedControllers.Count;
					}
					_SelectedControllers.Add(selectedController);
					newItems.Add(selectedController);

					current = selectedController as ISelectableController;
				}
				else
				{
					// A null selection leaves the top entry without an item, which the next
					// removal relies on.
					_LastSelectableHasSelected = false;
					current = null;
				}
			}

			return newStartingIndex > -1;
		}

		private bool TryRemove(ISelectableController selectableController, out int oldStartingIndex,
			out IList<INestedController> oldItems)
		{
			oldItems = new List<INestedController>();

			oldStartingIndex = -1;
			ISelectableController selectableController2;
			do
			{
				if (_LastSelectableHasSelected)
				{
					oldStartingIndex = _SelectedControllers.Count - 1;
					oldItems.Insert(0, _SelectedControllers[oldStartingIndex]);
					_SelectedControllers.RemoveAt(oldStartingIndex);
				}

				selectableController2 = _SelectableControllers.Pop();
				selectableController2.SelectedControllerChanged -= OnSelectedControllerChanged;
				_LastSelectableHasSelected = true;
			} while (_SelectableControllers.Count > 0 && selectableController2 != selectableController);

			return oldStartingIndex > -1;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Stack<ISelectableController> selectableControllers =
					Interlocked.Exchange(ref _SelectableControllers, null);
				if (selectableControllers != null)
				{
					while (selectableControllers.Count > 0)
					{
						// Every stacked controller is unsubscribed, so later selection changes no
						// longer reach this collection.
						selectableControllers.Pop().SelectedControllerChanged -= OnSelectedControllerChanged;
					}
				}

				_RootController = null;
			}

			base.Dispose(disposing);
		}

		#endregion
	}
}
