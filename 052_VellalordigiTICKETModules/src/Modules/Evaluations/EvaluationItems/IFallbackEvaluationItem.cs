/*
 * An evaluation item given a set of matching items, which may be null, with an event for changes
 * to that set.
 */
using Vellalor.digiTICKET.Utilities.Annotations;
using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationItems
{
	public interface IFallbackEvaluationItem : IEvaluationItem
	{
		event EventHandler MatchingItemsChanged;

		void SetMatchingItems([CanBeNull] IEnumerable<IEvaluationItem> values);
	}
}
