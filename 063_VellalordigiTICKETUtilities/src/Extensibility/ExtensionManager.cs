using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Attributes;
using Vellalor.digiTICKET.Utilities.Reflection;

namespace Vellalor.digiTICKET.Utilities.Extensibility
{
	/// <summary>
	/// Creates the extensions that the program's assemblies hold for an extensible object: every
	/// concrete type implementing IExtension&lt;T&gt; with a parameterless constructor whose
	/// [IsValid…] attributes (on the type and on its assembly) and [IsValidFor] attributes allow it.
	/// </summary>
	public static class ExtensionManager
	{
		private static readonly ConcurrentDictionary<Type, Type[]> _ExtensionTypes = new ConcurrentDictionary<Type, Type[]>();

		public static IExtensionCollection<T> CreateExtensions<T>(T owner) where T : IExtensibleObject<T>
		{
			var result = new ExtensionCollection<T>(owner);
			foreach (var type in GetExtensionTypes(typeof(IExtension<T>)))
			{
				object extension;
				if (IsValidForAttribute.GetIsValidFor(type, owner) && ActivatorHelper.TryCreateInstance(type, out extension))
					result.Add((IExtension<T>)extension);
			}
			return result;
		}

		public static void DisposeExtensions<T>(ref IExtensionCollection<T> extensions) where T : IExtensibleObject<T>
		{
			var value = extensions;
			extensions = null;
			if (value == null)
				return;
			var items = value.ToArray();
			foreach (var disposable in items.OfType<IDisposable>())
				disposable.Dispose();
			value.Clear();
		}

		public static bool IsExtension(object value)
		{
			return ExtensibilityHelper.IsExtension(value);
		}

		public static bool TryFindExtension<E>(object extensibleObject, out E result)
		{
			// An object that is not extensible itself holds its extensions in its proxy.
			Proxy.IExtensibleProxy proxy;
			if (ExtensibilityHelper.TryFind(extensibleObject, out result) || !Proxy.ExtensibleProxyManager.TryGetProxy(extensibleObject, out proxy))
				return result != null;
			result = proxy.Extensions.Find<E>();
			return result != null;
		}

		/// <summary>The first extension of type E the object (or its proxy) holds, or the default when none.</summary>
		public static E FindExtension<E>(this object extensibleObject)
		{
			E result;
			return TryFindExtension(extensibleObject, out result) ? result : default(E);
		}

		public static bool TryFindAllExtensions<E>(object extensibleObject, out Collection<E> result)
		{
			return ExtensibilityHelper.TryFindAll(extensibleObject, out result);
		}

		public static bool TryGetExtensionCollection(object extensibleObject, out IEnumerable result)
		{
			return ExtensibilityHelper.TryGetExtensionCollection(extensibleObject, out result);
		}

		private static Type[] GetExtensionTypes(Type extensionInterface)
		{
			return _ExtensionTypes.GetOrAdd(extensionInterface, x => AssemblyTypeCache.Default
				.Where(a => IsAssemblyValid(a.Key))
				.SelectMany(a => a.Value)
				.Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && x.IsAssignableFrom(t)
				            && t.GetConstructor(Type.EmptyTypes) != null && IsValidAttribute.GetIsValid(t))
				.ToArray());
		}

		private static bool IsAssemblyValid(Assembly assembly)
		{
			IsValidAttribute[] attributes;
			try
			{
				attributes = (IsValidAttribute[])assembly.GetCustomAttributes(typeof(IsValidAttribute), false);
			}
			catch (Exception)
			{
				return false;
			}
			return attributes.Length == 0 || attributes.Any(x => x.IsValid);
		}
	}
}
