/*
 * Adds typed access to the evaluation on top of the untyped binding.
 */
using System;
using Vellalor.digiTICKET.Controls;
using System.Windows.Data;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Modules.Utils.Evaluations.EvalutionBindings
{
	public abstract class EvaluationBinding<TEvaluation, TBoundTo> : EvaluationBinding<TBoundTo>, IEvaluationBinding<TEvaluation, TBoundTo>
		where TEvaluation : IEvaluation
	{
		protected EvaluationBinding(TEvaluation evaluation, TBoundTo boundTo, Type boundToValueType, bool ownsBoundToObject) : base(evaluation, boundTo, boundToValueType, ownsBoundToObject) { }

		protected EvaluationBinding(TEvaluation evaluation, TBoundTo boundTo, Type boundToValueType, IValueConverter converter, object converterParameter, bool ownsObject) : base(evaluation, boundTo, boundToValueType, converter, converterParameter, ownsObject) { }

		/// <summary>
		/// The cast holds because both constructors accept only a TEvaluation and the base stores
		/// it unchanged.
		/// </summary>
		TEvaluation IEvaluationBinding<TEvaluation, TBoundTo>.Evaluation { get { return (TEvaluation)this.Evaluation; } }
	}
}
