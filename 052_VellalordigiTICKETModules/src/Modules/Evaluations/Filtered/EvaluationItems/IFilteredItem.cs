/*
 * An evaluation item that takes a settable filter of integer ids and exposes the ids matching it.
 */
using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationItems;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.EvaluationItems
{
	public interface IFilteredItem : IEvaluationItem
	{
		IEnumerable<int> Filter { get; set; }
		IEnumerable<int> MatchingIds { get; }
	}
}
