/*
 * Binds a normalized control to an untyped evaluation, in the same way as the generic variant,
 * with an added constructor that takes the converter and its parameter as one object. The control
 * supplies the bound value, its change event and the value type used for conversion. Its items
 * source, when supported, comes from the evaluation and is cleared on unload unless the binding is
 * being finalized.
 */
using System;
using Vellalor.digiTICKET.Controls;
using System.Windows.Data;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.Utils.Evaluations.EvalutionBindings
{
	public class NormalizedControlBinding : EvaluationBinding<INormalizedControl>
	{
		/// <summary>
		/// MakeGeneric adapts the plain EventHandler to the control's ValueChanged event with
		/// ValueChangedEventArgs&lt;object&gt;.
		/// </summary>
		protected override event EventHandler BoundToValueChanged { add { BoundTo.ValueChanged += value.MakeGeneric<ValueChangedEventArgs<object>>(); } remove { BoundTo.ValueChanged -= value.MakeGeneric<ValueChangedEventArgs<object>>(); } }
		protected override object BoundToValue { get { return BoundTo.Value; } set { BoundTo.Value = value; } }


		public NormalizedControlBinding(IEvaluation evaluation, INormalizedControl control, bool ownsObject)
			: base(evaluation, control, control.ValueType, ownsObject)
		{ }

		public NormalizedControlBinding(IEvaluation evaluation, INormalizedControl control, IValueConverter converter, object converterParameter, bool ownsObject)
			: base(evaluation, control, control.ValueType, converter, converterParameter, ownsObject)
		{ }

		public NormalizedControlBinding(IEvaluation evaluation, INormalizedControl control, IValueConverterAndParameter converterAndParameter, bool ownsObject)
			: base(evaluation, control, control.ValueType, converterAndParameter, ownsObject)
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
			// Finalization skips clearing, so the control isn't touched from the finalizer thread.
			if (reason != UnloadReason.Finalize)
			{
				if (BoundTo.SupportsItemsSource)
					BoundTo.ItemsSource = null;
			}
		}
	}
}
