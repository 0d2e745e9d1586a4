/*
 * Returns every extension attached to an extensible owner that implements the header controller
 * extension interface for the owner's own type, using the extension collection's type filter.
 */
using System.Collections.Generic;
using System.ServiceModel;

using Vellalor.digiTICKET.Controls.Mvc.Controllers;

namespace Vellalor.digiTICKET.Controls.Mvc
{
    public static class HeaderControllerExtensionsHelper
    {
        public static IEnumerable<IHeaderControllerExtension<T>> GetExtensions<T>(ViewContext context, T owner) where T : IExtensibleObject<T>
        {
            return owner.Extensions.FindAll<IHeaderControllerExtension<T>>();
        }
    }
}
