/*
 * Keeps an evaluation's selected item and an evaluation target's value in step in both directions,
 * and stands in for the wrapped evaluation through IEvaluation. A change of selection goes through
 * the optional value converter and is written to the target. A change of the target is converted
 * back, type-checked and written as the new selection. One shared flag stops each write from
 * echoing back through the other handler, and Dispose detaches both handlers and disposes the
 * evaluation and the target.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationItems;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationTargets;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations
{
  [UsedImplicitly]
  internal sealed class BoundEvaluation : Disposable, IEvaluation, IChildOf<IEvaluation>
  {
    #region Fields

    /// <summary>
    /// Set while either handler is writing to the other side; that write raises the other side's
    /// change event, and this flag makes that handler return at once instead of sending the value
    /// back.
    /// </summary>
    private bool _ChangingValue;

    #endregion

    #region Construction

    /// <summary>
    /// Both constructors subscribe to both sides at once but copy no value, so the target only
    /// receives the selection after the first change on either side.
    /// </summary>
    public BoundEvaluation([NotNull] IBoundEvaluationDescriptor descriptor)
    {
      if (descriptor == null)
        throw new ArgumentNullException("descriptor");

      Evaluation = descriptor.Evaluation;
      Target = descriptor.Target;
      Converter = descriptor.Converter;
      ConverterParameter = descriptor.ConverterParameter;

      EvaluationEventHandlerAdd(OnEvaluationSelectedItemChanged);
      TargetEventHandlerAdd(OnTargetValueChanged);
    }

    /// <summary>
    /// Without a converter, values pass unchanged and must already be instances of the other side's
    /// type.
    /// </summary>
    public BoundEvaluation([NotNull] IEvaluation evaluation, [NotNull] EvaluationTarget target) : this(evaluation, target, null, null)
    {}

    public BoundEvaluation([NotNull] IEvaluation evaluation, [NotNull] EvaluationTarget target, IValueConverter converter, object converterParameter)
    {
      if (evaluation == null)
        throw new ArgumentNullException("evaluation");
      if (target == null)
        throw new ArgumentNullException("target");

      Evaluation = evaluation;
      Target = target;
      Converter = converter;
      ConverterParameter = converterParameter;

      EvaluationEventHandlerAdd(OnEvaluationSelectedItemChanged);
      TargetEventHandlerAdd(OnTargetValueChanged);
    }

    #endregion

    #region Interface

    #region IChildOf<IEvaluation>

    /// <summary>
    /// Forwards to the wrapped evaluation; this wrapper keeps no parent of its own.
    /// </summary>
    public void SetParent(IEvaluation parent)
    {
      Evaluation.SetParent(parent);
    }

    #endregion

    #region IEvaluation

    /// <summary>
    /// Handlers are attached straight to the wrapped evaluation's event, the same event this class
    /// listens to internally.
    /// </summary>
    event EventHandler<ValueChangedEventArgs<IEvaluationItem>> IEvaluation.SelectedItemChanged
    {
      add { Evaluation.SelectedItemChanged += value; }
      remove { Evaluation.SelectedItemChanged -= value; }
    }

    Type IEvaluation.EvaluationItemType { get { return Evaluation.EvaluationItemType; } }

    Type IEvaluation.EvaluationItemValueType { get { return Evaluation.EvaluationItemValueType; } }

    bool IEvaluation.IsValid { get { return Evaluation.IsValid; } }

    IEnumerable IEvaluation.ItemsSource { get { return Evaluation.ItemsSource; } set { Evaluation.ItemsSource = value; } }

    /// <summary>
    /// The name is built once, on first read, as "Bound" plus the wrapped evaluation's name, so
    /// "Status" gives "BoundStatus"; a later rename of the wrapped evaluation is not reflected.
    /// </summary>
    public string Name { get { EnsureName();
                                return _Name; } }

    IEvaluation IEvaluation.Next { get { return Evaluation.Next; } }

    IEvaluation IEvaluation.Previous { get { return Evaluation.Previous; } }

    IEvaluationItem IEvaluation.SelectedItem { get { return Evaluation.SelectedItem; } set { Evaluation.SelectedItem = value; } }

    void IEvaluation.Add(IEvaluation evaluation)
    {
      Evaluation.Add(evaluation);
    }

    bool IEvaluation.Remove(IEvaluation evaluation)
    {
      return Evaluation.Remove(evaluation);
    }

    #endregion

    #endregion

    #region Properties

    private string _Name;

    private IValueConverter Converter { get; set; }

    private object ConverterParameter { get; set; }

    private IEvaluation Evaluation { get; set; }

    private EvaluationTarget Target { get; set; }

    #endregion

    #region Utility

    /// <summary>
    /// With no converter the value is returned as it is; in both cases a non-null result must be an
    /// instance of targetType, or InvalidCastException is thrown.
    /// </summary>
    private object ConvertBackIfConverter(object value, Type targetType)
    {
      var result = Converter != null ? Converter.ConvertBack(value, targetType, ConverterParameter, CultureInfo.CurrentCulture) : value;
      EnsureType(result, targetType);
      return result;
    }

    /// <summary>
    /// Forward counterpart used when the selection is written to the target; the same null and type
    /// rules apply.
    /// </summary>
    private object ConvertIfConverter(object value, Type targetType)
    {
      var result = Converter != null ? Converter.Convert(value, targetType, ConverterParameter, CultureInfo.CurrentCulture) : value;
      EnsureType(result, targetType);
      return result;
    }

    private void EnsureName()
    {
      if (_Name == null)
        _Name = "Bound" + Evaluation.Name;
    }

    private void EvaluationEventHandlerAdd(EventHandler<ValueChangedEventArgs<IEvaluationItem>> handler)
    {
      Evaluation.SelectedItemChanged += handler;
    }

    private void EvaluationEventHandlerRemove(EventHandler<ValueChangedEventArgs<IEvaluationItem>> handler)
    {
      Evaluation.SelectedItemChanged -= handler;
    }

    private void OnEvaluationSelectedItemChanged(object sender, ValueChangedEventArgs e)
    {
      if (!_ChangingValue)
      {
        // The finally block clears the flag even when conversion or EnsureType throws, so one
        // failed write does not leave the binding ignoring every later change.
        _ChangingValue = true;
        try
        {
          // Get the selected item
          var value = Evaluation.SelectedItem;

          // Convert it if there is a converter
          var result = ConvertIfConverter(value, Target.ValueType);

          // Assign the value to the target
          Target.Value = result;
        }
        finally
        {
          _ChangingValue = false;
        }
      }
    }

    private void OnTargetValueChanged(object sender, ValueChangedFromEventArgs e)
    {
      // The new value is taken from the event arguments rather than read back from Target, then
      // converted to the evaluation's item type; a null result passes EnsureType and is assigned
      // as a null selection.
      if (!_ChangingValue)
      {
        _ChangingValue = true;
        try
        {
          // Get the item
          var value = e.Value;

          // Convert it if there is a converter
          var result = (IEvaluationItem)ConvertBackIfConverter(value, Evaluation.EvaluationItemType);

          // Assign the item
          Evaluation.SelectedItem = result;
        }
        finally
        {
          _ChangingValue = false;
        }
      }
    }

    private void TargetEventHandlerAdd(EventHandler<ValueChangedFromEventArgs> handler)
    {
      Target.ValueChanged += handler;
    }

    private void TargetEventHandlerRemove(EventHandler<ValueChangedFromEventArgs> handler)
    {
      Target.ValueChanged -= handler;
    }

    #endregion

    #region Overrides of Disposable

    /// <summary>
    /// Handlers are removed before the objects are disposed, and each reference is then nulled, so
    /// a second call skips both blocks; disposing is only passed on to the base.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (Evaluation != null)
      {
        EvaluationEventHandlerRemove(OnEvaluationSelectedItemChanged);
        Evaluation.Dispose();
        Evaluation = null;
      }
      if (Target != null)
      {
        TargetEventHandlerRemove(OnTargetValueChanged);
        Target.Dispose();
        Target = null;
      }
      Converter = null;
      ConverterParameter = null;

      base.Dispose(disposing);
    }

    #endregion

    #region Private

    /// <summary>
    /// Null is accepted for any type; otherwise the value must pass Type.IsInstanceOfType, so
    /// subclasses and implementing objects pass, but a value that needs conversion, such as an int
    /// for a string target, is rejected.
    /// </summary>
    private static void EnsureType([CanBeNull] object value, [NotNull] Type type)
    {
      if (value != null && !type.IsInstanceOfType(value))
        throw new InvalidCastException("Cannot cast object '" + value + "' to type '" + type.FriendlyName() + "'");
    }

    #endregion
  }
}
