using System.Windows.Forms;

namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// Shows a message using the Windows Forms MessageBox option types and returns the user's
	/// DialogResult.
	/// </summary>
	public interface IMessageDisplayHandler
	{
		DialogResult Display(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton);
	}
}
