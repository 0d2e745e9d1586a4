/*
 * Creates a header Label for an input element whose utilization includes a header, sizing it from
 * the header text and placing it to the left of or above the element's bounds. The two explicit
 * interface methods cast their object argument to IInputElement and forward to the typed
 * TryGetItem, which holds all the logic. Elements without the header flag get a null control and
 * false.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using static Vellalor.digiTICKET.Controls.LayoutConstants;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.Modules.InputElements.PropertyValueProviders
{
    /// <summary>
    /// Value provider for header controls.
    /// </summary>
    internal class HeaderProvider : IAssociatedItemProvider<IInputElement, Control>
    {
        /// <summary>
        /// Default instance.
        /// </summary>
        private static readonly IAssociatedItemProvider<IInputElement, Control> _Default = new HeaderProvider();

        /// <summary>
        /// Gets the default instance of the <see cref="HeaderProvider"/>.
        /// </summary>
        public static IAssociatedItemProvider<IInputElement, Control> Default
        {
            get { return _Default; }
        }

        /// <summary>
        /// The constructor is private, so Default is the only instance callers can obtain.
        /// </summary>
        private HeaderProvider()
        {
        }

        bool IAssociatedItemProvider.TryGetItem(object value, out object result)
        {
            bool success;
            Control control;

            // A non-IInputElement argument throws InvalidCastException here. A null argument
            // passes the cast and reaches the ArgumentNullException in the typed overload.
            if (TryGetItem((IInputElement)value, out control))
            {
                result = control;
                success = true;
            }
            else
            {
                result = null;
                success = false;
            }

            return success;
        }

        bool IAssociatedItemProvider<Control>.TryGetItem(object value, out Control result)
        {
            return TryGetItem((IInputElement)value, out result);
        }

        /// <summary>
        /// Gets the associated item for the specified value.
        /// </summary>
        /// <remarks>
        /// If a header is not supported for the specified input element, <c>null</c> is returned through
        /// <paramref name="result"/>.
        /// </remarks>
        /// <param name="value">The value for which to retrieve an associated item.</param>
        /// <param name="result">The associated item.</param>
        /// <returns><c>true</c> if an associated item could be retrieved for the specified value; otherwise
        /// <c>false</c>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="value"/> is <c>null</c>.</exception>
        public bool TryGetItem(IInputElement value, out Control result)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Utilization is a flag set and only the Header bit is tested, so other flags set
            // alongside it still produce a label.
            if ((value.Utilization & InputElementUtilization.Header) != InputElementUtilization.None)
            {
                // On the Native platform an asterisk is appended only to the text used for
                // measuring. The computed size leaves room for it, while the label shows
                // HeaderText unchanged.
                bool mandatoryField =
                    AppConfig.CurrentPlatform == Platform.Native;
                Label label = new Label
                                  {
                                      Font = HeaderFont,
                                      Text = value.HeaderText,
                                      BackColor = System.Drawing.Color.Transparent,
                                      Visible = value.IsVisible
                                  };
                string headerLabelTextPreCalc = value.HeaderText;

                if (mandatoryField)
                {
                    headerLabelTextPreCalc += "*";
                }

                System.Drawing.Size headerLabelSizePreCalc = LayoutConstants.Label.GetSize(HeaderFont,
                                                                                            headerLabelTextPreCalc);
                System.Drawing.Rectangle boundsPreCalc;

                switch (value.ControlTextLocation)
                {
                    case ControlTextLocation.Left:
                        // The label sits to the left of the element, right-aligned, at least 75
                        // wide and 2 below the element's top. Example: Bounds.Left 200 and a
                        // measured width of 40 give width 75 and x = 200 - 75 - 1 = 124, shifted
                        // to 122 below, so the right edge is 197.
                        int labelWidth = Math.Max(75, headerLabelSizePreCalc.Width);
                        boundsPreCalc = new System.Drawing.Rectangle(value.Bounds.Left - labelWidth - 1,
                                                                        value.Bounds.Top + 2, labelWidth,
                                                                        headerLabelSizePreCalc.Height);
                        label.TextAlign = System.Drawing.ContentAlignment.TopRight;
                        boundsPreCalc.Offset(-2, 0);
                        break;
                    // The label's bottom edge meets the element's top, and its width is the larger
                    // of the element width and the text width. For example, an element 120 wide
                    // with text 80 wide gives 120.
                    case ControlTextLocation.Above:
                        // Make sure the header label is as wide as the value.
                        boundsPreCalc = new System.Drawing.Rectangle(value.Bounds.Left,
                                                                        value.Bounds.Top -
                                                                        headerLabelSizePreCalc.Height,
                                                                        Math.Max(value.Bounds.Width,
                                                                                 headerLabelSizePreCalc.Width),
                                                                        headerLabelSizePreCalc.Height);
                        label.TextAlign = System.Drawing.ContentAlignment.TopLeft;
                        break;
                    default:
                        // Any other text location throws even when the header flag is set, so a
                        // new ControlTextLocation value needs its own case here.
                        throw new NotSupportedException();
                }
                // All the geometry above is unscaled, and Display.Scale is applied once, to the
                // final rectangle.
                label.Bounds = Display.Scale(boundsPreCalc);
                result = label;
            }
            else
            {
                result = null;
            }
            return result != null;
        }

        /// <summary>
        /// The same font sets the label's Font and measures its text, so the computed size matches
        /// the label's font.
        /// </summary>
        private static System.Drawing.Font HeaderFont
        {
            get { return Display.Font.Normal.Regular; }
        }
    }
}
