/*
 * Controller for a form holding a list of captured items of type TItem. It tracks the selected
 * item with change notification and is the child of the module it belongs to, which Module
 * exposes.
 */
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Modules.MultiCapture.Controllers
{
	public interface IMultiCaptureController<TItem> : IFormController, IVisualController<FormViewBase>, IHeaderController, IStatusStripController, IToolBarController, INotifySelectedItemChanged<TItem>, IChildOf<IModule>
	{
		IList<TItem> Items { get; }
		IModule Module { get; }
		TItem SelectedItem { get; set; }
	}
}
