/*
 * Draws a component's non-client area and narrows the client-area bounds it reports. The explicit
 * IMetroNcRenderer entry prepares the owner's style and casts the owner to T. RenderNc then paints
 * in a fixed order: background container, background, content, child non-client renderers, border,
 * and last the focus rectangle. The _BackgroundDrawn flag lets the two background steps share a
 * single fill per pass. Non-client bounds come from the owner itself, while client bounds are
 * moved to the origin and have no border or focus indicator.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering {
    internal abstract class MetroMultiRendererBase<T> : MetroRendererBase<T>, IMetroMultiRenderer
        where T : class, IMetroComponent, IMetroNcComponent {
        /// <summary>
        /// Per-instance state for a single non-client pass. RenderNcBackground clears it first, and
        /// DrawNcBackground sets it after a fill, so a second background step in the same pass does
        /// not paint again.
        /// </summary>
        private bool _BackgroundDrawn;

        void IMetroNcRenderer.RenderNc(IMetroComponent owner, Graphics graphics) {
            if (owner == null) { throw new ArgumentNullException("owner"); }
            if (graphics == null) { throw new ArgumentNullException("graphics"); }

            owner.Style.Ensure();

            // The cast throws InvalidCastException when the owner is not a T.
            RenderNc(graphics, (T) owner);
        }

        protected virtual void DrawNcBackground([NotNull] Graphics graphics, [NotNull] T owner, Rectangle bounds) {
            if (!bounds.IsEmpty) {
                Rectangle contentBounds = GetNcBounds(owner, MetroBoundsPortion.Content);
                // The fill covers only the frame between bounds and the content rectangle. For
                // example, bounds (0,0,100,50) with content (2,2,96,46) fill a 2-pixel ring. If
                // content equals bounds, nothing is drawn and the flag stays false, so the next
                // background step can still fill.
                if (contentBounds != bounds) {
                    using (Region insideContentRegion = new Region(bounds)) {
                        insideContentRegion.Exclude(contentBounds);

                        ShapeRendering.RenderFilledRegion(graphics, owner.Style.Theme, owner.CurrentBackColor, insideContentRegion);
                    }

                    _BackgroundDrawn = true;
                }
            }
        }

        protected override Rectangle GetBounds(T owner, MetroBoundsPortion portion) {
            switch (portion) {
                case MetroBoundsPortion.Borders:
                    // No client-area border rectangle is given; borders are painted only by
                    // RenderNc from the non-client Borders bounds.
                    return Rectangle.Empty;
                case MetroBoundsPortion.BackgroundContainer:
                case MetroBoundsPortion.Background:
                case MetroBoundsPortion.Content:
                    Rectangle result = base.GetBounds(owner, MetroBoundsPortion.Content);
                    // Every client portion keeps the size of the base Content bounds but is moved
                    // to the origin, e.g. (3,3,80,20) becomes (0,0,80,20).
                    result.Offset(-result.X, -result.Y);
                    return result;
                default:
                    throw new ArgumentOutOfRangeException("portion", portion, null);
            }
        }

        /// <summary>
        /// Sealed at Empty so no subclass draws a client-area focus indicator; focus is drawn only
        /// in the non-client pass.
        /// </summary>
        protected sealed override Rectangle GetBoundsFocusIndicator(T owner) {
            return Rectangle.Empty;
        }

        protected virtual Rectangle GetBoundsNcFocusIndicator(T owner) {
            return GetNcBounds(owner, MetroBoundsPortion.Background);
        }

        /// <summary>
        /// All non-client geometry comes from the owner's own GetBounds, not from the client-area
        /// GetBounds above.
        /// </summary>
        protected virtual Rectangle GetNcBounds(T owner, MetroBoundsPortion portion) {
            return owner.GetBounds(portion);
        }

        protected virtual void RenderChildNcRenderers([NotNull] Graphics graphics, [NotNull] T owner) {
            if (owner == null) { throw new ArgumentNullException("owner"); }
            if (graphics == null) { throw new ArgumentNullException("graphics"); }

            RenderingHelper.RenderComponents(graphics, owner.ChildNcRenderers, true);
        }

        protected void RenderNc(Graphics graphics, T owner) {
            if (owner == null) { throw new ArgumentNullException("owner"); }
            if (graphics == null) { throw new ArgumentNullException("graphics"); }

            // The background goes first so that content, children, border and focus are painted
            // over it.
            RenderNcBackground(graphics, owner);

            Rectangle contentBounds = GetNcBounds(owner, MetroBoundsPortion.Content);

            // Content is skipped only when its bounds equal Rectangle.Empty.
            if (contentBounds != Rectangle.Empty) {
                RenderNcContent(graphics, owner, contentBounds);
            }

            RenderChildNcRenderers(graphics, owner);

            Rectangle borderBounds = GetNcBounds(owner, MetroBoundsPortion.Borders);
            if (borderBounds != Rectangle.Empty) {
                RenderNcBorder(graphics, owner, borderBounds);
            }

            // The focus rectangle is drawn only when the owner both shows focus and has it, and
            // only if the indicator bounds are not Empty.
            if (owner.DisplayFocus && owner.Focused) {
                Rectangle focusIndicatorBounds = GetBoundsNcFocusIndicator(owner);
                if (focusIndicatorBounds != Rectangle.Empty) {
                    RenderNcFocusRectangle(graphics, owner, focusIndicatorBounds);
                }
            }
        }

        private void RenderNcBackground(Graphics graphics, T owner) {
            // Cleared at the start of each pass; otherwise a fill from the previous paint would
            // block this one.
            _BackgroundDrawn = false;

            Rectangle backgroundContainerBounds = GetNcBounds(owner, MetroBoundsPortion.BackgroundContainer);
            // The container step runs before the background step, so when both rectangles are
            // non-empty, the container's bounds decide what gets filled.
            if (!backgroundContainerBounds.IsEmpty) {
                RenderNcBackgroundContainer(graphics, owner, backgroundContainerBounds);
            }

            Rectangle backgroundBounds = GetNcBounds(owner, MetroBoundsPortion.Background);
            if (!backgroundBounds.IsEmpty) {
                RenderNcBackground(graphics, owner, backgroundBounds);
            }
        }

        protected virtual void RenderNcBackground([NotNull] Graphics graphics, [NotNull] T owner, Rectangle bounds) {
            if (owner == null) { throw new ArgumentNullException("owner"); }
            if (graphics == null) { throw new ArgumentNullException("graphics"); }

            if (!_BackgroundDrawn) {
                DrawNcBackground(graphics, owner, bounds);
            }
        }

        protected virtual void RenderNcBackgroundContainer([NotNull] Graphics graphics, [NotNull] T owner, Rectangle bounds) {
            if (owner == null) { throw new ArgumentNullException("owner"); }
            if (graphics == null) { throw new ArgumentNullException("graphics"); }

            if (!_BackgroundDrawn) {
                DrawNcBackground(graphics, owner, bounds);
            }
        }

        protected virtual void RenderNcBorder([NotNull] Graphics graphics, [NotNull] T owner, Rectangle bounds) {
            if (owner == null) { throw new ArgumentNullException("owner"); }
            if (graphics == null) { throw new ArgumentNullException("graphics"); }

            BorderRendering.Render(graphics, owner.Style.Theme, owner.CurrentBorderColor, owner.CurrentBorderThickness, bounds);
        }

        /// <summary>
        /// The base version draws nothing after its argument checks; subclasses supply the content.
        /// </summary>
        protected virtual void RenderNcContent(Graphics graphics, T owner, Rectangle bounds) {
            if (owner == null) { throw new ArgumentNullException("owner"); }
            if (graphics == null) { throw new ArgumentNullException("graphics"); }
        }

        protected virtual void RenderNcFocusRectangle([NotNull] Graphics graphics, [NotNull] T owner, Rectangle bounds) {
            if (owner == null) { throw new ArgumentNullException("owner"); }
            if (graphics == null) { throw new ArgumentNullException("graphics"); }

            ShapeRendering.RenderFocusRectangle(graphics, owner, bounds);
        }

        protected virtual void RenderNcScrollBars([NotNull] Graphics graphics, [NotNull] InternalScrollBars scrollBars, Rectangle bounds) {
            if (scrollBars == null) { throw new ArgumentNullException("scrollBars"); }
            if (graphics == null) { throw new ArgumentNullException("graphics"); }

            InternalScrollBar scrollBar;
            // The horizontal bar is drawn before the vertical one, and an orientation the
            // collection lacks is skipped.
            if (scrollBars.TryGetScrollBar(Orientation.Horizontal, out scrollBar)) {
                RenderingHelper.RenderComponent(graphics, scrollBar, true);
            }

            if (scrollBars.TryGetScrollBar(Orientation.Vertical, out scrollBar)) {
                RenderingHelper.RenderComponent(graphics, scrollBar, true);
            }
        }
    }
}
