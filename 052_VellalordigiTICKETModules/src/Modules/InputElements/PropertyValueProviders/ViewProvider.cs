/*
 * Turns an input element description into a Windows Forms control: the element's control type
 * selects a builder, which places the control at the element's virtual bounds scaled through
 * Display.Scale, copies name, visibility, text and enabled state, and then attaches behaviors,
 * validations and adapters through the extensible control framework. Most builders keep the
 * element's X, Y and width but take the height from a per-control layout constant, while text
 * boxes, containers and complex controls keep the element's full bounds. A container builds
 * nothing for its children itself; it collects the views their controllers already expose. Complex
 * controls come from the page controller's provider, and the single shared instance is reached
 * through Default.
 */
namespace Vellalor.digiTICKET.Modules.Modules.InputElements.PropertyValueProviders
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Controls;
    using Adapters;
    using Controls.Extensible;
    using Controls.Extensible.Adapters;
    using Controls.Extensible.Behaviors;
    using Controls.Extensible.Validations;
    using Utilities;
    using Utilities.Providers;
    using Controls.Mvc.Controllers;

    /// <summary>
    /// Stateless factory exposed under three provider interfaces; the two weaker interfaces cast
    /// their argument and forward to the strongly typed implementation, so all paths share one
    /// dispatch.
    /// </summary>
    public class ViewProvider : Utilities.Providers.IAssociatedItemProvider<IInputElement, Control>, Utilities.Providers.IAssociatedItemProvider<Control>, Utilities.Providers.IAssociatedItemProvider
    {
        /// <summary>
        /// The only instance ever created, since the constructor is private; it holds no per-call
        /// state, so sharing it across callers is fine.
        /// </summary>
        private static Utilities.Providers.IAssociatedItemProvider<IInputElement, Control> _Default = new ViewProvider();

        /// <summary>
        /// Private so that callers go through Default instead of constructing their own copies.
        /// </summary>
        private ViewProvider()
        {
        }

        /// <summary>
        /// Font shared by every input control builder; labels pick their own font from the heading
        /// and bold flags instead.
        /// </summary>
        private static Font ControlFont
        {
            get { return Display.Font.Normal.Regular; }
        }

        /// <summary>
        /// The cast throws InvalidCastException for any value that is not an IInputElement, while a
        /// null value passes the cast and reaches the ArgumentNullException in the typed
        /// implementation; result is set to null on a false return so the out value is never stale.
        /// </summary>
        bool Utilities.Providers.IAssociatedItemProvider.TryGetItem(object value, out object result)
        {
            Control temp;

            if (this.TryGetItem((IInputElement)value, out temp))
            {
                result = temp;
                return true;
            }
            else
            {
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Same forwarding as the untyped overload, but the control can be returned directly
        /// because the out types already match.
        /// </summary>
        bool Utilities.Providers.IAssociatedItemProvider<Control>.TryGetItem(object value, out Control result)
        {
            return this.TryGetItem((IInputElement)value, out result);
        }

        /// <summary>
        /// Each builder shown returns a new control or throws, so in practice this either yields
        /// true with a control or raises an exception rather than returning false.
        /// </summary>
        bool Utilities.Providers.IAssociatedItemProvider<IInputElement, Control>.TryGetItem(IInputElement value, out Control result)
        {
            // The cast to object forces a reference comparison, so any equality operator defined
            // on the element type cannot change the null check.
            if ((object)value == null)
            {
                throw new ArgumentNullException("value");
            }

            switch (value.ControlType)
            {
                case ControlType.TextBox:
                    result = TextBoxCreate(value);
                    break;
                case ControlType.MultiLineTextBox:
                    result = MultiLineTextBoxCreate(value);
                    break;
                case ControlType.PasswordBox:
                    result = PasswordBoxCreate(value);
                    break;
                case ControlType.NumericSpinner:
                    result = NumericSpinnerCreate(value);
                    break;
                case ControlType.ComboBox:
                    result = ComboBoxCreate(value);
                    break;
                case ControlType.DropDownList:
                    result = DropDownListCreate(value);
                    break;
                case ControlType.CheckBox:
                    result = CheckBoxCreate(value);
                    break;
                case ControlType.DatePicker:
                    result = DatePickerCreate(value);
                    break;
                case ControlType.Button:
                    result = ButtonCreate(value);
                    break;
                case ControlType.Label:
                    result = LabelCreate(value);
                    break;
                case ControlType.Container:
                    result = ContainerCreate(value);
                    break;
                case ControlType.Complex:
                    // Complex elements are not built here; the page's controller supplies the
                    // provider that creates them, so the element must already be attached to a
                    // page with a controller.
                    result = ComplexCreate(value, value.Page.Controller.ComplexControlProvider);
                    break;
                default:
                    // An unrecognised control type is treated as a programming error and thrown,
                    // not reported as a false result.
                    throw new System.InvalidOperationException();
            }

            // Reference comparison again, matching the null check on the input.
            return (object)result != null;
        }

        /// <summary>
        /// Public entry point with the same contract as the explicit implementation above; it only
        /// forwards so that both share one code path.
        /// </summary>
        public bool TryGetItem(IInputElement value, out Control result)
        {
            return ((Utilities.Providers.IAssociatedItemProvider<IInputElement, Control>)this).TryGetItem(value, out result);
        }

        /// <summary>
        /// Shared factory instance; holds no per-call state between requests.
        /// </summary>
        public static Utilities.Providers.IAssociatedItemProvider<IInputElement, Control> Default
        {
            get { return _Default; }
        }
        #region create control

        private static Button ButtonCreate(IInputElement element)
        {
            // Only the height is replaced: element bounds of (10, 20, 150, 60) become (10, 20,
            // 150, normal button height) before scaling.
            var virtualBounds = new Rectangle(element.Bounds.X, element.Bounds.Y, element.Bounds.Width, LayoutConstants.Button.Normal.Height);
            // The control is enabled only when the element is editable and not locked; a locked
            // editable element therefore shows as disabled.
            return new Controls.Extensible.ExtensibleButton
            {
                Bounds = Display.Scale(virtualBounds),
                Enabled = element.IsEditable && !element.IsLocked,
                Font = ControlFont,
                Name = element.Name,
                Text = element.ControlText,
                Visible = element.IsVisible
            };
        }

        private static ExtensibleCheckBox CheckBoxCreate(IInputElement element)
        {
            // Height comes from the check box layout constant rather than the element, as with the
            // button.
            var virtualBounds = new Rectangle(element.Bounds.X, element.Bounds.Y, element.Bounds.Width, LayoutConstants.CheckBox.Normal.Height);

            var view = new Controls.Extensible.ExtensibleCheckBox()
            {
                Bounds = Display.Scale(virtualBounds),
                CheckState = CheckState.Unchecked,
                Enabled = element.IsEditable && !element.IsLocked,
                Font = ControlFont,
                Name = element.Name,
                Text = element.ControlText,
                Visible = element.IsVisible
            };
            // Added after the initializer so the adapter sees the final state, including the
            // explicit Unchecked starting value.
            Modules.InputElements.Adapters.ValueAsStringAdapter.AddValueAsStringAdapter(view);
            return view;
        }

        private static ExtensibleComboBox ComboBoxCreate(IInputElement element)
        {
            var virtualBounds = new Rectangle(element.Bounds.X, element.Bounds.Y, element.Bounds.Width, LayoutConstants.ComboBox.Normal.Height);

            // DisplayMember and ValueMember expect bound items to expose Value and Key properties,
            // such as key/value pairs; DropDown style still allows typing free text.
            var view = new Controls.Extensible.ExtensibleComboBox
            {
                BackColor = element.BackColor,
                Bounds = Display.Scale(virtualBounds),
                DisplayMember = "Value",
                DropDownStyle = ComboBoxStyle.DropDown,
                Enabled = element.IsEditable && !element.IsLocked,
                Font = ControlFont,
                Name = element.Name,
                ValueMember = "Key",
                Visible = element.IsVisible
            };

            // Behaviors, highlight text when we're entering the control.
            ComboBoxSelectAllOnFocusBehavior.AddSelectAllOnFocusBehavior(view);

            // Max size from this element.
            if (element.MaxDataLength != null)
            {
                // Applied only when the element declares a maximum data length; without one no
                // length validation is attached.
                ComboBoxMaxLengthValidation.AddMaxLengthValidation(view, element.MaxDataLength.Value);
            }

            // Is numeric
            if (element.DataType == DataType.Numeric)
            {
                // The else-if gives numeric elements precedence, so a numeric element that is also
                // flagged uppercase gets only the digit filter.
                ComboBoxCharacterFilterBehavior.AddCharacterFilterBehavior(view, Char.IsDigit);
            }

            // Uppercase
            else if (element.IsUppercase)
            {
                ComboBoxCharacterCasingAdapter.AddCharacterCasingAdapter(view, CharacterCasing.Upper);
            }

            // do this last so that value conversion is the last thing to happen when the text changes
            Modules.InputElements.Adapters.ValueAsStringAdapter.AddValueAsStringAdapter(view);

            // A possible-value provider is optional; when the controller has none, the combo box
            // relies only on the items source attached below.
            if (element.Page.Controller.TryGetPossibleValueItemProvider(element, out IAssociatedItemProvider possibleValueItemProvider))
            {
                ComboBoxItemProviderAdapter.AddItemProviderAdapter(view, possibleValueItemProvider);
            }

            // This must be last so that the possible values can be interpreted. This will
            // explicitely change the possible values, regardless of what has been set up
            // until this point.
            ComboBoxItemsSourceAdapter.AddItemsSourceAdapter(view, element.ItemsSource);

            // The adapters attached above live on the control itself, so the caller only needs the
            // returned view.
            return view;
        }

        /// <summary>
        /// Unlike the other builders this sets no font or enabled state; the provider-created
        /// control keeps its own, and only name, scaled full bounds and visibility are applied.
        /// </summary>
        private static ExtensibleUserControl ComplexCreate(IInputElement element, Utilities.Providers.IAssociatedItemProvider<IInputElement, Controls.Extensible.ExtensibleUserControl> complexControlProvider)
        {
            ExtensibleUserControl view;
            // A false result from the provider is turned into an exception, so the caller never
            // receives a missing complex control.
            if (!complexControlProvider.TryGetItem(element, out view))
            {
                throw new InvalidOperationException("Unable to retrieve complex control");
            }

            var virtualBounds = element.Bounds;

            view.Name = element.Name;
            view.Bounds = Display.Scale(virtualBounds);
            view.Visible = element.IsVisible;

            Modules.InputElements.Adapters.ValueAsStringAdapter.AddValueAsStringAdapter(view);
            return view;
        }

        /// <summary>
        /// Children are not created here; each child's controller must already have produced its
        /// view before the container is built.
        /// </summary>
        private static Panel ContainerCreate(IInputElement element)
        {
            var virtualBounds = element.Bounds;
            var view = new Panel
            {
                Bounds = Display.Scale(virtualBounds),
                Enabled = element.IsEditable && !element.IsLocked,
                Name = element.Name,
                Visible = element.IsVisible
            };

            // Enumerating the element yields its child elements in order, and the panel's Controls
            // collection keeps that order.
            foreach (var child in element)
            {
                // The cast throws InvalidCastException if a child element is not also an
                // IVisualController.
                var childView = ((IVisualController)child).View;

                // A child's header is added just before the child's own view, so each header
                // directly precedes its control in the panel's Controls collection.
                if (child.Header != null)
                {
                    view.Controls.Add(child.Header);
                }

                view.Controls.Add(childView);
            }

            return view;
        }

        private static ExtensibleCalendarControl DatePickerCreate(IInputElement element)
        {
            // Uses the calendar control's layout height, keeping the element's position and width.
            var virtualBounds = new Rectangle(element.Bounds.X, element.Bounds.Y, element.Bounds.Width, LayoutConstants.CalendarControl.Normal.Height);

            var view = new Controls.Extensible.ExtensibleCalendarControl()
            {
                BackColor = element.BackColor,
                Bounds = Display.Scale(virtualBounds),
                Enabled = element.IsEditable && !element.IsLocked,
                Font = ControlFont,
                Name = element.Name,
                Visible = element.IsVisible
            };

            CalendarControlSelectAllOnFocusBehavior.AddSelectAllOnFocusBehavior(view);

            if (element.MaxDataLength != null)
            {
                // Only the length validation is conditional; the select-all behavior and the value
                // adapter are attached unconditionally.
                CalendarControlMaxLengthValidation.AddMaxLengthValidation(view, element.MaxDataLength.Value);
            }

            Modules.InputElements.Adapters.ValueAsStringAdapter.AddValueAsStringAdapter(view);
            return view;
        }

        /// <summary>
        /// Same binding setup as the combo box, but the DropDownList style limits the text to the
        /// list items, so no length, digit or casing rules are attached.
        /// </summary>
        private static ExtensibleComboBox DropDownListCreate(IInputElement element)
        {
            var virtualBounds = new Rectangle(element.Bounds.X, element.Bounds.Y, element.Bounds.Width, LayoutConstants.ComboBox.Normal.Height);

            var view = new ExtensibleComboBox
            {
                BackColor = element.BackColor,
                Bounds = Display.Scale(virtualBounds),
                DisplayMember = "Value",
                DropDownStyle = ComboBoxStyle.DropDownList,
                Enabled = element.IsEditable && !element.IsLocked,
                Font = ControlFont,
                Name = element.Name,
                ValueMember = "Key",
                Visible = element.IsVisible
            };

            // Here the value adapter comes before the possible-value provider, which is the same
            // relative order as in the combo box builder.
            Modules.InputElements.Adapters.ValueAsStringAdapter.AddValueAsStringAdapter(view);

            if (element.Page.Controller.TryGetPossibleValueItemProvider(element, out IAssociatedItemProvider possibleValueItemProvider))
            {
                ComboBoxItemProviderAdapter.AddItemProviderAdapter(view, possibleValueItemProvider);
            }

            // This must be last so that the possible values can be interpreted. This will
            // explicitely change the possible values, regardless of what has been set up
            // until this point.
            ComboBoxItemsSourceAdapter.AddItemsSourceAdapter(view, element.ItemsSource);

            return view;
        }

        /// <summary>
        /// Font is chosen by precedence: a section heading wins over bold, and anything else gets
        /// the normal regular font.
        /// </summary>
        private static Label LabelCreate(IInputElement element)
        {
            Font font;
            if (element.IsSectionHeading)
            {
                font = Display.Font.Larger.BoldItalic;
            }
            else if (element.IsFontBold)
            {
                font = Display.Font.Normal.Bold;
            }
            else
            {
                font = Display.Font.Normal.Regular;
            }

            Color color;
            // Headings ignore the element's font color; other labels fall back to the system
            // control text color when the color is empty or transparent.
            if (element.IsSectionHeading)
            {
                color = SystemColors.WindowFrame;
            }
            else
            {
                if (element.FontColor.IsEmpty || element.FontColor.Equals(Color.Transparent))
                {
                    color = SystemColors.ControlText;
                }
                else
                {
                    color = element.FontColor;
                }
            }

            // This writes back to the element, so after this line Enabled below depends only on
            // IsLocked, and the element keeps IsEditable true after the label is built.
            element.IsEditable = true;

            // Label height is derived from the chosen font, so a heading's larger font yields a
            // taller label than regular text.
            var virtualBounds = new Rectangle(element.Bounds.X, element.Bounds.Y, element.Bounds.Width, LayoutConstants.Label.GetHeight(font));

            return new Label
            {
                Bounds = Display.Scale(virtualBounds),
                Enabled = element.IsEditable && !element.IsLocked,
                Font = font,
                ForeColor = color,
                Name = element.Name,
                Text = element.ControlText,
                Visible = element.IsVisible
            };
        }

        private static ExtensibleTextBox MultiLineTextBoxCreate(IInputElement element)
        {
            return TextBoxBaseCreate(element, true);
        }

        /// <summary>
        /// Missing limits default to a minimum of 0, a maximum of decimal.MaxValue and an increment
        /// of 1.
        /// </summary>
        private static ExtensibleNumericUpDown NumericSpinnerCreate(IInputElement element)
        {
            var virtualBounds = new Rectangle(element.Bounds.X, element.Bounds.Y, element.Bounds.Width, LayoutConstants.NumericUpDown.Normal.Height);

            var view = new ExtensibleNumericUpDown()
            {
                BackColor = element.BackColor,
                Bounds = Display.Scale(virtualBounds),
                Enabled = element.IsEditable && !element.IsLocked,
                Font = ControlFont,
                Minimum = element.MinValue ?? 0,
                Maximum = element.MaxValue ?? decimal.MaxValue,
                Name = element.Name,
                Increment = element.Increment ?? 1,
                Visible = element.IsVisible
            };

            // Behaviors, highlight text when we're entering the control.
            NumericUpDownSelectAllOnFocusBehavior.AddSelectAllOnFocusBehavior(view);

            // This value validation is attached unconditionally, while the length validation below
            // depends on the element declaring a maximum data length.
            NumericUpDownMaxValueValidation.AddMaxValueValidation(view);

            NumericUpDownSuppressBeepBehavior.AddSuppressBeepBehavior(view);

            // Max size from this element.
            if (element.MaxDataLength != null)
            {
                NumericUpDownMaxLengthValidation.AddMaxLengthValidation(view, element.MaxDataLength.Value);
            }

            // The digit filter is applied unconditionally, unlike in the text box and combo box
            // builders where it depends on the data type.
            NumericUpDownCharacterFilterBehavior.AddCharacterFilterBehavior(view, Char.IsDigit);

            // do this last so that value conversion is the last thing to happen when the text changes
            Modules.InputElements.Adapters.ValueAsStringAdapter.AddValueAsStringAdapter(view);

            return view;
        }

        /// <summary>
        /// Password boxes are single-line text boxes with masked characters; all validation and
        /// adapters from the shared builder still apply.
        /// </summary>
        private static ExtensibleTextBox PasswordBoxCreate(IInputElement element)
        {
            var retVal = TextBoxBaseCreate(element, false);
            // Set after the shared builder returns, so every character typed is shown as an
            // asterisk.
            retVal.PasswordChar = '*';

            TextBoxSelectAllOnFocusBehavior.AddSelectAllOnFocusBehavior(retVal);
            return retVal;
        }

        /// <summary>
        /// Shared by the single-line, multi-line and password builders; multi-line boxes get a
        /// vertical scroll bar and keep the element's full height.
        /// </summary>
        private static ExtensibleTextBox TextBoxBaseCreate(IInputElement element, Boolean multiLine)
        {
            var virtualBounds = element.Bounds;
            var view = new Controls.Extensible.ExtensibleTextBox()
            {
                Multiline = multiLine,
                ScrollBars = multiLine
                    ? ScrollBars.Vertical
                    : ScrollBars.None,
                BackColor = element.BackColor,
                Bounds = Display.Scale(virtualBounds),
                Enabled = element.IsEditable && !element.IsLocked,
                Font = ControlFont,
                Name = element.Name,
                Visible = element.IsVisible
            };

            // Max size from this element.
            if (element.MaxDataLength != null)
            {
                TextBoxMaxLengthValidation.AddMaxLengthValidation(view, element.MaxDataLength.Value);
            }

            // Is numeric
            if (element.DataType == DataType.Numeric)
            {
                TextBoxCharacterFilterBehavior.AddCharacterFilterBehavior(view, Char.IsDigit);
            }

            // Uppercase
            else if (element.IsUppercase)
            {
                TextBoxCharacterCasingAdapter.AddCharacterCasingAdapter(view, CharacterCasing.Upper);
            }

            // do this last so that value conversion is the last thing to happen when the text changes
            Modules.InputElements.Adapters.ValueAsStringAdapter.AddValueAsStringAdapter(view);

            // Attached after the value adapter, so it runs last among the extensions; its action
            // asks the page controller to run its function named "Fill", which requires the
            // element to belong to a page with a controller.
            view.Extensions.Add(new Modules.InputElements.Behaviors.FillBehavior("¥|££") { Action = () => element.Page.Controller.InvokeFunction("Fill") });

            return view;
        }

        /// <summary>
        /// Plain single-line text box: the shared builder plus select-all on focus, which the
        /// multi-line builder does not add.
        /// </summary>
        private static ExtensibleTextBox TextBoxCreate(IInputElement element)
        {
            var retVal = TextBoxBaseCreate(element, false);

            TextBoxSelectAllOnFocusBehavior.AddSelectAllOnFocusBehavior(retVal);
            return retVal;
        }
        #endregion
    }
}
