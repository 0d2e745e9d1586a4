/*
 * Turns layout components into view objects. LayoutViewProvider<TView> answers a component only
 * when its LayoutType equals Name, ignoring case, and then yields exactly one view; it also offers
 * text-measuring helpers for sizing headers. ControlProvider<TControl> fixes how a control view is
 * built: it creates the control, applies the properties every layout shares, then applies the
 * subclass's own properties.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.UserInterface.Components;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;

namespace Vellalor.digiTICKET.UserInterface.Layouts.Views
{
    public abstract class LayoutViewProvider<TView> : ExtendedItemsProvider<ILayoutComponent, object>
    {
        protected abstract TView CreateLayoutView(ILayoutComponent value);

        // Layouts are named after the plain control (TextBoxLayout is "TextBox"), the views are its
        // Extensible* subclass.
        protected virtual String Name
        {
            get { return typeof(TView).Name.Replace("Extensible", String.Empty); }
        }

        protected override Boolean TryCreateItems(ILayoutComponent value, out IEnumerable<Object> result)
        {
            result = null;
            // Value.Layout must not be null. As an example, for ExtensibleLabel the Name is
            // "Label", so a LayoutType of "label" matches.
            if (value != null && String.Equals(value.Layout.LayoutType, Name, StringComparison.OrdinalIgnoreCase))
            {
                result = new Object[]
                         {
                             CreateLayoutView(value)
                         };
            }
            // True only when a view was built; for a null or non-matching component the result is
            // null and false is returned.
            return result != null;
        }

        protected static Int32 GetHeaderHeight(IHeaderedLayout headeredLayout)
        {
            // A null or empty header yields 0 rather than the 6-pixel padded size of empty text.
            return !String.IsNullOrEmpty(headeredLayout.Header) ? GetTextHeight(headeredLayout.Header) : 0;
        }

        protected static Int32 GetHeaderWidth(IHeaderedLayout headeredLayout)
        {
            return !String.IsNullOrEmpty(headeredLayout.Header) ? GetTextWidth(headeredLayout.Header) : 0;
        }

        protected static Int32[] GetHeaderWidths(IHeaderedLayout[] headeredLayouts)
        {
            // Entries for layouts without a header stay at the array default of 0, so indexes
            // still line up with the input.
            var headerWidths = new Int32[headeredLayouts.Length];
            for (var i = 0; i < headeredLayouts.Length; i++)
            {
                if (!String.IsNullOrEmpty(headeredLayouts[i].Header))
                {
                    headerWidths[i] = GetTextWidth(headeredLayouts[i].Header);
                }
            }
            return headerWidths;
        }

        protected static Int32 GetTextHeight(String text)
        {
            return GetTextSize(text, SystemFonts.DefaultFont).Height;
        }

        protected static Int32 GetTextHeight(String text, Font font)
        {
            return GetTextSize(text, font).Height;
        }

        private static Size GetTextSize(String text, Font font)
        {
            var measuredSize = TextRenderer.MeasureText(text, font);
            // Six pixels of padding are added in each dimension, so a measured 40x13 becomes
            // 46x19.
            return new Size(measuredSize.Width + 6, measuredSize.Height + 6);
        }

        protected static Int32 GetTextWidth(String text)
        {
            return GetTextSize(text, SystemFonts.DefaultFont).Width;
        }

        protected static Int32 GetTextWidth(String text, Font font)
        {
            return GetTextSize(text, font).Width;
        }
    }

    public abstract class ControlProvider<TControl> : LayoutViewProvider<TControl> where TControl : Control, IExtensibleObject<TControl>
    {
        protected abstract void ApplyLayoutSpecificProperties(ILayoutComponent value, TControl control);

        protected void ApplyCommonProperties(ILayoutComponent value, TControl control)
        {
            ILayout layout = value.Layout;
            control.Name = layout.Name;
            // Empty margin, empty colors and a null font count as unset, so the control keeps its
            // own defaults for them.
            if (layout.Margin != Padding.Empty)
            {
                control.Margin = layout.Margin;
            }
            Font appliedFont = GetAppliedFont(layout);
            if (appliedFont != null)
            {
                control.Font = appliedFont;
            }
            if (layout.BackColor != Color.Empty)
            {
                control.BackColor = layout.BackColor;
            }
            if (layout.ForeColor != Color.Empty)
            {
                control.ForeColor = layout.ForeColor;
            }
            // Visible and Tag are always copied, even when they hold default values.
            control.Visible = layout.Visible;
            control.Tag = layout.Tag;
        }

        protected sealed override TControl CreateLayoutView(ILayoutComponent value)
        {
            TControl control = CreateControl();
            ApplyCommonProperties(value, control);
            // Specific properties come after the common ones, so a subclass can override anything
            // set by ApplyCommonProperties.
            ApplyLayoutSpecificProperties(value, control);
            return control;
        }

        protected abstract TControl CreateControl();

        private static Font GetAppliedFont(ILayout layout)
        {
            // The font is inherited from the nearest ancestor that sets one, and it is null when
            // none does, which leaves the control's font unchanged.
            return layout == null ? null : layout.Font ?? GetAppliedFont(layout.Parent);
        }
    }
}
