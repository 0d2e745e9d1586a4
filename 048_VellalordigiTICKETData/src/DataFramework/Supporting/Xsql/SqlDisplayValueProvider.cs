/*
 * Turns .NET values into the text of SQL literals. A call goes into TryGetItem: null becomes NULL,
 * and any other value is handed to a selector that picks a handler by the value's runtime type.
 * Handlers write booleans as 1/0, numbers in invariant form, strings, dates, times, GUIDs and byte
 * arrays inside single quotes, enums as their numeric value, Version quoted through
 * ExtendedVersionFormatter, and IXsqlValue as its Value text unchanged. A false return means no
 * handler matched or the chosen handler could not convert, and the result is then null.
 */
using System;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql {
	[SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors")]
	internal class SqlDisplayValueProvider : IAssociatedItemProvider<string> {
		/// <summary>
		/// One shared instance. Every caller of Default goes through the same selector and the same
		/// handler instances.
		/// </summary>
		private static SqlDisplayValueProvider _Default = new SqlDisplayValueProvider();
		public static SqlDisplayValueProvider Default {
			get { return _Default; }
		}

		private readonly DisplayValueProviderSelector _Current = new DisplayValueProviderSelector();
		public SqlDisplayValueProvider() {
		}

		#region IAssociatedItemProvider<string> Members

		/// <summary>
		/// Non-generic interface entry. It forwards to the string overload and boxes the string
		/// into the object result.
		/// </summary>
		bool IAssociatedItemProvider.TryGetItem(object value, out Object result) {
			String oresult;
			if (TryGetItem(value, out oresult)) {
				result = oresult;
				return true;
			}
			else {
				result = null;
				return false;
			}
		}

		/// <summary>
		/// A null value becomes the unquoted literal NULL and returns true. Otherwise the result is
		/// whatever the selected handler gives.
		/// </summary>
		public bool TryGetItem(object value, out string result) {
			if (value == null) {
				result = "NULL";
				return true;
			}
			IAssociatedItemProvider<String> h = null;
			// Both steps must succeed. If the value's type has no handler, or the handler's
			// conversion fails, the result is reset to null.
			if (_Current.TryGetHandler(value.GetType(), out h)
				&& h.TryGetItem(value, out result)) {
				return true;
			}
			else {
				result = null;
				return false;
			}
		}
		#endregion

		#region Selector
		/// <summary>
		/// Maps value types to handlers through the overrides the TypeHandlerSelector base class
		/// asks for. Each handler is created once per selector and reused for every value of that
		/// type.
		/// </summary>
		private class DisplayValueProviderSelector : TypeHandlerSelector<IAssociatedItemProvider<string>> {
			private IAssociatedItemProvider<string> _NullableDisplayValueProvider;
			private IAssociatedItemProvider<string> _XsqlValueDisplayValueProvider = new XsqlValueDisplayValueProvider();
			private IAssociatedItemProvider<string> _VersionDisplayValueProvider = new VersionDisplayValueProvider();

			private IAssociatedItemProvider<string> _BooleanHandler = new BooleanDisplayValueProvider();

			protected override IAssociatedItemProvider<string> BooleanHandler {
				get { return _BooleanHandler; }
			}

			/// <summary>
			/// Byte arrays take the quoting handler: whatever invariant string SystemTypeConverter
			/// gives for the array is wrapped in single quotes.
			/// </summary>
			private IAssociatedItemProvider<string> _ByteArrayHandler = new AddTicksDisplayValueProvider<byte[]>();

			protected override IAssociatedItemProvider<string> ByteArrayHandler {
				get { return _ByteArrayHandler; }
			}

			private IAssociatedItemProvider<string> _ByteHandler = new RawDisplayValueProvider<byte>();

			protected override IAssociatedItemProvider<string> ByteHandler {
				get { return _ByteHandler; }
			}

			private IAssociatedItemProvider<string> _DateTimeHandler = new AddTicksDisplayValueProvider<DateTime>();

			protected override IAssociatedItemProvider<string> DateTimeHandler {
				get { return _DateTimeHandler; }
			}

			private IAssociatedItemProvider<string> _DecimalHandler = new RawDisplayValueProvider<decimal>();

			protected override IAssociatedItemProvider<string> DecimalHandler {
				get { return _DecimalHandler; }
			}

			private IAssociatedItemProvider<string> _DoubleHandler = new RawDisplayValueProvider<Double>();

			protected override IAssociatedItemProvider<string> DoubleHandler {
				get { return _DoubleHandler; }
			}

			private IAssociatedItemProvider<string> _EnumDisplayValueProvider = new EnumDisplayValueProvider();
			private IAssociatedItemProvider<string> _FloatHandler = new RawDisplayValueProvider<Single>();

			protected override IAssociatedItemProvider<string> FloatHandler {
				get { return _FloatHandler; }
			}

			private IAssociatedItemProvider<string> _GuidHandler = new AddTicksDisplayValueProvider<Guid>();

			protected override IAssociatedItemProvider<string> GuidHandler {
				get { return _GuidHandler; }
			}

			private IAssociatedItemProvider<string> _Int16Handler = new RawDisplayValueProvider<Int16>();

			protected override IAssociatedItemProvider<string> Int16Handler {
				get { return _Int16Handler; }
			}

			private IAssociatedItemProvider<string> _Int32Handler = new RawDisplayValueProvider<Int32>();

			protected override IAssociatedItemProvider<string> Int32Handler {
				get { return _Int32Handler; }
			}

			private IAssociatedItemProvider<string> _Int64Handler = new RawDisplayValueProvider<Int64>();

			protected override IAssociatedItemProvider<string> Int64Handler {
				get { return _Int64Handler; }
			}

			/// <summary>
			/// IXsqlValue and Version have no typed slot in the base selector. They are listed here
			/// and resolved in GetOtherSupportedTypeHandler.
			/// </summary>
			private Type[] _OtherSupportedTypes = new Type[] {
		        typeof (IXsqlValue),
		        typeof (Version)
            };

			protected override Type[] OtherSupportedTypes {
				get { return _OtherSupportedTypes; }
			}

			private IAssociatedItemProvider<string> _StringHandler = new TextDisplayValueProvider();

			protected override IAssociatedItemProvider<string> StringHandler {
				get { return _StringHandler; }
			}

			private IAssociatedItemProvider<string> _TimeSpanHandler = new AddTicksDisplayValueProvider<TimeSpan>();

			protected override IAssociatedItemProvider<string> TimeSpanHandler {
				get { return _TimeSpanHandler; }
			}

			private IAssociatedItemProvider<string> _UnsignedInt16Handler = new RawDisplayValueProvider<UInt16>();

			protected override IAssociatedItemProvider<string> UnsignedInt16Handler {
				get { return _UnsignedInt16Handler; }
			}

			private IAssociatedItemProvider<string> _UnsignedInt32Handler = new RawDisplayValueProvider<UInt32>();

			protected override IAssociatedItemProvider<string> UnsignedInt32Handler {
				get { return _UnsignedInt32Handler; }
			}

			private IAssociatedItemProvider<string> _UnsignedInt64Handler = new RawDisplayValueProvider<UInt64>();

			protected override IAssociatedItemProvider<string> UnsignedInt64Handler {
				get { return _UnsignedInt64Handler; }
			}

			/// <summary>
			/// The nullable handler gets this selector so it can look up the handler for the
			/// underlying type. It is built in the constructor because a field initializer cannot
			/// use this.
			/// </summary>
			public DisplayValueProviderSelector() {
				_NullableDisplayValueProvider = new NullableDisplayValueProvider(this);
			}

			#region Implementation
			/// <summary>
			/// Plain and [Flags] enums share one handler, so both are written as numbers, not as
			/// member names.
			/// </summary>
			protected override IAssociatedItemProvider<string> GetEnumHandler(Type enumType) {
				return _EnumDisplayValueProvider;
			}
			protected override IAssociatedItemProvider<string> GetFlagsEnumHandler(Type enumType) {
				return _EnumDisplayValueProvider;
			}
			protected override IAssociatedItemProvider<string> GetNullableHandler(Type baseType) {
				return _NullableDisplayValueProvider;
			}
			/// <summary>
			/// Any type assignable to IXsqlValue is checked before Version. A type in the list that
			/// matches neither check throws InvalidOperationException.
			/// </summary>
			protected override IAssociatedItemProvider<string> GetOtherSupportedTypeHandler(Type type) {
				if (typeof(IXsqlValue).IsAssignableFrom(type))
					return _XsqlValueDisplayValueProvider;
				else if (type == typeof(Version))
					return _VersionDisplayValueProvider;
				throw new InvalidOperationException();
			}
			#endregion Implementation
		}
		#endregion
		
		#region Provider Classes
		/// <summary>
		/// Base for handlers that take an untyped object. Both interface forms route to the one
		/// abstract TryGetItem.
		/// </summary>
		private abstract class DisplayValueProviderBase :
			IAssociatedItemProvider<string> {
			protected abstract bool TryGetItem(Object value, out string result);
			#region IAssociatedItemProvider<string> Members

			bool IAssociatedItemProvider.TryGetItem(object value, out object result) {
				String oresult;
				if (TryGetItem(value, out oresult)) {
					result = oresult;
					return true;
				}
				else {
					result = null;
					return false;
				}
			}

			bool IAssociatedItemProvider<String>.TryGetItem(object value, out string result) {
				return TryGetItem(value, out result);
			}
			#endregion
		}

		/// <summary>
		/// Base for typed handlers. The object-taking entries cast to T, so a value of another type
		/// throws InvalidCastException instead of returning false.
		/// </summary>
		private abstract class DisplayValueProviderBase<T> :
			IAssociatedItemProvider<T, string>,
			IAssociatedItemProvider<string> {
			protected abstract bool TryGetItem(T value, out string result);
			#region IAssociatedItemProvider<T,string> Members

			bool IAssociatedItemProvider.TryGetItem(object value, out object result) {
				String oresult;
				if (TryGetItem((T)value, out oresult)) {
					result = oresult;
					return true;
				}
				else {
					result = null;
					return false;
				}
			}

			bool IAssociatedItemProvider<String>.TryGetItem(object value, out string result) {
				return TryGetItem((T)value, out result);
			}

			bool IAssociatedItemProvider<T, String>.TryGetItem(T value, out string result) {
				return TryGetItem(value, out result);
			}
			#endregion
		}

		/// <summary>
		/// Numbers go out unquoted in the invariant string form from SystemTypeConverter, e.g.
		/// Int32 42 becomes 42. A culture decimal comma therefore cannot leak into the SQL.
		/// </summary>
		private class RawDisplayValueProvider<T> : DisplayValueProviderBase<T> {
			protected override bool TryGetItem(T value, out string result) {
				return SystemTypeConverter<T>.TryConvertToInvariantString(value, out result);
			}
		}
		private class EnumDisplayValueProvider : DisplayValueProviderBase {
			protected override bool TryGetItem(object value, out string result) {
				IConvertible convertible = value as IConvertible;
				// The enum value goes through IConvertible.ToUInt64, so an enum member whose value
				// is 3 is written as 3. A value that is not IConvertible gives null and false.
				result = convertible != null ? convertible.ToUInt64(null).ToString() : null;
				return result != null;
			}
		}

		/// <summary>
		/// Booleans become the literals 1 and 0 and the call always returns true.
		/// </summary>
		private class BooleanDisplayValueProvider : DisplayValueProviderBase<Boolean> {
			protected override bool TryGetItem(bool value, out string result) {
				result = value ? "1" : "0";
				return true;
			}
		}
		private class AddTicksDisplayValueProvider<T> : DisplayValueProviderBase<T> {
			private const string STRING_FORMAT = "'{0}'";

			protected override bool TryGetItem(T value, out string result) {
				String toInvariant;
				// The invariant string is wrapped in single quotes, e.g. a TimeSpan whose
				// invariant form is 01:30:00 becomes '01:30:00'. A failed conversion leaves null
				// and returns false.
				result = SystemTypeConverter<T>.TryConvertToInvariantString(value, out toInvariant) ? String.Format(CultureInfo.InvariantCulture, STRING_FORMAT, toInvariant) : null;
				return result != null;
			}
		}

		private class TextDisplayValueProvider : DisplayValueProviderBase<String> {
			private const string STRING_FORMAT = "'{0}'";
			/// <summary>
			/// Quotes inside the text are doubled before wrapping, e.g. O'Brien becomes 'O''Brien'.
			/// Null strings are stopped earlier by the NULL checks in TryGetItem.
			/// </summary>
			protected override bool TryGetItem(string value, out string result) {
				// single quotes are special characters that must be converted to ''
				result = String.Format(CultureInfo.InvariantCulture, STRING_FORMAT, value.Replace("'", "''"));
				return true;
			}
		}

		private class NullableDisplayValueProvider : DisplayValueProviderBase {
			private readonly DisplayValueProviderSelector _ValueProviderSelector;
			public NullableDisplayValueProvider(DisplayValueProviderSelector valueProviderSelector) {
				_ValueProviderSelector = valueProviderSelector;
			}

			/// <summary>
			/// The handler is looked up again under the underlying type of the value's runtime
			/// type. The value itself is passed unchanged to that handler.
			/// </summary>
			protected override bool TryGetItem(object value, out string result) {
				if (value == null) {
					result = "NULL";
					return true;
				}
				result = null;
				Type baseType = value.GetType().GetNullableBaseType();
				IAssociatedItemProvider<String> handler = null;
				return (_ValueProviderSelector.TryGetHandler(baseType, out handler) && handler.TryGetItem(value, out result));
			}
		}

		/// <summary>
		/// A non-null Version is formatted through ExtendedVersionFormatter inside single quotes.
		/// Null returns false.
		/// </summary>
		private class VersionDisplayValueProvider : DisplayValueProviderBase<Version> {
			protected override bool TryGetItem(Version value, out string result) {
				if (value != null) {
					result = String.Format(ExtendedVersionFormatter.Default, "'{0}'", value);
					return true;
				}
				result = null;
				return false;
			}
		}

		private class XsqlValueDisplayValueProvider : DisplayValueProviderBase<IXsqlValue> {
			protected override bool TryGetItem(IXsqlValue value, out string result) {
				if (value != null) {
					// The Value text is returned as is, with no quoting or escaping, so an
					// IXsqlValue places its text straight into the SQL.
					result = value.Value;
					return true;
				}
				result = null;
				return false;
			}
		}

		#endregion
	}
}
