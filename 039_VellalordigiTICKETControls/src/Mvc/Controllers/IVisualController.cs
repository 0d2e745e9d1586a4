/*
 * Controller that owns one WinForms view: it finds the existing view, gets or creates one for a
 * context, or destroys it.
 */
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
	public interface IVisualController : IController
	{
		bool TryDestroyView();

		bool TryGetExistingView(out Control result);
		bool TryGetOrCreateView(ViewContext context, out Control result);
	}
}
