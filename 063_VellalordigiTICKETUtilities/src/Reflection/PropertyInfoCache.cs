/*
 * Caches the property arrays returned by reflection, keyed first by type and then by binding
 * flags, so repeated lookups for the same pair reuse the first array found.
 */
#region

using System;
using System.Collections.Generic;
using System.Reflection;
using Vellalor.digiTICKET.Utilities.Annotations;

#endregion

namespace Vellalor.digiTICKET.Utilities.Reflection
{
    public class PropertyInfoCache
    {
        /// <summary>
        /// The outer key is the type and the inner key is the exact flags value, so two flag
        /// combinations for one type get separate entries.
        /// </summary>
        private IDictionary<Type, IDictionary<BindingFlags, PropertyInfo[]>> _PropertiesDictionary;
        private static PropertyInfoCache _Default;

        public PropertyInfoCache() 
        {
            _PropertiesDictionary = new Dictionary<Type, IDictionary<BindingFlags, PropertyInfo[]>>();
        }

        public PropertyInfo[] GetProperties([NotNull] Type owningType, BindingFlags flags)
        {
            if (owningType == null)
            {
                throw new ArgumentNullException("owningType");
            }

            PropertyInfo[] properties;
            IDictionary<BindingFlags, PropertyInfo[]> dictionary;

            if (!_PropertiesDictionary.TryGetValue(
                    owningType, 
                    out dictionary))
            {
                dictionary = new Dictionary<BindingFlags, PropertyInfo[]>();
                _PropertiesDictionary[owningType] = dictionary;
            }

            if (!dictionary.TryGetValue(
                    flags, 
                    out properties))
            {
                // On a miss, reflection runs once and its array is stored, so later calls get that
                // same array instance and any change to it is seen by every caller.
                properties = owningType.GetProperties(flags);
                dictionary[flags] = properties;
            }

            return properties;
        }

        public static PropertyInfoCache Default
        {
            get
            {
                // Created on first access and reused afterwards, since nothing shown resets the
                // field.
                if (_Default == null)
                {
                    _Default = new PropertyInfoCache();
                }

                return _Default;
            }
        }
    }
}
