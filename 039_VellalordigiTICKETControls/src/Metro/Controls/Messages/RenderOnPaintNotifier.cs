/*
 * Message notifier that adds WM.PAINT to the caller's message ids and hands each notified message
 * to WmPaintHandler. Double buffering is on unless turned off.
 */
using System.Collections.Generic;
using System.Native;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages
{
    internal class RenderOnPaintNotifier : MessageNotifierBase
    {
        #region Constructors (2)

        public RenderOnPaintNotifier()
            : this(null)
        {
        }

        public RenderOnPaintNotifier(IEnumerable<int> messageIds)
            : base(ConcatMessageIds(messageIds, new[] { (int)WM.PAINT }))
        {
            DoubleBuffered = true;
        }

        #endregion

        #region Properties (1)

        /// <summary>
        /// Read on every notified message, so a change applies from the next paint onward.
        /// </summary>
        public bool DoubleBuffered { get; set; }

        #endregion

        #region Methods (1)

        protected override void Notify(ref Message m)
        {
            WmPaintHandler.PreFilterMessage(ref m, DoubleBuffered);
        }

        #endregion
    }
}
