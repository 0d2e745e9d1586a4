/*
 * Binds a normalized control to a typed evaluation: the control's Value and ValueChanged become
 * the bound value and its change event, and its ValueType is the target type for conversion. When
 * the control supports an items source, it shows the evaluation's items, wrapped in an
 * ItemsSourceConverter if a converter is given.
 */
using System;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.Utils.Evaluations.EvalutionBindings
{
	public class NormalizedControlBinding<TEvaluation> : EvaluationBinding<TEvaluation, INormalizedControl>
		where TEvaluation : IEvaluation
	{
		/// <summary>
		/// Wraps the handler with MakeGeneric to fit the control's ValueChanged event, whose
		/// arguments are ValueChangedEventArgs&lt;object&gt;.
		/// </summary>
		protected override event EventHandler BoundToValueChanged { add { BoundTo.ValueChanged += value.MakeGeneric<ValueChangedEventArgs<object>>(); } remove { BoundTo.ValueChanged -= value.MakeGeneric<ValueChangedEventArgs<object>>(); } }
		protected override object BoundToValue { get { return BoundTo.Value; } set { BoundTo.Value = value; } }


		public NormalizedControlBinding(TEvaluation evaluation, INormalizedControl control, bool ownsObject)
			: base(evaluation, control, control.ValueType, null, null, ownsObject)
		{ }

		public NormalizedControlBinding(TEvaluation evaluation, INormalizedControl control, System.Windows.Data.IValueConverter converter, object converterParameter, bool ownsObject)
			: base(evaluation, control, control.ValueType, converter, converterParameter, ownsObject)
		{ }


		protected override void LoadBinding()
		{
			if (BoundTo.SupportsItemsSource)
			{
				if (Converter == null)
					BoundTo.ItemsSource = this.Evaluation.ItemsSource;
				else
					BoundTo.ItemsSource = new ItemsSourceConverter(this.Evaluation.ItemsSource, Converter, ConverterParameter);
			}
		}


		protected override void UnloadBinding(UnloadReason reason)
		{
			// On finalization the control is left untouched; otherwise its items source is
			// cleared.
			if (reason != UnloadReason.Finalize)
			{
				if (BoundTo.SupportsItemsSource)
					BoundTo.ItemsSource = null;
			}
		}
	}
}
