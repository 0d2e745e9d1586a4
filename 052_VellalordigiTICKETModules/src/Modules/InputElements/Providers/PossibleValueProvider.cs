using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Vellalor.digiTICKET.Data;
using static Vellalor.digiTICKET.Data.DataAccess;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.Modules.InputElements.Providers
{
    /// <summary>
    /// Provides an <see cref="IEnumerable"/> of possible values based on an <see cref="IInputElementsController"/>
    /// and a <see cref="String"/> representing the possible values.  If the possible values represent a custom property
    /// call corresponding to a valid method on the controller, the controller is asked for the possible values.  If they
    /// name a parameter category, the parameters of that category are used.  Otherwise, the 
    /// possible values are assumed to be a comma-separated list of literals.<br/><br/>
    /// To add a provider for custom possible values, add the controller's method's name to the custom method provider.
    /// </summary>
    internal class PossibleValueProvider : AssociatedItemProviderBase<IInputElementsController, string, IEnumerable>
    {
        private static IAssociatedItemProvider<IInputElementsController, string, IEnumerable> _Default = new PossibleValueProvider();

        private IAssociatedItemProvider<string, string> CustomMethodProvider
        {
            get
            {
                // A new provider is created on every access.
                return new CustomMethodProvider();
            }
        }

        protected override bool TryGetValue(IInputElementsController controller, string possibleValues, out IEnumerable result)
        {
            result = null;

            if (!string.IsNullOrEmpty(possibleValues))
            {
                string customMethodName;
                // With no controller, a name that matches a custom method falls through to the
                // category and literal lookups.
                if (controller != null && CustomMethodProvider.TryGetItem(possibleValues, out customMethodName))
                {
                    // If the controller returns null, the lookup reports failure rather than
                    // trying the other sources.
                    result = controller.GetPossibleValues(customMethodName);
                }
                else
                {
                    IEnumerable<IParameter> parameters;
                    if (ParameterCategoryProvider.Default.TryGetItem(possibleValues, out parameters))
                    {
                        result = parameters;
                    }
                    else
                    {
                        // Split keeps surrounding spaces and empty entries, so "A, B" gives "A"
                        // and " B", and "A,,B" gives three items. It never returns null, so plain
                        // text always succeeds.
                        result = possibleValues.Split(',');
                    }
                }
            }
            
            // Null or empty text always yields false with a null result.
            return result != null;
        }

        /// <summary>
        /// Provides the singleton instance of <see cref="PossibleValueProvider"/>.
        /// </summary>
        public static IAssociatedItemProvider<IInputElementsController, string, IEnumerable> Default
        {
            get
            {
                return PossibleValueProvider._Default;
            }
        }
    }
}
