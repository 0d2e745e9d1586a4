/*
 * Keeps a selection of imported items in step with a checkable list view, and exports the selected
 * exportable items by handing their decoded values to the session's module managers. Selection
 * changes arrive by three routes: check changes from the view, change notifications from the item
 * collection, and direct assignment to SelectedItems. The shared _ChangeSource flag stops one
 * route's effects from re-entering another. The constructor subscribes to the collection's
 * notifications and Dispose removes them; the view only receives its items source when it is first
 * shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Linq;
using System.Threading;
using Rectangle = System.Drawing.Rectangle;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible.Behaviors;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Decoding.DriversLicense;
using Vellalor.digiTICKET.Decoding.VehicleRegistration;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Controllers;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Exporting.Views;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems;
using Vellalor.digiTICKET.Modules.Scanning;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2.AttributeProviders;
using Vellalor.digiTICKET.Modules.ModuleManagers;
using Vellalor.digiTICKET.Modules.ModuleSessions.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Comparers;
using Vellalor.digiTICKET.Utilities.Collections.Trees;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Exporting.Controllers
{
    internal class ModuleDataExporter : NestedVisualController<ModuleDataExporterView>, IModuleDataExporter, INotifySelectedItemsChanged<IImportedItem>
    {

        /// <summary>
        /// Returns the owner passed to the constructor; Session reads the module managers through
        /// it.
        /// </summary>
        private IModuleDataProvider DataProvider
        {
            get { return _WeakDataProvider; }
        }


        public IAssociatedItemProvider<IPropertyIdentifier, object, AttributeCollection> PropertyAttributesProvider
        {
            // Each read first goes through EnsurePropertyAttributesProvider, which checks the
            // disposal state before the stored provider is returned.
            get
            {
                EnsurePropertyAttributesProvider();
                return _PropertyAttributesProvider;
            }
        }


        private IModulesSession Session
        {
            get { return DataProvider.Manager.Session; }
        }

        #region Private Constants...

        /// <summary>
        /// _ChangeSource holds one of these values, and 0 means no change is in progress. A handler
        /// claims the flag with CompareExchange from 0 and resets it to 0 in a finally block, so a
        /// change caused by another change's side effects is dropped instead of looping.
        /// </summary>
        private const int CHANGE_SOURCE_COLLECTION_CHANGED = 1;
        private const int CHANGE_SOURCE_EXTERNAL = 3;
        private const int CHANGE_SOURCE_ITEM_CHECKED_CHANGED = 2;
        private const int CHANGE_SOURCE_NONE = 0;

        #endregion

        #region Private Fields...

        private int _ChangeSource;
        private IEnumerable<IImportedItem> _Items;
        /// <summary>
        /// Assignments always replace this list rather than mutating it, so the previous list can
        /// still be handed to OnSelectedItemsChanged as the old value.
        /// </summary>
        private IList<IImportedItem> _SelectedItems = new List<IImportedItem>();
        private IAssociatedItemProvider<IPropertyIdentifier, object, AttributeCollection> _PropertyAttributesProvider;
	    private IModuleDataProvider _WeakDataProvider;

        #endregion

        #region Public Constructors...

        /// <summary>
        /// When items raises collection notifications, both the plain event and the relayed event
        /// are routed to OnCollectionChanged; Dispose detaches both.
        /// </summary>
        public ModuleDataExporter([NotNull] IModuleDataProvider owner, [NotNull] IEnumerable<IImportedItem> items)
        {
            if(owner == null) throw new ArgumentNullException("owner");
            if(items == null) throw new ArgumentNullException("items");
            
            _WeakDataProvider = owner;
            _Items = items;

            var notify = items as System.Collections.Specialized.INotifyCollectionChanged;
            if(notify != null)
            {
                notify.CollectionChanged += OnItemsCollectionChanged;
                if(items is IRelayNotifyCollectionChanged) ((IRelayNotifyCollectionChanged)items).RelayCollectionChanged += OnItemsRelayCollectionChanged;
            }
        }

        #endregion

        #region Public Properties...



        public IEnumerable<IImportedItem> Items
        {
            get { return _Items; }
        }


        public IList<IImportedItem> SelectedItems
        {
            // Returns an array copy, so callers cannot alter the internal list and cannot add to
            // the result.
            get { return _SelectedItems.ToArray(); }
            set
            {
                // A null value is treated as an empty selection; the list is replaced and the
                // change raised only when the comparer reports a difference.
                value = value ?? new IImportedItem[0];
                if(!ListComparer<IImportedItem>.IsEqual(_SelectedItems, value, true))
                {
                    var oldValue = _SelectedItems;
                    _SelectedItems = new List<IImportedItem>(value);
                    OnSelectedItemsChanged(oldValue, _SelectedItems);
                }
            }
        }
	    #endregion

        #region Public Methods...

        /// <summary>
        /// Validation runs on the caller before AsyncResult.BeginBusy starts ExportThread, so an
        /// empty input or a bad Person/Vehicle mix throws from BeginExport itself. Items that are
        /// not IImportedExportableItem are dropped by OfType before validation.
        /// </summary>
        public IAsyncResult BeginExport(IEnumerable<IImportedItem> items, AsyncCallback callback, object state)
        {
            if(items == null) throw new ArgumentNullException("items");


            IEnumerable<IImportedItem> validItems;
            if(!items.TryGetAny(out validItems))
            {
                throw new ValidationException("Please select an item from the list");
            }

            var selectedItems = validItems.OfType<IImportedExportableItem>().ToArray();

            ValidateSelectedItems(selectedItems);

            return AsyncResult.BeginBusy(callback, state, new Action<ICollection<IImportedExportableItem>>(ExportThread), new object[] { selectedItems });
        }

        public void EndExport([NotNull] IAsyncResult ar, out Exception error)
        {
            // AsyncResult.End fills error for the operation started by BeginExport.
            if(ar == null) throw new ArgumentNullException("ar");
            AsyncResult.End(ar, out error);
        }

        #endregion

        #region Private Methods...

        protected override void DestroyView(ModuleDataExporterView value)
        {
            // Undoes the subscriptions made in TryCreateView and clears ItemsSource before the
            // base class destroys the view.
            UserControlInvokeOnInitialShowBehavior.RemoveInvokeOnInitialShowBehavior(value);
            value.SelectedItemChanged -= SelectedItemsChanged;
            value.ItemCheckedChanged -= OnItemCheckedChanged;
            value.ItemsSource = null;
            base.DestroyView(value);
        }

        private void EnsurePropertyAttributesProvider()
        {
            EnsureNotDisposed();
            if(_PropertyAttributesProvider == null)
            {
                _PropertyAttributesProvider = null;
            }
        }

        private void ExportThread(ICollection<IImportedExportableItem> items)
        {

            // Any stops at the first manager whose TryProcessScan returns true, so only one
            // manager gets the data. If none accepts it, the exception is thrown before any status
            // changes. Items are marked Exported only after a manager has accepted them.
            var decodedObjects = items.Select(x => x.DecodedValue).ToArray();

            if(!Session.ModuleManagers.Any(x => x.TryProcessScan(decodedObjects))) throw new ValidationException("Unable to locate module manager to accept data");


            items.ForEach(x => x.Status = ImportedItemStatus.Exported);
        }

        private void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // If another change already holds the flag, this notification is ignored entirely.
            // Otherwise a Reset clears the selection and removed items leave it.
            if(Interlocked.CompareExchange(ref _ChangeSource, CHANGE_SOURCE_COLLECTION_CHANGED, CHANGE_SOURCE_NONE) == CHANGE_SOURCE_NONE)
            {
                try
                {
                    var selectedItems = new List<IImportedItem>(_SelectedItems);
                    if(e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
                    {
                        selectedItems.Clear();
                    }
                    else
                    {
                        if(e.OldItems != null) selectedItems.RemoveItems(e.OldItems.Cast<IImportedItem>());
                        if(e.NewItems != null)
                        {
                            foreach(IImportedItem item in e.NewItems)
                            {
                                // A newly added item joins the selection when one of its
                                // descendants is already selected. For example, if child B is
                                // selected and its parent A is added, A becomes selected.
                                if(item.GetDescendants().Any(y => selectedItems.Contains(y)))
                                {
                                    selectedItems.Add(item);
                                }
                            }
                        }
                    }
                    // The setter runs while the flag holds CHANGE_SOURCE_COLLECTION_CHANGED, so
                    // OnSelectedItemsChanged still pushes the new check states to the view.
                    SelectedItems = selectedItems;
                }
                finally
                {
                    Interlocked.Exchange(ref _ChangeSource, CHANGE_SOURCE_NONE);
                }
            }
        }

        private void OnItemCheckedChanged(object sender, RelayedEventArgs<ValueChangedEventArgs<bool?>> e)
        {
            // A source that is not an IImportedItem throws. A null check value (indeterminate)
            // leaves the selection alone; true adds the item and false removes it.
            var item = e.Source as IImportedItem;
            if(item == null) throw new InvalidOperationException("Unable to locate session item");
            if(e.SourceEventArgs.Value.HasValue)
            {
                if(Interlocked.CompareExchange(ref _ChangeSource, CHANGE_SOURCE_ITEM_CHECKED_CHANGED, CHANGE_SOURCE_NONE) == CHANGE_SOURCE_NONE)
                {
                    try
                    {
                        var selectedItems = new List<IImportedItem>(_SelectedItems);
                        if(e.SourceEventArgs.Value.Value)
                        {
                            selectedItems.Add(item);
                        }
                        else
                        {
                            selectedItems.Remove(item);
                        }

                        SelectedItems = selectedItems;
                    }
                    finally
                    {
                        Interlocked.Exchange(ref _ChangeSource, CHANGE_SOURCE_NONE);
                    }
                }
            }
        }

        private void OnItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnCollectionChanged(e);
        }

        private void OnItemsRelayCollectionChanged(object sender, RelayedEventArgs<System.Collections.Specialized.NotifyCollectionChangedEventArgs> e)
        {
            OnCollectionChanged(e.SourceEventArgs);
        }

        private void OnSelectedItemsChanged(IList<IImportedItem> oldValue, IList<IImportedItem> newValue)
        {
            ModuleDataExporterView view;
            if(TryGetExistingView(out view))
            {
                // The second CompareExchange swaps the value with itself, so it only reads the
                // flag. The view is updated when no change is in progress (external assignment) or
                // when the change came from the collection. For a check made in the view, the flag
                // is 2, so the view is skipped because it already shows the change. The event is
                // still raised in every case.
                int value = Interlocked.CompareExchange(ref _ChangeSource, CHANGE_SOURCE_EXTERNAL, CHANGE_SOURCE_NONE);
                if(value == CHANGE_SOURCE_NONE || Interlocked.CompareExchange(ref _ChangeSource, CHANGE_SOURCE_COLLECTION_CHANGED, CHANGE_SOURCE_COLLECTION_CHANGED) == CHANGE_SOURCE_COLLECTION_CHANGED)
                {
                    try
                    {
                        // Except keeps only the items that differ, so the view sees unchecks for
                        // the removed items first and then checks for the added ones.
                        SetViewItemsChecked(view, oldValue.Except(newValue), false);
                        SetViewItemsChecked(view, newValue.Except(oldValue), true);
                    }
                    finally
                    {
                        // The flag is reset only when this call claimed it; otherwise the handler
                        // that did claim it resets it.
                        if(value == CHANGE_SOURCE_NONE) Interlocked.Exchange(ref _ChangeSource, CHANGE_SOURCE_NONE);
                    }
                }
            }
            // Raised whether or not a view exists, and with an array copy of the new selection.
            OnSelectedItemsChanged(new ValueChangedEventArgs<IList<IImportedItem>>(newValue.ToArray()));
        }

        protected virtual void OnSelectedItemsChanged(ValueChangedEventArgs<IList<IImportedItem>> e)
        {
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot cause a null invocation.
            var targetEvent = SelectedItemsChanged;
            if(targetEvent != null)
            {
                targetEvent(this, e);
            }
        }

        private void SetViewItemsChecked(ModuleDataExporterView view, IEnumerable<IImportedItem> items, bool? value)
        {
            foreach(var item in items)
            {
                view.SetItemChecked(item, value);
            }
        }

        /// <summary>
        /// The current selection is checked in the new view before ItemCheckedChanged is
        /// subscribed, so those setup check events never reach OnItemCheckedChanged. ItemsSource is
        /// deferred until the view is first shown.
        /// </summary>
        protected override bool TryCreateView(ViewContext context, out ModuleDataExporterView result)
        {
            var tempView = new ModuleDataExporterView
                           {
                               BackColor = Color.Transparent,
                               Dock = DockStyle.Fill,
                               Bounds = new Rectangle(0, 0, 789, 461)
                           };

            if(SelectedItems.Count > 0)
            {
                SetViewItemsChecked(tempView, SelectedItems, true);
            }

            tempView.ItemCheckedChanged += OnItemCheckedChanged;
            UserControlInvokeOnInitialShowBehavior.AddInvokeOnInitialShowBehavior(tempView, () => OnViewInitialShow(tempView));

            result = tempView;
            return true;
        }

        private void OnViewInitialShow(ModuleDataExporterView view)
        {
            view.ItemsSource = _Items;
        }

        /// <summary>
        /// Accepts at most one operator and at most one vehicle registration, and needs at least
        /// one of them. For example, one of each passes, two operators fail, and a set with neither
        /// fails even if other exportable items are present. Items of any other decoded type are
        /// not counted and are passed on to the export unchanged.
        /// </summary>
        private void ValidateSelectedItems(IImportedExportableItem[] selectedItems)
        {
            var numberOfDL = selectedItems.Count(x => x.DecodedValue is IDecodedOperator);
            var numberOfIN = selectedItems.Count(x => x.DecodedValue is IDecodedVehicleRegistration);

            if(numberOfDL > 1 || numberOfIN > 1 || (numberOfDL + numberOfIN) < 1)
            {
                throw new ValidationException("Please select exactly one Person and/or one Vehicle");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                // Exchange takes the collection and nulls the field in one step, so the
                // unsubscription runs at most once even if Dispose is called again.
                var oldItems = Interlocked.Exchange(ref _Items, null);
                if(oldItems != null)
                {
                    var notify = oldItems as System.Collections.Specialized.INotifyCollectionChanged;
                    if(notify != null)
                    {
                        notify.CollectionChanged -= OnItemsCollectionChanged;
                        if(oldItems is IRelayNotifyCollectionChanged) ((IRelayNotifyCollectionChanged)oldItems).RelayCollectionChanged -= OnItemsRelayCollectionChanged;
                    }
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region INotifySelectedItemsChanged<IImportedItem> Members

        /// <summary>
        /// Raised from OnSelectedItemsChanged after every effective change to the selection.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<IList<IImportedItem>>> SelectedItemsChanged;

        #endregion
    }
}
