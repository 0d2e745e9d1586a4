namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    using System;
    using System.Drawing;
    using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;

    /// <summary>
    /// Metro TabControl renderer class.
    /// </summary>
    internal class MetroTabControlRenderer : MetroRendererBase<IMetroTabControl>
    {
        /// <summary>
        /// Gets the preferred size of the specified <see cref="IMetroTabControl" /> with the given proposed size.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="proposedSize">The proposed size.</param>
        /// <returns>The preferred size of the <see cref="IMetroTabControl" />.</returns>
        protected override Size GetPreferredSize(IMetroTabControl owner, Size proposedSize)
        {
            // A null owner is rejected here rather than failing later when its sizes are read.
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            // The preferred size ignores proposedSize: it is the client size grown by padding plus
            // the current border thickness, so a 100x50 client with padding 2 and border 1 on
            // every side yields 106x56, assuming Inflate adds each side.
            return ShapeHelper.Inflate(owner.ClientSize, owner.Padding + owner.CurrentBorderThickness);
        }

        /// <summary>
        /// Renders the background container.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="owner">The owner.</param>
        /// <param name="bounds">The bounds.</param>
        protected override void RenderBackgroundContainer(Graphics graphics, IMetroTabControl owner, Rectangle bounds)
        {
            // Kept as an override point; painting is left entirely to the base drawing.
            base.RenderBackgroundContainer(graphics, owner, bounds);
        }

        /// <summary>
        /// Static Default <see cref="MetroTabControlRenderer" />.
        /// </summary>
        private static IMetroRenderer _Default = new MetroTabControlRenderer();

        /// <summary>
        /// Gets the default <see cref="MetroTabControlRenderer" />.
        /// </summary>
        /// <value>The default.</value>
        public static IMetroRenderer Default
        {
            // Every caller shares this one instance, so the renderer must hold no per-control
            // state.
            get { return _Default; }
        }
        
    }
}
