namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
	//---- Imports ----//

	using System.ComponentModel;
	using System.Globalization;
	using Vellalor.digiTICKET.Utilities.Annotations;

	#region StructuralTypeConverterBase<TIn1, TOut>

	/// <summary>
	/// Provides a base implementation of <see cref="TypeConverter"/> that can
	/// handle a structure of one value.
	/// </summary>
	/// <typeparam name="TIn1">The type of input value 1.</typeparam>
	/// <typeparam name="TOut">The type of output.</typeparam>
	public abstract class StructuralTypeConverterBase<TIn1, TOut> : StructuralTypeConverterBase<TOut>
	{
		private TypeConverter _Value1TypeConverter;

		/// <summary>
		/// Gets a name for the first value.
		/// </summary>
		protected abstract string Value1Name { get; }

		/// <summary>
		/// Creates the target <typeparamref name="TOut"/>
		/// from <paramref name="value1"/>.
		/// </summary>
		/// <param name="value1">
		/// A value 1.
		/// </param>
		/// <returns>
		/// <c>true</c> if the target was created; otherwise <c>false</c>.
		/// </returns>
		protected abstract bool TryCreateTarget(TIn1 value1, out TOut result);

		/// <summary>
		/// Process <paramref name="value"/> returning its parts in the specified output parameters.
		/// </summary>
		/// <param name="value">
		/// The type of the value.
		/// </param>
		/// <returns>
		/// <c>true</c> if the parts were retrieved; otherwise <c>false</c>.
		/// </returns>
		protected abstract bool TryGetTargetValues(TOut value, out TIn1 value1);

		/// <summary>
		/// Initializes a new instance of the <see cref="StructuralTypeConverterBase&lt;TValue1, TOut&gt;"/> class.
		/// </summary>
		protected StructuralTypeConverterBase()
			: this(null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StructuralTypeConverterBase&lt;TValue1, TOut&gt;"/> class
		/// with explicit values and type converters.
		/// </summary>
		/// <param name="value1TypeConverter">
		/// A converter for instances of the TValue1 type.
		/// </param>
		protected StructuralTypeConverterBase([CanBeNull] TypeConverter value1TypeConverter)
		{
			// A null converter means the default converter for TIn1 is looked up when the named
			// values are first built.
			this._Value1TypeConverter = value1TypeConverter;
		}

		/// <summary>
		/// Ensures that the value is set to a non-<c>null</c> value.
		/// </summary>
		/// <param name="value">
		/// A value.
		/// </param>
		protected sealed override void EnsureNamedValue(ref NamedValue[] value)
		{
			if(value == null)
			{
				// The array position defines the part index used for conversion and casting.
				// default(TIn1) is both the omitted-part marker and the value read back when the
				// part is absent.
				value = new[] 
				{
					new NamedValue(this.Value1Name, this._Value1TypeConverter ?? this.GetTypeConverter<TIn1>(), default(TIn1))
				};
			}
		}

		/// <summary>
		/// Converts the specified <paramref name="value"/> to string.
		/// </summary>
		/// <param name="context">
		/// A <see cref="ITypeDescriptorContext"/> that provides a format context.
		/// </param>
		/// <param name="culture">
		/// The <see cref="CultureInfo"/> of the value.
		/// </param>
		/// <param name="value">
		/// The value.
		/// </param>
		/// <param name="result">
		/// When this method returns, contains result value.
		/// </param>
		public sealed override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, TOut value, out string result)
		{
			// Set first because the && may stop before TryConvertFrom assigns it.
			result = null;

			TIn1 value1;

			return this.TryGetTargetValues(value, out value1)
			       && this.TryConvertFrom(context, culture, new object[] { value1 }, out result);
		}

		private bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out TIn1 result1)
		{
			object[] result;
			if(this.TryConvertTo(context, culture, value, out result))
			{
				// This cast assumes the converter returns a TIn1 instance. Any other type throws
				// InvalidCastException.
				result1 = (TIn1)result[0];
				return true;
			}
			result1 = default(TIn1);

			return false;
		}

		/// <summary>
		/// Converts the specified <paramref name="value"/> to an object of type <typeparam name="TOut"/>.
		/// </summary>
		/// <param name="context">
		/// A <see cref="ITypeDescriptorContext"/> that provides a format context.
		/// </param>
		/// <param name="culture">
		/// The <see cref="CultureInfo"/> of the value.
		/// </param>
		/// <param name="value">
		/// The value.
		/// </param>
		/// <param name="result">
		/// When this method returns, contains result value of type <typeparamref name="TOut"/>.
		/// </param>
		public sealed override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out TOut result)
		{
			// Set first because the && may stop before TryCreateTarget assigns it.
			result = default(TOut);

			TIn1 value1;

			// A string that parses successfully can still be rejected by TryCreateTarget.
			return this.TryConvertTo(context, culture, value, out value1)
			       && this.TryCreateTarget(value1, out result);
		}
	}

	#endregion

	#region StructuralTypeConverterBase<TIn1, TIn2, TOut>

	/// <summary>
	/// Provides a base implementation of <see cref="TypeConverter"/> that can
	/// handle a structure of two values.
	/// </summary>
	/// <typeparam name="TIn1">The type of the input value 1.</typeparam>
	/// <typeparam name="TIn2">The type of input value 2.</typeparam>
	/// <typeparam name="TOut">The type of the output.</typeparam>
	public abstract class StructuralTypeConverterBase<TIn1, TIn2, TOut> : StructuralTypeConverterBase<TOut>
	{
		private TypeConverter _Value1TypeConverter;
		private TypeConverter _Value2TypeConverter;

		/// <summary>
		/// Gets a name for the first value.
		/// </summary>
		protected abstract string Value1Name { get; }

		/// <summary>
		/// Gets a name for the second value.
		/// </summary>
		protected abstract string Value2Name { get; }

		/// <summary>
		/// Creates the target <typeparamref name="TOut"/>
		/// from <paramref name="value1"/> and <paramref name="value2"/>.
		/// </summary>
		/// <param name="value1">
		/// A value 1.
		/// </param>
		/// <param name="value2">
		/// A value 2.
		/// </param>
		/// <returns>
		/// <c>true</c> if the target was created; otherwise <c>false</c>.
		/// </returns>
		protected abstract bool TryCreateTarget(TIn1 value1, TIn2 value2, out TOut result);

		/// <summary>
		/// Process <paramref name="value"/> returning its parts in the specified output parameters.
		/// </summary>
		/// <param name="value">
		/// The type of the value.
		/// </param>
		/// <returns>
		/// <c>true</c> if the parts were retrieved; otherwise <c>false</c>.
		/// </returns>
		protected abstract bool TryGetTargetValues(TOut value, out TIn1 value1, out TIn2 value2);

		/// <summary>
		/// Initializes a new instance of the <see cref="StructuralTypeConverterBase&lt;TValue1, TValue2, TOut&gt;"/> class.
		/// </summary>
		protected StructuralTypeConverterBase()
			: this(null, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StructuralTypeConverterBase&lt;TValue1, TValue2, TOut&gt;"/> class
		/// with explicit values and type converters.
		/// </summary>
		/// <param name="value1TypeConverter">
		/// A converter for instances of the TValue1 type.
		/// </param>
		/// <param name="value2TypeConverter">
		/// A converter for instances of the TValue2 type.
		/// </param>
		protected StructuralTypeConverterBase([CanBeNull] TypeConverter value1TypeConverter, [CanBeNull] TypeConverter value2TypeConverter)
		{
			// Null converters are resolved through GetTypeConverter on first access to
			// NamedValues, which throws if no default converter exists.
			this._Value1TypeConverter = value1TypeConverter;
			this._Value2TypeConverter = value2TypeConverter;
		}

		/// <summary>
		/// Ensures that the value is set to a non-<c>null</c> value.
		/// </summary>
		/// <param name="value">
		/// A value.
		/// </param>
		protected sealed override void EnsureNamedValue(ref NamedValue[] value)
		{
			if(value == null)
			{
				// The order here must match the order of values in TryConvertFrom and the casts in
				// TryConvertTo: index 0 is value 1 and index 1 is value 2. A part equal to its
				// type's default is left out of the text.
				value = new[] 
				{
					new NamedValue(this.Value1Name, this._Value1TypeConverter ?? this.GetTypeConverter<TIn1>(), default(TIn1)),
					new NamedValue(this.Value2Name, this._Value2TypeConverter ?? this.GetTypeConverter<TIn2>(), default(TIn2))
				};
			}
		}

		/// <summary>
		/// Converts the specified <paramref name="value"/> to string.
		/// </summary>
		/// <param name="context">
		/// A <see cref="ITypeDescriptorContext"/> that provides a format context.
		/// </param>
		/// <param name="culture">
		/// The <see cref="CultureInfo"/> of the value.
		/// </param>
		/// <param name="value">
		/// The value.
		/// </param>
		/// <param name="result">
		/// When this method returns, contains result value.
		/// </param>
		public sealed override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, TOut value, out string result)
		{
			// Assigned up front because a false TryGetTargetValues skips the call that would set
			// it.
			result = null;

			TIn1 value1;
			TIn2 value2;

			// The values are packed in named-value order, so value1 pairs with Value1Name.
			return this.TryGetTargetValues(value, out value1, out value2)
			       && this.TryConvertFrom(context, culture, new object[] { value1, value2 }, out result);
		}

		private bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out TIn1 result1, out TIn2 result2)
		{
			object[] result;
			if(this.TryConvertTo(context, culture, value, out result))
			{
				// Parts missing from the text arrive here as their boxed defaults, so the casts
				// see a TIn value or a null default.
				result1 = (TIn1)result[0];
				result2 = (TIn2)result[1];
				return true;
			}
			result1 = default(TIn1);
			result2 = default(TIn2);

			return false;
		}

		/// <summary>
		/// Converts the specified <paramref name="value"/> to an object of type <typeparam name="TOut"/>.
		/// </summary>
		/// <param name="context">
		/// A <see cref="ITypeDescriptorContext"/> that provides a format context.
		/// </param>
		/// <param name="culture">
		/// The <see cref="CultureInfo"/> of the value.
		/// </param>
		/// <param name="value">
		/// The value.
		/// </param>
		/// <param name="result">
		/// When this method returns, contains result value of type <typeparamref name="TOut"/>.
		/// </param>
		public sealed override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out TOut result)
		{
			// Assigned up front because a failed parse skips TryCreateTarget.
			result = default(TOut);

			TIn1 value1;
			TIn2 value2;

			return this.TryConvertTo(context, culture, value, out value1, out value2)
			       && this.TryCreateTarget(value1, value2, out result);
		}
	}

	#endregion

	#region StructuralTypeConverterBase<TIn1, TIn2, TIn3, TOut>

	/// <summary>
	/// Provides a base implementation of <see cref="TypeConverter"/> that can
	/// handle a structure of three values.
	/// </summary>
	/// <typeparam name="TIn1">The type of the input value 1.</typeparam>
	/// <typeparam name="TIn2">The type of input value 2.</typeparam>
	/// <typeparam name="TIn3">The type of input value 3.</typeparam>
	/// <typeparam name="TOut">The type of the output.</typeparam>
	public abstract class StructuralTypeConverterBase<TIn1, TIn2, TIn3, TOut> : StructuralTypeConverterBase<TOut>
	{
		private TypeConverter _Value1TypeConverter;
		private TypeConverter _Value2TypeConverter;
		private TypeConverter _Value3TypeConverter;

		/// <summary>
		/// Gets a name for the first value.
		/// </summary>
		protected abstract string Value1Name { get; }

		/// <summary>
		/// Gets a name for the second value.
		/// </summary>
		protected abstract string Value2Name { get; }

		/// <summary>
		/// Gets a name for the third value.
		/// </summary>
		protected abstract string Value3Name { get; }

		/// <summary>
		/// Creates the target <typeparamref name="TOut"/>
		/// from <paramref name="value1"/>, <paramref name="value2"/> and <paramref name="value3"/>.
		/// </summary>
		/// <param name="value1">
		/// A value 1.
		/// </param>
		/// <param name="value2">
		/// A value 2.
		/// </param>
		/// <param name="value3">
		/// A value 3.
		/// </param>
		/// <returns>
		/// <c>true</c> if the target was created; otherwise <c>false</c>.
		/// </returns>
		protected abstract bool TryCreateTarget(TIn1 value1, TIn2 value2, TIn3 value3, out TOut result);

		/// <summary>
		/// Process <paramref name="value"/> returning its parts in the specified output parameters.
		/// </summary>
		/// <param name="value">
		/// The value of the value.
		/// </param>
		/// <returns>
		/// <c>true</c> if the parts were retrieved; otherwise <c>false</c>.
		/// </returns>
		protected abstract bool TryGetTargetValues(TOut value, out TIn1 value1, out TIn2 value2, out TIn3 value3);

		/// <summary>
		/// Initializes a new instance of the <see cref="StructuralTypeConverterBase&lt;TValue1, TValue2, TValue3, TOut&gt;"/> class.
		/// </summary>
		protected StructuralTypeConverterBase()
			: this(null, null, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StructuralTypeConverterBase&lt;TValue1, TValue2, TValue3, TOut&gt;"/> class
		/// with explicit values and type converters.
		/// </summary>
		/// <param name="value1TypeConverter">
		/// A converter for instances of the TValue1 type.
		/// </param>
		/// <param name="value2TypeConverter">
		/// A converter for instances of the TValue2 type.
		/// </param>
		/// <param name="value3TypeConverter">
		/// A converter for instances of the TValue3 type.
		/// </param>
		protected StructuralTypeConverterBase([CanBeNull] TypeConverter value1TypeConverter, [CanBeNull] TypeConverter value2TypeConverter, [CanBeNull] TypeConverter value3TypeConverter)
		{
			// Any null converter is replaced lazily by the default converter for its type.
			this._Value1TypeConverter = value1TypeConverter;
			this._Value2TypeConverter = value2TypeConverter;
			this._Value3TypeConverter = value3TypeConverter;
		}

		/// <summary>
		/// Ensures that the value is set to a non-<c>null</c> value.
		/// </summary>
		/// <param name="value">
		/// A value.
		/// </param>
		protected sealed override void EnsureNamedValue(ref NamedValue[] value)
		{
			if(value == null)
			{
				// Index 0 to 2 correspond to value 1 to 3. This order must agree with the packing
				// in TryConvertFrom and the casts in the private TryConvertTo.
				value = new[] 
				{
					new NamedValue(this.Value1Name, this._Value1TypeConverter ?? this.GetTypeConverter<TIn1>(), default(TIn1)),
					new NamedValue(this.Value2Name, this._Value2TypeConverter ?? this.GetTypeConverter<TIn2>(), default(TIn2)),
					new NamedValue(this.Value3Name, this._Value3TypeConverter ?? this.GetTypeConverter<TIn3>(), default(TIn3))
				};
			}
		}

		/// <summary>
		/// Converts the specified <paramref name="value"/> to string.
		/// </summary>
		/// <param name="context">
		/// A <see cref="ITypeDescriptorContext"/> that provides a format context.
		/// </param>
		/// <param name="culture">
		/// The <see cref="CultureInfo"/> of the value.
		/// </param>
		/// <param name="value">
		/// The value.
		/// </param>
		/// <param name="result">
		/// When this method returns, contains result value.
		/// </param>
		public sealed override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, TOut value, out string result)
		{
			// Assigned up front because a false TryGetTargetValues skips the call that would set
			// it.
			result = null;

			TIn1 value1;
			TIn2 value2;
			TIn3 value3;

			// Parts equal to default(TIn) are omitted from the text. Example: three parts that are
			// all default give "".
			return this.TryGetTargetValues(value, out value1, out value2, out value3)
			       && this.TryConvertFrom(context, culture, new object[] { value1, value2, value3 }, out result);
		}

		private bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out TIn1 result1, out TIn2 result2, out TIn3 result3)
		{
			object[] result;
			if(this.TryConvertTo(context, culture, value, out result))
			{
				// Each cast relies on its converter returning the matching TIn type. A mismatch
				// throws InvalidCastException.
				result1 = (TIn1)result[0];
				result2 = (TIn2)result[1];
				result3 = (TIn3)result[2];
				return true;
			}
			result1 = default(TIn1);
			result2 = default(TIn2);
			result3 = default(TIn3);

			return false;
		}

		/// <summary>
		/// Converts the specified <paramref name="value"/> to an object of type <typeparam name="TOut"/>.
		/// </summary>
		/// <param name="context">
		/// A <see cref="ITypeDescriptorContext"/> that provides a format context.
		/// </param>
		/// <param name="culture">
		/// The <see cref="CultureInfo"/> of the value.
		/// </param>
		/// <param name="value">
		/// The value.
		/// </param>
		/// <param name="result">
		/// When this method returns, contains result value of type <typeparamref name="TOut"/>.
		/// </param>
		public sealed override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out TOut result)
		{
			// Assigned up front because a failed parse skips TryCreateTarget.
			result = default(TOut);

			TIn1 value1;
			TIn2 value2;
			TIn3 value3;

			// Parts absent from the text reach TryCreateTarget as their defaults.
			return this.TryConvertTo(context, culture, value, out value1, out value2, out value3)
			       && this.TryCreateTarget(value1, value2, value3, out result);
		}
	}

	#endregion
}
