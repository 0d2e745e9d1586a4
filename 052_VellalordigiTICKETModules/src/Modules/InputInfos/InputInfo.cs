/*
 * Gives access to one input element, looked up by name through the controller, and to its value
 * converted to ValueType. Nothing is cached, so every property follows the element the controller
 * currently has. Reading converts the element's text with TypeConverter. Writing turns the value
 * into text, applies any replacement the context offers, writes only when the text differs, and
 * then notifies an IInputInfoSetContext. For an input without its own element, state flags combine
 * its parts, and state setters reach every element below it. InputInfo<T> adds typed access and a
 * per-element converter factory; NullableInputInfo<T> unwraps T?.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Binding;

namespace Vellalor.digiTICKET.Modules.Modules.InputInfos
{
	/// <summary>
	/// Reaches the module's input element named <see cref="Name"/> (when the page XML has one) and
	/// its value converted to <see cref="ValueType"/>. A collection of inputs (a name, an address,
	/// a person) lists its parts in <see cref="AllInputs"/>; its states combine theirs.
	/// </summary>
	public class InputInfo : IInputInfo
	{
		private readonly IInputElementsController _Controller;
		private readonly string _Name;
		/// <summary>
		/// Kept here instead of on an element, so an input without its own element can still carry
		/// the flag.
		/// </summary>
		private bool _IsScanned;

		public InputInfo([NotNull] IInputElementsController inputElementsController, [CanBeNull] string inputName)
		{
			if (inputElementsController == null)
				throw new ArgumentNullException("inputElementsController");
			_Controller = inputElementsController;
			_Name = inputName;
		}

		protected IInputElementsController Controller
		{
			get { return _Controller; }
		}

		/// <summary>
		/// The parts of this input; none for a single input.
		/// </summary>
		protected virtual IEnumerable<IInputInfo> AllInputs
		{
			get { return Enumerable.Empty<IInputInfo>(); }
		}

		public string Name
		{
			get { return _Name; }
		}

		public IInputElement Input
		{
			get
			{
				IInputElement result;
				// The controller is asked again on each access; an empty name never reaches it and
				// gives null.
				return !string.IsNullOrEmpty(_Name) && _Controller.TryGetInputElement(_Name, out result) ? result : null;
			}
		}

		public bool Exists
		{
			get { return Input != null; }
		}

		public virtual Type ValueType
		{
			get { return typeof(string); }
		}

		public string BaseValue
		{
			get { return Exists ? Input.Value : null; }
			set
			{
				if (Exists)
					Input.Value = value;
			}
		}

		public IDataBinding Binding
		{
			get { return Exists ? Input.Binding : null; }
		}

		public virtual TypeConverter TypeConverter
		{
			// The controller picks the converter for this element and ValueType; without an
			// element there is none, so any non-string conversion fails.
			get { return Exists ? _Controller.GetTypeConverter(Input, ValueType) : null; }
		}

		public string Header
		{
			get { return Exists ? Input.HeaderText : null; }
		}

		public bool IsAlert
		{
			// Any warning bit reads as alert. Setting true adds Warning1 to the existing bits, and
			// setting false clears every warning bit.
			get { return GetState(x => (x.Status & Controls.InteractionStatuses.WarningMask) != 0); }
			set { SetState(x => x.Status = value ? x.Status | Controls.InteractionStatuses.Warning1 : x.Status & ~Controls.InteractionStatuses.WarningMask); }
		}

		public bool IsEditable
		{
			get { return GetState(x => x.IsEditable); }
			set { SetState(x => x.IsEditable = value); }
		}

		public bool IsLocked
		{
			get { return GetState(x => x.IsLocked); }
			set { SetState(x => x.IsLocked = value); }
		}

		public bool IsRequired
		{
			get { return GetState(x => x.IsRequired); }
			set { SetState(x => x.IsRequired = value); }
		}

		public bool IsScanned
		{
			// True if this input or any part is marked; setting the flag pushes the same value
			// down to every part.
			get { return _IsScanned || AllInputs.Any(x => x.IsScanned); }
			set
			{
				_IsScanned = value;
				foreach (var input in AllInputs)
					input.IsScanned = value;
			}
		}

		public bool IsVisible
		{
			get { return GetState(x => x.IsVisible); }
			set { SetState(x => x.IsVisible = value); }
		}

		public IEnumerable ItemsSource
		{
			get { return Exists ? Input.ItemsSource : null; }
			set
			{
				if (Exists)
					Input.ItemsSource = value;
			}
		}

		public int? MaxDataLength
		{
			get { return Exists ? Input.MaxDataLength : null; }
		}

		public Page Page
		{
			// An input without its own element takes the page of its first part that has one.
			get { return Exists ? Input.Page : AllInputs.Select(x => x.Page).FirstOrDefault(x => x != null); }
		}

		public object Value
		{
			get
			{
				object result;
				return TryGetValue(null, out result) ? result : null;
			}
			set { TrySetValue(null, value); }
		}

		/// <summary>
		/// This input's state, or with no element of its own the states of its parts combined
		/// (all of them; false when none exists).
		/// </summary>
		private bool GetState(Func<IInputElement, bool> getState)
		{
			// The x.Exists guard makes a part without an element count as false instead of
			// dereferencing a null Input.
			return Exists ? getState(Input) : AllInputs.GetCombinedValueOrDefault(x => x.Exists && getState(x.Input));
		}

		private void SetState(Action<IInputElement> setState)
		{
			// Every input that GetDescendantsAndSelf yields and that has an element gets the
			// state, so setting IsVisible on an address shows or hides each part's element.
			foreach (var input in this.GetDescendantsAndSelf().Where(x => x.Exists))
				setState(input.Input);
		}

		public virtual bool TryGetValue(ITypeDescriptorContext context, out object result)
		{
			result = null;
			if (!Exists)
				return false;
			var text = Input.Value;
			// A string input that exists always succeeds, even when the element's text is null or
			// empty.
			if (ValueType == typeof(string))
			{
				result = text;
				return true;
			}
			// Without text, a typed input has no value; for example, a blank nullable-bool element
			// reads as false/none instead of failing inside the converter.
			if (string.IsNullOrEmpty(text))
				return false;
			var converter = TypeConverter;
			if (converter == null || !converter.CanConvertFrom(context, typeof(string)))
				return false;
			try
			{
				result = converter.ConvertFrom(context, null, text);
			}
			catch (Exception ex) when (ex is FormatException || ex is NotSupportedException || ex is ArgumentException)
			{
				return false;
			}
			// A converter that returns null also counts as no value.
			return result != null;
		}

		public virtual bool TrySetValue(ITypeDescriptorContext context, object value)
		{
			// A missing or locked element takes no write and reports false.
			if (!Exists || Input.IsLocked)
				return false;
			string text;
			if (value == null)
				text = null;
			else if (value is string)
				text = (string)value;
			else
			{
				var converter = TypeConverter;
				if (converter == null || !converter.CanConvertTo(context, typeof(string)))
					return false;
				text = (string)converter.ConvertTo(context, null, value, typeof(string));
			}
			var replaceable = context as IReplaceableValueContext<string>;
			string replacement;
			// A replacement is looked up by this input's Name and only for non-null text.
			if (replaceable != null && text != null && replaceable.TryGetReplacementValue(_Name, text, out replacement))
				text = replacement;
			// Unchanged text returns false without notifying, so callers that combine results
			// (such as the address parts) count only real changes.
			if (string.Equals(Input.Value, text))
				return false;
			Input.Value = text;
			var setContext = context as IInputInfoSetContext;
			// The notification comes after the element holds the new text.
			if (setContext != null)
				setContext.OnInputSet(this);
			return true;
		}

		public bool TrySetValue(ITypeDescriptorContext context, object value, object defaultValue)
		{
			// The default is used only when value is null; an empty string is written as it is.
			return TrySetValue(context, value ?? defaultValue);
		}

		public IEnumerator<IInputInfo> GetEnumerator()
		{
			return AllInputs.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The parts are owned by this input and are disposed with it.
				foreach (var input in AllInputs)
					input.Dispose();
			}
		}

		public override string ToString()
		{
			return _Name ?? GetType().Name;
		}
	}

	/// <summary>
	/// An input whose value is a <typeparamref name="T"/>.
	/// </summary>
	public class InputInfo<T> : InputInfo, IInputInfo<T>
	{
		/// <summary>
		/// Called on each TypeConverter read with the current element, so the converter can depend
		/// on that element.
		/// </summary>
		private readonly Func<IInputElement, TypeConverter> _TypeConverterFactory;

		public InputInfo([NotNull] IInputElementsController inputElementsController, [CanBeNull] string inputName)
			: base(inputElementsController, inputName)
		{
		}

		/// <summary>
		/// A fixed converter is wrapped in a factory that always returns the same instance.
		/// </summary>
		public InputInfo([NotNull] IInputElementsController inputElementsController, [CanBeNull] string inputName, [CanBeNull] TypeConverter typeConverter)
			: this(inputElementsController, inputName, typeConverter == null ? null : (Func<IInputElement, TypeConverter>)(x => typeConverter))
		{
		}

		public InputInfo([NotNull] IInputElementsController inputElementsController, [CanBeNull] string inputName, [CanBeNull] Func<IInputElement, TypeConverter> typeConverterFactory)
			: base(inputElementsController, inputName)
		{
			_TypeConverterFactory = typeConverterFactory;
		}

		public override Type ValueType
		{
			get { return typeof(T); }
		}

		public override TypeConverter TypeConverter
		{
			// Without a factory this falls back to the controller's converter; without an element
			// the base returns null.
			get { return _TypeConverterFactory != null && Exists ? _TypeConverterFactory(Input) : base.TypeConverter; }
		}

		public new T Value
		{
			get
			{
				T result;
				// Gives default(T) both when there is no value and when the converted value is not
				// a T.
				return TryGetValue(null, out result) ? result : default(T);
			}
			set { TrySetValue(null, value); }
		}

		public bool TryGetValue(ITypeDescriptorContext context, out T result)
		{
			object value;
			// The "is T" test fails for null: an InputInfo<string> whose element text is null gets
			// true from the base but false here, with result null.
			if (TryGetValue(context, out value) && value is T)
			{
				result = (T)value;
				return true;
			}
			result = default(T);
			return false;
		}

		public bool TrySetValue(ITypeDescriptorContext context, T value)
		{
			return TrySetValue(context, (object)value);
		}

		public bool TrySetValue(ITypeDescriptorContext context, T value, T defaultValue)
		{
			return TrySetValue(context, (object)value, (object)defaultValue);
		}
	}

	/// <summary>
	/// An input whose value is a <typeparamref name="T"/>, or null while it is empty.
	/// </summary>
	public class NullableInputInfo<T> : InputInfo<T?>, INullableInputInfo<T>
		where T : struct
	{
		public NullableInputInfo([NotNull] IInputElementsController inputElementsController, [CanBeNull] string inputName)
			: base(inputElementsController, inputName)
		{
		}

		public NullableInputInfo([NotNull] IInputElementsController inputElementsController, [CanBeNull] string inputName, [CanBeNull] TypeConverter typeConverter)
			: base(inputElementsController, inputName, typeConverter)
		{
		}

		public NullableInputInfo([NotNull] IInputElementsController inputElementsController, [CanBeNull] string inputName, [CanBeNull] Func<IInputElement, TypeConverter> typeConverterFactory)
			: base(inputElementsController, inputName, typeConverterFactory)
		{
		}

		public bool TryGetValue(ITypeDescriptorContext context, out T result)
		{
			T? value;
			// Blank or unconvertible text fails in the base call; HasValue guards against a
			// converter result of null.
			if (TryGetValue(context, out value) && value.HasValue)
			{
				result = value.Value;
				return true;
			}
			result = default(T);
			return false;
		}

		public bool TrySetValue(ITypeDescriptorContext context, T value)
		{
			// Boxing sends the value through the object overload, which converts it to text with
			// TypeConverter.
			return TrySetValue(context, (object)value);
		}
	}
}
