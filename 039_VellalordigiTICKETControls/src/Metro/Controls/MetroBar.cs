/*
 * Bar part drawn inside a ranged-value control: range settings such as Minimum, Maximum and Value
 * are read from and written to the parent, while BarColor is kept here and repaints the bar when
 * it changes. Its bounds cannot be set from outside; they are derived from the parent's content
 * area minus this bar's Margin each time they are read.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    /// <exclude/>
    [MetroStyleName("*.Bar")]
    internal class MetroBar
        : MetroComponentBase, IMetroBar,
        IRelayThemeChanged, IMetroChildStyle
    {
        /// <summary>
        /// Casts MetroParent on every access and throws InvalidCastException if the parent is not
        /// an IMetroRangedValue.
        /// </summary>
        private IMetroRangedValue MetroRangedValue
        {
            get
            {
                return (IMetroRangedValue)MetroParent;
            }
        }
        private Color _BarColor;
        internal override IMetroRenderer Renderer
        {
            get { return MetroBarRenderer.Default; }
        }
        #region Public Properties 

        public MetroRangeFlowDirection FlowDirection
        {
            get { return MetroRangedValue.FlowDirection; }
            set { MetroRangedValue.FlowDirection = value; }
        }
        public int LargeChange
        {
            get { return MetroRangedValue.LargeChange; }
            set { MetroRangedValue.LargeChange = value; }
        }
        public int Maximum
        {
            get { return MetroRangedValue.Maximum; }
            set { MetroRangedValue.Maximum = value; }
        }
        public int Minimum
        {
            get { return MetroRangedValue.Minimum; }
            set { MetroRangedValue.Minimum = value; }
        }
        /// <summary>
        /// Has no setter, so orientation can only be changed on the parent.
        /// </summary>
        public System.Windows.Forms.Orientation Orientation
        {
            get { return MetroRangedValue.Orientation; }
        }

        /// <summary>
        /// Gets or sets the color of the bar.
        /// </summary>
        /// <value>
        /// The color of the bar.
        /// </value>
        public Color BarColor
        {
            get { return _BarColor; }
            set
            {
                // Uses the shared Color comparer, so assigning an equal color does not trigger a
                // repaint.
                if (!MetroComparerProvider<Color>.Default.Equals(_BarColor, value))
                {
                    _BarColor = value;
                    OnBarColorChanged();
                }
            }
        }
        public int SmallChange
        {
            get { return MetroRangedValue.SmallChange; }
            set { MetroRangedValue.SmallChange = value; }
        }

        public int Value
        {
            get { return MetroRangedValue.Value; }
            set { MetroRangedValue.Value = value; }
        }
        #endregion

        internal MetroBar([NotNull]IMetroRangedValue parent)
            : base(parent)
        {
            // This check runs after the base constructor has already received parent.
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            InitializeComponent();
        }

        /// <summary>
        /// Bounds are recomputed on every read: the parent's content rectangle, shrunk by Margin,
        /// is passed to base.SetBoundsCore, which skips the throwing override below, and the base
        /// then reports the requested parts.
        /// </summary>
        protected override void GetBoundsCore(out int x, out int y, out int width, out int height, BoundsSpecified parts)
        {
            Rectangle bounds =
                MetroRangedValue.GetBounds(MetroBoundsPortion.Content)
                .Deflate(Margin);
            base.SetBoundsCore(
                bounds.X,
                bounds.Y,
                bounds.Width,
                bounds.Height,
                BoundsSpecified.X | BoundsSpecified.Y | BoundsSpecified.Width | BoundsSpecified.Height);
            base.GetBoundsCore(
                out x,
                out y,
                out width,
                out height,
                parts);
        }

        private void InitializeComponent()
        {
        }
        private void OnBarColorChanged()
        {
            Invalidate();
        }

        /// <summary>
        /// Always throws, so neither callers nor layout can place the bar; its position comes only
        /// from GetBoundsCore.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified parts)
        {
            throw new NotSupportedException();
        }
    }
}
