/*
 * Layout control that mirrors an items source as child controls. The item provider turns each
 * source value into a Control, and the controls are added in source order and laid out by a
 * non-wrapping flow provider whose direction follows FlowDirection. Replacing the provider or the
 * source clears the existing children and rebuilds them only when both are set. A source
 * implementing INotifyCollectionChanged is observed, so adds, removes, replaces, moves and resets
 * are applied to the matching child positions. Bulk changes are bracketed by PauseApplyLayout and
 * ResumeApplyLayout.
 */
namespace Vellalor.digiTICKET.Controls.Layout
{
  using System;
  using System.Collections;
  using System.Collections.Specialized;
  using System.Drawing;
  using System.Linq;
  using System.Windows.Forms;
  using Vellalor.digiTICKET.Utilities.Comparers;
  using Vellalor.digiTICKET.Utilities.Providers;

  public class ItemsControl : LayoutControl
  {
    private FlowDirection _FlowDirection = FlowDirection.TopDown;
    private IAssociatedItemProvider<Control> _ItemProvider;
    private System.Collections.IEnumerable _ItemsSource;

    public sealed override Boolean AutoScroll
    {
      get { return base.AutoScroll; }
      set { base.AutoScroll = value; }
    }
    public FlowDirection FlowDirection
    {
      get { return _FlowDirection; }
      set
      {
        if (_FlowDirection == value)
          return;

        var oldValue = _FlowDirection;

        _FlowDirection = value;

        OnFlowDirectionChanged(oldValue, value);
      }
    }
    public IAssociatedItemProvider<Control> ItemProvider
    {
      get { return _ItemProvider; }
      set
      {
        if (_ItemProvider == value)
          return;

        var oldValue = _ItemProvider;

        _ItemProvider = value;

        OnItemProviderChanged(oldValue, value);
      }
    }
    public Size ItemSize
    {
      get
      {
        // Takes the size of the first child control; with no children it returns Size.Empty.
        var control = Controls.Cast<Control>().FirstOrDefault();
        return control != null ? control.Size : Size.Empty;
      }
    }
    public System.Collections.IEnumerable ItemsSource
    {
      get { return _ItemsSource; }
      set
      {
        // EnumerableComparer.IsEqual decides whether the new source counts as unchanged; when it
        // does, nothing is cleared, rebuilt or resubscribed.
        if (EnumerableComparer.IsEqual(_ItemsSource, value))
          return;

        var oldValue = _ItemsSource;

        _ItemsSource = value;

        OnItemsSourceChanged(oldValue, value);
      }
    }
    public new IFlowLayoutProvider<Control> LayoutProvider
    {
      // The getter casts the base provider, so any provider assigned here or through the base
      // property must implement IFlowLayoutProvider<Control>.
      get { return (IFlowLayoutProvider<Control>)base.LayoutProvider; }
      set { base.LayoutProvider = value; }
    }

    public ItemsControl()
    {
      AutoScroll = true;

      // The flow provider starts with the field's default TopDown direction and no wrapping;
      // OnFlowDirectionChanged pushes later direction changes to it.
      LayoutProvider = new ControlFlowLayoutProvider
      {
        FlowDirection = _FlowDirection,
        CanWrap = false
      };
    }

    private void AddAllItems(IAssociatedItemProvider<Control> itemProvider, System.Collections.IEnumerable itemsSource)
    {
      PauseApplyLayout();

      // Children are appended in enumeration order, so each child's index equals its source index;
      // the incremental handler relies on this when it uses the event's starting indexes as child
      // indexes.
      foreach (var value in itemsSource)
        Controls.Add(itemProvider.GetItem(value));

      ResumeApplyLayout();
    }
    protected virtual void OnFlowDirectionChanged(FlowDirection oldValue, FlowDirection newValue)
    {
      LayoutProvider.FlowDirection = newValue;

      ApplyLayout();
    }
    protected virtual void OnItemProviderChanged(IAssociatedItemProvider<Control> oldValue, IAssociatedItemProvider<Control> newValue)
    {
      // Setting the provider to null clears the existing children and adds nothing, so the control
      // stays empty until a provider is assigned again.
      if (oldValue != null)
        Controls.Clear();

      if (newValue != null && _ItemsSource != null)
        AddAllItems(newValue, _ItemsSource);
    }
    protected virtual void OnItemsSourceChanged(System.Collections.IEnumerable oldValue, System.Collections.IEnumerable newValue)
    {
      if (oldValue != null)
      {
        // The old source's change handler is detached before the children are cleared, so later
        // edits to that collection no longer touch this control.
        INotifyCollectionChanged observableCollection = oldValue as INotifyCollectionChanged;
        if (observableCollection != null)
          observableCollection.CollectionChanged -= OnItemsSourceCollectionChanged;

        Controls.Clear();
      }

      // Collection change notifications are subscribed whenever a source is set, so a source set
      // before the provider is still observed.
      if (newValue != null)
      {
        if (_ItemProvider != null)
          AddAllItems(_ItemProvider, newValue);

        INotifyCollectionChanged observableCollection = newValue as INotifyCollectionChanged;
        if (observableCollection != null)
          observableCollection.CollectionChanged += OnItemsSourceCollectionChanged;
      }
    }

    private void OnItemsSourceCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
    {
      // Without a provider the change is ignored; a later provider assignment rebuilds from the
      // whole current source in OnItemProviderChanged.
      if (_ItemProvider == null)
        return;

      PauseApplyLayout();

      // A Reset carries no item details, so every child is rebuilt from the current ItemsSource.
      if (e.Action == NotifyCollectionChangedAction.Reset)
      {
        Controls.Clear();
        AddAllItems(_ItemProvider, _ItemsSource);
      }
      else
      {
        if (e.OldItems != null)
        {
          foreach (var value in e.OldItems)
          {
            // The same index is removed once per old item because the following children shift
            // down after each RemoveAt; for example, removing 2 items starting at 1 removes index
            // 1 twice.
            Controls.RemoveAt(e.OldStartingIndex);
          }
        }
        if (e.NewItems != null)
        {
          // Replace and Move events arrive with both old and new items, so they are handled as a
          // removal followed by an insertion at NewStartingIndex.
          var newStartingIndex = e.NewStartingIndex;

          foreach (var value in e.NewItems)
          {
            var result = _ItemProvider.GetItem(value);

            Controls.Add(result);
            // Each new control is appended and then moved to its source position, and the index
            // increments per item so a batch keeps its order; for example, 2 items inserted at 0
            // end up at 0 and 1.
            Controls.SetChildIndex(result, newStartingIndex++);
          }
        }
      }

      ResumeApplyLayout();
    }
  }
}
