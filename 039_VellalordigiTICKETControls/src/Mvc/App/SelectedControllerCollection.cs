/*
 * Keeps a flat, read-only, observable list of the controllers selected along a chain that starts
 * at a root selectable controller. The chain follows each SelectedController for as long as that
 * controller is itself selectable. The list is built lazily on first access or first subscription.
 * It is then kept current by handlers on every selectable controller in the chain, which trim the
 * list back to the controller that changed and rebuild it from that point. Reads and rebuilds
 * share one lock, and change notifications are raised after the lock is released.
 */
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Vellalor.digiTICKET.Controls.Mvc.App
{
    internal class SelectedControllerCollection : Disposable,
        IReadOnlyList<INestedController>, INotifyCollectionChanged
    {
        /// <summary>
        /// Backing delegate for the custom CollectionChanged accessors, so that subscribing can
        /// also trigger the lazy build.
        /// </summary>
        private NotifyCollectionChangedEventHandler _CollectionChanged;
        /// <summary>
        /// True when the selectable controller on top of the stack has a selection in the list, so
        /// the stack holds as many entries as the list. When false, the stack holds one more entry
        /// than the list.
        /// </summary>
        private bool _LastSelectableHasSelected;
        private ISelectableController _RootController;
        /// <summary>
        /// Selectable controllers currently in the chain, with the root at the bottom, each one
        /// subscribed to this collection's handler. It is null until the first build and again
        /// after disposal.
        /// </summary>
        private Stack<ISelectableController> _SelectableControllers;
        private IList<INestedController> _SelectedControllers = new List<INestedController>();
        private Object _SyncRoot = new Object();

        public SelectedControllerCollection(ISelectableController rootController)
        {
            _RootController = rootController;
        }

        /// <summary>
        /// Non-generic enumeration defers to the generic version, so it gets the same lazy build
        /// and locking.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public IEnumerator<INestedController> GetEnumerator()
        {
            // Only the fetch of the enumerator is under the lock, and iteration happens after the
            // lock is released.
            lock (_SyncRoot)
            {
                this.EnsureSelectedControllers();
                return _SelectedControllers.GetEnumerator();
            }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                _CollectionChanged += value;
                // Subscribing forces the initial build, so a listener only hears about later
                // changes and not about the initial fill.
                this.EnsureSelectedControllers();
            }

            remove
            {
                _CollectionChanged -= value;
            }
        }

        public Int32 Count
        {
            get
            {
                lock (_SyncRoot)
                {
                    this.EnsureSelectedControllers();
                    return _SelectedControllers.Count;
                }
            }
        }

        public INestedController this[Int32 index]
        {
            get
            {
                lock (_SyncRoot)
                {
                    this.EnsureSelectedControllers();
                    return _SelectedControllers[index];
                }
            }
        }

        /// <summary>
        /// Runs the first build by walking down from the root. The out values from TryAdd are
        /// discarded because the initial fill raises no event.
        /// </summary>
        private void EnsureSelectedControllers()
        {
            if (_SelectableControllers is null)
            {
                _SelectableControllers = new Stack<ISelectableController>();

                Int32 newStartingIndex;
                IList<INestedController> newItems;
                this.TryAdd(_RootController, out newStartingIndex, out newItems);
            }
        }

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs eventArgs)
        {
            NotifyCollectionChangedEventHandler eventHandler;

            eventHandler = _CollectionChanged;
            if (eventHandler is not null)
            {
                eventHandler(this, eventArgs);
            }
        }

        /// <summary>
        /// Unwinds the stack down to the changed controller and then re-walks from it, producing a
        /// Remove for the lost tail and an Add for the new tail. For example, with chain R→A→B,
        /// list [A, B] and B having no selection, A switching to C pops B (nothing removed, because
        /// the flag is false), pops A (removes B, index 1), then pushes A and adds C at index 1.
        /// </summary>
        private void OnSelectedControllerChanged(object sender, ValueChangedEventArgs<INestedController> e)
        {
            var selectableController = (ISelectableController)sender;

            var eventArgsList = new List<NotifyCollectionChangedEventArgs>();

            IList<INestedController> oldItems = new List<INestedController>();
            Int32 oldStartingIndex = -1;
            // Mutation and event-argument building share the lock with the readers. The events
            // themselves are raised only after the lock is released.
            lock (_SyncRoot)
            {
                ISelectableController lastSelectableController;
                do
                {
                    // When the flag is set, the list's last item is the selection of the
                    // controller about to be popped, so that item leaves together with it.
                    if (_LastSelectableHasSelected)
                    {
                        oldStartingIndex = _SelectedControllers.Count - 1;
                        // Inserting at the front keeps the removed items in list order, and
                        // oldStartingIndex ends at the first removed position.
                        oldItems.Insert(0, _SelectedControllers[oldStartingIndex]);
                        _SelectedControllers.RemoveAt(oldStartingIndex);
                    }

                    lastSelectableController = _SelectableControllers.Pop();
                    lastSelectableController.SelectedControllerChanged -= this.OnSelectedControllerChanged;
                    // Every controller below the one just popped selected the next one up, so that
                    // controller's selection is the list's last item.
                    _LastSelectableHasSelected = true;
                }
                while (_SelectableControllers.Count > 0 && !ReferenceEquals(lastSelectableController, selectableController));

                if (oldStartingIndex > -1)
                {
                    eventArgsList.Add(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove,
                        oldItems, oldStartingIndex));
                }

                IList<INestedController> newItems = new List<INestedController>();
                Int32 newStartingIndex = -1;
                ISelectableController currentSelectableController = selectableController;
                // Re-walks from the sender, subscribing and pushing each selectable controller.
                // The walk ends at a controller with no selection (flag cleared) or at a selection
                // that is not selectable (flag left set).
                while (currentSelectableController != null)
                {
                    currentSelectableController.SelectedControllerChanged += this.OnSelectedControllerChanged;
                    _SelectableControllers.Push(currentSelectableController);

                    INestedController selectedController = currentSelectableController.SelectedController;
                    if (selectedController != null)
                    {
                        _LastSelectableHasSelected = true;
                        // Only the first added item fixes the start index. Later items follow it
                        // contiguously.
                        if (newStartingIndex == -1)
                        {
                            newStartingIndex = _SelectedControllers.Count;
                        }

                        _SelectedControllers.Add(selectedController);
                        newItems.Add(selectedController);
                        currentSelectableController = selectedController as ISelectableController;
                    }
                    else
                    {
                        _LastSelectableHasSelected = false;
                        currentSelectableController = null;
                    }
                }

                if (newStartingIndex > -1)
                {
                    eventArgsList.Add(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
                        newItems, newStartingIndex));
                }
            }

            // The collected Remove and Add arguments go through Merge before they are raised,
            // outside the lock.
            foreach (var eventArgs in eventArgsList.Merge())
            {
                this.OnCollectionChanged(eventArgs);
            }
        }

        /// <summary>
        /// Same unwind and rewalk as the main handler, done through TryRemove and TryAdd. It
        /// reports a single event: Replace at newStartingIndex when items both left and arrived,
        /// otherwise a single Add or Remove.
        /// </summary>
        private void OnSelectedControllerChanged_OLD(object sender, ValueChangedEventArgs<INestedController> e)
        {
            var selectableController = (ISelectableController)sender;

            Int32 oldStartingIndex;
            IList<INestedController> oldItems;
            Boolean hasOldItems;
            Int32 newStartingIndex;
            IList<INestedController> newItems;
            Boolean hasNewItems;
            lock (_SyncRoot)
            {
                hasOldItems = this.TryRemove(selectableController, out oldStartingIndex, out oldItems);
                hasNewItems = this.TryAdd(selectableController, out newStartingIndex, out newItems);
            }

            if (hasNewItems || hasOldItems)
            {
                if (hasNewItems && hasOldItems)
                {
                    this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace,
                        newItems, oldItems, newStartingIndex));
                }
                else if (hasNewItems)
                {
                    this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
                        newItems, newStartingIndex));
                }
                else
                {
                    this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove,
                        oldItems, oldStartingIndex));
                }
            }
        }

        /// <summary>
        /// Walks the selection chain from the given controller, subscribing and pushing each
        /// selectable controller and appending each selection to the list. It returns true only if
        /// at least one item was added. Callers hold the lock or are already inside a locked
        /// section.
        /// </summary>
        private Boolean TryAdd(ISelectableController selectableController, out Int32 newStartingIndex, out IList<INestedController> newItems)
        {
            newItems = new List<INestedController>();
            newStartingIndex = -1;
            ISelectableController currentSelectableController = selectableController;
            while (currentSelectableController != null)
            {
                currentSelectableController.SelectedControllerChanged += this.OnSelectedControllerChanged;
                _SelectableControllers.Push(currentSelectableController);

                INestedController selectedController = currentSelectableController.SelectedController;
                if (selectedController != null)
                {
                    _LastSelectableHasSelected = true;
                    if (newStartingIndex == -1)
                    {
                        newStartingIndex = _SelectedControllers.Count;
                    }

                    _SelectedControllers.Add(selectedController);
                    newItems.Add(selectedController);
                    // A selection that is not an ISelectableController ends the chain, and the
                    // flag stays true because it was added.
                    currentSelectableController = selectedController as ISelectableController;
                }
                else
                {
                    _LastSelectableHasSelected = false;
                    currentSelectableController = null;
                }
            }

            return newStartingIndex > -1;
        }

        /// <summary>
        /// Pops and unsubscribes controllers until the given one has been popped, removing the
        /// selection of each popped controller that had one. It returns true if any list item was
        /// removed, with oldItems in list order.
        /// </summary>
        private Boolean TryRemove(ISelectableController selectableController, out Int32 oldStartingIndex, out IList<INestedController> oldItems)
        {
            oldItems = new List<INestedController>();
            oldStartingIndex = -1;
            ISelectableController lastSelectableController;
            do
            {
                if (_LastSelectableHasSelected)
                {
                    oldStartingIndex = _SelectedControllers.Count - 1;
                    oldItems.Insert(0, _SelectedControllers[oldStartingIndex]);
                    _SelectedControllers.RemoveAt(oldStartingIndex);
                }

                lastSelectableController = _SelectableControllers.Pop();
                lastSelectableController.SelectedControllerChanged -= this.OnSelectedControllerChanged;
                _LastSelectableHasSelected = true;
            }
            while (_SelectableControllers.Count > 0 && !ReferenceEquals(lastSelectableController, selectableController));

            return oldStartingIndex > -1;
        }

        /// <summary>
        /// Unsubscribes every controller still on the stack under the lock, so no handler can run
        /// against this instance after disposal, then releases the stack and the root reference.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                if (_SelectableControllers is not null)
                {
                    lock (_SyncRoot)
                    {
                        while (_SelectableControllers.Count > 0)
                        {
                            var selectableController = _SelectableControllers.Pop();
                            selectableController.SelectedControllerChanged -= this.OnSelectedControllerChanged;
                        }

                        _SelectableControllers = null;
                    }
                }

                _RootController = null;
            }

            base.Dispose(disposing);
        }
    }
}
