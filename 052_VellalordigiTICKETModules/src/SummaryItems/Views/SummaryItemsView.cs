/*
 * Shows summary items in a single-selection details ListView and lets a fixed key sequence clone
 * the selected item. OnCreateControls builds the list view and attaches adapters for items,
 * decoration, source, selection and columns, plus a key-press hook; OnDestroyControls detaches
 * them and clears the fields. The public properties and the SelectedItemsChanged event forward to
 * those adapters, so they only take effect between those two calls. When the key sequence
 * completes with one item selected, the item's data is read and the module manager is asked to
 * create clones asynchronously, with failures passed to ExceptionHandler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Controls.Extensible.Behaviors;
using Vellalor.digiTICKET.Controls.Extensible.Behaviors.KeyPressBehaviors;
using KeyPressBehavior = Vellalor.digiTICKET.Controls.Extensible.Behaviors.KeyPressBehaviors.KeyPressBehavior;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.ModuleManagers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Decorators;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.SummaryItems.Views
{
  using Vellalor.digiTICKET.Controls.Mvc.Controllers;
  using Vellalor.digiTICKET.Controls.Mvc.Views;

  public class SummaryItemsView : ControlViewBase, INotifySelectedItemsChanged
  {
    /// <summary>
    /// Keys that must be typed in this order, one per key press, to trigger cloning; the array
    /// length sets how many presses are needed.
    /// </summary>
    private static readonly char[] _CloneChars = new[]
      {
        '\u00A5',
        '\u007C',
        '\u00A3',
        '\u00A3'
      };

    /// <summary>
    /// Position in _CloneChars of the next expected key; 0 means no progress, and it returns to 0
    /// after a clone, a mismatch or an error.
    /// </summary>
    private int _CloneCharIndex;
    private IListViewColumnsAdapter _ColumnsAdapter;
    private IItemDecoratorAdapter<ListViewItem> _ItemDecoratorAdapter;
    private IItemProviderAdapter<ListViewItem> _ItemProviderAdapter;
    private IItemsSourceAdapter _ItemsSourceAdapter;
    private ISelectedItemsAdapter _SelectedItemsAdapter;
    private ListView _SummaryCollectionListView;
    private ImageList _TicketStateImageList;

    /// <summary>
    /// Get or set the columns to display as <see cref="IEnumerable{T}">collection</see> of <see cref="IListViewColumn">columns</see>.
    /// </summary>
    public IEnumerable<IListViewColumn> Columns
    {
      get { return _ColumnsAdapter != null ? _ColumnsAdapter.Columns : null; }
      // Before OnCreateControls or after OnDestroyControls the adapter is null, so the value is
      // dropped and the getter returns null; the other forwarding properties behave the same way.
      set
      {
        if (_ColumnsAdapter != null)
        {
          _ColumnsAdapter.Columns = value;
        }
      }
    }

    /// <summary>
    /// Get an <see cref="IAssociatedItemProvider{T}">item provider</see> that creates an Image Index based on the contents of an item.
    /// </summary>
    public IAssociatedItemProvider<int> ImageIndexProvider { get; private set; }

    /// <summary>
    /// Get or set an <see cref="IItemDecorator{T}">item decorator</see> that decorates an item using its contents.
    /// </summary>
    public IItemDecorator<ListViewItem> ItemDecorator
    {
      get { return _ItemDecoratorAdapter != null ? _ItemDecoratorAdapter.ItemDecorator : null; }
      set
      {
        if (_ItemDecoratorAdapter != null)
        {
          _ItemDecoratorAdapter.ItemDecorator = value;
        }
      }
    }

    /// <summary>
    /// Get or set an <see cref="IAssociatedItemProvider{T}">item provider</see> that creates an item based on its contents.
    /// </summary>
    public IAssociatedItemProvider<ListViewItem> ItemProvider
    {
      get { return _ItemProviderAdapter != null ? _ItemProviderAdapter.ItemProvider : null; }
      set
      {
        if (_ItemProviderAdapter != null)
        {
          _ItemProviderAdapter.ItemProvider = value;
        }
      }
    }

    /// <summary>
    /// Get or set the source for the items to display as <see cref="IEnumerable">enumerable</see> object.
    /// </summary>
    public IEnumerable ItemsSource
    {
      get { return _ItemsSourceAdapter != null ? _ItemsSourceAdapter.ItemsSource : null; }
      set
      {
        if (_ItemsSourceAdapter != null)
        {
          _ItemsSourceAdapter.ItemsSource = value;
        }
      }
    }

    protected override bool LayoutControlOnResize
    {
      get { return true; }
    }

    /// <summary>
    /// Get or set the selected items in the <see cref="SummaryItemsView">view</see> as collection.
    /// </summary>
    public IList SelectedItems
    {
      get { return _SelectedItemsAdapter != null ? _SelectedItemsAdapter.SelectedItems : null; }
      set
      {
        if (_SelectedItemsAdapter != null)
        {
          _SelectedItemsAdapter.SelectedItems = value;
        }
      }
    }

    public SummaryItemsView(ViewContext context)
      : base(context)
    {
    }

    /// <summary>
    /// Occurs when <see cref="SummaryItemsView">view</see> <see cref="SelectedItems">items</see> are changed.
    /// </summary>
    public event EventHandler<ValueChangedEventArgs<IList>> SelectedItemsChanged
    {
      // Handlers added while no selection adapter exists are not registered, and removal at that
      // time does nothing, so subscribe after OnCreateControls.
      add
      {
        if (_SelectedItemsAdapter != null)
        {
          _SelectedItemsAdapter.SelectedItemsChanged += value;
        }
      }

      remove
      {
        if (_SelectedItemsAdapter != null)
        {
          _SelectedItemsAdapter.SelectedItemsChanged -= value;
        }
      }
    }

    /// <summary>
    /// Runs for each key press on the list view and advances through _CloneChars. For example, with
    /// four characters, the fourth consecutive matching press raises the index to 4, which equals
    /// the length, and starts cloning. Each press must not already be handled and must come with
    /// exactly one item selected.
    /// </summary>
    protected virtual void OnCheckForCloneKeyPress(object sender, [NotNull] KeyPressEventArgs e)
    {
      if (e == null)
      {
        throw new ArgumentNullException("e");
      }

      try
      {
        IList selectedItems = SelectedItems;
        // A press that does not match the expected character, was already handled, or comes with
        // zero or several selected items restarts the sequence at index 0.
        if ((e.Handled == false) && (e.KeyChar == _CloneChars[_CloneCharIndex]) && (selectedItems.Count == 1))
        {
          _CloneCharIndex++;
          if (_CloneCharIndex == _CloneChars.Length)
          {
            var summaryItem = (ISummaryItem)selectedItems[0];
            Exception exception;
            // Begin followed at once by End waits for the read on this thread, so the data object
            // is complete before cloning starts.
            IAsyncResult ar = summaryItem.BeginRead(null, null);
            IModuleDataObject dataObject = summaryItem.EndRead(ar, out exception);
            if (exception != null)
            {
              // Rethrowing sends the read failure into the catch below, which resets progress and
              // reports it.
              throw exception;
            }

            // The busy scope covers only starting the asynchronous clone request; completion
            // arrives later in CreateClonesCallback.
            using (BusyHandler.Default.CreateHandler("CreateClones"))
            {
              CreateClones(summaryItem.ModuleManager, dataObject);
            }

            _CloneCharIndex = 0;
            // Marks the last key of the sequence as consumed so it is not processed further.
            e.Handled = true;
          }
        }
        else
        {
          _CloneCharIndex = 0;
        }
      }
      catch (Exception exception)
      {
        // Resetting before reporting keeps a failed attempt from leaving a partial sequence
        // behind.
        _CloneCharIndex = 0;
        ExceptionHandler.Handle(exception);
      }
    }

    protected override void OnCreateControls(ViewContext context)
    {
      // Provide default padding on ancestor (harmless)
      Margin = new Padding(0);
      Padding = new Padding(0);

      // do not allow automatic sizing
      AutoSize = false;

      // Prepare summary collection list view control
      _SummaryCollectionListView = ComponentProvider.Default.CreateComponent<ListView>();
      _SummaryCollectionListView.FullRowSelect = true;
      _SummaryCollectionListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
      _SummaryCollectionListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      _SummaryCollectionListView.TabIndex = 2;
      _SummaryCollectionListView.View = View.Details;
      _SummaryCollectionListView.CausesValidation = false;
      _SummaryCollectionListView.HideSelection = false;
      _SummaryCollectionListView.LabelWrap = false;
      _SummaryCollectionListView.ShowGroups = false;
      _SummaryCollectionListView.UseCompatibleStateImageBehavior = false;
      _SummaryCollectionListView.MultiSelect = false;
      // NOTE: List view settings are BEFORE handler setup to prevent event processing in those settings!
      _ItemProviderAdapter = ListViewItemProviderAdapter.AddItemProviderAdapter(_SummaryCollectionListView);
      _ItemDecoratorAdapter = ListViewItemDecoratorAdapter.AddItemDecoratorAdapter(_SummaryCollectionListView);
      _ItemsSourceAdapter = ListViewItemsSourceAdapter.AddItemsSourceAdapter(_SummaryCollectionListView);
      _SelectedItemsAdapter = ListViewSelectedItemsAdapter.AddSelectedItemsAdapter(_SummaryCollectionListView);
      _ColumnsAdapter = ListViewColumnsAdapter.AddColumnsAdapter(_SummaryCollectionListView);
      ListViewAutoSizeColumnsBehavior.AddAutoSizeColumnsBehavior(_SummaryCollectionListView);
      // Routes list view key presses to OnCheckForCloneKeyPress, which drives the clone sequence.
      KeyPressBehavior.AddKeyPressBehavior(
        _SummaryCollectionListView,
        OnCheckForCloneKeyPress);
      Controls.Add(_SummaryCollectionListView);

      // Prepare display image list for control
      Size defaultImageSize = _SummaryCollectionListView.GetDefaultImageSize();
      // When the list view reports an empty default image size, 16 by 16 pixels is used instead so
      // the image list gets a usable size.
      if (defaultImageSize.IsEmpty)
      {
        defaultImageSize = new Size(16, 16);
      }
      _TicketStateImageList = new ImageList { ImageSize = defaultImageSize };
      // The image list's index provider is exposed through ImageIndexProvider, and the list view
      // shows these images as small icons.
      ImageIndexProvider = _TicketStateImageList.AddImageIndexProviderAdapter();
      _SummaryCollectionListView.SmallImageList = _TicketStateImageList;

      // Setup initial size
      Size = new Size(789, 461);
    }

    /// <summary>
    /// Interlocked.Exchange takes each field and sets it to null in one step. The using blocks
    /// dispose whatever was taken and do nothing when it was already null, so a repeated call finds
    /// nothing left. Adapters and behaviors are detached from the list view before it is disposed.
    /// </summary>
    protected override void OnDestroyControls()
    {
      // Destroy summary collection list view control
      using (ListView listView = Interlocked.Exchange(ref _SummaryCollectionListView, null))
      {
        if (listView != null)
        {
          ListViewItemProviderAdapter.RemoveItemProviderAdapter(listView);
          ListViewItemDecoratorAdapter.RemoveItemDecoratorAdapter(listView);
          ListViewItemsSourceAdapter.RemoveItemsSourceAdapter(listView);
          ListViewSelectedItemsAdapter.RemoveSelectedItemsAdapter(listView);
          ListViewColumnsAdapter.RemoveColumnsAdapter(listView);
          ListViewAutoSizeColumnsBehavior.RemoveAutoSizeColumnsBehavior(listView);
          KeyPressBehavior.RemoveKeyPressBehavior(listView);
        }
      }
      // These empty using blocks exist only to dispose the adapters taken from their fields.
      using (Interlocked.Exchange(ref _ItemProviderAdapter, null))
      {
      }
      using (Interlocked.Exchange(ref _ItemDecoratorAdapter, null))
      {
      }
      using (Interlocked.Exchange(ref _ItemsSourceAdapter, null))
      {
      }
      using (Interlocked.Exchange(ref _SelectedItemsAdapter, null))
      {
      }
      _ColumnsAdapter = null;

      // Destroy ticket state display image list control
      using (ImageList imageList = Interlocked.Exchange(ref _TicketStateImageList, null))
      {
        if (imageList != null)
        {
          imageList.RemoveImageIndexProviderAdapter();
        }
      }
      // Cleared after the image list is disposed so the property no longer hands out a provider
      // tied to it.
      ImageIndexProvider = null;
    }

    protected override void OnLayoutControls(Rectangle targetBounds)
    {
      // Bounds is set only when it differs from the target, so repeated layouts with the same
      // rectangle leave the list view untouched.
      if (_SummaryCollectionListView.Bounds != targetBounds)
      {
        _SummaryCollectionListView.Bounds = targetBounds;
      }
    }

    private static void CreateClones(IModuleManager moduleManager, IModuleDataObject dataObject)
    {
      // The module manager is passed as async state so the static callback can recover it and end
      // the request.
      moduleManager.BeginCreateClones(dataObject, CreateClonesCallback, moduleManager);
    }

    /// <summary>
    /// Ends the asynchronous clone request. Exceptions returned by EndCreateClones, or raised while
    /// ending it, go to ExceptionHandler because nothing else waits on the result.
    /// </summary>
    private static void CreateClonesCallback(IAsyncResult ar)
    {
      try
      {
        var moduleManager = (IModuleManager)ar.AsyncState;

        Exception exception;
        moduleManager.EndCreateClones(ar, out exception);
        if (exception != null)
        {
          throw exception;
        }
      }
      catch (Exception exception)
      {
        ExceptionHandler.Handle(exception);
      }
    }
  }
}
