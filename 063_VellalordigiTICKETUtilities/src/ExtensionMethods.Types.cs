/*
 * Reflection and component-model helpers: readable type names, nullability and default values,
 * creating instances, finding constructors, generic methods and properties, and combining or
 * filtering descriptor and attribute collections. Weak event subscriptions place a relay delegate
 * between the source and the handler, and the relay calls the handler through reflection for as
 * long as the handler's target is still alive. Only the property-changed form records its relays,
 * in the shared _WeakPropertyChangedRelays table, which RemoveWeakPropertyChangedHandler then
 * searches. Most lookups return the first match in reflection or candidate order and do not rank
 * overloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.ServiceModel;

namespace Vellalor.digiTICKET.Utilities
{
	public static partial class ExtensionMethods
	{
		/// <summary>
		/// The type's name as written in C#: generic arguments in angle brackets, nesting with dots.
		/// </summary>
		public static string FriendlyName(this Type type)
		{
			if (type == null)
				throw new ArgumentNullException("type");
			// A nested type is prefixed by its declaring types, found recursively. CLR names are
			// used, so Dictionary<string, List<int>> gives "Dictionary<String, List<Int32>>".
			var name = type.IsNested ? FriendlyName(type.DeclaringType) + "." + type.Name : type.Name;
			if (!type.IsGenericType)
				return name;
			var tick = name.IndexOf('`');
			if (tick >= 0)
				name = name.Substring(0, tick);
			// The backtick arity suffix, as in "Dictionary`2", was cut off above. An open
			// definition lists its parameter names, giving "List<T>".
			return name + "<" + string.Join(", ", type.GetGenericArguments().Select(FriendlyName)) + ">";
		}

		public static bool CanBeNull(this Type type)
		{
			return !type.IsValueType || IsNullable(type);
		}

		public static bool IsNullable(this Type type)
		{
			return Nullable.GetUnderlyingType(type) != null;
		}

		public static Type GetNullableBaseType(this Type type)
		{
			return Nullable.GetUnderlyingType(type) ?? type;
		}

		public static object GetDefaultValue(this Type type)
		{
			// Value types other than Nullable<T> get their zeroed instance; reference and nullable
			// types give null.
			return type.IsValueType && !IsNullable(type) ? Activator.CreateInstance(type) : null;
		}

		/// <summary>
		/// A concrete, non-generic-definition type that can have instances.
		/// </summary>
		public static bool IsInstanceType(this Type type)
		{
			// ContainsGenericParameters rules out open definitions such as List<> and any type
			// built from them.
			return !type.IsAbstract && !type.IsInterface && !type.ContainsGenericParameters;
		}

		public static bool IsAssignableFromInstance(this Type type, object value)
		{
			return value == null ? CanBeNull(type) : type.IsInstanceOfType(value);
		}

		public static object CreateInstance(this Type type)
		{
			// Passing true allows a non-public parameterless constructor.
			return Activator.CreateInstance(type, true);
		}

		public static T CreateInstance<T>(this Type type)
		{
			return (T)Activator.CreateInstance(type, true);
		}

		public static bool TryCreateInstance<T>(this Type type, out T result)
		{
			result = default(T);
			// The conditions are checked in order and any failure gives false rather than an
			// exception. Value types need no declared constructor, because Activator builds their
			// default value.
			if (type == null || !type.IsInstanceType() || !typeof(T).IsAssignableFrom(type) || (!type.IsValueType && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null))
				return false;
			result = (T)Activator.CreateInstance(type, true);
			return true;
		}

		public static bool TryGetConstructor(this Type type, object[] args, out ConstructorInfo result)
		{
			// Null args count as no arguments. A null entry has no type, so it matches any
			// parameter that can be null.
			var argTypes = (args ?? new object[0]).Select(x => x == null ? null : x.GetType()).ToArray();
			result = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(c =>
				{
					var parameters = c.GetParameters();
					// The first constructor whose parameters all accept the arguments wins. For
					// example, args { "x", null } match both (string, object) and (object,
					// string), and whichever reflection lists first is chosen.
					return parameters.Length == argTypes.Length
					       && parameters.Select((p, i) => argTypes[i] == null ? CanBeNull(p.ParameterType) : p.ParameterType.IsAssignableFrom(argTypes[i])).All(x => x);
				});
			return result != null;
		}

		public static object InvokeGenericMethod(this Type type, string name, Type typeArgument, object target, params object[] args)
		{
			return InvokeGenericMethod(type, name, new[] { typeArgument }, target, args);
		}

		/// <summary>
		/// Calls the generic method <paramref name="name"/> of <paramref name="type"/> (public or not,
		/// static when target is null) closed over <paramref name="typeArguments"/>.
		/// </summary>
		public static object InvokeGenericMethod(this Type type, string name, Type[] typeArguments, object target, params object[] args)
		{
			var flags = BindingFlags.Public | BindingFlags.NonPublic | (target == null ? BindingFlags.Static : BindingFlags.Instance);
			// Methods are matched only by name, generic arity and parameter count. First throws
			// InvalidOperationException when nothing matches.
			var method = type.GetMethods(flags).First(x => x.Name == name && x.IsGenericMethodDefinition && x.GetGenericArguments().Length == typeArguments.Length && x.GetParameters().Length == (args ?? new object[0]).Length);
			try
			{
				return method.MakeGenericMethod(typeArguments).Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				// Unwrapping lets the caller catch the invoked method's own exception type instead
				// of TargetInvocationException.
				throw e.InnerException ?? e;
			}
		}

		public static bool TryGetProperty(this Type type, string name, out PropertyInfo result)
		{
			// Only public instance properties are searched, and the name must match exactly in
			// case.
			result = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
			return result != null;
		}

		public static bool TryGetPropertyValue<T>(this Type type, string name, object instance, object[] index, out T result)
		{
			result = default(T);
			PropertyInfo property;
			if (!TryGetProperty(type, name, out property) || !property.CanRead)
				return false;
			var value = property.GetValue(instance, index);
			// A non-null value of another type gives false rather than a cast failure.
			if (value != null && !(value is T))
				return false;
			result = (T)value;
			return true;
		}

		public static PropertyInfo GetProperty(Type type, string name, Type returnType, BindingFlags flags)
		{
			// The IgnoreCase flag also sets how the name is compared. Indexers are skipped, and a
			// null returnType accepts any property type.
			return type.GetProperties(flags).FirstOrDefault(x => string.Equals(x.Name, name, (flags & BindingFlags.IgnoreCase) != 0 ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal)
			                                                    && (returnType == null || x.PropertyType == returnType) && x.GetIndexParameters().Length == 0);
		}

		/// <summary>
		/// The value of the property being converted, when the context names an instance and a property.
		/// </summary>
		public static bool TryGetValue(this ITypeDescriptorContext context, out object value)
		{
			// Both Instance and PropertyDescriptor are needed; when either is missing the value is
			// null and the result is false.
			value = context.Instance != null && context.PropertyDescriptor != null ? context.PropertyDescriptor.GetValue(context.Instance) : null;
			return context.Instance != null && context.PropertyDescriptor != null;
		}

		public static PropertyDescriptorCollection Concat(this PropertyDescriptorCollection source, IEnumerable<PropertyDescriptor> items)
		{
			return new PropertyDescriptorCollection(source.Cast<PropertyDescriptor>().Concat(items).ToArray());
		}

		public static EventDescriptorCollection Concat(this EventDescriptorCollection source, IEnumerable<EventDescriptor> items)
		{
			return new EventDescriptorCollection(source.Cast<EventDescriptor>().Concat(items).ToArray());
		}

		public static EventDescriptorCollection Concat(this EventDescriptorCollection source, EventDescriptorCollection items)
		{
			return Concat(source, items.Cast<EventDescriptor>());
		}

		public static PropertyDescriptorCollection Concat(this PropertyDescriptorCollection source, PropertyDescriptorCollection items)
		{
			return Concat(source, items.Cast<PropertyDescriptor>());
		}

		/// <summary>
		/// Subscribes without keeping the handler's target alive: once it is collected the subscription is dropped.
		/// </summary>
		public static void AddWeakCollectionChangedHandler(this INotifyCollectionChanged source, NotifyCollectionChangedEventHandler handler)
		{
			// For a static handler Target is null, and the IsStatic check keeps such a relay
			// calling it. For an instance handler, the relay removes itself at the first event
			// after the target is collected, not at the collection itself.
			var target = new WeakReference(handler.Target);
			var method = handler.Method;
			NotifyCollectionChangedEventHandler relay = null;
			relay = (sender, e) =>
			{
				var instance = target.Target;
				if (instance == null && !method.IsStatic)
					source.CollectionChanged -= relay;
				else
					method.Invoke(instance, new[] { sender, e });
			};
			source.CollectionChanged += relay;
		}

		public static void AddWeakPropertyChangedHandler(this INotifyPropertyChanged source, PropertyChangedEventHandler handler)
		{
			var target = new WeakReference(handler.Target);
			var method = handler.Method;
			PropertyChangedEventHandler relay = null;
			relay = (sender, e) =>
			{
				var instance = target.Target;
				if (instance == null && !method.IsStatic)
					source.PropertyChanged -= relay;
				else
					method.Invoke(instance, new[] { sender, e });
			};
			source.PropertyChanged += relay;
			// The record lets RemoveWeakPropertyChangedHandler find this relay later.
			_WeakPropertyChangedRelays.GetOrCreateValue(source).Add(Tuple.Create(target, method, relay));
		}

		/// <summary>
		/// Keyed weakly by source, so the table does not keep sources alive. Each entry holds the
		/// weak target, the method and the relay. An entry stays in its list after its relay
		/// unsubscribes itself and leaves only when RemoveWeakPropertyChangedHandler removes it.
		/// </summary>
		private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<INotifyPropertyChanged, List<Tuple<WeakReference, MethodInfo, PropertyChangedEventHandler>>> _WeakPropertyChangedRelays = new System.Runtime.CompilerServices.ConditionalWeakTable<INotifyPropertyChanged, List<Tuple<WeakReference, MethodInfo, PropertyChangedEventHandler>>>();

		/// <summary>
		/// Drops the subscriptions AddWeakPropertyChangedHandler made for this handler.
		/// </summary>
		public static void RemoveWeakPropertyChangedHandler(this INotifyPropertyChanged source, PropertyChangedEventHandler handler)
		{
			List<Tuple<WeakReference, MethodInfo, PropertyChangedEventHandler>> relays;
			if (!_WeakPropertyChangedRelays.TryGetValue(source, out relays))
				return;
			// Relays are matched by method and by the identity of the current target. ToList takes
			// a snapshot so the list can be changed inside the loop.
			foreach (var relay in relays.Where(x => x.Item2 == handler.Method && x.Item1.Target == handler.Target).ToList())
			{
				source.PropertyChanged -= relay.Item3;
				relays.Remove(relay);
			}
		}

		public static T GetValue<T>(this PropertyInfo property, object instance, object[] index)
		{
			return (T)property.GetValue(instance, index);
		}

		public static bool TryGetCustomAttribute<T>(this Type type, out T result) where T : Attribute
		{
			// Base classes are searched too. More than one matching attribute makes
			// GetCustomAttribute throw AmbiguousMatchException.
			result = (T)Attribute.GetCustomAttribute(type, typeof(T), true);
			return result != null;
		}

		public static TypeConverter CreateTypeConverter(this TypeConverterAttribute attribute)
		{
			// throwOnError true turns an unresolvable name into a TypeLoadException instead of
			// null. The converter needs a public parameterless constructor.
			var type = Type.GetType(attribute.ConverterTypeName, true);
			return (TypeConverter)Activator.CreateInstance(type);
		}

		/// <summary>
		/// The candidate nearest to <paramref name="type"/>: itself, else the closest base class, else an interface it implements.
		/// </summary>
		public static bool TryGetClosestMatch(this Type type, IEnumerable<Type> candidates, out Type result)
		{
			var list = candidates.ToList();
			result = null;
			// The walk goes from the type up to object, so a nearer class always wins. A generic
			// definition candidate such as List<> also matches List<int>.
			for (var current = type; current != null && result == null; current = current.BaseType)
				result = list.FirstOrDefault(x => x == current || (current.IsGenericType && x == current.GetGenericTypeDefinition()));
			if (result == null)
				result = list.FirstOrDefault(x => x.IsInterface && x.IsAssignableFrom(type));
			return result != null;
		}

		public static bool TryGetGenericEnumerableItemType(this Type type, out Type result)
		{
			// The type may itself be IEnumerable<T>; otherwise the first implemented IEnumerable<>
			// interface is used, so String gives Char.
			var enumerable = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)
				? type
				: type.GetInterfaces().FirstOrDefault(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IEnumerable<>));
			result = enumerable == null ? null : enumerable.GetGenericArguments()[0];
			return result != null;
		}

		public static string GetSimplifiedAssemblyQualifiedName(this Type type)
		{
			return Reflection.TypeHelper.GetSimplifiedAssemblyQualifiedName(type);
		}

		public static string GetNameSafe(this Assembly assembly)
		{
			try
			{
				// GetName can throw, and in that case the name is reported as null.
				return assembly.GetName().Name;
			}
			catch (Exception)
			{
				return null;
			}
		}

		public static Type GetExtensionType<T>(this IExtension<T> source) where T : IExtensibleObject<T>
		{
			return source.GetType();
		}

		public static IEnumerable<Type> GetAssignableExtensionTypes<T, E>(this IExtensionCollection<T> source) where T : IExtensibleObject<T>
		{
			// Extension types are listed once each and kept only when E is assignable from them.
			return source.Select(x => x.GetType()).Where(typeof(E).IsAssignableFrom).Distinct();
		}

		public static AttributeCollection Merge(this AttributeCollection source, IEnumerable<Attribute> attributes)
		{
			// In FromExisting, a new attribute replaces an existing one of the same type.
			return AttributeCollection.FromExisting(source, attributes.ToArray());
		}

		public static AttributeCollection Merge(this AttributeCollection source, params Attribute[] attributes)
		{
			return AttributeCollection.FromExisting(source, attributes);
		}

		public static AttributeCollection Merge(this AttributeCollection source, AttributeCollection attributes)
		{
			return AttributeCollection.FromExisting(source, attributes.Cast<Attribute>().ToArray());
		}

		/// <summary>The attributes other than those of type TAttribute.</summary>
		public static AttributeCollection Except<TAttribute>(this AttributeCollection source) where TAttribute : Attribute
		{
			return new AttributeCollection(source.Cast<Attribute>().Where(x => !(x is TAttribute)).ToArray());
		}

		/// <summary>
		/// A single notification stands; several pending ones become one Reset.
		/// </summary>
		public static IEnumerable<NotifyCollectionChangedEventArgs> Merge(this IEnumerable<NotifyCollectionChangedEventArgs> source)
		{
			var items = source.ToList();
			// Zero notifications give an empty sequence and one is passed through unchanged;
			// three, for example, become a single Reset.
			return items.Count <= 1 ? items : new List<NotifyCollectionChangedEventArgs> { new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset) };
		}

		public static PropertyDescriptorCollection Filter(this PropertyDescriptorCollection source, Attribute[] attributes)
		{
			return new PropertyDescriptorCollection(source.Cast<PropertyDescriptor>().Where(x => Matches(x.Attributes, attributes)).ToArray());
		}

		public static EventDescriptorCollection Filter(this EventDescriptorCollection source, Attribute[] attributes)
		{
			return new EventDescriptorCollection(source.Cast<EventDescriptor>().Where(x => Matches(x.Attributes, attributes)).ToArray());
		}

		private static bool Matches(AttributeCollection attributes, Attribute[] filter)
		{
			// A null filter keeps every member. An attribute passes when the member has it, or
			// when it is its type's default and the member has none of that type; for example,
			// BrowsableAttribute.Yes admits members with no Browsable attribute.
			return filter == null || filter.All(a => attributes.Contains(a) || (a.IsDefaultAttribute() && attributes[a.GetType()] == null));
		}
	}
}
