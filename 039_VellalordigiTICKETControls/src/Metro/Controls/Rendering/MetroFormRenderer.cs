/*
 * Lays out and paints a form's non-client frame. The frame has a header strip at the top of the
 * background container, holding the title text and a row of glyph buttons, and a six-dot sizing
 * grip in the bottom-right corner. The header's height is what remains of the background container
 * after the background's own height is taken away. The title gets that strip's width minus the
 * buttons' combined width, and the preferred size stacks the header above the minimum size the
 * child controls need, plus the border. Measuring and drawing the text are handled by the
 * multi-text base, which calls back into the flags and empty-text value supplied here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Themes;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    // ReSharper disable InconsistentNaming
    internal class MetroFormRenderer : MetroMultiTextRendererBase<IMetroForm>
        // ReSharper restore InconsistentNaming
    {
        #region Constants

        /// <summary>
        /// Side length of the square grip area in the bottom-right corner.
        /// </summary>
        private const int GRIP_LENGTH = 14;
        /// <summary>
        /// Gap between grip dots. A dot plus a gap is 4 px, and the literal 8 in RenderGrip equals
        /// two of those steps.
        /// </summary>
        private const int GRIP_MARK_OFFSET = 2;
        private const int GRIP_MARK_SIZE = 2;

        #endregion

        #region Properties

        /// <summary>
        /// An empty title is measured as an empty string rather than as a placeholder.
        /// </summary>
        protected override string MeasureEmptyTextValue
        {
            get { return string.Empty; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The header is the background container shortened by the background's height, keeping the
        /// container's top edge and width. For example, a 300-px container over a 260-px background
        /// leaves a 40-px strip at the top.
        /// </summary>
        private Rectangle GetHeaderBounds(IMetroForm owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            var bounds = GetNcBounds(owner, MetroBoundsPortion.BackgroundContainer);
            bounds.Height -= GetNcBounds(owner, MetroBoundsPortion.Background).Height;

            return bounds;
        }

        /// <summary>
        /// Text bounds exist only when the title is shown and non-empty; otherwise Rectangle.Empty
        /// is returned. The owner must be a MetroForm, or an InvalidOperationException is thrown,
        /// and the header width is reduced by the buttons' combined width.
        /// </summary>
        private Rectangle GetHeaderTextBounds(IMetroForm owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            Rectangle headerTextBounds;

            if (owner.DisplayText &&
                !string.IsNullOrEmpty(owner.Text))
            {
                headerTextBounds = GetHeaderBounds(owner);

                var formOwner = owner as MetroForm;

                if (formOwner == null)
                {
                    throw new InvalidOperationException();
                }

                headerTextBounds.Width -= GetHeaderButtonsArea(formOwner).Width;
            }
            else
            {
                headerTextBounds = Rectangle.Empty;
            }

            return headerTextBounds;
        }

        /// <summary>
        /// Width is the wider of the header row (buttons plus measured title) and the children's
        /// minimum size with padding. Height is the children's height plus the header row, and the
        /// border is added to both. Example: buttons 90x30, title 120x20, children 200x150 and a
        /// 1-px border give width max(210,200)+2 = 212 and height 150+30+2 = 182.
        /// </summary>
        protected override Size GetPreferredSize(IMetroForm owner, Size proposedSize)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            var formOwner = owner as MetroForm;

            if (formOwner == null)
            {
                throw new InvalidOperationException();
            }

            Size minContainerSize = GetMinContainerSize(owner.Controls).Inflate(owner.Padding);
            Size buttonsArea = GetHeaderButtonsArea(owner);

            if (owner.DisplayText && !string.IsNullOrEmpty(owner.Text))
            {
                // The title is measured in the width left over after the buttons. That width is
                // clamped at zero so a narrow proposal cannot go negative.
                Size textProposedSize = new Size(Math.Max(proposedSize.Width - buttonsArea.Width, 0), proposedSize.Height);
                Size textSize = MeasureText(owner, textProposedSize);

                buttonsArea.Width += textSize.Width;
                buttonsArea.Height = Math.Max(buttonsArea.Height, textSize.Height);
            }

            Padding border = owner.CurrentBorderThickness;

            return new Size(Math.Max(buttonsArea.Width, minContainerSize.Width) + border.Horizontal,
                            minContainerSize.Height + buttonsArea.Height + border.Vertical);
        }

        protected override TextFormatFlags GetTextFormatFlags(IMetroForm owner)
        {
            // The title wraps at word breaks and is centered vertically in the header.
            return TextFormatFlags.WordBreak | TextFormatFlags.VerticalCenter;
        }

        protected override void RenderNcBackgroundContainer(Graphics graphics, IMetroForm owner, Rectangle bounds)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            // The base background is painted first, then the title text and the grip are painted
            // over it.
            base.RenderNcBackgroundContainer(graphics, owner, bounds);

            if (owner.DisplayText && !string.IsNullOrEmpty(owner.Text))
            {
                Rectangle headerTextBounds = GetHeaderTextBounds(owner);

                RenderForegroundText(owner, graphics, headerTextBounds);
            }

            Rectangle gripBounds;

            if (TryGetGripBounds(owner, out gripBounds))
            {
                RenderGrip(graphics, owner, gripBounds);
            }
        }

        /// <summary>
        /// There is no grip when the form is maximized or SizeGripStyle has the Hide flag; in that
        /// case the out rectangle is empty and the method returns false. Otherwise the grip is a
        /// 14x14 square flush with the background container's bottom-right corner.
        /// </summary>
        private bool TryGetGripBounds(IMetroForm owner, out Rectangle result)
        {
            bool returnValue;
            bool renderGrip = owner.WindowState != FormWindowState.Maximized && !owner.SizeGripStyle.HasFlag(SizeGripStyle.Hide);

            if (renderGrip)
            {
                Rectangle backgroundContainerBounds = GetNcBounds(owner, MetroBoundsPortion.BackgroundContainer);
                result = new Rectangle(backgroundContainerBounds.Right - GRIP_LENGTH, backgroundContainerBounds.Bottom - GRIP_LENGTH, GRIP_LENGTH, GRIP_LENGTH);
                returnValue = true;
            }
            else
            {
                result = new Rectangle();
                returnValue = false;
            }

            return returnValue;
        }

        #endregion

        #region MetroFormRenderer members

        /// <summary>
        /// Places each child glyph component's preferred size, plus its margins, side by side: the
        /// widths are summed and the height is the tallest one. If no child components are found,
        /// the area stays 0x0.
        /// </summary>
        private static Size GetHeaderButtonsArea(IMetroForm owner)
        {
            var area = new Size();
            IEnumerable<IMetroGlyphComponent> glyphComponents;

            if (RenderingHelper.TryGetChildComponents(owner, out glyphComponents))
            {
                foreach (IMetroGlyphComponent glyphComponent in glyphComponents)
                {
                    Size glyphSize = glyphComponent.GetPreferredSize(Size.Empty).Inflate(glyphComponent.Margin);
                    area.Width += glyphSize.Width;

                    if (glyphSize.Height > area.Height)
                    {
                        area.Height = glyphSize.Height;
                    }
                }
            }

            return area;
        }

        /// <summary>
        /// Six 2x2 dots at offsets (8,0), (4,4), (8,4), (0,8), (4,8) and (8,8) from the grip's
        /// top-left corner form a stepped triangle pointing toward the bottom-right corner.
        /// </summary>
        private static void RenderGrip(Graphics graphics, IMetroForm owner, Rectangle gripBounds)
        {
            var rect0 = new Rectangle(gripBounds.X + 8, gripBounds.Y, GRIP_MARK_SIZE, GRIP_MARK_SIZE);
            var rect1 = new Rectangle(gripBounds.X + GRIP_MARK_OFFSET + GRIP_MARK_SIZE, gripBounds.Y + GRIP_MARK_OFFSET + GRIP_MARK_SIZE, GRIP_MARK_SIZE, GRIP_MARK_SIZE);
            var rect2 = new Rectangle(gripBounds.X + 8, gripBounds.Y + GRIP_MARK_OFFSET + GRIP_MARK_SIZE, GRIP_MARK_SIZE, GRIP_MARK_SIZE);
            var rect3 = new Rectangle(gripBounds.X, gripBounds.Y + 8, GRIP_MARK_SIZE, GRIP_MARK_SIZE);
            var rect4 = new Rectangle(gripBounds.X + GRIP_MARK_OFFSET + GRIP_MARK_SIZE, gripBounds.Y + 8, GRIP_MARK_SIZE, GRIP_MARK_SIZE);
            var rect5 = new Rectangle(gripBounds.X + 8, gripBounds.Y + 8, GRIP_MARK_SIZE, GRIP_MARK_SIZE);

            graphics.RenderFilledRectangles(owner.Style.Theme, owner.CurrentForeColor, rect0, rect1, rect2, rect3, rect4, rect5);
        }

        #endregion

        #region IMetroRendererResolver members

        /// <summary>
        /// Creates the shared instance returned by Default, which hides the base class's Default.
        /// </summary>
        static MetroFormRenderer()
        {
            Default = new MetroFormRenderer();
        }
        public new static IMetroMultiRenderer Default { get; private set; }

        #endregion
    }
}
