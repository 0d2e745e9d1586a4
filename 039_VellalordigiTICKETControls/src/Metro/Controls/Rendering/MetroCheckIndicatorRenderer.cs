/*
 * Renders a check indicator in one of four shapes: rectangle, ellipse, drawn check mark, or
 * image-list icon. It overrides the sizing, border and content steps of the image-list item
 * renderer, and each override switches on the owner's shape. The icon shape defers to the base
 * class throughout. When the owner is checked, the three drawn shapes are filled in its current
 * fore color over whatever the base drew, and one shared instance is exposed through Default.
 */
using System;
using System.Drawing;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    // ReSharper disable InconsistentNaming
    internal class MetroCheckIndicatorRenderer : MetroImageListItemRenderer<IMetroCheckIndicator>
        // ReSharper restore InconsistentNaming
    {
        #region Properties

        protected override bool IsChildComponent
        {
            get { return true; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// For the three drawn shapes, CheckMarkSize is inflated by the padding and the current
        /// border thickness added side by side. Icons are sized by the base image-list renderer,
        /// and any other shape value throws.
        /// </summary>
        protected override Size GetPreferredSize(IMetroCheckIndicator owner, Size proposedSize)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            Size size;

            switch (owner.Shape)
            {
                case MetroCheckIndicatorShape.Rectangle:
                case MetroCheckIndicatorShape.Ellipse:
                case MetroCheckIndicatorShape.CheckMark:
                    size = owner.CheckMarkSize.Inflate(owner.Padding + owner.CurrentBorderThickness);
                    break;
                case MetroCheckIndicatorShape.Icon:
                    size = base.GetPreferredSize(owner, proposedSize);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return size;
        }

        /// <summary>
        /// Rectangle and icon get the base border. The ellipse gets a circle drawn with only the
        /// left border color and left thickness, so the settings for the other three sides are not
        /// used. The check mark gets no border at all.
        /// </summary>
        protected override void RenderBorder(Graphics graphics, IMetroCheckIndicator owner, Rectangle bounds)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            switch (owner.Shape)
            {
                case MetroCheckIndicatorShape.Rectangle:
                case MetroCheckIndicatorShape.Icon:
                    base.RenderBorder(graphics, owner, bounds);
                    break;
                case MetroCheckIndicatorShape.Ellipse:
                    graphics.RenderEllipse(owner.Style.Theme, owner.CurrentBorderColor.Left, owner.CurrentBorderThickness.Left, bounds);
                    break;
                case MetroCheckIndicatorShape.CheckMark:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The base content is drawn first so that the checked fill lands on top of it. An
        /// unchecked indicator shows only the base content, and a checked icon adds nothing.
        /// </summary>
        protected override void RenderContent(Graphics graphics, IMetroCheckIndicator owner, Rectangle bounds)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            base.RenderContent(graphics, owner, bounds);

            if (owner.Checked)
            {
                switch (owner.Shape)
                {
                    case MetroCheckIndicatorShape.Rectangle:
                        graphics.RenderFilledRectangle(owner.Style.Theme, owner.CurrentForeColor, bounds);
                        break;
                    case MetroCheckIndicatorShape.Ellipse:
                        graphics.RenderFilledEllipse(owner.Style.Theme, owner.CurrentForeColor, bounds);
                        break;
                    case MetroCheckIndicatorShape.CheckMark:
                        graphics.RenderFilledPolygon(owner.Style.Theme, owner.CurrentForeColor, GetCheckMarkPoints(bounds));
                        break;
                    case MetroCheckIndicatorShape.Icon:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        #endregion

        #region MetroCheckIndicatorRenderer members

        /// <summary>
        /// Builds a closed five-point polygon for the check mark, after making width and height
        /// even so that the 0.5 factors give whole numbers. For example, 11x11 bounds at (0,0)
        /// become 10x10 and give (3,5), (5,8), (10,0), (10,6) and (3,5) again. The last point
        /// repeats the first to close the figure.
        /// </summary>
        private static Point[] GetCheckMarkPoints(Rectangle bounds)
        {
            var points = new Point[5];
            var width = bounds.Width;
            var height = bounds.Height;

            if (width % 2 != 0)
            {
                width--;
            }

            if (height % 2 != 0)
            {
                height--;
            }

            points[0] = new Point((int)(bounds.X + width * 0.333f), bounds.Y + (int)(height * 0.5f));
            points[1] = new Point(bounds.X + (int)(width * 0.5f), bounds.Y + (int)(height * 0.8f));
            points[2] = new Point(bounds.X + width, bounds.Y);
            points[3] = new Point(bounds.X + width, bounds.Y + (int)(height * 0.6f));
            points[4] = points[0];

            return points;
        }

        #endregion

        #region IMetroRendererResolver members

        /// <summary>
        /// Creates the single shared instance returned by Default. The new keyword hides the base
        /// class's Default, so this type hands out its own instance.
        /// </summary>
        static MetroCheckIndicatorRenderer()
        {
            Default = new MetroCheckIndicatorRenderer();
        }

        public new static IMetroRenderer Default { get; private set; }

        #endregion
    }
}
