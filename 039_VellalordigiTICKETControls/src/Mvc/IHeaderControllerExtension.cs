using System.ServiceModel;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;

namespace Vellalor.digiTICKET.Controls.Mvc
{
    /// <summary>
    /// An extension of <typeparamref name="T"/> that provides a header for its owner's view.
    /// </summary>
    public interface IHeaderControllerExtension<T> : IHeaderController, IExtension<T> where T : IExtensibleObject<T>
    {
    }
}
