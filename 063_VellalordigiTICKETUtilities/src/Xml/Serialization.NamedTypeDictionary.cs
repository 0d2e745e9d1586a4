using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Xml
{
    public static partial class Serialization
    {
        private partial class NamedTypeDictionary
        {
            /// <summary>
            /// Resolves a serialized type name to a registered type assignable to <paramref name="type"/>:
            /// a known type wins; among several candidates without one, the one closest to
            /// <paramref name="type"/> itself. Results are cached per (type, name, known types).
            /// </summary>
            public bool TryGetAssignableType(Type type, string typeName, Type[] knownTypes, out Type result)
            {
                var key = new CachedResultKey(type, typeName, knownTypes);
                lock (_CachedResults)
                {
                    if (_CachedResults.TryGetValue(key, out result))
                        return result != null;
                }
                IList<Type> types;
                var candidates = _NameToTypesDictionary.TryGetValue(typeName, out types)
                    ? types.Where(type.IsAssignableFrom).ToList()
                    : new List<Type>();
                result = candidates.FirstOrDefault(x => knownTypes != null && knownTypes.Contains(x))
                         ?? candidates.FirstOrDefault(x => x == type)
                         ?? candidates.FirstOrDefault();
                lock (_CachedResults)
                    _CachedResults[key] = result;
                return result != null;
            }
        }
    }
}
