/*
 * Adapts notification-style message delivery to the handler base. The flow mirrors the filter
 * variant, but no result is returned. Outside design mode, each message records its window handle
 * as Handle and goes to the derived Notify. In design mode messages are ignored.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages
{
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    internal abstract class MessageNotifierBase : MessageHandlerBase, IMessageNotifier, IStaticMessageHandler
    {
        protected MessageNotifierBase([NotNull] IEnumerable<int> messageIds)
            : base(messageIds)
        { }

        protected MessageNotifierBase(params int[] messageIds)
            : base(messageIds)
        { }


        private IntPtr _Handle;
        protected override IntPtr Handle
        {
            get { return _Handle; }
        }

        void IMessageNotifier.Notify(ref Message m)
        {
            if (!IsDesignMode)
            {
                _Handle = m.HWnd;
                if (_FirstNotify)
                {
                    _FirstNotify = false;
                    OnFirstNotify(ref m);
                    // Enabled is checked only here, after OnFirstNotify has run, so that hook can
                    // disable the notifier. Later messages reach Notify whatever Enabled is.
                    if (Enabled) Notify(ref m);
                }
                else
                {
                    Notify(ref m);
                }
            }
        }
        protected abstract void Notify(ref Message m);

        /// <summary>
        /// Cleared on the first message and never reset, so OnFirstNotify runs once per instance.
        /// </summary>
        private bool _FirstNotify = true;
        protected virtual void OnFirstNotify(ref Message m) { }
    }
}
