using System.ServiceModel;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;

namespace Vellalor.digiTICKET.Controls.Mvc
{
    /// <summary>
    /// An extension of <typeparamref name="T"/> that adds items to its owner's tool bar.
    /// </summary>
    public interface IToolBarControllerExtension<T> : IToolBarController, IExtension<T> where T : IExtensibleObject<T>
    {
    }
}
