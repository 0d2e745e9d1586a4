/*
 * Contract for a visual log-on controller that attaches to the application as an extension. It
 * reports the required password complexity and checks credentials and changes passwords
 * asynchronously.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using Vellalor.digiTICKET.Controls.Mvc.App.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Mvc.Security.Authenticator.Controllers
{
	public interface IAuthenticator
		: IVisualController,
		INestedController,
		IChildOf<IController>,
		IExtension<IApp>
	{
		PasswordComplexity PasswordComplexity { get; }
		IApp Application { get; }

		/// <summary>
		/// Follows the Begin/End asynchronous pattern: the returned IAsyncResult goes to
		/// EndAuthenticate, which reports any failure through its error out parameter.
		/// </summary>
		IAsyncResult BeginAuthenticate([NotNull] string userName, [NotNull] string password, [CanBeNull] AsyncCallback callback, [CanBeNull] object state);
		void EndAuthenticate(IAsyncResult ar, out Exception error);

		IAsyncResult BeginChangePassword([NotNull] string userName, [NotNull] string password, [CanBeNull] AsyncCallback callback, [CanBeNull] object state);
		void EndChangePassword(IAsyncResult ar, out Exception error);
	}
}
