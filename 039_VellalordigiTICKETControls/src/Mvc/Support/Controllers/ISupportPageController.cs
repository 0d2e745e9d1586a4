/*
 * One page inside the support form: it attaches to the support controller as an extension, nests
 * under a parent controller, and supplies its own view and title.
 */
using System.ServiceModel;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Mvc.Support.Controllers
{
	public interface ISupportPageController : INestedController, IChildOf<IController>, IVisualController, IExtension<ISupportController>
	{
		string Title { get; }
	}
}
