/*
 * Turns a window message into relayed events: a subclass's TryHandle decides whether the message
 * applies and yields event data, and Handle then fires each item's relay.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    internal abstract class MessageRelayHandler<TEventData> where TEventData : RelayedEventData
    {
        public bool Handle(ref Message m)
        {
            var handled = false;
            IEnumerable<TEventData> result;
            if (this.TryHandle(ref m, out result))
            {
                foreach (var data in result)
                {
                    data.InvokeRelay();
                }
                // Reported as handled even when TryHandle yields an empty sequence.
                handled = true;
            }

            return handled;
        }

        public abstract bool TryHandle(ref Message m, out IEnumerable<TEventData> result);
    }
}
