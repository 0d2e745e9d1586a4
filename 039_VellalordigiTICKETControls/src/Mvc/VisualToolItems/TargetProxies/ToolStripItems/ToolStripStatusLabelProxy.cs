/*
 * Makes a status label proxy treat a Width of int.MaxValue as a request to spring: it turns Spring
 * on and leaves Width unchanged. Any other width turns Spring off and is then applied normally.
 */
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.TargetProxies.ToolStripItems
{
    internal class ToolStripStatusLabelProxy : ToolStripItemProxy<ToolStripStatusLabel>
    {
        public ToolStripStatusLabelProxy(ToolStripStatusLabel target)
            : base(target)
        {
        }

        protected override void SetValue(ToolStripStatusLabel target, TargetProperty property, object value)
        {
            if (ReferenceEquals(property, WidthProperty))
            {
                var newWidth = (int)value;
                var spring = newWidth == int.MaxValue;
                target.Spring = spring;
                if (spring)
                {
                    return;
                }
            }
            base.SetValue(target, property, value);
        }

    }
}
