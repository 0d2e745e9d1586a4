/*
 * An evaluation step that offers items, tracks a selected item and raises an event when it
 * changes. It is disposable, has a parent of the same type, links to Next and Previous
 * evaluations, and uses Add and Remove to manage its children.
 */
using Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationItems;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;
using System;
using System.Collections;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations
{
	public interface IEvaluation : IDisposable, IChildOf<IEvaluation>
	{
		Type EvaluationItemType { get; }
		Type EvaluationItemValueType { get; }
		bool IsValid { get; }
		IEnumerable ItemsSource { get; set; }
		string Name { get; }
		IEvaluation Next { get; }
		IEvaluation Previous { get; }
		IEvaluationItem SelectedItem { get; set; }

		event EventHandler<ValueChangedEventArgs<IEvaluationItem>> SelectedItemChanged;

		void Add(IEvaluation evaluation);
		bool Remove(IEvaluation evaluation);
	}
}
