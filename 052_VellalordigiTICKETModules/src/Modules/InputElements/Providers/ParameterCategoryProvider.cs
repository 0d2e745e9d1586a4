/*
 * Resolves a parameter list from a braced token: a string such as "{Fees}" has its braces
 * stripped, and the inner name is looked up in the default parameter cache; any other string
 * yields no result and false.
 */
using System.Collections.Generic;

using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities.Providers;

// ReSharper disable once CheckNamespace
namespace Vellalor.digiTICKET.Modules.Modules.InputElements.Providers
{
    internal class ParameterCategoryProvider : AssociatedItemProviderBase<string, IEnumerable<IParameter>>
    {
        protected override bool TryGetValue(string possibleValues, out IEnumerable<IParameter> result)
        {
            result = null;

            // Length must exceed 2, so "{}" with an empty name is rejected before any lookup; the
            // token must both start and end with a brace.
            if (!string.IsNullOrEmpty(possibleValues) && possibleValues.Length > 2 && possibleValues[0] == '{' && possibleValues[possibleValues.Length - 1] == '}')
            {
                var name = possibleValues.Substring(1, possibleValues.Length - 2);
                IReadOnlyList<IParameter> parameters;
                if (ParameterCache.Default.TryLookup(name, out parameters))
                {
                    result = parameters;
                }
            }
            return result != null;
        }

        #region Properties

        public static IAssociatedItemProvider<string, IEnumerable<IParameter>> Default
        {
            get
            {
                // Each read of this property creates a new provider instance.
                return new ParameterCategoryProvider();
            }
        }

        #endregion Properties
    }
}
