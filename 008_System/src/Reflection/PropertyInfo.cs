/*
 * Wraps an existing reflection property in a subclass of the non-generic PropertyInfo. It can
 * stand wherever a PropertyInfo is expected, and it also offers get and set calls typed by owner
 * and value. Every override forwards straight to the wrapped property, so attributes, accessors
 * and reflective get and set behave as on the original. The constructor checks both type
 * parameters against the property once, which is what lets the typed accessors cast and pass
 * values without further checks.
 */
using System.Globalization;

namespace System.Reflection
{
    internal class PropertyInfo<TOwner, TValue> : PropertyInfo
    {
        #region Fields

        /// <summary>
        /// The wrapped property, set once in the constructor; every member below reads from it.
        /// </summary>
        private readonly System.Reflection.PropertyInfo _Property;

        #endregion

        #region MemberInfo Members

        public override Type DeclaringType
        {
            get { return _Property.DeclaringType; }
        }

        public override string Name
        {
            get { return _Property.Name; }
        }

        public override Type ReflectedType
        {
            get { return _Property.ReflectedType; }
        }

        #endregion

        #region PropertyInfo Members

        public override System.Reflection.PropertyAttributes Attributes
        {
            get { return _Property.Attributes; }
        }

        public override bool CanRead
        {
            get { return _Property.CanRead; }
        }

        public override bool CanWrite
        {
            get { return _Property.CanWrite; }
        }

        public override Type PropertyType
        {
            get { return _Property.PropertyType; }        	
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Rejects a property whose declaring type TOwner is not assignable to or whose type is not
        /// assignable to TValue, so the typed accessors can cast without surprise; a null property
        /// fails here with a null reference.
        /// </summary>
        internal PropertyInfo(System.Reflection.PropertyInfo property)
        {
            // TOwner must be the declaring type or derive from it. For example, a property
            // declared on Stream accepts FileStream as TOwner but rejects object.
            if (!property.DeclaringType.IsAssignableFrom(typeof(TOwner)))
                throw new ArgumentException("property");
            // The property's type must fit in TValue. For example, an int property passes with
            // object as TValue, while an object property fails with string as TValue.
            if (!typeof(TValue).IsAssignableFrom(property.PropertyType))
                throw new ArgumentException("property");

            _Property = property;
        }

        #endregion

        #region Methods

        #region Strongly typed members

        public TValue GetValue(TOwner owner)
        {
            // Passes a null index, so this reads only properties without index parameters. The
            // cast turns the boxed result into TValue, which the constructor check makes valid for
            // any non-null result.
            return (TValue)_Property.GetValue(owner, null);
        }

        public void SetValue(TOwner owner, TValue value)
        {
            // Also passes a null index. The value is boxed to object for the reflective call, and
            // because TOwner is assignable to the declaring type, owner can serve as the target.
            _Property.SetValue(owner, value, null);
        }

        #endregion

        #region Proxy To _Property

        #region MemberInfo Members


        public override object[] GetCustomAttributes(bool inherit)
        {
            return _Property.GetCustomAttributes(inherit);
        }

        public override bool IsDefined(Type attributeType, bool inherit)
        {
            return _Property.IsDefined(attributeType, inherit);
        }

        public override object[] GetCustomAttributes(Type attributeType, bool inherit)
        {
            return _Property.GetCustomAttributes(attributeType, inherit);
        }

        #endregion

        #region PropertyInfo Members

        public override object GetValue(object obj, BindingFlags invokeAttr, System.Reflection.Binder binder, object[] index, CultureInfo culture)
        {
            return _Property.GetValue(obj, invokeAttr, binder, index, culture);
        }

        public override void SetValue(object obj, object value, BindingFlags invokeAttr, System.Reflection.Binder binder, object[] index, CultureInfo culture)
        {
            _Property.SetValue(obj, value, invokeAttr, binder, index, culture);
        }

        public override System.Reflection.MethodInfo[] GetAccessors(bool nonPublic)
        {
            return _Property.GetAccessors(nonPublic);
        }

        public override System.Reflection.MethodInfo GetGetMethod(bool nonPublic)
        {
            return _Property.GetGetMethod(nonPublic);
        }

        public override System.Reflection.MethodInfo GetSetMethod(bool nonPublic)
        {
            return _Property.GetSetMethod(nonPublic);
        }

        public override ParameterInfo[] GetIndexParameters()
        {
            return _Property.GetIndexParameters();
        }

        #endregion

        #endregion

        #endregion
    }
}
