/*
 * Computes a Metro panel's preferred size as the smallest size that holds its child controls,
 * inflated by the panel's padding plus its current border thickness. A single shared instance is
 * exposed through Default.
 */
using System;
using System.Diagnostics.Contracts;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroPanelRenderer : MetroRendererBase<IMetroPanel>
    {
        [Pure]
        protected override Size GetPreferredSize(IMetroPanel owner, Size proposedSize)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            return GetMinContainerSize(owner.Controls).Inflate(owner.Padding + owner.CurrentBorderThickness);
        }

        public static IMetroRenderer Default
        {
            get { return _Default; }
        }

        /// <summary>
        /// Created once when the class is first used, so every caller of Default gets this same
        /// renderer.
        /// </summary>
        private static IMetroRenderer _Default = new MetroPanelRenderer();
    }
}
