/*
 * Collects the values of type T reachable from an object by walking its public instance properties
 * recursively, including the elements of generic enumerable properties. Each level is described by
 * a CustomPropertyInfo node, and results gather in one shared list. A per-thread set of the types
 * on the current recursion path stops cycles through types that are not T. A node of type T that
 * adds nothing new ends its branch.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace Vellalor.digiTICKET.Utilities.Reflection
{
    public static class ReflectionHelper
    {
        [ThreadStatic]
        private static HashSet<Type> _VisitedTypes;

        public static IEnumerable<T> GetChildObjectsOfType<T>(object parent)
        {
            var retVal = new List<T>();
            GetChildObjectsOfType<T>(CustomPropertyInfo.CreateRoot(parent), retVal);
            return retVal;
        }
        private static void GetChildObjectsOfType<T>(CustomPropertyInfo item, List<T> retVal)
        {
            var itemType = item.ValueType;

            var t = typeof(T);
            var isPrimitive = t.IsPrimitive;
            var isValueType = t.IsValueType;

            if ((typeof(T)).IsAssignableFrom(itemType))
            {
                // Except yields only distinct values that were not already collected, so
                // duplicates within the node are dropped too. When nothing new appears, itemType
                // is set to null to stop descending.
                var newElements = item.Values.Cast<T>().Except(retVal);
                if (newElements.Any())
                {
                    retVal.AddRange(newElements);
                }
                else
                {
                    itemType = null;
                }
            }
            
            // Descends only into non-string types, and into value or primitive types only when T
            // itself is one. For example, when T is a reference type, an int property is never
            // walked.
            if (itemType != null &&
                    (isValueType || (!itemType.IsValueType)) &&
                    (isPrimitive || (!itemType.IsPrimitive)) &&
                    (itemType != typeof(string)))
            {
                var tracked = !t.IsAssignableFrom(itemType);
                if (tracked)
                {
                    if (_VisitedTypes == null)
                    {
                        _VisitedTypes = new HashSet<Type>();
                    }
                    if (!_VisitedTypes.Add(itemType))
                    {
                        return;
                    }
                }
                try
                {
                    foreach (PropertyInfo subProp in itemType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty))
                    {
                        var prop2Type = subProp.PropertyType;

                        // Indexed properties are skipped unless the property type is an array.
                        if ((isValueType || (!prop2Type.IsValueType)) &&
                            (isPrimitive || (!prop2Type.IsPrimitive)) &&
                            (prop2Type.IsArray || (subProp.GetIndexParameters().Length == 0)))
                        {
                            var canAssign = typeof(T).IsAssignableFrom(prop2Type);
                            if (canAssign)
                            {
                                GetChildObjectsOfType(CustomPropertyInfo.Create(item, subProp), retVal);
                            }

                            if ((prop2Type != typeof(string)) && (typeof(IEnumerable).IsAssignableFrom(prop2Type)))
                            {
                                // Only generic enumerables are descended, with their first type
                                // argument as the element type. For List<Widget> that type is
                                // Widget, while a non-generic ArrayList property is ignored.
                                if (prop2Type.IsGenericType)
                                {
                                    GetChildObjectsOfType(CustomPropertyInfo.CreateEnumerable(item, prop2Type.GetGenericArguments()[0], subProp), retVal);
                                }
                            }
                            else if (!canAssign)
                            {
                                GetChildObjectsOfType(CustomPropertyInfo.Create(item, subProp), retVal);
                            }
                        }
                    }
                }
                finally
                {
                    if (tracked)
                    {
                        _VisitedTypes.Remove(itemType);
                    }
                }
            }
        }
    }
}
