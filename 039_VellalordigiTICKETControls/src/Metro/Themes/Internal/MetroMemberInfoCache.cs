/*
 * Looks up constructors, fields, methods and properties by reflection and remembers each result in
 * static nested dictionaries. The dictionaries are keyed first by type, then by binding flags,
 * then by member name or parameter-type array. The four TryGet member lookups are the only methods
 * that read or write these caches. The Get methods wrap them and throw InvalidOperationException
 * on a miss. The value and invoke helpers resolve a member through those paths before reading or
 * calling it. Overloads without flags use DEFAULT_LOOKUP, and generic overloads pass typeof(T).
 * Lookups that find nothing are stored as well, so a repeated miss costs only dictionary reads.
 */
using Vellalor.digiTICKET.Utilities.Annotations;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Vellalor.digiTICKET.Controls.Metro.Themes.Internal {
    internal static class MetroMemberInfoCache {
        /// <summary>
        /// Matches instance and static members of any visibility. FlattenHierarchy is absent, so
        /// static members declared on base types are not found with this lookup.
        /// </summary>
        private const BindingFlags DEFAULT_LOOKUP = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;

        /// <summary>
        /// Resolves through TryGetConstructor, so both hits and misses end up cached. A null
        /// parameterTypes means the parameterless constructor. Only type is checked here; every
        /// other failure surfaces as InvalidOperationException.
        /// </summary>
        public static ConstructorInfo GetConstructor([NotNull] Type type, [CanBeNull] Type[] parameterTypes, BindingFlags flags) {
            if (type == null) {
                throw new ArgumentNullException("type");
            }
            ConstructorInfo result;
            if (!MetroMemberInfoCache.TryGetConstructor(type, parameterTypes, flags, out result)) {
                throw new InvalidOperationException(string.Format("Type '{0}' does not have constructor '{1}'", type.Name, parameterTypes));
            }
            return result;
        }
        /// <summary>
        /// Passes DEFAULT_LOOKUP, but TryGetConstructor drops Static from it, so only instance
        /// constructors can match.
        /// </summary>
        public static ConstructorInfo GetConstructor([NotNull] Type type, Type[] parameterTypes) {
            return MetroMemberInfoCache.GetConstructor(type, parameterTypes, DEFAULT_LOOKUP);
        }
        /// <summary>
        /// Generic forms pass typeof(T) and otherwise behave exactly like the Type overloads.
        /// </summary>
        public static ConstructorInfo GetConstructor<T>(Type[] parameterTypes, BindingFlags flags) {
            return MetroMemberInfoCache.GetConstructor(typeof(T), parameterTypes, flags);
        }
        public static ConstructorInfo GetConstructor<T>(Type[] parameterTypes) {
            return MetroMemberInfoCache.GetConstructor(typeof(T), parameterTypes, DEFAULT_LOOKUP);
        }
        /// <summary>
        /// A null type or a null or empty name fails with an argument exception before any cache
        /// access. A field that does not exist ends in InvalidOperationException naming both the
        /// type and the field.
        /// </summary>
        public static FieldInfo GetField([NotNull] Type type, string name, BindingFlags flags) {
            if (type == null) {
                throw new ArgumentNullException("type");
            }
            if (string.IsNullOrEmpty(name)) {
                throw new ArgumentException("name");
            }
            FieldInfo result;
            if (!MetroMemberInfoCache.TryGetField(type, name, flags, out result)) {
                throw new InvalidOperationException(string.Format("Type '{0}' does not have field '{1}'", type.Name, name));
            }
            return result;
        }
        public static FieldInfo GetField([NotNull] Type type, string name) {
            return MetroMemberInfoCache.GetField(type, name, DEFAULT_LOOKUP);
        }
        public static FieldInfo GetField<T>(string name, BindingFlags flags) {
            return MetroMemberInfoCache.GetField(typeof(T), name, flags);
        }
        public static FieldInfo GetField<T>(string name) {
            return MetroMemberInfoCache.GetField(typeof(T), name, DEFAULT_LOOKUP);
        }
        /// <summary>
        /// Resolves the field on the owner's runtime type, not its declared type, so a field added
        /// by a derived class is found even when owner is typed as its base. A static field is read
        /// with a null target, an instance field from owner.
        /// </summary>
        public static object GetFieldValue([NotNull] object owner, string name, BindingFlags flags) {
            if (owner == null) {
                throw new ArgumentNullException("owner");
            }
            if (string.IsNullOrEmpty(name)) {
                throw new ArgumentException("name");
            }
            FieldInfo field = MetroMemberInfoCache.GetField(owner.GetType(), name, flags);
            return field.IsStatic ? field.GetValue(null) : field.GetValue(owner);
        }
        /// <summary>
        /// Reads static fields only. With no instance to read from, an instance field of that name
        /// is an error rather than a miss.
        /// </summary>
        public static object GetFieldValue([NotNull] Type type, string name, BindingFlags flags) {
            if (type == null) {
                throw new ArgumentNullException("type");
            }
            if (string.IsNullOrEmpty(name)) {
                throw new ArgumentException("name");
            }
            FieldInfo field = MetroMemberInfoCache.GetField(type, name, flags);
            if (!field.IsStatic) {
                throw new InvalidOperationException(string.Format("Field '{0}' is not static", field.Name));
            }
            return field.GetValue(null);
        }
        public static object GetFieldValue([NotNull] Type type, string name) {
            return MetroMemberInfoCache.GetFieldValue(type, name, DEFAULT_LOOKUP);
        }
        public static object GetFieldValue<T>(string name) {
            return MetroMemberInfoCache.GetFieldValue(typeof(T), name, DEFAULT_LOOKUP);
        }
        public static object GetFieldValue<T>(string name, BindingFlags flags) {
            return MetroMemberInfoCache.GetFieldValue(typeof(T), name, flags);
        }
        public static object GetFieldValue([NotNull] object owner, string name) {
            return MetroMemberInfoCache.GetFieldValue(owner, name, DEFAULT_LOOKUP);
        }
        /// <summary>
        /// Name is not checked here. A null or empty name makes TryGetMethod return false, which
        /// surfaces as InvalidOperationException rather than ArgumentException. Type.GetMethod
        /// throws AmbiguousMatchException when the name matches several overloads under the flags,
        /// and that exception passes through unchanged.
        /// </summary>
        public static MethodInfo GetMethod([NotNull] Type type, string name, BindingFlags flags) {
            if (type == null) {
                throw new ArgumentNullException("type");
            }
            MethodInfo result;
            if (!MetroMemberInfoCache.TryGetMethod(type, name, flags, out result)) {
                throw new InvalidOperationException(string.Format("Type '{0}' does not have method '{1}'", type.Name, name));
            }
            return result;
        }
        public static MethodInfo GetMethod([NotNull] Type type, string name) {
            return MetroMemberInfoCache.GetMethod(type, name, DEFAULT_LOOKUP);
        }
        public static MethodInfo GetMethod<T>(string name, BindingFlags flags) {
            return MetroMemberInfoCache.GetMethod(typeof(T), name, flags);
        }
        public static MethodInfo GetMethod<T>(string name) {
            return MetroMemberInfoCache.GetMethod(typeof(T), name, DEFAULT_LOOKUP);
        }
        /// <summary>
        /// Infers a constructor signature from the runtime types of the arguments. For example,
        /// {"a", 5} gives {String, Int32}. A null or empty array yields an empty signature, which
        /// selects the parameterless constructor. A null element throws because its type cannot be
        /// inferred.
        /// </summary>
        private static Type[] GetParameterTypes([CanBeNull] object[] parameters) {
            Type[] result;
            if (parameters == null || parameters.Length == 0) {
                result = new Type[0];
            } else {
                result = new Type[parameters.Length];
                for (int i = 0; i < parameters.Length; i++) {
                    object parameter = parameters[i];
                    if (parameter == null) {
                        throw new InvalidOperationException("Parameter value is null");
                    }
                    result[i] = parameter.GetType();
                }
            }
            return result;
        }
        /// <summary>
        /// Rejects a null type and a null or empty name up front. As with methods, Type.GetProperty
        /// throws AmbiguousMatchException when several properties share the name, for example
        /// overloaded indexers.
        /// </summary>
        public static PropertyInfo GetProperty([NotNull] Type type, string name, BindingFlags flags) {
            if (type == null) {
                throw new ArgumentNullException("type");
            }
            if (string.IsNullOrEmpty(name)) {
                throw new ArgumentException("name");
            }
            PropertyInfo result;
            if (!MetroMemberInfoCache.TryGetProperty(type, name, flags, out result)) {
                throw new InvalidOperationException(string.Format("Type '{0}' does not have property '{1}'", type.Name, name));
            }
            return result;
        }
        public static PropertyInfo GetProperty([NotNull] Type type, string name) {
            return MetroMemberInfoCache.GetProperty(type, name, DEFAULT_LOOKUP);
        }
        public static PropertyInfo GetProperty<T>(string name, BindingFlags flags) {
            return MetroMemberInfoCache.GetProperty(typeof(T), name, flags);
        }
        public static PropertyInfo GetProperty<T>(string name) {
            return MetroMemberInfoCache.GetProperty(typeof(T), name, DEFAULT_LOOKUP);
        }
        /// <summary>
        /// The name is validated inside GetProperty. index carries indexer arguments and stays null
        /// for ordinary properties. Whether the property is static comes from IsStatic below, and a
        /// static property is read with a null target.
        /// </summary>
        public static object GetPropertyValue([NotNull] object owner, string name, BindingFlags flags, [CanBeNull] object[] index) {
            if (owner == null) {
                throw new ArgumentNullException("owner");
            }
            PropertyInfo property = MetroMemberInfoCache.GetProperty(owner.GetType(), name, flags);
            return MetroMemberInfoCache.IsStatic(property) ? property.GetValue(null, index) : property.GetValue(owner, index);
        }
        /// <summary>
        /// Reads static properties only; an instance property with this name throws rather than
        /// being read without an owner.
        /// </summary>
        public static object GetPropertyValue([NotNull] Type type, string name, BindingFlags flags, [CanBeNull] object[] index) {
            if (type == null) {
                throw new ArgumentNullException("type");
            }
            PropertyInfo property = MetroMemberInfoCache.GetProperty(type, name, flags);
            if (!MetroMemberInfoCache.IsStatic(property)) {
                throw new InvalidOperationException(string.Format("Property '{0}' is not static", property.Name));
            }
            return property.GetValue(null, index);
        }
        public static object GetPropertyValue([NotNull] object owner, string name, [CanBeNull] object[] index) {
            if (owner == null) {
                throw new ArgumentNullException("owner");
            }
            return MetroMemberInfoCache.GetPropertyValue(owner, name, DEFAULT_LOOKUP, index);
        }
        public static object GetPropertyValue([NotNull] object owner, string name, BindingFlags flags) {
            return MetroMemberInfoCache.GetPropertyValue(owner, name, flags, null);
        }
        public static object GetPropertyValue([NotNull] object owner, string name) {
            return MetroMemberInfoCache.GetPropertyValue(owner, name, DEFAULT_LOOKUP, null);
        }
        public static object GetPropertyValue([NotNull] Type type, string name) {
            return MetroMemberInfoCache.GetPropertyValue(type, name, DEFAULT_LOOKUP, null);
        }
        /// <summary>
        /// A null parameterTypes becomes an empty array, so the lookup targets the parameterless
        /// constructor. parameters goes unchanged to ConstructorInfo.Invoke, so its count and types
        /// must fit the signature found. Exceptions thrown inside the constructor arrive wrapped in
        /// TargetInvocationException.
        /// </summary>
        public static object InvokeConstructor([NotNull] Type type, Type[] parameterTypes, BindingFlags flags, object[] parameters) {
            if (type == null) {
                throw new ArgumentNullException("type");
            }
            if (parameterTypes == null) {
                parameterTypes = new Type[0];
            }
            ConstructorInfo constructor = MetroMemberInfoCache.GetConstructor(type, parameterTypes, flags);
            return constructor.Invoke(parameters);
        }
        /// <summary>
        /// The signature is derived from the arguments by GetParameterTypes, so no argument may be
        /// null. To pass a null argument, use an overload that takes explicit parameterTypes.
        /// </summary>
        public static object InvokeConstructor([NotNull] Type type, BindingFlags flags, object[] parameters) {
            return MetroMemberInfoCache.InvokeConstructor(type, MetroMemberInfoCache.GetParameterTypes(parameters), flags, parameters);
        }
        /// <summary>
        /// With no arguments, the null parameterTypes resolves to the parameterless constructor.
        /// </summary>
        public static object InvokeConstructor([NotNull] Type type, BindingFlags flags) {
            return MetroMemberInfoCache.InvokeConstructor(type, null, flags, null);
        }
        public static object InvokeConstructor([NotNull] Type type, Type[] parameterTypes, object[] parameters) {
            return MetroMemberInfoCache.InvokeConstructor(type, parameterTypes, DEFAULT_LOOKUP, parameters);
        }
        public static object InvokeConstructor([NotNull] Type type, object[] parameters) {
            return MetroMemberInfoCache.InvokeConstructor(type, MetroMemberInfoCache.GetParameterTypes(parameters), DEFAULT_LOOKUP, parameters);
        }
        public static object InvokeConstructor([NotNull] Type type) {
            return MetroMemberInfoCache.InvokeConstructor(type, null, DEFAULT_LOOKUP, null);
        }
        /// <summary>
        /// Casts the created object back to T; a constructor found on typeof(T) produces an
        /// instance of that type.
        /// </summary>
        public static T InvokeConstructor<T>(Type[] parameterTypes, BindingFlags flags, object[] parameters) {
            return (T)((object)MetroMemberInfoCache.InvokeConstructor(typeof(T), parameterTypes, flags, parameters));
        }
        public static T InvokeConstructor<T>(BindingFlags flags, object[] parameters) {
            return (T)((object)MetroMemberInfoCache.InvokeConstructor(typeof(T), MetroMemberInfoCache.GetParameterTypes(parameters), flags, parameters));
        }
        public static T InvokeConstructor<T>(BindingFlags flags) {
            return (T)((object)MetroMemberInfoCache.InvokeConstructor(typeof(T), null, flags, null));
        }
        public static T InvokeConstructor<T>(Type[] parameterTypes, object[] parameters) {
            return (T)((object)MetroMemberInfoCache.InvokeConstructor(typeof(T), parameterTypes, DEFAULT_LOOKUP, parameters));
        }
        public static T InvokeConstructor<T>(object[] parameters) {
            return (T)((object)MetroMemberInfoCache.InvokeConstructor(typeof(T), MetroMemberInfoCache.GetParameterTypes(parameters), DEFAULT_LOOKUP, parameters));
        }
        public static T InvokeConstructor<T>() {
            return (T)((object)MetroMemberInfoCache.InvokeConstructor(typeof(T), null, DEFAULT_LOOKUP, null));
        }
        /// <summary>
        /// The method is resolved on owner's runtime type. A static method is invoked with a null
        /// target, an instance method on owner. A null parameters means no arguments. Only the name
        /// and flags pick the method, so overloaded names cannot be selected by argument types.
        /// </summary>
        public static object InvokeMethod([NotNull] object owner, string name, BindingFlags flags, object[] parameters) {
            if (owner == null) {
                throw new ArgumentNullException("owner");
            }
            if (string.IsNullOrEmpty(name)) {
                throw new ArgumentException("name");
            }
            MethodInfo method = MetroMemberInfoCache.GetMethod(owner.GetType(), name, flags);
            return method.IsStatic ? method.Invoke(null, parameters) : method.Invoke(owner, parameters);
        }
        public static object InvokeMethod([NotNull] object owner, string name, BindingFlags flags) {
            return MetroMemberInfoCache.InvokeMethod(owner, name, flags, null);
        }
        public static object InvokeMethod([NotNull] object owner, string name, object[] parameters) {
            return MetroMemberInfoCache.InvokeMethod(owner, name, DEFAULT_LOOKUP, parameters);
        }
        public static object InvokeMethod([NotNull] object owner, string name) {
            return MetroMemberInfoCache.InvokeMethod(owner, name, DEFAULT_LOOKUP, null);
        }
        /// <summary>
        /// PropertyInfo has no IsStatic of its own, so the first accessor decides; a C# property's
        /// getter and setter share the same static-ness. GetAccessors() returns only public
        /// accessors, so when it returns none, the call is repeated with nonPublic set to true. The
        /// assignment inside the condition runs only when the public list is empty. A property with
        /// no accessors at all throws.
        /// </summary>
        private static bool IsStatic(PropertyInfo propertyInfo) {
            MethodInfo[] accessors = propertyInfo.GetAccessors();
            if (accessors.Length == 0 && (accessors = propertyInfo.GetAccessors(true)).Length == 0) {
                throw new InvalidOperationException(string.Format("Unable to determine if property '{0}' is static", propertyInfo.Name));
            }
            return accessors[0].IsStatic;
        }
        /// <summary>
        /// Walks the cache from type to flags to parameter-type array, creating missing levels on
        /// the way down. Arrays are compared by content through TypeArrayEqualityComparer, so two
        /// separately built arrays holding the same types hit the same entry. A null type returns
        /// false without touching the cache.
        /// </summary>
        public static bool TryGetConstructor(Type type, Type[] parameterTypes, BindingFlags flags, out ConstructorInfo result) {
            if (type != null) {
                // Dictionary keys cannot be null, so null is normalized to an empty array. The
                // empty array also asks for the parameterless constructor.
                if (parameterTypes == null) {
                    parameterTypes = new Type[0];
                }
                IDictionary<BindingFlags, IDictionary<Type[], ConstructorInfo>> dictionary;
                if (!MetroMemberInfoCache._ConstructorInfoCache.TryGetValue(type, out dictionary)) {
                    dictionary = new Dictionary<BindingFlags, IDictionary<Type[], ConstructorInfo>>();
                    MetroMemberInfoCache._ConstructorInfoCache[type] = dictionary;
                }
                IDictionary<Type[], ConstructorInfo> dictionary2;
                if (!dictionary.TryGetValue(flags, out dictionary2)) {
                    dictionary2 = new Dictionary<Type[], ConstructorInfo>(new MetroMemberInfoCache.TypeArrayEqualityComparer());
                    dictionary[flags] = dictionary2;
                }
                ConstructorInfo constructorInfo;
                // A miss is stored as null too. Next time TryGetValue succeeds and the null result
                // returns false without calling reflection again.
                if (!dictionary2.TryGetValue(parameterTypes, out constructorInfo)) {
                    // When Instance is set, Static is cleared from the flags, so a type
                    // initializer can never match. For example, DEFAULT_LOOKUP becomes
                    // Instance|Public|NonPublic for the search, while Static|Public stays as
                    // given. The cache is still keyed by the caller's original flags.
                    dictionary2[parameterTypes] = (constructorInfo = type.GetConstructor((flags & BindingFlags.Instance) != 0 ? flags & ~BindingFlags.Static : flags, null, parameterTypes, null));
                }
                result = constructorInfo;
            } else {
                result = null;
            }
            return result != null;
        }
        public static bool TryGetConstructor(Type type, Type[] parameterTypes, out ConstructorInfo result) {
            return MetroMemberInfoCache.TryGetConstructor(type, parameterTypes, DEFAULT_LOOKUP, out result);
        }
        /// <summary>
        /// Uses the same three-level layout as the constructor cache, with the member name as the
        /// last key. A null type or a null or empty name returns false and creates no entry.
        /// </summary>
        public static bool TryGetField(Type type, string name, BindingFlags flags, out FieldInfo result) {
            if (type != null && !string.IsNullOrEmpty(name)) {
                IDictionary<BindingFlags, IDictionary<string, FieldInfo>> dictionary;
                if (!MetroMemberInfoCache._FieldInfoCache.TryGetValue(type, out dictionary)) {
                    dictionary = new Dictionary<BindingFlags, IDictionary<string, FieldInfo>>();
                    MetroMemberInfoCache._FieldInfoCache[type] = dictionary;
                }
                IDictionary<string, FieldInfo> dictionary2;
                if (!dictionary.TryGetValue(flags, out dictionary2)) {
                    dictionary2 = new Dictionary<string, FieldInfo>();
                    dictionary[flags] = dictionary2;
                }
                FieldInfo fieldInfo;
                if (!dictionary2.TryGetValue(name, out fieldInfo)) {
                    // A null result from Type.GetField is cached, so later lookups for a missing
                    // field answer false from the dictionary.
                    dictionary2[name] = (fieldInfo = type.GetField(name, flags));
                }
                result = fieldInfo;
            } else {
                result = null;
            }
            return result != null;
        }
        public static bool TryGetField(Type type, string name, out FieldInfo result) {
            return MetroMemberInfoCache.TryGetField(type, name, DEFAULT_LOOKUP, out result);
        }
        /// <summary>
        /// Resolves on owner's runtime type. GetValue receives owner even for a static field, where
        /// reflection ignores the target. false means only that the lookup failed; exceptions from
        /// GetValue are not caught.
        /// </summary>
        public static bool TryGetFieldValue(object owner, string name, BindingFlags flags, out object result) {
            FieldInfo fieldInfo;
            bool result2;
            if (owner != null && MetroMemberInfoCache.TryGetField(owner.GetType(), name, flags, out fieldInfo)) {
                result = fieldInfo.GetValue(owner);
                result2 = true;
            } else {
                result = null;
                result2 = false;
            }
            return result2;
        }
        public static bool TryGetFieldValue(object owner, string name, out object result) {
            return MetroMemberInfoCache.TryGetFieldValue(owner, name, DEFAULT_LOOKUP, out result);
        }
        /// <summary>
        /// Uses the same cache layout as fields, keyed by method name. Argument types play no part
        /// in the key, so one entry serves every call with that name and flags.
        /// </summary>
        public static bool TryGetMethod(Type type, string name, BindingFlags flags, out MethodInfo result) {
            if (type != null && !string.IsNullOrEmpty(name)) {
                IDictionary<BindingFlags, IDictionary<string, MethodInfo>> dictionary;
                if (!MetroMemberInfoCache._MethodInfoCache.TryGetValue(type, out dictionary)) {
                    dictionary = new Dictionary<BindingFlags, IDictionary<string, MethodInfo>>();
                    MetroMemberInfoCache._MethodInfoCache[type] = dictionary;
                }
                IDictionary<string, MethodInfo> dictionary2;
                if (!dictionary.TryGetValue(flags, out dictionary2)) {
                    dictionary2 = new Dictionary<string, MethodInfo>();
                    dictionary[flags] = dictionary2;
                }
                MethodInfo methodInfo;
                if (!dictionary2.TryGetValue(name, out methodInfo)) {
                    // If Type.GetMethod throws, for example on an ambiguous name, nothing is
                    // stored, so the same call throws again on every attempt.
                    dictionary2[name] = (methodInfo = type.GetMethod(name, flags));
                }
                result = methodInfo;
            } else {
                result = null;
            }
            return result != null;
        }
        public static bool TryGetMethod(Type type, string name, out MethodInfo result) {
            return MetroMemberInfoCache.TryGetMethod(type, name, DEFAULT_LOOKUP, out result);
        }
        /// <summary>
        /// Same layout and the same null and empty rules as the field and method caches.
        /// </summary>
        public static bool TryGetProperty(Type type, string name, BindingFlags flags, out PropertyInfo result) {
            if (type != null && !string.IsNullOrEmpty(name)) {
                IDictionary<BindingFlags, IDictionary<string, PropertyInfo>> dictionary;
                if (!MetroMemberInfoCache._PropertyInfoCache.TryGetValue(type, out dictionary)) {
                    dictionary = new Dictionary<BindingFlags, IDictionary<string, PropertyInfo>>();
                    MetroMemberInfoCache._PropertyInfoCache[type] = dictionary;
                }
                IDictionary<string, PropertyInfo> dictionary2;
                if (!dictionary.TryGetValue(flags, out dictionary2)) {
                    dictionary2 = new Dictionary<string, PropertyInfo>();
                    dictionary[flags] = dictionary2;
                }
                PropertyInfo propertyInfo;
                if (!dictionary2.TryGetValue(name, out propertyInfo)) {
                    // A missing property is cached as null. An AmbiguousMatchException from
                    // Type.GetProperty leaves the cache unchanged.
                    dictionary2[name] = (propertyInfo = type.GetProperty(name, flags));
                }
                result = propertyInfo;
            } else {
                result = null;
            }
            return result != null;
        }
        public static bool TryGetProperty(Type type, string name, out PropertyInfo result) {
            return MetroMemberInfoCache.TryGetProperty(type, name, DEFAULT_LOOKUP, out result);
        }
        /// <summary>
        /// Unlike GetPropertyValue, this does not test for a static property; it always passes
        /// owner, which reflection ignores for static accessors. index must match an indexer's
        /// parameters or be null.
        /// </summary>
        public static bool TryGetPropertyValue(object owner, string name, BindingFlags flags, object[] index, out object result) {
            PropertyInfo propertyInfo;
            bool result2;
            if (owner != null && MetroMemberInfoCache.TryGetProperty(owner.GetType(), name, flags, out propertyInfo)) {
                result = propertyInfo.GetValue(owner, index);
                result2 = true;
            } else {
                result = null;
                result2 = false;
            }
            return result2;
        }
        public static bool TryGetPropertyValue(object owner, string name, object[] index, out object result) {
            return MetroMemberInfoCache.TryGetPropertyValue(owner, name, DEFAULT_LOOKUP, index, out result);
        }
        public static bool TryGetPropertyValue(object owner, string name, BindingFlags flags, out object result) {
            return MetroMemberInfoCache.TryGetPropertyValue(owner, name, flags, null, out result);
        }
        public static bool TryGetPropertyValue(object owner, string name, out object result) {
            return MetroMemberInfoCache.TryGetPropertyValue(owner, name, DEFAULT_LOOKUP, null, out result);
        }
        /// <summary>
        /// type is tested here and again inside TryGetConstructor. false means only that no
        /// constructor matched; exceptions from Invoke propagate.
        /// </summary>
        public static bool TryInvokeConstructor(Type type, Type[] parameterTypes, BindingFlags flags, object[] parameters, out object result) {
            ConstructorInfo constructorInfo;
            bool result2;
            if (type != null && MetroMemberInfoCache.TryGetConstructor(type, parameterTypes, flags, out constructorInfo)) {
                result = constructorInfo.Invoke(parameters);
                result2 = true;
            } else {
                result = null;
                result2 = false;
            }
            return result2;
        }
        /// <summary>
        /// A null argument makes GetParameterTypes throw even in this Try form, because the
        /// signature is built before any lookup.
        /// </summary>
        public static bool TryInvokeConstructor(Type type, BindingFlags flags, object[] parameters, out object result) {
            return MetroMemberInfoCache.TryInvokeConstructor(type, MetroMemberInfoCache.GetParameterTypes(parameters), flags, parameters, out result);
        }
        public static bool TryInvokeConstructor(Type type, Type[] parameterTypes, object[] parameters, out object result) {
            return MetroMemberInfoCache.TryInvokeConstructor(type, parameterTypes, DEFAULT_LOOKUP, parameters, out result);
        }
        public static bool TryInvokeConstructor(Type type, object[] parameters, out object result) {
            return MetroMemberInfoCache.TryInvokeConstructor(type, MetroMemberInfoCache.GetParameterTypes(parameters), DEFAULT_LOOKUP, parameters, out result);
        }
        public static bool TryInvokeConstructor(Type type, out object result) {
            return MetroMemberInfoCache.TryInvokeConstructor(type, null, DEFAULT_LOOKUP, null, out result);
        }
        /// <summary>
        /// Looks up the given signature but invokes with no arguments, so it only succeeds without
        /// error when parameterTypes is empty or null.
        /// </summary>
        public static bool TryInvokeConstructor(Type type, Type[] parameterTypes, BindingFlags flags, out object result) {
            return MetroMemberInfoCache.TryInvokeConstructor(type, parameterTypes, flags, null, out result);
        }
        public static bool TryInvokeConstructor(Type type, BindingFlags flags, out object result) {
            return MetroMemberInfoCache.TryInvokeConstructor(type, null, flags, null, out result);
        }
        /// <summary>
        /// Runtime-type lookup as in InvokeMethod. A static method gets a null target. Exceptions
        /// raised by the invoked method are not turned into false.
        /// </summary>
        public static bool TryInvokeMethod(object owner, string name, BindingFlags flags, object[] parameters, out object result) {
            MethodInfo methodInfo;
            bool result2;
            if (owner != null && MetroMemberInfoCache.TryGetMethod(owner.GetType(), name, flags, out methodInfo)) {
                result = (methodInfo.IsStatic ? methodInfo.Invoke(null, parameters) : methodInfo.Invoke(owner, parameters));
                result2 = true;
            } else {
                result = null;
                result2 = false;
            }
            return result2;
        }
        public static bool TryInvokeMethod(object owner, string name, object[] parameters, out object result) {
            return MetroMemberInfoCache.TryInvokeMethod(owner, name, DEFAULT_LOOKUP, parameters, out result);
        }
        public static bool TryInvokeMethod(object owner, string name, out object result) {
            return MetroMemberInfoCache.TryInvokeMethod(owner, name, DEFAULT_LOOKUP, null, out result);
        }
        public static bool TryInvokeMethod(object owner, string name, BindingFlags flags, out object result) {
            return MetroMemberInfoCache.TryInvokeMethod(owner, name, flags, null, out result);
        }

        /// <summary>
        /// Compares parameter-type arrays element by element, so the constructor cache matches by
        /// signature rather than by array reference. Equals treats null like an empty array, while
        /// GetHashCode rejects null. TryGetConstructor normalizes null keys before using them.
        /// </summary>
        private class TypeArrayEqualityComparer : IEqualityComparer<Type[]> {
            public bool Equals(Type[] x, Type[] y)
            {
                Type[] left = x ?? new Type[0];
                Type[] right = y ?? new Type[0];
                if (left.Length != right.Length) {
                    return false;
                }
                for (int i = 0; i < left.Length; i++) {
                    if (left[i] != right[i]) {
                        return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// XOR of each element's hash times 397 ignores order, so {A,B} and {B,A} share a hash
            /// and are told apart only by Equals. A type that appears twice cancels out: {T,T}
            /// hashes to 0, the same as the empty array, and such collisions are again settled by
            /// Equals.
            /// </summary>
            public int GetHashCode(Type[] obj) {
                if (obj == null) {
                    throw new ArgumentNullException("obj");
                }
                int hash = 0;
                for (int i = 0; i < obj.Length; i++) {
                    Type type = obj[i];
                    hash ^= type.GetHashCode() * 397;
                }
                return hash;
            }
        }
        /// <summary>
        /// Maps each type to per-flags maps from signature to constructor. Only TryGetConstructor
        /// fills it, and entries may hold null for failed lookups. No method here removes entries.
        /// </summary>
        private static readonly IDictionary<Type, IDictionary<BindingFlags, IDictionary<Type[], ConstructorInfo>>> _ConstructorInfoCache = new Dictionary<Type, IDictionary<BindingFlags, IDictionary<Type[], ConstructorInfo>>>();
        /// <summary>
        /// Fields by type, flags and name, filled only by TryGetField; null values record names
        /// that were not found.
        /// </summary>
        private static readonly IDictionary<Type, IDictionary<BindingFlags, IDictionary<string, FieldInfo>>> _FieldInfoCache = new Dictionary<Type, IDictionary<BindingFlags, IDictionary<string, FieldInfo>>>();
        /// <summary>
        /// Methods by type, flags and name, filled only by TryGetMethod. An entry is written only
        /// when Type.GetMethod returns without throwing.
        /// </summary>
        private static readonly IDictionary<Type, IDictionary<BindingFlags, IDictionary<string, MethodInfo>>> _MethodInfoCache = new Dictionary<Type, IDictionary<BindingFlags, IDictionary<string, MethodInfo>>>();
        /// <summary>
        /// Properties by type, flags and name, filled only by TryGetProperty; null values record
        /// misses.
        /// </summary>
        private static readonly IDictionary<Type, IDictionary<BindingFlags, IDictionary<string, PropertyInfo>>> _PropertyInfoCache = new Dictionary<Type, IDictionary<BindingFlags, IDictionary<string, PropertyInfo>>>();
    }
}
