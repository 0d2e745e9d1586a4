/*
 * Notifier that passes each message to WindowsMessageDecoder.TryWriteMessage with its second
 * argument set to true.
 */
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages
{
    internal class DebugMessagesNotifier : IMessageNotifier
    {
        #region Methods (1)

        public void Notify(ref Message m)
        {
            WindowsMessageDecoder.TryWriteMessage(ref m, true);
        }

        #endregion
    }
}
