/*
 * Sizes thumb components that report themselves to the base as child components. The preferred
 * size consists only of padding and border thickness, and the size argument is ignored. One shared
 * instance is exposed through Default.
 */
using System;
using System.Drawing;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroThumbRenderer : MetroRendererBase<IMetroThumb>
    {
        public static IMetroRenderer Default
        {
            get
            {
                return _Default;
            }
        }
        private static IMetroRenderer _Default = new MetroThumbRenderer();

        protected override bool IsChildComponent
        {
            get
            {
                return true;
            }
        }

        protected override Size GetPreferredSize(IMetroThumb owner, Size preferredSize)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            Size retval = new Size();
            // Because it starts from an empty Size, no content size is included; only padding and
            // border thickness remain.
            retval = retval.Inflate(owner.Padding + owner.CurrentBorderThickness);
            return retval;
        }
    }
}
