/*
 * Contract for placing items inside a rectangle: TryGetLayout takes a non-null item list and the
 * target bounds, reports success, and returns the rectangles through result; ItemPadding sets the
 * spacing around each item.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Layout
{
    public interface ILayoutProvider<T>
    {
        Padding ItemPadding { get; set; }

        bool TryGetLayout([NotNull] IList<T> items, Rectangle targetBounds, out IReadOnlyList<Rectangle> result);
    }
}
