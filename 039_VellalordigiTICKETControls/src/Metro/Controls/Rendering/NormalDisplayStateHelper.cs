/*
 * Reads a component's style values from the Normal state of the status that owns its current
 * display state, so they can be looked up whichever state is active. Each typed wrapper passes a
 * fixed property name and result type to TryGetValue, which finds the property, resolves it for
 * the owner and casts the result. When nothing is found, the out value is the type's default and
 * the call returns false.
 */
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Themes;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal static class NormalDisplayStateHelper
    {
        public static Boolean TryGetBackColor(IMetroComponent owner, out Color result)
        {
            return TryGetValue(owner, "BackColor", out result);
        }

        public static Boolean TryGetBorderColor(IMetroComponent owner, out BorderColors result)
        {
            return TryGetValue(owner, "BorderColor", out result);
        }

        public static Boolean TryGetBorderThickness(IMetroComponent owner, out Padding result)
        {
            return TryGetValue(owner, "BorderThickness", out result);
        }

        public static Boolean TryGetDisplayFocus(IMetroComponent owner, out Boolean result)
        {
            return TryGetValue(owner, "DisplayFocus", out result);
        }

        public static Boolean TryGetForeColor(IMetroComponent owner, out Color result)
        {
            return TryGetValue(owner, "ForeColor", out result);
        }

        public static Boolean TryGetMargin(IMetroComponent owner, out Padding result)
        {
            return TryGetValue(owner, "Margin", out result);
        }

        public static Boolean TryGetPadding(IMetroComponent owner, out Padding result)
        {
            return TryGetValue(owner, "Padding", out result);
        }

        public static Boolean TryGetRightToLeft(IMetroComponent owner, out RightToLeft result)
        {
            return TryGetValue(owner, "RightToLeft", out result);
        }

        public static Boolean TryGetValue<TValue>(IMetroComponent owner, string propertyName, out TValue result)
        {
            var found = false;
            result = default(TValue);

            // Only a parent that is a MetroObjectStatus carries a Normal state; any other parent,
            // or none, leaves the default result and returns false.
            var ownerContext = owner.Style.CurrentDisplayState.Parent as MetroObjectStatus;
            if (ownerContext != null)
            {
                var displayState = ownerContext.Normal;
                MetroProperty property;
                ParsedValueContext<object> valueContext;
                // Both lookups must succeed: the name must exist in the Normal state, and the
                // property must resolve for this owner.
                if (displayState.TryGetValue(propertyName, out property) && property.TryGetValue(owner, out valueContext))
                {
                    // Result must already hold a TValue, such as a Color for "BackColor"; any
                    // other type makes the cast throw.
                    result = (TValue)valueContext.Result;
                    found = true;
                }
            }

            return found;
        }
    }
}
