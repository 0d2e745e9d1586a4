/*
 * Narrows the visual controller contract to one WinForms control type, so callers get the typed
 * view without casting.
 */
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
	public interface IVisualController<TView> : IVisualController
		where TView : Control
	{
		bool TryGetExistingView(out TView result);
		bool TryGetOrCreateView(ViewContext context, out TView result);
	}
}
