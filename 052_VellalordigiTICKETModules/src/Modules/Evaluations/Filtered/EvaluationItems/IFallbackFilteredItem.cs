using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationItems;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.EvaluationItems
{
	/// <summary>
	/// The "other" item of a filtered list: it matches the ids the filter lets through.
	/// </summary>
	public interface IFallbackFilteredItem : IFilteredItem, IFallbackEvaluationItem
	{
	}
}
