/*
 * Adapts Windows Forms message pre-filtering to the handler base. Outside design mode, each
 * message first stores its window handle as Handle and then goes to the derived PreFilterMessage.
 * In design mode nothing runs and false is returned, so the message is never filtered.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages
{
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    internal abstract class MessageFilterBase : MessageHandlerBase, IMessageFilter, IStaticMessageHandler
    {
        protected MessageFilterBase([NotNull] IEnumerable<int> messageIds)
            : base(messageIds)
        { }

        protected MessageFilterBase(params int[] messageIds)
            : base(messageIds)
        { }


        private IntPtr _Handle;
        protected override IntPtr Handle
        {
            get { return _Handle; }
        }

        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            var result = false;
            if (!IsDesignMode)
            {
                _Handle = m.HWnd;
                if (_FirstPreFilter)
                {
                    _FirstPreFilter = false;
                    OnFirstPreFilter(ref m);
                    // Enabled is read only after OnFirstPreFilter has run, so that hook can switch
                    // the filter off before the first message reaches it. Later messages skip this
                    // check, so derived filters must test Enabled themselves.
                    result = Enabled && PreFilterMessage(ref m);
                }
                else
                {
                    result = PreFilterMessage(ref m);
                }
            }
            return result;
        }
        protected abstract bool PreFilterMessage(ref Message m);

        /// <summary>
        /// Set once and never reset, so OnFirstPreFilter runs at most once for each instance.
        /// </summary>
        private bool _FirstPreFilter = true;
        protected virtual void OnFirstPreFilter(ref Message m) { }
    }
}
