/*
 * Describes a logged-in session controller that nests under a parent controller, selects among
 * nested child controllers, and may veto closing. It also exposes whether a user is authenticated,
 * who that user is, and the owning application.
 */
using Vellalor.digiTICKET.Controls.Mvc.App.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Data.DataObjects;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Mvc.Security.Authenticated.Controllers
{
	public interface IAuthenticatedSession : INestedController, IChildOf<IController>, ISelectableController<INestedController>, ISelectableController, ICloseApprover
	{
		bool IsAuthenticated { get; }

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object")]
		object CurrentUser { get; }

		IApp Application { get; }
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1005:AvoidExcessiveParametersOnGenericTypes", Justification = "Provided")]
	public interface IAuthenticatedSession<TUser>
		: IAuthenticatedSession
		where TUser: class
	{
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "TUser", Justification = "Provided")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "CurrentUser")]
		new TUser CurrentUser { get; }
	}
}
