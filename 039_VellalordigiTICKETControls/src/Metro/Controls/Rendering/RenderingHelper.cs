using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    /// <summary>
    /// Contains helper methods for <see cref="IMetroRenderer"/> interface.
    /// </summary>
    internal class RenderingHelper
    {
        /// <summary>
        /// Both flags must be present for the full render; having only Background renders the
        /// background alone.
        /// </summary>
        private const RenderingOptions RENDER_BACKGROUND_AND_FOREGROUND = RenderingOptions.Background | RenderingOptions.Foreground;
        /// <summary>
        /// Either flag changes the graphics, so the state is saved before and restored after the
        /// component draws.
        /// </summary>
        private const RenderingOptions RENDER_SAVE_GRAPHICS_STATE = RenderingOptions.TranslateBounds | RenderingOptions.ClipBounds;

        /// <summary>
        /// Renders the component if not hidden.
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics"/> object.</param>
        /// <param name="value">The metro component.</param>
        /// <param name="renderBackground">Render the background.</param>
        /// <returns>
        ///   <c>true</c> if component was rendered; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="ArgumentNullException">Object is <c>null</c>.</exception>
        public static Boolean RenderComponent([NotNull] Graphics graphics, [NotNull] IMetroComponent value, Boolean renderBackground)
        {
            // Only value is checked here; graphics is checked by the overload this call delegates
            // to.
            if (value == null) throw new ArgumentNullException("value");
            return RenderComponent(graphics, value, value.Bounds, renderBackground);
        }

        /// <summary>
        /// Renders the component if not hidden.
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics"/> object.</param>
        /// <param name="value">The metro component.</param>
        /// <param name="bounds">The bounds.</param>
        /// <param name="options">The rendering options.</param>
        /// <returns>
        ///   <c>true</c> if component was rendered; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="ArgumentNullException">Object is <c>null</c>.</exception>
        public static Boolean RenderComponent([NotNull] Graphics graphics, [NotNull] IMetroComponent value, Rectangle bounds, RenderingOptions options)
        {
            if (value == null) throw new ArgumentNullException("value");
            if (graphics == null) throw new ArgumentNullException("graphics");
            var rendered = false;
            // Nothing is saved or drawn when the component is skipped, and the method then returns
            // false.
            if (WillBeRendered(graphics, value, bounds, options))
            {
                // if has any translation or clipping
                GraphicsState state = null;
                // State is saved only when translation or clipping will change the graphics, so a
                // plain render leaves the caller's state untouched and costs no save.
                if ((options & RENDER_SAVE_GRAPHICS_STATE) != 0)
                    state = graphics.Save();
                try
                {
                    // The clip is set before the translation, so it uses the caller's coordinates,
                    // not the translated ones.
                    if ((options & RenderingOptions.ClipBounds) == RenderingOptions.ClipBounds)
                        graphics.SetClip(bounds);
                    // After translation the component draws relative to its own top-left corner.
                    if ((options & RenderingOptions.TranslateBounds) == RenderingOptions.TranslateBounds)
                        graphics.TranslateTransform(bounds.X, bounds.Y);
                    // Background and Foreground together draw both layers in one call; Foreground
                    // alone draws without background.
                    if ((options & RENDER_BACKGROUND_AND_FOREGROUND) == RENDER_BACKGROUND_AND_FOREGROUND)
                        value.Render(graphics, true);
                    else if ((options & RenderingOptions.Background) == RenderingOptions.Background)
                        value.RenderBackground(graphics);
                    else
                        value.Render(graphics, false);
                }
                finally
                {
                    // Restoring in finally keeps clip and transform from leaking to later
                    // components if Render throws.
                    if (state != null)
                        graphics.Restore(state);
                }
                rendered = true;
            }
            return rendered;
        }

        /// <summary>
        /// Renders the component if visible.
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics"/> object.</param>
        /// <param name="value">The metro component.</param>
        /// <param name="bounds">The bounds.</param>
        /// <param name="renderBackground">Render the background.</param>
        /// <returns>
        ///   <c>true</c> if component was rendered; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="ArgumentNullException">Object is <c>null</c>.</exception>
        public static Boolean RenderComponent([NotNull] Graphics graphics, [NotNull] IMetroComponent value, Rectangle bounds, Boolean renderBackground)
        {
            // Visible is always included here, so hidden or fully clipped components are skipped.
            var options = RenderingOptions.Foreground | RenderingOptions.Visible | RENDER_SAVE_GRAPHICS_STATE;
            if (renderBackground) options |= RenderingOptions.Background;
            return RenderComponent(graphics, value, bounds, options);
        }

        /// <summary>
        /// Renders the components if visible.
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics"/> object.</param>
        /// <param name="values">The metro component collection.</param>
        /// <param name="options">The rendering options.</param>
        /// <exception cref="ArgumentNullException">Object is <c>null</c>.</exception>
        public static void RenderComponents([NotNull] Graphics graphics, [NotNull] IEnumerable<IMetroComponent> values, RenderingOptions options)
        {
            if (graphics == null) throw new ArgumentNullException("graphics");
            // A null element in values throws when its Bounds is read, before any null check in
            // RenderComponent.
            foreach (var component in values)
                RenderComponent(graphics, component, component.Bounds, options);
        }

        /// <summary>
        /// Renders the components if visible.
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics"/> object.</param>
        /// <param name="values">The metro component collection.</param>
        /// <param name="renderBackground">Render the background.</param>
        /// <exception cref="ArgumentNullException">Object is <c>null</c>.</exception>
        public static void RenderComponents([NotNull] Graphics graphics, [NotNull] IEnumerable<IMetroComponent> values, Boolean renderBackground)
        {
            if (graphics == null) throw new ArgumentNullException("graphics");
            // Same default options as the single-component overload, so both paths skip hidden
            // components.
            var options = RenderingOptions.Foreground | RenderingOptions.Visible | RENDER_SAVE_GRAPHICS_STATE;
            if (renderBackground) options |= RenderingOptions.Background;
            foreach (var component in values)
                RenderComponent(graphics, component, component.Bounds, options);
        }

        /// <summary>
        /// Try to get childs components.
        /// </summary>
        /// <typeparam name="T">Must be <see cref="IMetroComponent"/>.</typeparam>
        /// <param name="owner">The owner control.</param>
        /// <param name="result">When this method returns, contains the programmatic items of type <typeparamref name="T"/>.</param>
        public static Boolean TryGetChildComponents<T>(IMetroComponent owner, out IEnumerable<T> result)
            where T : IMetroComponent
        {
            // On a null owner or no children of type T, result stays null rather than an empty
            // sequence, so callers can test only the return value.
            result = null;
            if (owner != null)
            {
                // The sequence is copied to an array so later searches do not enumerate
                // ChildRenderers again.
                var components = owner.ChildRenderers.OfType<T>().ToArray();
                if (components.Length > 0)
                    result = components;
            }
            return result != null;
        }

        /// <summary>
        /// Try to get glyph button associated with this component.
        /// </summary>
        /// <param name="owner">The owner component.</param>
        /// <param name="glyph">The glyph type.</param>
        /// <param name="result">Outputs the glyph button.</param>
        /// <returns><c>true</c> if a component was found; otherwise, <c>false</c>.</returns>
        public static Boolean TryGetGlyphButton(IMetroComponent owner, GlyphType glyph, out IMetroComponent result)
        {
            IMetroGlyphComponent value;
            // The predicate works on IMetroGlyphComponent, so only children of that type are
            // searched.
            result = TryGetWhere(owner, x => x.Glyph == glyph, out value) ? value : null;
            return result != null;
        }

        /// <summary>
        /// Try to get glyph button associated with this component; otherwise gets the first glyph button.
        /// </summary>
        /// <param name="owner">The owner component.</param>
        /// <param name="glyph">The glyph type.</param>
        /// <param name="result">Outputs the glyph button.</param>
        /// <returns><c>true</c> if a component was found; otherwise, <c>false</c>.</returns>
        public static Boolean TryGetGlyphButtonOrFirst(IMetroComponent owner, GlyphType glyph, out IMetroComponent result)
        {
            IMetroGlyphComponent value;
            // When no child has the requested glyph, the first glyph child is returned instead;
            // false only when there are none.
            result = TryGetWhereOrFirst(owner, x => x.Glyph == glyph, out value) ? value : null;
            return result != null;
        }

        /// <summary>
        /// Try to get childs components.
        /// </summary>
        /// <typeparam name="T">Must be <see cref="IMetroComponent"/>.</typeparam>
        /// <param name="owner">The owner window.</param>
        /// <param name="result">When this method returns, contains the programmatic items of type <typeparamref name="T"/>.</param>
        public static Boolean TryGetMetroNcChildren<T>(IMetroNcComponent owner, out IEnumerable<T> result)
            where T : IMetroComponent
        {
            result = null;
            if (owner != null)
            {
                // Same as TryGetChildComponents, but reads the non-client child renderers of a
                // window.
                var components = owner.ChildNcRenderers.OfType<T>().ToArray();
                if (components.Length > 0)
                    result = components;
            }
            return result != null;
        }

        /// <summary>
        /// Try to get glyph button associated with this component.
        /// </summary>
        /// <param name="owner">The owner window.</param>
        /// <param name="glyph">The glyph type.</param>
        /// <param name="result">Outputs the glyph button.</param>
        /// <returns><c>true</c> if a component was found; otherwise, <c>false</c>.</returns>
        public static Boolean TryGetNcGlyphButton(IMetroNcComponent owner, GlyphType glyph, out IMetroComponent result)
        {
            IMetroGlyphComponent value;
            result = TryGetNcWhere(owner, x => x.Glyph == glyph, out value) ? value : null;
            return result != null;
        }

        /// <summary>
        /// Try to get glyph button associated with this component; otherwise gets the first glyph button.
        /// </summary>
        /// <param name="owner">The owner window.</param>
        /// <param name="glyph">The glyph type.</param>
        /// <param name="result">Outputs the glyph button.</param>
        /// <returns><c>true</c> if a component was found; otherwise, <c>false</c>.</returns>
        public static Boolean TryGetNcGlyphButtonOrFirst(IMetroNcComponent owner, GlyphType glyph, out IMetroComponent result)
        {
            IMetroGlyphComponent value;
            result = TryGetNcWhereOrFirst(owner, x => x.Glyph == glyph, out value) ? value : null;
            return result != null;
        }

        /// <summary>
        /// Gets the first <typeparamref name="T" /> component with satisfy the predicate.
        /// </summary>
        /// <typeparam name="T">Must be <see cref="IMetroComponent"/>.</typeparam>
        /// <param name="owner">The owner window.</param>
        /// <param name="predicate">A function to test each element for a condition.</param>
        /// <param name="result">Outputs the first element that passes the test.</param>
        public static Boolean TryGetNcWhere<T>(IMetroNcComponent owner, Func<T, Boolean> predicate, out T result)
            where T : class, IMetroComponent
        {
            IEnumerable<T> items;
            // The && short-circuits: when there are no children, the search never runs and result
            // becomes null.
            result = TryGetMetroNcChildren(owner, out items) && TryGetWhere(items, predicate, out result) ? result : default(T);
            return result != null;
        }

        /// <summary>
        /// Gets the first <typeparamref name="T" /> component with satisfy the predicate; otherwise gets the first component.
        /// </summary>
        /// <typeparam name="T">Must be <see cref="IMetroComponent"/>.</typeparam>
        /// <param name="owner">The owner window.</param>
        /// <param name="predicate">A function to test each element for a condition.</param>
        /// <param name="result">Outputs the first element that passes the test; otherwise, the first item.</param>
        public static Boolean TryGetNcWhereOrFirst<T>(IMetroNcComponent owner, Func<T, Boolean> predicate, out T result)
            where T : class, IMetroComponent
        {
            IEnumerable<T> items;
            result = TryGetMetroNcChildren(owner, out items) && TryGetWhereOrFirst(items, predicate, out result) ? result : default(T);
            return result != null;
        }

        /// <summary>
        /// Gets the first <typeparamref name="T" /> component with satisfy the predicate.
        /// </summary>
        /// <typeparam name="T">Must be <see cref="IMetroComponent"/>.</typeparam>
        /// <param name="items">The items to apply search.</param>
        /// <param name="predicate">A function to test each element for a condition.</param>
        /// <param name="result">Outputs the first element that passes the test.</param>
        public static Boolean TryGetWhere<T>(IEnumerable<T> items, Func<T, Boolean> predicate, out T result)
            where T : class, IMetroComponent
        {
            result = default(T);
            // A null items or predicate returns false without throwing.
            if (items != null && predicate != null)
            {
                // Only the first match is returned; later components with the same glyph are
                // ignored.
                result = items.FirstOrDefault(predicate);
            }
            return result != null;
        }

        /// <summary>
        /// Gets the first <typeparamref name="T" /> component with satisfy the predicate.
        /// </summary>
        /// <typeparam name="T">Must be <see cref="IMetroComponent"/>.</typeparam>
        /// <param name="owner">The owner control.</param>
        /// <param name="predicate">A function to test each element for a condition.</param>
        /// <param name="result">Outputs the first element that passes the test.</param>
        public static Boolean TryGetWhere<T>(IMetroComponent owner, Func<T, Boolean> predicate, out T result)
            where T : class, IMetroComponent
        {
            IEnumerable<T> items;
            result = TryGetChildComponents(owner, out items) && TryGetWhere(items, predicate, out result) ? result : default(T);
            return result != null;
        }

        /// <summary>
        /// Gets the first <typeparamref name="T" /> component with satisfy the predicate; otherwise gets the first component.
        /// </summary>
        /// <typeparam name="T">Must be <see cref="IMetroComponent"/>.</typeparam>
        /// <param name="items">The items to apply search.</param>
        /// <param name="predicate">A function to test each element for a condition.</param>
        /// <param name="result">Outputs the first element that passes the test; otherwise, the first item.</param>
        public static Boolean TryGetWhereOrFirst<T>(IEnumerable<T> items, Func<T, Boolean> predicate, out T result)
            where T : class, IMetroComponent
        {
            result = default(T);
            if (items != null && predicate != null)
            {
                // Copied to an array so the fallback can take the first item without enumerating
                // twice.
                var array = items.ToArray();
                result = array.FirstOrDefault(predicate);
                // The first item is the fallback only when nothing matches; an empty sequence
                // still gives false.
                if (result == null && array.Length > 0)
                    result = array[0];
            }
            return result != null;
        }

        /// <summary>
        /// Gets the first <typeparamref name="T" /> component with satisfy the predicate; otherwise gets the first component.
        /// </summary>
        /// <typeparam name="T">Must be <see cref="IMetroComponent"/>.</typeparam>
        /// <param name="owner">The owner window.</param>
        /// <param name="predicate">A function to test each element for a condition.</param>
        /// <param name="result">Outputs the first element that passes the test; otherwise, the first item.</param>
        public static Boolean TryGetWhereOrFirst<T>(IMetroComponent owner, Func<T, Boolean> predicate, out T result)
            where T : class, IMetroComponent
        {
            IEnumerable<T> items;
            result = TryGetChildComponents(owner, out items) && TryGetWhereOrFirst(items, predicate, out result) ? result : default(T);
            return result != null;
        }

        /// <summary>
        /// Determines whether the specified component will be rendered.
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics"/> object.</param>
        /// <param name="value">The metro component.</param>
        /// <param name="bounds">The bounds.</param>
        /// <param name="options">The rendering options.</param>
        /// <returns>
        ///   <c>true</c> if specified component will be rendered; otherwise, <c>false</c>.
        /// </returns>
        public static Boolean WillBeRendered([NotNull] Graphics graphics, [NotNull] IMetroComponent value, Rectangle bounds, RenderingOptions options)
        {
            // Needs at least one layer and a non-empty size. With Visible set, the component must
            // also be visible and overlap the current clip; without it, visibility and clip are
            // not checked.
            return (options & (RenderingOptions.Background | RenderingOptions.Foreground)) != 0 // if should render at least one buffer
                && bounds.Width > 0 && bounds.Height > 0
                && ((options & RenderingOptions.Visible) != RenderingOptions.Visible || (value.Visible && ((RectangleF)bounds).IntersectsWith(graphics.VisibleClipBounds)));
        }
    }
}
