/*
 * Keeps an evaluation's selected item and a bound object's value in step in both directions, with
 * an optional value converter between them. The constructor checks its arguments, stores them and
 * loads the binding: derived setup first, then the two change subscriptions. Disposal unloads
 * once, disposes the bound object when owned, and clears it. A shared flag stops a change pushed
 * in one direction from echoing back through the other.
 */
using System;
using Vellalor.digiTICKET.Utilities;
using System.Windows.Data;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.Utils.Evaluations.EvalutionBindings
{
	public abstract class EvaluationBinding<TBoundTo> : Disposable, IEvaluationBinding<TBoundTo>
	{
		/// <summary>
		/// When true, Dispose(true) also disposes BoundTo if it is IDisposable; finalization never
		/// does.
		/// </summary>
		private readonly bool _OwnsObject;

		/// <summary>
		/// Set while one side is being updated, so the change event that the update raises on that
		/// side is ignored.
		/// </summary>
		private bool _ChangingValue;
		/// <summary>
		/// Makes unloading run at most once, whether through Dispose or finalization.
		/// </summary>
		private bool _Loaded;

		protected abstract event EventHandler BoundToValueChanged;
		protected abstract object BoundToValue { get; set; }


		private Type _BoundToValueType;
		protected Type BoundToValueType
		{
			get { return _BoundToValueType; }
			private set { _BoundToValueType = value; }
		}


		protected abstract void LoadBinding();
		protected abstract void UnloadBinding(UnloadReason reason);

		protected enum UnloadReason
		{
			Dispose,
			Finalize,
			User
		}


		protected EvaluationBinding(IEvaluation evaluation, TBoundTo boundTo, Type boundToValueType, IValueConverter converter, object converterParameter, bool ownsObject)
		{
			_OwnsObject = ownsObject;
			if (evaluation == null)
				throw new ArgumentNullException("evaluation");
			// Equals is used because TBoundTo may be a value type, which can't be compared to null
			// with ==.
			if (Equals(boundTo, null))
				throw new ArgumentNullException("boundTo");
			if (boundToValueType == null)
				throw new ArgumentNullException("boundToValueType");

			this.Evaluation = evaluation;
			this.BoundTo = boundTo;
			this.BoundToValueType = boundToValueType;
			this.Converter = converter;
			this.ConverterParameter = converterParameter;

			// Runs from the constructor, so the derived LoadBinding and the derived event accessor
			// run before any derived constructor body. No value is copied at load; syncing starts
			// with the first change event.
			this.LoadBindingInternal();
		}

		protected EvaluationBinding(IEvaluation evaluation, TBoundTo boundTo, Type boundToValueType, IValueConverterAndParameter converterAndParameter, bool ownsObject)
			: this(evaluation, boundTo, boundToValueType, (converterAndParameter == null ? null : converterAndParameter.Converter), (converterAndParameter == null ? null : converterAndParameter.ConverterParameter), ownsObject)
		{ }

		protected EvaluationBinding(IEvaluation evaluation, TBoundTo boundTo, Type boundToValueType, bool ownsObject)
			: this(evaluation, boundTo, boundToValueType, null, null, ownsObject)
		{ }


		private IValueConverter _Converter;
		public IValueConverter Converter
		{
			get { return _Converter; }
			private set { _Converter = value; }
		}


		private object _ConverterParameter;
		public object ConverterParameter
		{
			get { return _ConverterParameter; }
			private set { _ConverterParameter = value; }
		}


		private IEvaluation _Evaluation;
		public IEvaluation Evaluation
		{
			get { return this._Evaluation; }
			private set { this._Evaluation = value; }
		}


		private TBoundTo _BoundTo;
		public TBoundTo BoundTo
		{
			get { return this._BoundTo; }
			private set { this._BoundTo = value; }
		}
		object IEvaluationBinding.BoundTo { get { return this.BoundTo; } }


		protected override void Dispose(bool disposing)
		{
			// Unloading comes first, while BoundTo is still set, because the unload steps and the
			// derived UnloadBinding read it.
			UnloadBindingInternal(disposing ? UnloadReason.Dispose : UnloadReason.Finalize);

			if (disposing)
			{
				if (_OwnsObject)
				{
					var disposable = BoundTo as IDisposable;
					if (disposable != null)
						disposable.Dispose();
				}
			}

			BoundTo = default(TBoundTo);
		}


		private void LoadBindingInternal()
		{
			LoadBinding();
			this.Evaluation.SelectedItemChanged += OnEvaluationSelectedItemChanged;
			BoundToValueChanged += OnBoundToValueChanged;

			_Loaded = true;
		}


		private void UnloadBindingInternal(UnloadReason reason)
		{
			if (_Loaded)
			{
				this.Evaluation.SelectedItemChanged -= OnEvaluationSelectedItemChanged;

				if (reason != UnloadReason.Finalize)
					BoundToValueChanged -= OnBoundToValueChanged;

				UnloadBinding(reason);
				_Loaded = false;
			}
		}


		private void OnEvaluationSelectedItemChanged(object sender, ValueChangedEventArgs<object> e)
		{
			if (!_ChangingValue)
			{
				_ChangingValue = true;
				try
				{
					var value = this.Evaluation.SelectedItem;
					// The evaluation-to-bound direction uses ConvertBack, so the converter's
					// Convert side runs from the bound value to the evaluation item.
					value = ConvertBackIfConverter(value, BoundToValueType);
					BoundToValue = value;
				}
				finally
				{
					// Reset even if the conversion or setter throws, so neither direction stays
					// blocked.
					_ChangingValue = false;
				}
			}
		}


		private void OnBoundToValueChanged(object sender, EventArgs e)
		{
			if (!_ChangingValue)
			{
				_ChangingValue = true;
				try
				{
					var value = BoundToValue;
					// Converted to the evaluation's ItemType before it is assigned as the
					// selection.
					value = ConvertIfConverter(value, Evaluation.ItemType);
					Evaluation.SelectedItem = value;
				}
				finally
				{
					_ChangingValue = false;
				}
			}
		}

		protected object ConvertIfConverter(object value, Type targetType)
		{
			// With no converter the value passes through unchanged; both helpers use the current
			// culture.
			return Converter == null ? value : Converter.Convert(value, targetType, ConverterParameter, CultureInfo.CurrentCulture);
		}

		protected object ConvertBackIfConverter(object value, Type targetType)
		{
			return Converter == null ? value : Converter.ConvertBack(value, targetType, ConverterParameter, CultureInfo.CurrentCulture);
		}
	}
}
