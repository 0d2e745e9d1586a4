/*
 * Builds a log-on screen out of top-docked controls. The IAuthenticatorView properties read and
 * write those controls directly. Typing in the user ID or password raises UserNameChanged or
 * PasswordChanged, with the view as sender. The Log On button and the Enter key in the password
 * box both go through LogOn, which runs LogOnCommand only when the command can execute. The
 * button's Enabled state follows the command's CanExecute: it is refreshed whenever a command is
 * set and whenever that command raises CanExecuteChanged.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Security.Authenticator.Views;
using Vellalor.digiTICKET.Controls.Mvc.Views;

namespace Vellalor.digiTICKET.Modules.Security.Authenticator.Views
{
	/// <summary>
	/// Log-on screen: logos, the department name, user ID (with the previous user names) and
	/// password, and the Log On button that runs <see cref="LogOnCommand"/>.
	/// </summary>
	public class LoginView : ControlViewBase, IAuthenticatorView
	{
		/// <summary>
		/// Both logo strips are 64 pixels high and zoomed, so an image of any size keeps its aspect
		/// ratio inside the strip.
		/// </summary>
		private readonly PictureBox _ApplicationLogo = new PictureBox { Dock = DockStyle.Top, Height = 64, SizeMode = PictureBoxSizeMode.Zoom };
		private readonly PictureBox _CustomerLogo = new PictureBox { Dock = DockStyle.Top, Height = 64, SizeMode = PictureBoxSizeMode.Zoom };
		private readonly Label _CustomerName = new Label { Dock = DockStyle.Top, TextAlign = ContentAlignment.MiddleCenter, Height = 24 };
		private readonly ComboBox _UserName = new ComboBox { Dock = DockStyle.Top };
		private readonly TextBox _Password = new TextBox { Dock = DockStyle.Top, UseSystemPasswordChar = true };
		private readonly Button _LogOn = new Button { Dock = DockStyle.Top, Text = "Log On" };
		/// <summary>
		/// Kept so the setter can unsubscribe the old command's CanExecuteChanged before it takes a
		/// new one.
		/// </summary>
		private ICommand _LogOnCommand;
		/// <summary>
		/// Returned as given by the getter; the combo box's items are filled from it each time it
		/// is set.
		/// </summary>
		private IEnumerable _PreviousUserNames;

		public LoginView(ViewContext context)
			: base(context)
		{
		}

		protected override bool LayoutControlOnResize
		{
			// Docking places every control, so no resize layout is asked for, and OnLayoutControls
			// has nothing to do.
			get { return false; }
		}

		protected override void OnCreateControls(ViewContext context)
		{
			// Top-docked controls stack in reverse of their order in Controls. The list therefore
			// runs from the Log On button up to the application logo, and the screen shows it the
			// other way round, with the logo first.
			Controls.AddRange(new Control[] { _LogOn, _Password, new Label { Dock = DockStyle.Top, Text = "Password:" }, _UserName, new Label { Dock = DockStyle.Top, Text = "User ID:" }, _CustomerName, _CustomerLogo, _ApplicationLogo });
			_UserName.TextChanged += (s, e) => OnChanged(UserNameChanged);
			_Password.TextChanged += (s, e) => OnChanged(PasswordChanged);
			// Enter in the password box logs on just as the button does, through the same
			// CanExecute check.
			_Password.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) LogOn(); };
			_LogOn.Click += (s, e) => LogOn();
		}

		protected override void OnDestroyControls()
		{
			Controls.Clear();
		}

		protected override void OnLayoutControls(Rectangle targetBounds)
		{
		}

		public event EventHandler PasswordChanged;
		public event EventHandler UserNameChanged;

		public Image ApplicationLogo
		{
			get { return _ApplicationLogo.Image; }
			set { _ApplicationLogo.Image = value; }
		}

		public Image CustomerLogo
		{
			get { return _CustomerLogo.Image; }
			set { _CustomerLogo.Image = value; }
		}

		public string CustomerName
		{
			get { return _CustomerName.Text; }
			set { _CustomerName.Text = value; }
		}

		public ICommand LogOnCommand
		{
			get { return _LogOnCommand; }
			set
			{
				// Unhooks the old command first, so a replaced command can no longer toggle this
				// button.
				if (_LogOnCommand != null) _LogOnCommand.CanExecuteChanged -= OnCanExecuteChanged;
				_LogOnCommand = value;
				if (_LogOnCommand != null) _LogOnCommand.CanExecuteChanged += OnCanExecuteChanged;
				// Refreshes the button at once, so it matches the new command. Setting null leaves
				// the button disabled.
				OnCanExecuteChanged(this, EventArgs.Empty);
			}
		}

		public string Password
		{
			get { return _Password.Text; }
			set { _Password.Text = value; }
		}

		public IEnumerable PreviousUserNames
		{
			get { return _PreviousUserNames; }
			set
			{
				_PreviousUserNames = value;
				// The old names are always removed; a null value leaves the list empty.
				_UserName.Items.Clear();
				// The value is non-generic, so it is cast to object to fill the combo box in one
				// AddRange.
				if (value != null)
					_UserName.Items.AddRange(value.Cast<object>().ToArray());
			}
		}

		public string UserName
		{
			get { return _UserName.Text; }
			set { _UserName.Text = value; }
		}

		private void LogOn()
		{
			// Copies the field to a local, so the null check and the calls use the same command.
			var command = _LogOnCommand;
			// Checked again here because the Enter key reaches this method even while the button
			// is disabled.
			if (command != null && command.CanExecute(null))
				command.Execute(null);
		}

		private void OnCanExecuteChanged(object sender, EventArgs e)
		{
			// False whenever there is no command, so the button only enables for a command that
			// reports it can execute.
			_LogOn.Enabled = _LogOnCommand != null && _LogOnCommand.CanExecute(null);
		}

		private void OnChanged(EventHandler handler)
		{
			// The event is raised only if it has subscribers.
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}
}
