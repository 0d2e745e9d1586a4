/*
 * Declares a titled support page: a nested controller that is a child and an extension of
 * ISupport.
 */
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Utilities;
using System;
using System.ServiceModel;

namespace Vellalor.digiTICKET.Controls.Mvc.Support.Controllers
{
	public interface ISupportPage
			: INestedController,
				IChildOf,
				System.ServiceModel.IExtension<ISupport>
	{
		String Title { get; }
	}
}
