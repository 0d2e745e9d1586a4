using System;
using System.Drawing;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    /// <summary>
    /// Renders list boxes (and the property grid's list) with the common Metro background and
    /// border; the items are drawn by the control. Singleton, see <see cref="Default"/>.
    /// </summary>
    internal class MetroListBoxRenderer : MetroRendererBase<IMetroControl>
    {
        private static IMetroRenderer _Default = new MetroListBoxRenderer();

        public static IMetroRenderer Default
        {
            get { return _Default; }
        }

        /// <summary>
        /// A list keeps the size it was given.
        /// </summary>
        protected override Size GetPreferredSize([NotNull] IMetroControl owner, Size proposedSize)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            return owner.Size;
        }
    }
}
