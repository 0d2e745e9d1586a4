/*
 * Helper methods that give ToolStrip items implementing IMetroToolStripItem the Metro behaviour:
 * mouse events set or clear Hover and Press on the item's Style, and border colour and thickness
 * are chosen by selection. Private WinForms members (the shortcut and text size caches,
 * InvalidateItemLayout, InternalLayout) are reached through reflection handles resolved once when
 * the type initializes and then shared by every call. Measurement helpers treat null text and
 * Size.Empty as "not yet computed", fill the private caches on first use, and reuse them
 * afterwards. Points and rectangles are translated between screen, strip and item space through
 * the item's current strip. OnParentChanged subscribes the given handler to the new strip's
 * VisibleChanged, and OnDispose removes it from Parent, so both need an equal delegate.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Native;
    using System.Reflection;
    using System.Windows.Forms;

    using Vellalor.digiTICKET.Utilities.Annotations;

    internal static partial class MetroToolStripItemHelper {
        /// <summary>
        /// Reflection handle for ToolStripMenuItem's private measured shortcut size, read and
        /// written by the CachedShortcutSize pair; Size.Empty there means not measured yet.
        /// </summary>
        private static readonly FieldInfo _CachedShortcutSizeField = typeof(ToolStripMenuItem).GetField("cachedShortcutSize", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// Handle for the private cached shortcut string; a null value means GetShortcutText has
        /// not built it yet.
        /// </summary>
        private static readonly FieldInfo _CachedShortcutTextField = typeof(ToolStripMenuItem).GetField("cachedShortcutText", BindingFlags.NonPublic | BindingFlags.Instance);

        private static readonly FieldInfo _CachedTextSizeField = typeof(ToolStripItem).GetField("cachedTextSize", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// Lookup of the one-string overload of the private InvalidateItemLayout, which the wrapper
        /// below calls with the name of the changed property.
        /// </summary>
        private static readonly MethodInfo _InvalidateItemLayoutMethod = typeof(ToolStripItem).GetMethod(
            "InvalidateItemLayout",
            BindingFlags.NonPublic | BindingFlags.Instance,
            null,
            new[] {
                typeof(String)
            },
            null);

        /// <summary>
        /// Non-public InternalLayout property; its raw value is wrapped by the InternalLayout
        /// overloads.
        /// </summary>
        private static readonly PropertyInfo _InternalLayoutProperty = typeof(ToolStripItem).GetProperty(
            "InternalLayout",
            BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// The three spaces Translate converts between: strip client space, screen space, and space
        /// relative to the item's Bounds.Location.
        /// </summary>
        private enum ToolStripCoordinateType {
            ToolStrip,
            Screen,
            ToolStripItem
        }

        private static void InvalidateItemLayout(ToolStripItem item, String affectedProperty) {
            _InvalidateItemLayoutMethod.Invoke(item, new Object[] { affectedProperty });
        }

        /// <summary>
        /// Removes owner's entry from _Images; the null check comes first so no lookup is attempted
        /// with a null key.
        /// </summary>
        public static void ClearImageOverride([NotNull] IMetroToolStripItem owner) {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            _Images.Remove(owner);
        }

        private static Size CachedShortcutSize(ToolStripMenuItem item) {
            return (Size) _CachedShortcutSizeField.GetValue(item);
        }

        private static void CachedShortcutSize(ToolStripMenuItem item, Size value) {
            _CachedShortcutSizeField.SetValue(item, value);
        }

        private static String CachedShortcutText(ToolStripMenuItem item) {
            return (String) _CachedShortcutTextField.GetValue(item);
        }

        private static void CachedShortcutText(ToolStripMenuItem item, String value) {
            _CachedShortcutTextField.SetValue(item, value);
        }

        private static Size CachedTextSize(ToolStripItem owner) {
            return (Size) _CachedTextSizeField.GetValue(owner);
        }

        private static void CachedTextSize(ToolStripItem owner, Size value) {
            _CachedTextSizeField.SetValue(owner, value);
        }

        /// <summary>
        /// Loads the check glyph for the item's CheckState from a bitmap resource stored with the
        /// ToolStripMenuItem type; Unchecked gives a null name, so no bitmap is created and null is
        /// returned. The colour at pixel (1,1) is taken as the background and made transparent.
        /// </summary>
        public static Image CheckedImage(ToolStripMenuItem item) {
            String name;

            switch ( item.CheckState ) {
            case CheckState.Indeterminate:
                name = "IndeterminateChecked";
                break;
            case CheckState.Checked:
                name = "Checked";
                break;
            default:
                name = null;
                break;
            }

            Image result = null;
            if ( !String.IsNullOrEmpty(name) ) {
                var bitmap = new Bitmap(typeof(ToolStripMenuItem), name + ".bmp");
                bitmap.MakeTransparent(bitmap.GetPixel(1, 1));
                result = bitmap;
            }

            return result;
        }

        /// <summary>
        /// Builds the glyph with CheckedImage just to read its size, so an unchecked item yields
        /// Size.Empty.
        /// </summary>
        public static Size CheckedImageSize(ToolStripMenuItem menuItem) {
            Image image = CheckedImage(menuItem);

            return image != null ? image.Size : Size.Empty;
        }

        private static void FireOnMouseLeave<T>([NotNull] this T owner)
            where T : ToolStripItem, IMetroToolStripItem {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            // Resolves OnMouseLeave on the runtime type so an override in a derived item is the
            // one invoked; a lookup with no match raises InvalidOperationException.
            MethodInfo method = owner.GetType().GetMethod("OnMouseLeave", BindingFlags.NonPublic | BindingFlags.Instance);
            if ( method == null ) {
                throw new InvalidOperationException();
            }
            method.Invoke(owner, new Object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Picks the selected or normal border colours from IsSelected. In debug builds an empty
        /// result trips the assert; otherwise magenta is returned in its place, so callers never
        /// receive empty colours.
        /// </summary>
        public static BorderColors GetCurrentBorderColor<T>([NotNull] this T owner)
            where T : ToolStripItem, IMetroToolStripItem {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            BorderColors result = owner.IsSelected ? owner.SelectedBorderColor : owner.BorderColor;
            Debug.Assert(!result.IsEmpty);
            if ( result.IsEmpty ) {
                result = new BorderColors(Color.Magenta);
            }

            return result;
        }

        public static Padding GetCurrentBorderThickness<T>([NotNull] this T owner)
            where T : ToolStripItem, IMetroToolStripItem {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            return owner.IsSelected ? owner.SelectedBorderThickness : owner.BorderThickness;
        }

        /// <summary>
        /// Builds the shortcut text once and keeps it in the item's private cache; later calls
        /// return the cached string, even an empty one, since only null counts as missing.
        /// </summary>
        private static String GetShortcutText(ToolStripMenuItem item) {
            String result = CachedShortcutText(item);
            if ( result == null ) {
                result = ShortcutToText(item.ShortcutKeys, item.ShortcutKeyDisplayString);
                CachedShortcutText(item, result);
            }

            return result;
        }

        /// <summary>
        /// Returns Size.Empty when shortcut keys are hidden or the text is empty. Otherwise the
        /// cached size is used, and the text is measured with the item's Font only while that cache
        /// still holds Size.Empty.
        /// </summary>
        public static Size GetShortcutTextSize(ToolStripMenuItem item) {
            Size result = Size.Empty;
            if ( item.ShowShortcutKeys ) {
                String text = GetShortcutText(item);
                if ( !String.IsNullOrEmpty(text) ) {
                    result = CachedShortcutSize(item);
                    if ( result == Size.Empty ) {
                        result = TextRenderer.MeasureText(text, item.Font);
                        CachedShortcutSize(item, result);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same cache-then-measure pattern as the shortcut size, applied to the item's Text and the
        /// base ToolStripItem cache; empty or null text skips measuring and gives Size.Empty.
        /// </summary>
        public static Size GetTextSize(ToolStripItem item) {
            Size result = Size.Empty;
            if ( !String.IsNullOrEmpty(item.Text) ) {
                result = CachedTextSize(item);
                if ( result == Size.Empty ) {
                    result = TextRenderer.MeasureText(item.Text, item.Font);
                    CachedTextSize(item, result);
                }
            }

            return result;
        }

        /// <summary>
        /// Sums Bounds.Location up the OwnerItem chain by recursion, parents first. Example: an
        /// item at (0,20) whose owner item sits at (40,0) with no further owner gives (40,20).
        /// </summary>
        private static Point GetToolStripItemOffset([NotNull] ToolStripItem value) {
            if ( value == null ) {
                throw new ArgumentNullException("value");
            }

            var result = new Point();
            ToolStripItem itemOwner = value.OwnerItem;
            if ( itemOwner != null ) {
                result.Offset(GetToolStripItemOffset(itemOwner));
            }
            result.Offset(value.Bounds.Location);

            return result;
        }

        /// <summary>
        /// With SizeToFit the size comes from the parent strip's ImageScalingSize rather than the
        /// bitmap; a null Image gives Size.Empty in either mode.
        /// </summary>
        public static Size ImageSize([NotNull] ToolStripMenuItem menuItem) {
            if ( menuItem == null ) {
                throw new ArgumentNullException("menuItem");
            }
            ToolStrip owner = menuItem.GetCurrentParent();
            Image image = menuItem.Image;
            return image != null
                ? menuItem.ImageScaling == ToolStripItemImageScaling.SizeToFit ? owner.ImageScalingSize : image.Size
                : Size.Empty;
        }

        public static void InitializeComponent<T>(this T owner) where T : ToolStripItem, IMetroToolStripItem {
        }

        /// <summary>
        /// A menu item passed as a plain ToolStripItem is routed to the menu-item overload, so it
        /// gets the menu-item wrapper, returned here as the base layout type.
        /// </summary>
        public static MetroToolStripItemInternalLayout InternalLayout([NotNull] ToolStripItem item) {
            if ( item == null ) {
                throw new ArgumentNullException("item");
            }
            var menuItem = item as ToolStripMenuItem;
            return menuItem != null
                ? InternalLayout(menuItem)
                : new MetroToolStripItemInternalLayout(_InternalLayoutProperty.GetValue(item, null));
        }

        public static MetroToolStripMenuItemInternalLayout InternalLayout([NotNull] ToolStripMenuItem item) {
            if ( item == null ) {
                throw new ArgumentNullException("item");
            }

            return new MetroToolStripMenuItemInternalLayout(_InternalLayoutProperty.GetValue(item, null));
        }

        /// <summary>
        /// Converts the last cursor point from screen space into this item's space, then tests it
        /// against the bounds that include the borders.
        /// </summary>
        private static Boolean IsMouseOverItem<T>([NotNull] this T owner) where T : ToolStripItem, IMetroToolStripItem {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            Point p = Win32.LastCursorPoint;
            PointToClient(owner, ref p);
            Rectangle bounds = owner.GetBounds(MetroBoundsPortion.Borders);
            return bounds.Contains(p);
        }

        /// <summary>
        /// When disposing, the handler attached by OnParentChanged is detached from the current
        /// parent; when called from a finalizer (disposing false) nothing is touched.
        /// </summary>
        public static void OnDispose<T>([NotNull] this T owner, [NotNull] EventHandler onParentVisibleChanged,
            bool disposing)
            where T : ToolStripItem, IMetroToolStripItem {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            if ( onParentVisibleChanged == null ) {
                throw new ArgumentNullException("onParentVisibleChanged");
            }
            if ( disposing ) {
                IMetroComponent parent = owner.Parent;
                if ( parent != null ) {
                    parent.VisibleChanged -= onParentVisibleChanged;
                }
            }
        }

        /// <summary>
        /// The style is ensured only when a parent style name is found; the name itself is not used
        /// here.
        /// </summary>
        public static void OnGetPreferredSize<T>(this T owner) where T : ToolStripItem, IMetroToolStripItem {
            String styleName;
            bool isSet = TryGetParentStyleName(owner, out styleName);
            if ( isSet ) {
                owner.Style.Ensure();
            }
        }

        /// <summary>
        /// Press is set only for the left button, and only when ValidateActiveControl succeeds or
        /// reports an active control.
        /// </summary>
        public static void OnMouseDown<T>([NotNull] this T owner, MouseEventArgs e) where T : ToolStripItem, IMetroToolStripItem {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            if ( e.Button == MouseButtons.Left ) {
                Boolean isActiveControl;
                Boolean checkRes = ControlHelper.ValidateActiveControl(out isActiveControl);
                if ( checkRes || isActiveControl ) {
                    owner.Style.SetControlStates(MetroControlStates.Press, true);
                }
            }
        }

        /// <summary>
        /// Hover is set on entry and cleared by OnMouseLeave; OnParentChanged reads this flag to
        /// decide whether the old strip's tooltip is cleared.
        /// </summary>
        public static void OnMouseEnter<T>([NotNull] this T owner, EventArgs e) where T : ToolStripItem, IMetroToolStripItem {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            owner.Style.SetControlStates(MetroControlStates.Hover, true);
        }

        public static void OnMouseLeave<T>([NotNull] this T owner, EventArgs e) where T : ToolStripItem, IMetroToolStripItem {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            owner.Style.SetControlStates(MetroControlStates.Hover, false);
        }

        /// <summary>
        /// Clears Press for the left button only, mirroring OnMouseDown, so a right click never
        /// ends a left press.
        /// </summary>
        public static void OnMouseUp<T>([NotNull] this T owner, [NotNull] MouseEventArgs e)
            where T : ToolStripItem, IMetroToolStripItem {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            if ( e == null ) {
                throw new ArgumentNullException("e");
            }
            if ( e.Button == MouseButtons.Left ) {
                owner.Style.SetControlStates(MetroControlStates.Press, false);
            }
        }

        /// <summary>
        /// The handler is removed from the old strip before it is added to the new one, so an item
        /// moved between strips stays subscribed to exactly one of them.
        /// </summary>
        public static void OnParentChanged<T>([NotNull] this T owner, [NotNull] EventHandler onParentVisibleChanged,
            [CanBeNull] ToolStrip oldParent,
            [CanBeNull] ToolStrip newParent) where T : ToolStripItem, IMetroToolStripItem {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            if ( onParentVisibleChanged == null ) {
                throw new ArgumentNullException("onParentVisibleChanged");
            }
            if ( oldParent != null ) {
                oldParent.VisibleChanged -= onParentVisibleChanged;
                // A tooltip shown for this hovered item on the old strip is cleared, so it does
                // not stay behind after the item moves. An item being disposed has no style left to
                // read (Mono's WinForms marks it disposed before it leaves its strip).
                if ( !owner.IsDisposed && (owner.Style.ControlStates & MetroControlStates.Hover) == MetroControlStates.Hover ) {
                    var parent = oldParent as MetroToolStrip;
                    if ( parent != null ) {
                        parent.UpdateToolTip(null);
                    }
                }
            }
            // The style is ensured before the new parent's VisibleChanged is hooked, so the style
            // is already in place by the time the handler can first run.
            if ( newParent != null ) {
                owner.Style.Ensure();
                newParent.VisibleChanged += onParentVisibleChanged;
            }
        }

        /// <summary>
        /// Converts a screen point into item space; both this and PointToScreen leave p unchanged
        /// when no strip can be found.
        /// </summary>
        public static void PointToClient<T>([NotNull] this T owner, ref Point p) where T : ToolStripItem, IMetroToolStripItem {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            Translate(owner, ref p, ToolStripCoordinateType.Screen, ToolStripCoordinateType.ToolStripItem);
        }

        public static void PointToScreen<T>([NotNull] this T owner, ref Point p) where T : ToolStripItem, IMetroToolStripItem {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            Translate(owner, ref p, ToolStripCoordinateType.ToolStripItem, ToolStripCoordinateType.Screen);
        }

        /// <summary>
        /// Only the rectangle's Location is converted; its Size stays the same.
        /// </summary>
        public static void RectangleToClient<T>([NotNull] this T owner,
            ref Rectangle r)
            where T : ToolStripItem, IMetroToolStripItem {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            Translate(owner, ref r, ToolStripCoordinateType.Screen, ToolStripCoordinateType.ToolStripItem);
        }

        public static void RectangleToScreen<T>([NotNull] this T owner,
            ref Rectangle r)
            where T : ToolStripItem, IMetroToolStripItem {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            Translate(owner, ref r, ToolStripCoordinateType.ToolStripItem, ToolStripCoordinateType.Screen);
        }

        public static void Render<T>([NotNull] this T owner, Graphics graphics, bool renderBackground)
            where T : ToolStripItem, IMetroToolStripItem {
            throw new NotSupportedException();
        }

        public static void RenderBackground<T>([NotNull] this T owner, Graphics graphics)
            where T : ToolStripItem, IMetroToolStripItem {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A non-empty display string wins over the keys: with "Ctrl+Shift+N" set, that string is
        /// returned whatever ShortcutKeys holds. With no display string, Keys.None gives an empty
        /// string and any other value goes through the Keys type converter.
        /// </summary>
        private static String ShortcutToText(Keys shortcutKeys, String shortcutKeyDisplayString) {
            return !String.IsNullOrEmpty(shortcutKeyDisplayString) ? shortcutKeyDisplayString : shortcutKeys == Keys.None ? String.Empty : TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString(shortcutKeys);
        }

        /// <summary>
        /// Equal source and target spaces return at once. Otherwise p is first brought into strip
        /// space, then moved to the target space. Example: an item at Bounds.Location (10,5) and an
        /// item point (3,4) give strip point (13,9), which the strip then maps to the screen; the
        /// reverse path subtracts (10,5).
        /// </summary>
        private static void Translate([NotNull] ToolStripItem owner, ref Point p, ToolStripCoordinateType fromCoordinateType,
            ToolStripCoordinateType toCoordinateType) {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            if ( fromCoordinateType != toCoordinateType ) {
                // The strip is the current parent; without one, an item on the overflow uses the
                // owner's overflow drop-down, and any other item uses Owner. A null result leaves
                // p unchanged.
                ToolStrip ownerStrip = owner.GetCurrentParent()
                    ?? (owner.IsOnOverflow && owner.Owner != null
                        ? owner.Owner.OverflowButton.DropDown
                        : owner.Owner);
                if ( ownerStrip != null ) {
                    switch ( fromCoordinateType ) {
                    case ToolStripCoordinateType.Screen:
                        p = ownerStrip.PointToClient(p);
                        break;
                    case ToolStripCoordinateType.ToolStripItem:
                        // Bounds are relative to the strip, so adding the item's location moves an
                        // item-relative point into strip space.
                        p.Offset(owner.Bounds.Location);
                        break;
                    case ToolStripCoordinateType.ToolStrip:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("fromCoordinateType", fromCoordinateType, null);
                    }
                    switch ( toCoordinateType ) {
                    case ToolStripCoordinateType.Screen:
                        p = ownerStrip.PointToScreen(p);
                        break;
                    case ToolStripCoordinateType.ToolStripItem:
                        Point location = owner.Bounds.Location;
                        // Subtracting the item's location is the inverse of the offset added when
                        // converting from item space.
                        p.Offset(-location.X, -location.Y);
                        break;
                    case ToolStripCoordinateType.ToolStrip:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("toCoordinateType", toCoordinateType, null);
                    }
                }
            }
        }

        /// <summary>
        /// Rectangle twin of the point Translate: it takes the same strip lookup and the same two
        /// steps, but works on r.Location, so the width and height are never changed.
        /// </summary>
        private static void Translate([NotNull] ToolStripItem owner, ref Rectangle r, ToolStripCoordinateType fromCoordinateType,
            ToolStripCoordinateType toCoordinateType) {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            if ( fromCoordinateType != toCoordinateType ) {
                // Strip lookup matches the point version: current parent, else the overflow
                // drop-down for overflowed items, else Owner; with none, r is left as it is.
                ToolStrip ownerStrip = owner.GetCurrentParent()
                    ?? (owner.IsOnOverflow && owner.Owner != null
                        ? owner.Owner.OverflowButton.DropDown
                        : owner.Owner);
                if ( ownerStrip != null ) {
                    switch ( fromCoordinateType ) {
                    case ToolStripCoordinateType.Screen:
                        // Only the corner is mapped from the screen; the size does not depend on
                        // the coordinate space.
                        r.Location = ownerStrip.PointToClient(r.Location);
                        break;
                    case ToolStripCoordinateType.ToolStripItem:
                        r.Offset(owner.Bounds.Location);
                        break;
                    case ToolStripCoordinateType.ToolStrip:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("fromCoordinateType", fromCoordinateType, null);
                    }
                    switch ( toCoordinateType ) {
                    case ToolStripCoordinateType.Screen:
                        r.Location = ownerStrip.PointToScreen(r.Location);
                        break;
                    case ToolStripCoordinateType.ToolStripItem:
                        Point location = owner.Bounds.Location;
                        r.Offset(-location.X, -location.Y);
                        break;
                    case ToolStripCoordinateType.ToolStrip:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("toCoordinateType", toCoordinateType, null);
                    }
                }
            }
        }
    }
}
