/*
 * Wraps an object whose runtime type is known only by its full name and reaches its members by
 * reflection. The constructor accepts only a value whose type's FullName equals the subclass's
 * FullName. Each member kind has Try methods that return false, and throwing methods that raise
 * InvalidOperationException when the member is missing. Lookups are cached per BindingFlags and
 * name, null results included, so each name is looked up by reflection only once. Method lookups
 * can be by name alone or by name plus argument types, and these two kinds use separate caches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace System
{
    internal abstract class PrivateObjectWrapper
    {
        private const BindingFlags DEFAULT_FLAGS = BindingFlags.Instance | BindingFlags.Public;

        /// <summary>
        /// Shared empty arrays used as the argument list for calls with no parameters and as the
        /// index for properties that are not indexed.
        /// </summary>
        private static readonly object[] _DefaultParameters = new object[0];
        private static readonly object[] _DefaultIndex = new object[0];

        /// <summary>
        /// Must return the exact Type.FullName the wrapped object will have.
        /// </summary>
        protected abstract string FullName { get; }

        private object _Value;
        private Type _ObjectType;

        /// <summary>
        /// Each cache maps BindingFlags to a name-to-member dictionary, so the same name with
        /// different flags is looked up separately.
        /// </summary>
        private IDictionary<BindingFlags, IDictionary<string, FieldInfo>> _Fields;
        private IDictionary<BindingFlags, IDictionary<string, EventInfo>> _Events;
        private IDictionary<BindingFlags, IDictionary<string, PropertyInfo>> _Properties;
        private IDictionary<BindingFlags, IDictionary<string, MethodInfo>> _Methods;
        /// <summary>
        /// Typed method cache: flags, then GetHashCode of the argument types, then method name.
        /// </summary>
        private IDictionary<BindingFlags, IDictionary<int, IDictionary<string, MethodInfo>>> _SpecificMethods;

        protected Type ObjectType
        {
            get { return _ObjectType; }
            private set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                // A value of another type, even a derived one with a different full name, is
                // rejected.
                if (value.FullName != this.FullName)
                    throw new InvalidOperationException();
                _ObjectType = value;
            }
        }

        protected PrivateObjectWrapper(object value)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            // The setter reads the abstract FullName while the subclass constructor body has not
            // run yet, so FullName must not depend on state set there.
            this.ObjectType = value.GetType();

            _Value = value;

            _Fields = new Dictionary<BindingFlags, IDictionary<string, FieldInfo>>();
            _Properties = new Dictionary<BindingFlags, IDictionary<string, PropertyInfo>>();
            _Events = new Dictionary<BindingFlags, IDictionary<string, EventInfo>>();
            _Methods = new Dictionary<BindingFlags, IDictionary<string, MethodInfo>>();
            _SpecificMethods = new Dictionary<BindingFlags, IDictionary<int, IDictionary<string, MethodInfo>>>();
        }

        protected object Invoke(string name)
        {
            return Invoke(name, BindingFlags.Instance | BindingFlags.Public, _DefaultParameters);
        }

        protected object Invoke(string name, object[] parameters)
        {
            return Invoke(name, BindingFlags.Instance | BindingFlags.Public, parameters);
        }

        protected object Invoke(string name, BindingFlags flags)
        {
            return Invoke(name, flags, _DefaultParameters);
        }

        protected object Invoke(string name, BindingFlags flags, object[] parameters)
        {
            object result;
            if (!TryInvoke(name, flags, parameters, out result))
                throw new InvalidOperationException(string.Format("Type '{0}' does not have method '{1}'", this._ObjectType.Name, name));
            return result;
        }

        protected object Invoke(string name, Type[] types, object[] parameters)
        {
            return Invoke(name, BindingFlags.Instance | BindingFlags.Public, types, parameters);
        }

        protected object Invoke(string name, BindingFlags flags, Type[] types, object[] parameters)
        {
            object result;
            if (!TryInvoke(name, flags, types, parameters, out result))
                throw new InvalidOperationException(string.Format("Type '{0}' does not have method '{1}'", this._ObjectType.Name, name));
            return result;
        }

        protected bool TryInvoke(string name, out object result)
        {
            return TryInvoke(name, BindingFlags.Instance | BindingFlags.Public, _DefaultParameters, out result);
        }

        protected bool TryInvoke(string name, object[] parameters, out object result)
        {
            return TryInvoke(name, BindingFlags.Instance | BindingFlags.Public, parameters, out result);
        }

        protected bool TryInvoke(string name, BindingFlags flags, out object result)
        {
            return TryInvoke(name, flags, _DefaultParameters, out result);
        }

        protected bool TryInvoke(string name, BindingFlags flags, object[] parameters, out object result)
        {
            result = null;
            MethodInfo mi;
            // The short-circuit means a missing method is never invoked, and result stays null.
            return TryGetMethod(name, flags, out mi) && TryInvoke(mi, _Value, parameters, out result);
        }

        protected bool TryInvoke(string name, Type[] types, object[] parameters, out object result)
        {
            return TryInvoke(name, BindingFlags.Instance | BindingFlags.Public, types, parameters, out result);
        }

        protected bool TryInvoke(string name, BindingFlags flags, Type[] types, object[] parameters, out object result)
        {
            result = null;
            MethodInfo mi;
            return TryGetMethod(name, flags, types, out mi) && TryInvoke(mi, this._Value, parameters, out result);
        }

        protected bool TryGetMethod(string name, out MethodInfo result)
        {
            return TryGetMethod(name, BindingFlags.Instance | BindingFlags.Public, out result);
        }

        protected bool TryGetMethod(string name, BindingFlags flags, out MethodInfo result)
        {
            IDictionary<string, MethodInfo> methods;
            // The inner dictionary for a flags value is created on first use.
            if (!_Methods.TryGetValue(flags, out methods))
            {
                methods = new Dictionary<string, MethodInfo>();
                _Methods[flags] = methods;
            }
            if (!methods.TryGetValue(name, out result))
            {
                // Type.GetMethod with a name only throws AmbiguousMatchException when several
                // overloads share the name; the overloads with Type[] avoid this.
                result = this._ObjectType.GetMethod(name, flags);
                // A null result is cached as well, so a missing name is not looked up again.
                methods[name] = result;
            }
            return result != null;
        }

        protected bool TryGetMethod(string name, Type[] types, out MethodInfo result)
        {
            return TryGetMethod(name, BindingFlags.Instance | BindingFlags.Public, types, out result);
        }

        protected bool TryGetMethod(string name, BindingFlags flags, Type[] types, out MethodInfo result)
        {
            IDictionary<int, IDictionary<string, MethodInfo>> typed;
            if (!_SpecificMethods.TryGetValue(flags, out typed))
            {
                typed = new Dictionary<int, IDictionary<string, MethodInfo>>();
                _SpecificMethods[flags] = typed;
            }
            // Methods with the same name but different argument type lists land in different
            // buckets because the hash includes every type in order.
            var hash = GetHashCode(types);
            IDictionary<string, MethodInfo> methods;
            if (!typed.TryGetValue(hash, out methods))
            {
                methods = new Dictionary<string, MethodInfo>();
                typed[hash] = methods;
            }
            if (!methods.TryGetValue(name, out result))
            {
                // Picks the first method with this name whose parameters, in order, accept the
                // given types.
                result = this._ObjectType.GetMethods(flags)
                    .FirstOrDefault(x => x.Name == name && TypesMatch(types, x.GetParameters()));
                methods[name] = result;
            }
            return result != null;
        }

        protected object GetFieldValue(string name)
        {
            return GetFieldValue(name, BindingFlags.Instance | BindingFlags.Public);
        }

        protected object GetFieldValue(string name, BindingFlags flags)
        {
            object result;
            if (!TryGetFieldValue(name, flags, out result))
                throw new InvalidOperationException(string.Format("Type '{0}' does not have field '{1}'", this._ObjectType.Name, name));
            return result;
        }

        protected bool TryGetFieldValue(string name, out object result)
        {
            return TryGetFieldValue(name, BindingFlags.Instance | BindingFlags.Public, out result);
        }

        protected bool TryGetFieldValue(string name, BindingFlags flags, out object result)
        {
            var success = false;
            result = null;
            FieldInfo fi;
            if (TryGetField(name, flags, out fi))
            {
                // For a static field found with BindingFlags.Static, FieldInfo.GetValue ignores
                // the wrapped instance.
                result = fi.GetValue(this._Value);
                success = true;
            }
            return success;
        }

        protected void SetFieldValue(string name, object value)
        {
            SetFieldValue(name, BindingFlags.Instance | BindingFlags.Public, value);
        }

        protected void SetFieldValue(string name, BindingFlags flags, object value)
        {
            if (!TrySetFieldValue(name, flags, value))
                throw new InvalidOperationException(string.Format("Type '{0}' does not have field '{1}'", this._ObjectType.Name, name));
        }

        protected bool TrySetFieldValue(string name, object value)
        {
            return TrySetFieldValue(name, BindingFlags.Instance | BindingFlags.Public, value);
        }

        protected bool TrySetFieldValue(string name, BindingFlags flags, object value)
        {
            var success = false;
            FieldInfo fi;
            if (TryGetField(name, flags, out fi))
            {
                // A value the field's type cannot accept makes FieldInfo.SetValue throw, and the
                // exception is not caught here.
                fi.SetValue(this._Value, value);
                success = true;
            }
            return success;
        }

        protected bool TryGetField(string name, out FieldInfo result)
        {
            return TryGetField(name, BindingFlags.Instance | BindingFlags.Public, out result);
        }

        protected bool TryGetField(string name, BindingFlags flags, out FieldInfo result)
        {
            IDictionary<string, FieldInfo> fields;
            if (!_Fields.TryGetValue(flags, out fields))
            {
                fields = new Dictionary<string, FieldInfo>();
                this._Fields[flags] = fields;
            }
            if (!fields.TryGetValue(name, out result))
            {
                // The lookup result, even null, is stored so later calls skip reflection.
                result = this._ObjectType.GetField(name, flags);
                fields[name] = result;
            }
            return result != null;
        }

        protected bool TryGetEvent(string name, out EventInfo result)
        {
            return TryGetEvent(name, BindingFlags.Instance | BindingFlags.Public, out result);
        }

        protected bool TryGetEvent(string name, BindingFlags flags, out EventInfo result)
        {
            IDictionary<string, EventInfo> events;
            if (!_Events.TryGetValue(flags, out events))
            {
                events = new Dictionary<string, EventInfo>();
                this._Events[flags] = events;
            }
            if (!events.TryGetValue(name, out result))
            {
                // Events are only looked up and cached here; nothing in this class raises or
                // subscribes to them.
                result = this._ObjectType.GetEvent(name, flags);
                events[name] = result;
            }
            return result != null;
        }

        protected object GetPropertyValue(string name)
        {
            return GetPropertyValue(name, BindingFlags.Instance | BindingFlags.Public, _DefaultIndex);
        }

        protected object GetPropertyValue(string name, object[] index)
        {
            return GetPropertyValue(name, BindingFlags.Instance | BindingFlags.Public, index);
        }

        protected object GetPropertyValue(string name, BindingFlags flags, object[] index)
        {
            object result;
            if (!TryGetPropertyValue(name, flags, index, out result))
                throw new InvalidOperationException(string.Format("Type '{0}' does not have field '{1}'", this._ObjectType.Name, name));
            return result;
        }

        protected bool TryGetPropertyValue(string name, out object result)
        {
            return TryGetPropertyValue(name, BindingFlags.Instance | BindingFlags.Public, _DefaultIndex, out result);
        }

        protected bool TryGetPropertyValue(string name, object[] index, out object result)
        {
            return TryGetPropertyValue(name, BindingFlags.Instance | BindingFlags.Public, index, out result);
        }

        protected bool TryGetPropertyValue(string name, BindingFlags flags, object[] index, out object result)
        {
            var success = false;
            result = null;
            PropertyInfo pi;
            if (TryGetProperty(name, flags, out pi))
            {
                // For a property that is not indexed, the index is the shared empty array.
                result = pi.GetValue(this._Value, index);
                success = true;
            }
            return success;
        }

        protected void SetPropertyValue(string name, object value)
        {
            SetPropertyValue(name, BindingFlags.Instance | BindingFlags.Public, value, _DefaultIndex);
        }

        protected void SetPropertyValue(string name, object value, object[] index)
        {
            SetPropertyValue(name, BindingFlags.Instance | BindingFlags.Public, value, index);
        }

        protected void SetPropertyValue(string name, BindingFlags flags, object value, object[] index)
        {
            // TrySetPropertyValue takes the index before the value, the reverse of this method's
            // parameters.
            if (!TrySetPropertyValue(name, flags, index, value))
                throw new InvalidOperationException(string.Format("Type '{0}' does not have field '{1}'", this._ObjectType.Name, name));
        }

        protected bool TrySetPropertyValue(string name, object value)
        {
            return TrySetPropertyValue(name, BindingFlags.Instance | BindingFlags.Public, _DefaultIndex, value);
        }

        protected bool TrySetPropertyValue(string name, object[] index, object value)
        {
            return TrySetPropertyValue(name, BindingFlags.Instance | BindingFlags.Public, index, value);
        }

        protected bool TrySetPropertyValue(string name, BindingFlags flags, object[] index, object value)
        {
            var success = false;
            PropertyInfo pi;
            if (TryGetProperty(name, flags, out pi))
            {
                // Unlike the Invoke path, exceptions from the setter are not caught and reach the
                // caller.
                pi.SetValue(this._Value, value, index);
                success = true;
            }
            return success;
        }

        protected bool TryGetProperty(string name, out PropertyInfo result)
        {
            return TryGetProperty(name, BindingFlags.Instance | BindingFlags.Public, out result);
        }

        protected bool TryGetProperty(string name, BindingFlags flags, out PropertyInfo result)
        {
            IDictionary<string, PropertyInfo> properties;
            if (!_Properties.TryGetValue(flags, out properties))
            {
                properties = new Dictionary<string, PropertyInfo>();
                this._Properties[flags] = properties;
            }
            if (!properties.TryGetValue(name, out result))
            {
                result = this._ObjectType.GetProperty(name, flags);
                properties[name] = result;
            }
            return result != null;
        }

        /// <summary>
        /// Any exception is swallowed, including one thrown by the invoked method itself, and
        /// reported as false. For a static method the owner is ignored and null is passed.
        /// </summary>
        private static bool TryInvoke(MethodInfo method, object owner, object[] parameters, out object result)
        {
            bool success;
            try
            {
                result = method.IsStatic ? method.Invoke(null, parameters) : method.Invoke(owner, parameters);
                success = true;
            }
            catch
            {
                result = null;
                success = false;
            }
            return success;
        }

        /// <summary>
        /// A match needs equal counts, with each parameter type assignable from the given type; for
        /// example, {string} matches a single object parameter, while {object} does not match a
        /// single string parameter.
        /// </summary>
        private static bool TypesMatch(Type[] types, ParameterInfo[] parameters)
        {
            bool equals = false;
            if (types.Length == parameters.Length)
            {
                equals = true;
                for (var i = 0; i < types.Length; i++)
                {
                    if (!parameters[i].ParameterType.IsAssignableFrom(types[i]))
                    {
                        equals = false;
                        break;
                    }
                }
            }
            return equals;
        }

        /// <summary>
        /// The hash multiplies the running value by 397 and XORs in each type's hash, for example
        /// (h(int)*397) ^ h(string). The order of the types therefore affects the value.
        /// </summary>
        private static int GetHashCode(Type[] types)
        {
            int hash = 0;
            foreach (Type type in types)
            {
                hash = unchecked((hash * 397) ^ type.GetHashCode());
            }
            return hash;
        }
    }
}
