using System.ServiceModel;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
	/// <summary>
	/// A tool bar extension attached to an owner of type <typeparamref name="T"/>.
	/// </summary>
	public interface IToolBarExtension<T> : IToolBarExtension, IExtension<T> where T : IExtensibleObject<T>
	{
	}
}
