using System;
using System.Collections.Generic;
using System.ServiceModel;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;

namespace Vellalor.digiTICKET.Controls.Mvc
{
    /// <summary>
    /// A list of tool items that extensions of <typeparamref name="T"/> can add to.
    /// </summary>
    public interface IExtensibleVisualToolItems<T> : IList<IVisualToolItem>, IExtensibleObject<T>, IDisposable
        where T : IExtensibleObject<T>
    {
    }
}
