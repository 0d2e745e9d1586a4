/*
 * Types a non-generic evaluation to one item type TValue: the items source and selected item are
 * cast to and from the base members, and each base selection change is raised again as a typed
 * event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationItems;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations
{
  public abstract class Evaluation<TValue> : Evaluation, IEvaluation<TValue>
    where TValue : IEvaluationItem
  {
    public override Type EvaluationItemType
    {
      get { return typeof(TValue); }
    }

    public event EventHandler<ValueChangedEventArgs<TValue>> SelectedItemChanged;

    /// <summary>
    /// The getter casts the stored sequence, so it throws InvalidCastException if the base holds a
    /// sequence that is not IEnumerable of TValue.
    /// </summary>
    public virtual new IEnumerable<TValue> ItemsSource
    {
      get { return (IEnumerable<TValue>)base.ItemsSource; }
      set { base.ItemsSource = value; }
    }

    TValue IEvaluation<TValue>.SelectedItem
    {
      get { return (TValue)this.SelectedItem; }
      set { this.SelectedItem = value; }
    }

    /// <summary>
    /// Typed subscribers hear of the change before the base handling runs, and they receive only
    /// the new value.
    /// </summary>
    protected override void OnSelectedItemChanged(IEvaluationItem oldValue, IEvaluationItem newValue)
    {
      EventHandler<ValueChangedEventArgs<TValue>> handler = SelectedItemChanged;

      if (handler != null)
        handler(this, new ValueChangedEventArgs<TValue>((TValue)newValue));

      base.OnSelectedItemChanged(oldValue, newValue);
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
      SelectedItemChanged = null;
    }
  }
}
