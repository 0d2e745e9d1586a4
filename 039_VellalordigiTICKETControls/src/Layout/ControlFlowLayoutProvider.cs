using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Layout
{
    /// <summary>
    /// Flows controls; the preferred-size rule is shared with the stretched and table layouts.
    /// </summary>
    public class ControlFlowLayoutProvider : FlowLayoutProviderBase<Control>
    {
        protected override Size GetPreferredSize([NotNull] Control item)
        {
            return GetControlPreferredSize(item, IsHorizontal);
        }

        /// <summary>
        /// An auto-sized control measures itself with its size across the flow as the constraint;
        /// any other control keeps its current size.
        /// </summary>
        public static Size GetControlPreferredSize([NotNull] Control item, bool isHorizontal)
        {
            if (item == null) throw new ArgumentNullException("item");

            if (!item.AutoSize)
                return item.Size;
            return item.GetPreferredSize(isHorizontal ? new Size(0, item.Height) : new Size(item.Width, 0));
        }
    }
}
