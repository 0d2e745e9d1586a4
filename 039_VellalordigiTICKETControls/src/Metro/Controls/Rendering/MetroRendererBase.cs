/*
 * Provides the shared drawing pipeline for Metro component renderers, typed to one component kind
 * T. The IMetroRenderer entry points ensure the owner's style, cast the owner to T and call the
 * protected Render with a set of RenderTypes flags. Render then draws the background, content,
 * child renderers, borders and focus indicator in that order, each only when its flag is set and
 * its bounds are non-empty. Subclasses change the result by overriding the per-portion methods,
 * GetBounds or IsChildComponent. The instance keeps one piece of state between calls, the
 * background flag, which links the container and background steps within a background pass.
 */
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal abstract class MetroRendererBase<T> : IMetroRenderer where T : class, IMetroComponent
    {

        /// <summary>
        /// Bit flags, so a caller can combine portions; Render tests each bit on its own, so any
        /// subset can be requested.
        /// </summary>
        [Flags]
        protected enum RenderTypes
        {
            None = 0x0,
            Background = 0x1,
            Content = 0x2,
            ChildRenderers = 0x4,
            Borders = 0x8,
            Focus = 0x10
        }

        /// <summary>
        /// Set by the first successful background draw and cleared at the start of each background
        /// pass, so once it is set the renderer skips the Background portion for the rest of that
        /// pass. The container portion still draws each time.
        /// </summary>
        private Boolean _BackgroundDrawn;

        /// <summary>
        /// The style is ensured before measuring so the subclass sees current style values; an
        /// owner that is not of type T fails the cast with InvalidCastException.
        /// </summary>
        Size IMetroRenderer.GetPreferredSize(IMetroComponent owner, Size proposedSize)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            owner.Style.Ensure();
            return GetPreferredSize((T)owner, proposedSize);
        }

        void IMetroRenderer.Render(IMetroComponent owner, Graphics graphics, Boolean renderBackground)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            if (graphics == null) throw new ArgumentNullException("graphics");
            owner.Style.Ensure();
            // With renderBackground true the mask is 0x1F, every portion; with false it is 0x1E,
            // so only the background is left out and everything else still draws.
            RenderTypes renderTypes = (renderBackground ? RenderTypes.Background : RenderTypes.None) | RenderTypes.Content | RenderTypes.ChildRenderers | RenderTypes.Borders | RenderTypes.Focus;
            Render(graphics, (T)owner, renderTypes);
        }

        void IMetroRenderer.RenderBackground(IMetroComponent owner, Graphics graphics)
        {
            owner.Style.Ensure();
            // Only the Background flag is passed, so content, child renderers, borders and focus
            // are not drawn through this entry point.
            Render(graphics, (T)owner, RenderTypes.Background);
        }

        protected abstract Size GetPreferredSize(T owner, Size proposedSize);

        /// <summary>
        /// Shared by the container and background steps; an empty rectangle draws nothing and
        /// leaves the background flag unchanged, so a later step can still draw.
        /// </summary>
        protected void DrawBackground([NotNull] Graphics graphics, [NotNull] T owner, Rectangle bounds)
        {
            if (!bounds.IsEmpty)
            {
                BackgroundRendering.Render(graphics, owner, bounds, IsChildComponent);
                _BackgroundDrawn = true;
            }
        }

        /// <summary>
        /// Both Render and the background pass get their areas through here, so an override changes
        /// the area of every step.
        /// </summary>
        protected virtual Rectangle GetBounds(T owner, MetroBoundsPortion portion)
        {
            return owner.GetBounds(portion);
        }

        /// <summary>
        /// By default the focus indicator covers the same area as the Background portion.
        /// </summary>
        protected virtual Rectangle GetBoundsFocusIndicator(T owner)
        {
            return GetBounds(owner, MetroBoundsPortion.Background);
        }

        protected virtual void Render(Graphics graphics, T owner, RenderTypes renderTypes)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            if (graphics == null) throw new ArgumentNullException("graphics");
            // The steps run in a fixed order and each paints over the previous one, so borders and
            // focus end up on top of content and child renderers.
            if (                     ((renderTypes & RenderTypes.Background) == RenderTypes.Background))
            {
                RenderBackground(graphics, owner);
            }
            if (                     ((renderTypes & RenderTypes.Content) == RenderTypes.Content))
            {
                Rectangle bounds = GetBounds(owner, MetroBoundsPortion.Content);
                if (!bounds.IsEmpty)
                {
                    RenderContent(graphics, owner, bounds);
                }
            }
            if (                     ((renderTypes & RenderTypes.ChildRenderers) == RenderTypes.ChildRenderers))
            {
                RenderChildRenderers(graphics, owner);
            }
            if (                     ((renderTypes & RenderTypes.Borders) == RenderTypes.Borders))
            {
                Rectangle bounds = GetBounds(owner, MetroBoundsPortion.Borders);
                if (!bounds.IsEmpty)
                {
                    RenderBorder(graphics, owner, bounds);
                }
            }
            // The focus indicator needs the owner to show focus and be focused, on top of the
            // Focus flag; for example the 0x1F mask on an unfocused owner draws no focus
            // rectangle.
            if (owner.DisplayFocus && owner.Focused)
            {
                if ((               (renderTypes & RenderTypes.Focus) == RenderTypes.Focus))
                {
                    Rectangle bounds = GetBoundsFocusIndicator(owner);
                    if (!bounds.IsEmpty)
                    {
                        RenderFocusRectangle(graphics, owner, bounds);
                    }
                }
            }
        }

        protected virtual void RenderBackground([NotNull] Graphics graphics, [NotNull] T owner, Rectangle bounds)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            if (graphics == null) throw new ArgumentNullException("graphics");
            // Skipped when the container step has already drawn in this pass, so the background is
            // not painted a second time over the container.
            if (!bounds.IsEmpty && !_BackgroundDrawn)
            {
                DrawBackground(graphics, (T)owner, bounds);
            }
        }

        /// <summary>
        /// Unlike the background step this draws without checking the flag, and by drawing it sets
        /// the flag that makes the background step skip.
        /// </summary>
        protected virtual void RenderBackgroundContainer([NotNull] Graphics graphics, [NotNull] T owner, Rectangle bounds)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            if (graphics == null) throw new ArgumentNullException("graphics");
            DrawBackground(graphics, owner, bounds);
        }

        protected virtual void RenderBackground(Graphics graphics, T owner)
        {
            // Cleared first so that a flag left over from an earlier pass cannot suppress this
            // pass's background.
            _BackgroundDrawn = false;
            //
            // Render background container
            //
            Rectangle backgroundContainerBounds = GetBounds(owner, MetroBoundsPortion.BackgroundContainer);
            if (!backgroundContainerBounds.IsEmpty)
            {
                RenderBackgroundContainer(graphics, owner, backgroundContainerBounds);
            }
            //
            // Render background
            //
            Rectangle backgroundBounds = GetBounds(owner, MetroBoundsPortion.Background);
            if (!backgroundBounds.IsEmpty)
            {
                RenderBackground(graphics, owner, backgroundBounds);
            }
        }

        protected virtual void RenderBorder([NotNull] Graphics graphics, [NotNull] T owner, Rectangle bounds)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            if (graphics == null) throw new ArgumentNullException("graphics");
            // The border takes the owner's current color and thickness together with the style's
            // theme.
            BorderRendering.Render(graphics, owner.Style.Theme, owner.CurrentBorderColor, owner.CurrentBorderThickness, bounds);
        }

        protected virtual void RenderChildRenderers([NotNull] Graphics graphics, [NotNull] T owner)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            if (graphics == null) throw new ArgumentNullException("graphics");
            // Child renderers get both the background and the foreground option, and they are
            // drawn after this component's content and before its border.
            RenderingHelper.RenderComponents(graphics, owner.ChildRenderers, RenderingOptions.Background | RenderingOptions.Foreground);

        }

        /// <summary>
        /// The base only checks its arguments and draws nothing; subclasses that show content
        /// override it.
        /// </summary>
        protected virtual void RenderContent([NotNull] Graphics graphics, [NotNull] T owner, Rectangle bounds)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            if (graphics == null) throw new ArgumentNullException("graphics");
        }

        protected virtual void RenderFocusRectangle([NotNull] Graphics graphics, [NotNull] T owner, Rectangle bounds)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            if (graphics == null) throw new ArgumentNullException("graphics");
            ShapeRendering.RenderFocusRectangle(graphics, owner, bounds);
        }

        /// <summary>
        /// Only alpha is scaled and RGB stay as they are; opacity 0.5 on alpha 255 gives
        /// Math.Round(127.5) = 128. An opacity outside 0 to 1 gives an alpha outside 0..255, and
        /// Color.FromArgb throws ArgumentException.
        /// </summary>
        protected static Color ApplyOpacity(Color color, Single opacity)
        {
            return Color.FromArgb(
              (Int32)Math.Round(opacity * color.A),
              color.R,
              color.G,
              color.B);
        }

        /// <summary>
        /// Returns the smallest size that reaches every child's right and bottom edge; for children
        /// at (10,5,20,30) and (0,50,5,5) it gives 30 by 55. Width and height start at 0, so
        /// children at negative coordinates never make the result negative.
        /// </summary>
        internal static Size GetMinContainerSize([NotNull] Control.ControlCollection controls)
        {
            if (controls == null) throw new ArgumentNullException("controls");
            if (controls.Count == 0)
            {
                return Size.Empty;
            }
            Int32 width = 0;
            Int32 height = 0;
            for (Int32 i = 0; i < controls.Count; i++)
            {
                Rectangle bounds = controls[i].Bounds;
                width = Math.Max(width, bounds.Right);
                height = Math.Max(height, bounds.Bottom);
            }
            return new Size(width, height);
        }

        /// <summary>
        /// Passed to BackgroundRendering.Render with each background draw; the base returns false
        /// and subclasses may override it.
        /// </summary>
        protected virtual Boolean IsChildComponent
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Picks the first child renderer that is an image list item but not a check indicator; a
        /// null owner or no match gives false with result set to null.
        /// </summary>
        protected static Boolean TryGetImageListItem(T owner, out IMetroImageListItem result)
        {
            result = owner != null ? owner.ChildRenderers.OfType<IMetroImageListItem>().Where(x => !(x is IMetroCheckIndicator)).FirstOrDefault() : null;
            return result != null;
        }
    }
}
