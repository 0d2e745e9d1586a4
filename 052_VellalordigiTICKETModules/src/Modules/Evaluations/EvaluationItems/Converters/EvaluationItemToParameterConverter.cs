/*
 * Supplies the IParameter-specific rules to EvaluationItemToTargetConverterBase: how to tell
 * whether an evaluation item stands for a given parameter, and how to pull the parameter out of an
 * item.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationItems;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationTargets;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationItems.Converters
{
  public class EvaluationItemToParameterConverter : EvaluationItemToTargetConverterBase<IEvaluationItem, IParameter>
  {
    #region Construction

    public EvaluationItemToParameterConverter([NotNull] IEnumerable<IEvaluationItem> evaluationItems, [NotNull] EvaluationTarget target) : base(evaluationItems, target)
    {}

    public EvaluationItemToParameterConverter([NotNull] IEnumerable<IEvaluationItem> evaluationItems, [NotNull] EvaluationTarget target, IParameter noMatchingValue) : base(evaluationItems, target, noMatchingValue)
    {}

    #endregion

    #region Overrides of EvaluationItemToTargetConverterBase<IEvaluationItem>

    /// <summary>
    /// Both arguments are required. The item's Value is cast explicitly, so a non-null Value that
    /// is not an IParameter throws InvalidCastException, and equality follows the parameter's own
    /// Equals.
    /// </summary>
    protected override bool IsMatch(IParameter targetValue, IEvaluationItem evaluationItem)
    {
      if (targetValue == null)
        throw new ArgumentNullException("targetValue");
      if (evaluationItem == null)
        throw new ArgumentNullException("evaluationItem");

      return targetValue.Equals((IParameter)evaluationItem.Value);
    }

    [ContractAnnotation("=> true, result: notnull; => false, result: null")]
    protected override bool TryGetValue([CanBeNull] IEvaluationItem value, CultureInfo culture, out IParameter result)
    {
      result = value != null ? value.Value as IParameter : null;
      return result != null;
    }

    #endregion
  }
}
