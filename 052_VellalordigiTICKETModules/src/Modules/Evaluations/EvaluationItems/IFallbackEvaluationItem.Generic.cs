/*
 * Typed variant that takes the matching items as a sequence of TEvaluationItem; the annotation
 * allows passing null.
 */
using Vellalor.digiTICKET.Utilities.Annotations;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationItems
{
	public interface IFallbackEvaluationItem<TEvaluationItem> : IFallbackEvaluationItem
		where TEvaluationItem : IEvaluationItem
	{
		void SetMatchingItems([CanBeNull] IEnumerable<TEvaluationItem> values);
	}
}
