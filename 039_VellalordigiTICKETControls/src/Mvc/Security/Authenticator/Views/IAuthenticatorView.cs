/*
 * Passive log-on view: its controller pushes in the user name, password, earlier user names and
 * the log-on command, and listens for edits through the two change events.
 */
using System;
using System.Collections;
using System.Windows.Input;

namespace Vellalor.digiTICKET.Controls.Mvc.Security.Authenticator.Views
{
	public interface IAuthenticatorView
	{
		event EventHandler PasswordChanged;
		event EventHandler UserNameChanged;

		ICommand LogOnCommand { get; set; }

		string Password { get; set; }
		IEnumerable PreviousUserNames { get; set; }
		
		string UserName { get; set; }
	}
}
