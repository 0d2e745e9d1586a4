/*
 * Contract for the support form controller, which combines the form, header, toolbar and status
 * strip roles and can veto closing. Page controllers attach to it as extensions, and Show opens
 * the form for a view context with extra arguments.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Vellalor.digiTICKET.Controls.Mvc.App.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Mvc.Support.Controllers
{
	public interface ISupportController : IFormController, IVisualController<FormViewBase>, IHeaderController, IToolBarController, IStatusStripController, ICloseApprover, IExtensibleObject<ISupportController>
	{
		IEnumerable<ISupportPageController> Pages { get; }

		void Show(ViewContext context, params object[] args);
	}
}
