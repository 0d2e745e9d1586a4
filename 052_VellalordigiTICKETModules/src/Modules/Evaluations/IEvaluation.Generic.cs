/*
 * Typed variant of an evaluation whose items are TItem. Its ItemsSource, SelectedItem and
 * SelectedItemChanged hide the untyped ones, so an implementer has to supply both forms.
 */
using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationItems;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;
using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations
{
	public interface IEvaluation<TItem> : IEvaluation
		where TItem : IEvaluationItem
	{
		new IEnumerable<TItem> ItemsSource { get; set; }
		new TItem SelectedItem { get; set; }

		new event EventHandler<ValueChangedEventArgs<TItem>> SelectedItemChanged;
	}
}
