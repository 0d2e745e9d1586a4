using System.Globalization;

namespace System.Reflection
{
	/// <summary>
	/// Field info class visible to .NET CF using generics
	/// to emulate .NET 3.5 FieldInfo functionality
	/// </summary>
	/// <remarks>
	/// To use this class:
	/// 	1. Retrieve a standard FieldInfo object
	/// 	2. Create an instance of <see cref="FieldInfo{TOwner,TValue}"/> providing the
	/// 	   generic types for the owner & return value types
	/// 	3. Use GetValue/SetValue instance methods
	/// </remarks>
	/// <typeparam name="TOwner">This is the object that contains the field</typeparam>
	/// <typeparam name="TValue">This is the returned field value</typeparam>
	internal class FieldInfo<TOwner, TValue> : System.Reflection.FieldInfo
	{
		private readonly FieldInfo _Field;

		/// <summary>
		/// All metadata members forward to the wrapped field, so this wrapper reports the same
		/// identity, attributes and handle.
		/// </summary>
		public override Type DeclaringType {
			get { return _Field.DeclaringType; }
		}

		public override string Name {
			get { return _Field.Name; }
		}

		public override Type ReflectedType {
			get { return _Field.ReflectedType; }
		}

		public override FieldAttributes Attributes {
			get {
				return _Field.Attributes;
			}
		}

		public override System.RuntimeFieldHandle FieldHandle {
			get {
				return _Field.FieldHandle;
			}
		}

		public override Type FieldType {
			get { return _Field.FieldType; }
		}

		/// <summary>
		/// Create an instance of this property
		/// </summary>
		/// <param name="field">Field retrieved through reflection</param>
		/// <remarks>Remember to pass in the correct generic type parameters!</remarks>
		internal FieldInfo(FieldInfo field) {
			// Both checks run before the field is stored, so no wrapper exists whose generic
			// arguments disagree with the field's declaring or value type. A null field throws
			// NullReferenceException here.
			if (!typeof(TOwner).IsAssignableFrom(field.DeclaringType))
				throw new ArgumentException("field");
			if (!typeof(TValue).IsAssignableFrom(field.FieldType))
				throw new ArgumentException("field");

			_Field = field;
		}

		/// <summary>
		/// Retrieve a generic value from the supplied object
		/// </summary>
		/// <param name="owner">Object to retrieve the value from</param>
		/// <returns>The retrieved value, if it exists</returns>
		public TValue GetValue(TOwner owner) {
			// A null field value with a value-type TValue throws when unboxed.
			return (TValue)this._Field.GetValue(owner);
		}

		/// <summary>
		///  Set the value of the object
		/// </summary>
		/// <param name="owner">The object to change the value of</param>
		/// <param name="value">The new value to set</param>
		public void SetValue(TOwner owner, TValue value) {
			this._Field.SetValue(owner, value);
		}

		public override object[] GetCustomAttributes(bool inherit) {
			return _Field.GetCustomAttributes(inherit);
		}

		public override bool IsDefined(Type attributeType, bool inherit) {
			return _Field.IsDefined(attributeType, inherit);
		}

		public override object[] GetCustomAttributes(Type attributeType, bool inherit) {
			return _Field.GetCustomAttributes(attributeType, inherit);
		}

		/// <summary>
		/// The object-based overrides forward unchanged and bypass the TOwner/TValue typing.
		/// </summary>
		public override object GetValue(object obj) {
			return _Field.GetValue(obj);
		}

		public override void SetValue(object obj, object value, BindingFlags invokeAttr, Binder binder, CultureInfo culture) {
			_Field.SetValue(obj, value, invokeAttr, binder, culture);
		}
	}
}
