/*
 * Message filter that logs each message through WindowsMessageDecoder and returns false, so no
 * message is swallowed.
 */
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages
{
	internal class DebugMessagesFilter : IMessageFilter
	{
		#region Methods (1)

		public bool PreFilterMessage(ref Message m)
		{
			WindowsMessageDecoder.TryWriteMessage(ref m);

			return false;
		}

		#endregion
	}
}
