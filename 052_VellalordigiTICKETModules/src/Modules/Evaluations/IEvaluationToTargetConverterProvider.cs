/*
 * Picks the value converter that maps an evaluation's items onto an evaluation target, choosing it
 * by the evaluation's item value type. The interface only gathers several IAssociatedItemProvider
 * shapes under one name. The default implementation builds a text converter for string-valued
 * evaluations and a number-range converter for NumberRangeCollection-valued ones. Each converter
 * receives the evaluation's ItemsSource cast to IEvaluationItem, together with the target.
 */
using System.Windows.Data;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationItems.Converters;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationTargets;
using Vellalor.digiTICKET.Utilities.Providers;
using System.Linq;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationItems;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.CustomDataTypes;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations
{
	public interface IEvaluationToTargetConverterProvider :
		IAssociatedItemProvider,
		IAssociatedItemProvider<IValueConverter>,
		IAssociatedItemProvider<IEvaluation, IValueConverter>,
		IAssociatedItemProvider<IEvaluation, EvaluationTarget, IValueConverter>
	{ }

	public class DefaultEvaluationToTargetConverterProvider : AssociatedItemProviderBase<IEvaluation, EvaluationTarget, IValueConverter>, IEvaluationToTargetConverterProvider
	{
		#region Protected Members

		/// <summary>
		/// Yields false with a null result when either argument is null or the value type matches
		/// neither case; each successful call constructs a fresh converter.
		/// </summary>
		protected override bool TryGetValue( IEvaluation evaluation, EvaluationTarget evaluationTarget, out IValueConverter result )
		{
			result = null;
			if ( !ReferenceEquals( evaluation, null ) && !ReferenceEquals( evaluationTarget, null ) )
			{
				if ( evaluation.EvaluationItemValueType == typeof( string ) )
				{
					// Cast is lazy, so an item that is not an IEvaluationItem throws
					// InvalidCastException only when the sequence is enumerated, not here.
					result = new EvaluationItemToTextConverter( evaluation.ItemsSource.Cast<IEvaluationItem>( ), evaluationTarget );
				}
				else if ( evaluation.EvaluationItemValueType == typeof( NumberRangeCollection ) )
				{
					result = new EvaluationItemToNumberRangeConverter( evaluation.ItemsSource.Cast<IEvaluationItem>( ), evaluationTarget );
				}
			}
			return !( ReferenceEquals( result, null ) );
		}

		#endregion
	}
}
