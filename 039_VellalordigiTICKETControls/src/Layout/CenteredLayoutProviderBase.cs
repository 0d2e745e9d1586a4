/*
 * Layout base that sizes every item with its preferred size and places each one against the whole
 * target bounds with CenterIn. Items are positioned independently of one another, and the result
 * keeps the input order.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Drawing;

namespace Vellalor.digiTICKET.Controls.Layout
{
    public abstract class CenteredLayoutProviderBase<T> : LayoutProviderBase<T>
    {
        protected override IReadOnlyList<Rectangle> GetLayout(IList<T> items, Rectangle targetBounds)
        {
            var preferredSizes = GetPreferredSizes(items);
            return preferredSizes.Select(x => x.CenterIn(targetBounds)).AsReadOnlyList();
        }
    }
}
