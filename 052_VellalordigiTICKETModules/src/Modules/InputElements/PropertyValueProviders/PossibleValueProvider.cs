/*
 * Turns a possible-values string into a list of values. Custom-method syntax asks the controller
 * for the values, and category syntax looks up the parameter cache. Any other text is split on
 * commas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.Modules.InputElements.PropertyValueProviders
{
  class PossibleValueProvider : IAssociatedItemProvider<IInputElementsController, string, IEnumerable>
  {
    public bool TryGetItem(IInputElementsController controller, string possibleValues, out IEnumerable result)
    {
      result = null;
      if (!String.IsNullOrEmpty(possibleValues))
      {
        string methodName;
        // With a null controller, custom-method syntax is not handled here and falls through to
        // the category parse or the comma split.
        if (controller != null && CustomMethodParser.TryParse(possibleValues, out methodName))
          result = controller.GetPossibleValues(methodName);
        else
        {
          string parameterCategory;
          if (ParameterCategoryParser.TryParse(possibleValues, out parameterCategory))
            result = Data.DataFramework.ParameterCache.Default.Lookup(parameterCategory);
          else
            result = possibleValues.Split(',');
        }
      }
      // A null or empty string returns false. Plain text always succeeds, because the split always
      // returns an array.
      return (result != null);
    }

    public static IAssociatedItemProvider<IInputElementsController, string, IEnumerable> Default
    {
      get { return _Default; }
    }

    private static IAssociatedItemProvider<IInputElementsController, string, IEnumerable> _Default = new PossibleValueProvider();
  }
}
