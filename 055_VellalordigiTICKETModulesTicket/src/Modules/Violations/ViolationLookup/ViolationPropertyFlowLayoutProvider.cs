/*
 * Arranges violation property items in a justified left-to-right flow, sizing each item from its
 * own bounds.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Layout;
using Vellalor.digiTICKET.Utilities.Annotations;

#endregion

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.ViolationLookup
{
    public class ViolationPropertyFlowLayoutProvider : JustifiedFlowLayoutProviderBase<IViolationProperty>
    {
        public ViolationPropertyFlowLayoutProvider()
        {
            this.FlowDirection = FlowDirection.LeftToRight;
        }

        protected override Size GetPreferredSize([NotNull] IViolationProperty item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // The item's current Bounds size is used unchanged as its preferred size for the flow
            // layout.
            return item.Bounds.Size;
        }
    }
}
