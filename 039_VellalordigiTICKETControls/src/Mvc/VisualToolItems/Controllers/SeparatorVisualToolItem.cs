/*
 * Tool-item separator that hides itself when the nearest visible item before it is also a
 * separator, so back-to-back separators are not both shown. Its reported visibility combines the
 * assigned Visible flag with a computed AllowVisible flag, and OnVisibleChanged runs only when
 * that combined value flips. AllowVisible is recomputed from parent-collection events that touch
 * positions at or before the cached index of this item.
 */
namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers
{
  using System;
  using System.Collections.Specialized;
  using Vellalor.digiTICKET.Controls.Mvc.Controllers;
  using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding;
  using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers;
  using Vellalor.digiTICKET.Data;
  using Vellalor.digiTICKET.Utilities.Annotations;


  [VisualToolItemBinding(typeof(VisualToolItemBinding<SeparatorVisualToolItem, IViewController>))]
  internal class SeparatorVisualToolItem : VisualToolItem, ISeparatorVisualToolItem
  {
    // ** Fields

    private Boolean _AllowVisible = true;
    private Boolean _Visible;
    /// <summary>
    /// Int32.MaxValue means the position is unknown: every Add, Remove, Replace or Move index then
    /// compares as at or before it, and UpdateAllowVisible allows visibility.
    /// </summary>
    private Int32 _Index = Int32.MaxValue;


    // ** Properties

    protected Boolean AllowVisible
    {
      get { return _AllowVisible; }
      set
      {
        if (_AllowVisible == value)
          return;

        _AllowVisible = value;

        OnAllowVisibleChanged(value);
      }
    }
    public override Boolean Visible
    {
      get { return _Visible && _AllowVisible; }
      set
      {
        if (_Visible == value)
          return;

        // Both sides are the combined value, so changing _Visible while AllowVisible is false
        // raises nothing; for example, going from false to true with AllowVisible false leaves the
        // result false.
        var oldValue = _Visible && _AllowVisible;

        _Visible = value;

        var newValue = value && _AllowVisible;

        if (oldValue != newValue)
          OnVisibleChanged();
      }
    }


    // ** Event Handlers

    private void OnAllowVisibleChanged(Boolean value)
    {
      // The argument is the new AllowVisible, so the old one was its negation; when _Visible is
      // false, both values are false and nothing is raised.
      var oldValue = _Visible && !value;
      var newValue = _Visible && value;

      if (oldValue != newValue)
        OnVisibleChanged();
    }
    protected override void OnParentCollectionChanged(Object sender, [NotNull]NotifyCollectionChangedEventArgs e)
    {
      if (e == null)
        throw new ArgumentNullException("e");

      switch (e.Action)
      {
        case NotifyCollectionChangedAction.Add:
          // An insert at or before this item can shift it and change what precedes it, so the
          // index is refreshed and visibility recomputed; inserts after it are ignored.
          if (e.NewStartingIndex <= _Index)
          {
            _Index = Parent.IndexOf(this);
            UpdateAllowVisible();
          }
          break;
        case NotifyCollectionChangedAction.Remove:
          if (e.OldStartingIndex <= _Index)
          {
            _Index = Parent.IndexOf(this);
            UpdateAllowVisible();
          }
          break;
        case NotifyCollectionChangedAction.Replace:
          // A replacement does not shift positions, so the index is kept and only visibility is
          // recomputed.
          if (e.OldStartingIndex <= _Index)
            UpdateAllowVisible();
          break;
        case NotifyCollectionChangedAction.Move:
          if (e.OldStartingIndex <= _Index || e.NewStartingIndex <= _Index)
          {
            _Index = Parent.IndexOf(this);
            UpdateAllowVisible();
          }
          break;
        case NotifyCollectionChangedAction.Reset:
          // After a reset the position stays unknown until the next change, and the separator is
          // allowed to show.
          _Index = Int32.MaxValue;
          UpdateAllowVisible();
          break;
        default:
          throw new InvalidOperationException();
      }

      base.OnParentCollectionChanged(sender, e);
    }
    private Boolean TryGetPreviousVisible(out IVisualToolItem result)
    {
      result = null;

      var current = (IVisualToolItem)this;

      // Walks backwards through Previous and skips hidden items, so a hidden item between two
      // separators does not keep the second separator visible.
      while ((current = current.Previous) != null)
      {
        if (current.Visible)
        {
          result = current;
          break;
        }
      }

      return result != null;
    }
    private void UpdateAllowVisible()
    {
      if (_Index == Int32.MaxValue)
      {
        AllowVisible = true;
      }
      else
      {
        IVisualToolItem previous;

        if (TryGetPreviousVisible(out previous))
        {
          // Visibility is denied only when the nearest visible predecessor is another separator;
          // with no visible predecessor, as for the first item, it stays allowed.
          AllowVisible = !(previous is SeparatorVisualToolItem);
        }
        else
        {
          AllowVisible = true;
        }
      }
    }
  }
}
