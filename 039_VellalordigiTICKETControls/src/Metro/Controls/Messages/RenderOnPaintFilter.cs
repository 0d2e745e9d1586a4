/*
 * Registers the paint, background-erase, print and print-client message ids, plus any ids the
 * caller passes, with the base filter, and sends filtered messages to WmPaintHandler.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    internal class RenderOnPaintFilter : MessageFilterBase
    {
        private const int WmPaint = 15;
        private const int WmEraseBackground = 20;
        private const int WmPrint = 791;
        private const int WmPrintClient = 792;

        public RenderOnPaintFilter() : this(null)
        {
        }

        public RenderOnPaintFilter(IEnumerable<int> messageIds) : base(MessageHandlerBase.ConcatMessageIds(messageIds,
            new[] { WmPaint, WmEraseBackground, WmPrint, WmPrintClient }))
        {
            // Double buffering starts on, and PreFilterMessage reads the property on every call,
            // so a later change applies to the next message.
            this.DoubleBuffered = true;
        }

        public bool DoubleBuffered { get; set; }

        protected override bool PreFilterMessage(ref Message m)
        {
            return WmPaintHandler.PreFilterMessage(ref m, this.DoubleBuffered);
        }
    }
}
