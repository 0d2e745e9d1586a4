using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.Client
{
    /// <summary>
    /// The public properties of a type that carry an attribute (e.g. [LocalIndex]), with the
    /// attributes, found once per type and attribute.
    /// </summary>
    internal class PropertyCustomAttributeCache
    {
        private static readonly PropertyCustomAttributeCache _Default = new PropertyCustomAttributeCache();
        private readonly Dictionary<Tuple<Type, Type, bool>, object> _Cache = new Dictionary<Tuple<Type, Type, bool>, object>();

        public static PropertyCustomAttributeCache Default
        {
            get { return _Default; }
        }

        public IReadOnlyDictionary<PropertyInfo, TAttribute[]> GetPropertiesWithAttributes<TAttribute>([NotNull] Type type) where TAttribute : Attribute
        {
            return GetPropertiesWithAttributes<TAttribute>(type, true);
        }

        public IReadOnlyDictionary<PropertyInfo, TAttribute[]> GetPropertiesWithAttributes<TAttribute>([NotNull] Type type, bool inherit) where TAttribute : Attribute
        {
            if (type == null) throw new ArgumentNullException("type");

            var key = Tuple.Create(type, typeof(TAttribute), inherit);
            lock (_Cache)
            {
                object result;
                if (!_Cache.TryGetValue(key, out result))
                {
                    // Properties are compared as the type reflects them, so an inherited property
                    // found through the derived type matches the one its columns hold.
                    _Cache[key] = result = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                        .Select(x => new { Property = x, Attributes = Attribute.GetCustomAttributes(x, typeof(TAttribute), inherit).Cast<TAttribute>().ToArray() })
                        .Where(x => x.Attributes.Length > 0)
                        .ToDictionary(x => x.Property, x => x.Attributes);
                }
                return (IReadOnlyDictionary<PropertyInfo, TAttribute[]>)result;
            }
        }
    }
}
