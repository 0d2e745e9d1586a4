/*
 * Changes how a width is applied to a status-bar label: int.MaxValue switches the label to spring,
 * and any other value turns spring off and sets a fixed width.
 */
using System.Windows.Forms;
namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers.ToolStripItemControllers
{
    internal class ToolStripStatusLabelController : ToolStripItemController<ToolStripStatusLabel>
    {
        public ToolStripStatusLabelController(ToolStripStatusLabel view) : base(view) { }
        protected override void SynchronizedSetWidth(ToolStripStatusLabel view, int value)
        {
            if (view == null)
                throw new System.ArgumentNullException(nameof(view));
            // Example: int.MaxValue sets Spring to true and leaves Width alone, while 120 sets
            // Spring to false and then sets Width to 120.
            bool spring = value == int.MaxValue;
            view.Spring = spring;
            if (!spring)
                base.SynchronizedSetWidth(view, value);
        }
    }
}
