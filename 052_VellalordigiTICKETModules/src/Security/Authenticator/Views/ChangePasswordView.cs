/*
 * Builds a 300x280 dialog from controls docked to the top: the password rules, two masked text
 * boxes with labels, OK and Cancel. Clicking OK, or pressing Enter through AcceptButton, raises
 * Accepted with the view as sender. Cancel closes the dialog through its DialogResult without
 * raising Accepted. The entered texts are exposed read-only for the controller to check.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;

namespace Vellalor.digiTICKET.Modules.Security.Authenticator.Views
{
	/// <summary>
	/// New password and its confirmation, the password rules, and OK / Cancel.
	/// </summary>
	public class ChangePasswordView : FormViewBase
	{
		private readonly Label _Requirements = new Label { Dock = DockStyle.Top, Height = 80 };
		private readonly TextBox _NewPassword = new TextBox { Dock = DockStyle.Top, UseSystemPasswordChar = true };
		private readonly TextBox _ConfirmPassword = new TextBox { Dock = DockStyle.Top, UseSystemPasswordChar = true };
		private readonly Button _Ok = new Button { Dock = DockStyle.Top, Text = "Ok" };
		/// <summary>
		/// DialogResult.Cancel lets this button close the form by itself, with no handler.
		/// </summary>
		private readonly Button _Cancel = new Button { Dock = DockStyle.Top, Text = "Cancel", DialogResult = DialogResult.Cancel };

		public ChangePasswordView(ViewContext context)
			: base(context)
		{
		}

		public event EventHandler Accepted;

		public string NewPassword
		{
			get { return _NewPassword.Text; }
		}

		public string ConfirmPassword
		{
			get { return _ConfirmPassword.Text; }
		}

		public string Requirements
		{
			get { return _Requirements.Text; }
			set { _Requirements.Text = value; }
		}

		protected override bool LayoutControlOnResize
		{
			get { return false; }
		}

		protected override void OnCreateControls(ViewContext context)
		{
			// Controls docked to Top stack with the last one added at the top, so this order, read
			// backwards, is the on-screen order: rules first and Cancel at the bottom.
			Controls.AddRange(new Control[] { _Cancel, _Ok, _ConfirmPassword, new Label { Dock = DockStyle.Top, Text = "Confirm Password:" }, _NewPassword, new Label { Dock = DockStyle.Top, Text = "New Password:" }, _Requirements });
			// The view passes itself as sender because the controller casts sender to
			// ChangePasswordView.
			_Ok.Click += (s, e) => { var handler = Accepted; if (handler != null) handler(this, EventArgs.Empty); };
			AcceptButton = _Ok;
			CancelButton = _Cancel;
			Size = new Size(300, 280);
		}

		/// <summary>
		/// Empty: the docking set in OnCreateControls does all the placement.
		/// </summary>
		protected override void OnLayoutControls(Rectangle targetBounds)
		{
		}
	}
}
