/*
 * Finds custom lookup type parameters by key within their category and reports when local
 * CustomLookup records of a given type were last modified for the current user. DateTime.MinValue
 * stands for "nothing found", and the Try methods turn it into a false return.
 */
using System;
using System.Linq;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework;

namespace Vellalor.digiTICKET.Modules.Ticket.CustomLookups
{
    static class CustomLookupHelper
    {
        /// <summary>
        /// Computed once, when the class is first used.
        /// </summary>
        public static readonly string CustomLookupTypeCategory = Parameter.GetParameterCategory<CustomLookup>("Type");

        public static Parameter GetCustomLookupType(string key)
        {
            return Parameter.Lookup(CustomLookupTypeCategory, key);
        }
        public static bool TryGetLastModified(Parameter customLookupType, out DateTime result)
        {
            result = DateTime.MinValue;
            // A null type returns false and leaves result at MinValue.
            return (customLookupType != null) && TryGetLastModified(customLookupType.ParameterId, out result);
        }

        public static bool TryGetLastModified(int customLookupTypeParameterId, out DateTime result)
        {
            return ((result = GetLastModifiedOrDefault(customLookupTypeParameterId)) != DateTime.MinValue);
        }

        private static DateTime GetLastModifiedOrDefault(int customLookupTypeParameterId)
        {
            var criteria = new CustomLookup() { TypeParameterId = customLookupTypeParameterId };
            // A null from the data layer becomes MinValue, so a record stamped exactly MinValue
            // would also report false.
            return DataAccessLocal.GetLastModified<CustomLookup>(User.CurrentUserId, criteria) ?? DateTime.MinValue;
        }
    }
}
