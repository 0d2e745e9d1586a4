/*
 * Declares a support dialog controller that extends an IApp, can itself be extended, exposes its
 * pages and can be shown.
 */
using Vellalor.digiTICKET.Controls.Mvc.App.Controllers;
using System.Collections.Generic;
using System.ServiceModel;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;

namespace Vellalor.digiTICKET.Controls.Mvc.Support.Controllers
{
	public interface ISupport
			: IDialogController,
				System.ServiceModel.IExtension<IApp>,
				System.ServiceModel.IExtensibleObject<ISupport>
	{
		IEnumerable<ISupportPage> Pages
		{ get; }

		void Show();
	}
}
