/*
 * Maps an input element to a new InputElementTarget that wraps it; a null element yields no target
 * and false.
 */
namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationTargets
{
  using InputElements;

  public class InputElementEvaluationTargetProvider : IEvaluationTargetProvider<IInputElement>
  {
    /// <summary>
    /// Both untyped entry points cast the value to IInputElement, so a non-null value of any other
    /// type throws InvalidCastException.
    /// </summary>
    bool Utilities.Providers.IAssociatedItemProvider.TryGetItem(object value, out object result)
    {
      EvaluationTarget temp;
      result = TryGetItem((IInputElement)value, out temp) ? temp : null;
      return result != null;
    }

    bool Utilities.Providers.IAssociatedItemProvider<EvaluationTarget>.TryGetItem(object value, out EvaluationTarget result)
    {
      return TryGetItem((IInputElement)value, out result);
    }

    public bool TryGetItem(IInputElement value, out EvaluationTarget result)
    {
      result = (value != null) ? new InputElementTarget(value) : null;
      return result != null;
    }
  }
}
