/*
 * Reflection and extension helpers for extensible components. The non-generic class finds a public
 * instance event or property by name, starting at the given type and walking base types until one
 * matches. It throws InvalidOperationException when none does. The generic class adds, detects and
 * removes extensions by type, using the component's own collection and, when one exists, the
 * extensible proxy that ExtensibleProxyManager keeps for it. Component extensions go into the
 * component's collection; every other instance is cast to a proxy extension and added to the
 * proxy.
 */
using System;
using System.Linq;
using System.Reflection;
using System.ServiceModel;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible
{
    internal static class ExtensionHelper
    {
        public static EventInfo GetTopmostEventInfo(Type componentType, string name)
        {
            EventInfo result = null;
            // With a null componentType the loop body never runs, the result stays null, and
            // InvalidOperationException is thrown rather than ArgumentNullException.
            for (Type type = componentType; type != null && (result = type.GetEvent(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy)) == null; type = type.BaseType) { }
            if (result == null)
            {
                throw new InvalidOperationException(string.Format(@"Unable to locate event '{0}'", name));
            }

            return result;
        }

        public static PropertyInfo GetTopmostPropertyInfo(Type componentType, string name)
        {
            if (componentType == null)
            {
                throw new ArgumentNullException(@"componentType");
            }

            PropertyInfo result = null;
            // The loop stops at the first type whose lookup succeeds, so the match found from the
            // most derived type wins.
            for (var type = componentType; type != null && (result = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy)) == null; type = type.BaseType)
            {
            }

            if (result == null)
            {
                throw new InvalidOperationException(string.Format(@"Unable to locate property '{0}'", name));
            }

            return result;
        }
    }

    internal static class ExtensionHelper<TComponent> where TComponent : IExtensibleObject<TComponent>
    {
        public static TInstance Add<TInstance>(IExtensibleObject<TComponent> source)
            where TInstance : new()
        {
            if (source == null)
            {
                throw new ArgumentNullException(@"source");
            }

            // For a reference type the default is null, so a new instance is built; for a value
            // type the default value itself is used.
            var retVal = default(TInstance) == null ? new TInstance() : default(TInstance);
            // Existing instances of the same type are not checked first, so repeated calls add
            // duplicates. A proxy behavior is added to the component's proxy instead.
            var extension = retVal as IExtension<TComponent>;
            if (extension != null)
            {
                source.Extensions.Add(extension);
            }
            else
            {
                // This cast throws InvalidCastException when the instance is neither a component
                // extension nor a proxy extension.
                ExtensibleProxyManager.Add(source, (IExtension<IExtensibleProxy>)retVal);
            }
            return retVal;
        }

        public static bool Contains<TInstance>(IExtensibleObject<TComponent> source)
            where TInstance : new()
        {
            if (source == null)
            {
                throw new ArgumentNullException(@"source");
            }

            IExtensibleProxy proxy;
            // The proxy is consulted only when the component's own collection has no match, and a
            // missing proxy counts as no match.
            return source.Extensions.Any(x => x is TInstance)
                || (ExtensibleProxyManager.TryGetProxy(source, out proxy) && proxy.Extensions.Any(x => x is TInstance));
        }

        internal static EventInfo GetEventInfo(Type componentType, string name)
        {
            EventInfo result = null;
            // Same walk as the non-generic event lookup, including a null componentType ending in
            // InvalidOperationException.
            for (var type = componentType; type != null && (result = type.GetEvent(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy)) == null; type = type.BaseType) { }
            if (result == null)
            {
                throw new InvalidOperationException(string.Format(@"Unable to locate event '{0}'", name));
            }

            return result;
        }

        internal static PropertyInfo GetTopmostPropertyInfo(Type componentType, string name)
        {
            if (componentType == null)
            {
                throw new ArgumentNullException(@"componentType");
            }

            PropertyInfo result = null;
            for (var type = componentType; type != null && (result = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy)) == null; type = type.BaseType)
            {
            }

            if (result == null)
            {
                throw new InvalidOperationException(string.Format(@"Unable to locate property '{0}'", name));
            }

            return result;
        }

        public static bool Remove<TInstance>(IExtensibleObject<TComponent> source)
            where TInstance : new()
        {
            if (source == null)
            {
                throw new ArgumentNullException(@"source");
            }

            // Removes every instance of TInstance, not just the first one, from the component and
            // from its proxy.
            IExtensibleProxy proxy;
            bool removed = source.Extensions.RemoveAll(x => x is TInstance) > 0;
            if (ExtensibleProxyManager.TryGetProxy(source, out proxy))
            {
                // The OR-assignment keeps a true result from the component removal, so the method
                // returns true if either collection lost an item. For example, one match on the
                // component and none on the proxy gives true.
                removed |= proxy.Extensions.RemoveAll(x => x is TInstance) > 0;
            }
            return removed;
        }
    }
}
