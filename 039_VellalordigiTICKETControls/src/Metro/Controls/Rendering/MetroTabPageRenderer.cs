/*
 * Sizes a tab page as the smallest area that holds its child controls, plus padding and border. It
 * exposes one shared Default instance.
 */
using System;
using System.Drawing;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Validation;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroTabPageRenderer : MetroRendererBase<IMetroTabPage>
    {
        private static IMetroRenderer _Default = new MetroTabPageRenderer();

        public static IMetroRenderer Default
        {
            get { return _Default; }
        }

        protected override Size GetPreferredSize(IMetroTabPage owner, Size proposedSize)
        {
            if (owner == null) { throw new ArgumentNullException("owner"); }
            // The proposed size is ignored; only the children's extent counts.
            return GetMinContainerSize(owner.Controls).Inflate(owner.Padding + owner.CurrentBorderThickness);
        }
    }
}
