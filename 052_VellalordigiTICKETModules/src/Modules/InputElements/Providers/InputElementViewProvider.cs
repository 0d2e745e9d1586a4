/*
 * Turns an input element description into a configured Windows Forms control. TryGetValue picks a
 * factory method by the element's ControlType, throws on unknown types, then applies the element's
 * Status to the control it got back. Each factory copies the name and visibility and starts from
 * the element's bounds, usually replacing only the height with the control's preferred height.
 * Most factories also attach behaviors, validations and a value-as-string adapter. Containers
 * recurse by asking every child element for its view with the same ViewContext, and Default
 * exposes one shared instance.
 */
using System;
using System.Native;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Modules.Modules.InputElements.Adapters;
using Vellalor.digiTICKET.Modules.Modules.InputElements.Behaviors;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Modules.Modules.InputElements.Providers {
    using Extensible = Vellalor.digiTICKET.Controls.Extensible;

    public class InputElementViewProvider : AssociatedItemProviderBase<IInputElement, ViewContext, Control> {

        /// <summary>
        /// Returns true; a null context that reaches TryGetValue is replaced with
        /// ViewContext.Empty.
        /// </summary>
        protected override Boolean Input2AllowNull {
            get {
                return true;
            }
        }

        private InputElementViewProvider() {
        }

        protected override Boolean TryGetValue(IInputElement value, ViewContext context, out Control result) {

            if (context == null) context = ViewContext.Empty;

            // Only Container and Complex use the context. Complex also reads its provider from the
            // element's page controller, so such elements need a Page with a Controller.
            switch (value.ControlType) {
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
                    result = ContainerCreate(value, context);
                    break;
                case ControlType.Complex:
                    result = ComplexCreate(value, context, value.Page.Controller.ComplexControlProvider);
                    break;
                default:
                    throw new InvalidOperationException();
            }

            // Status is set after the factory has finished, so it is the last thing applied.
            // LabelCreate also applies a non-zero Status itself.
            if (result != null) {
                result.SetStatus(value.Status);
            }

            return result != null;

        }

        public static IAssociatedItemProvider<IInputElement, ViewContext, Control> Default {
            get {
                return _Default;
            }
        }

        private static Button ButtonCreate(IInputElement element) {
            var control = ComponentProvider.Default.CreateComponent<Button>();

            control.Text = element.ControlText;
            // Enabled is derived as editable and not locked, the same rule every factory here uses
            // except ComplexCreate, which leaves Enabled untouched.
            control.Enabled = element.IsEditable && !element.IsLocked;
            control.Name = element.Name;
            control.Visible = element.IsVisible;

            var controlBounds = element.Bounds;
            var preferredControlSize = control.GetPreferredSize(Size.Empty);

            // Buttons keep the element's position but widen to fit their text, while height always
            // comes from the preferred size. An element 50 wide whose text prefers 80 gets width
            // 80; one 120 wide keeps 120.
            controlBounds.Width = Math.Max(preferredControlSize.Width, element.Bounds.Width);
            controlBounds.Height = preferredControlSize.Height;

            control.Bounds = controlBounds;

            return control;

        }
        private static CheckBox CheckBoxCreate(IInputElement element) {


            var l_oCheckBox = ComponentProvider.Default.CreateComponent<CheckBox>();

            l_oCheckBox.Text = element.ControlText;
            // A new check box always starts unchecked, whatever the element holds.
            l_oCheckBox.CheckState = CheckState.Unchecked;
            l_oCheckBox.Enabled = element.IsEditable && !element.IsLocked;
            l_oCheckBox.Name = element.Name;
            l_oCheckBox.Visible = element.IsVisible;
            l_oCheckBox.AutoEllipsis = true;
            l_oCheckBox.TextAlign = ContentAlignment.MiddleLeft;

            ValueAsStringAdapter.AddValueAsStringAdapter(l_oCheckBox);

            var l_oControlBounds = element.Bounds;

            // Only the height is replaced; width, X and Y come from the element.
            l_oControlBounds.Height = l_oCheckBox.GetPreferredSize(Size.Empty).Height;

            l_oCheckBox.Bounds = l_oControlBounds;

            return l_oCheckBox;

        }
        private static ComboBox ComboBoxCreate(IInputElement element) {


            var l_oComboBox = ComponentProvider.Default.CreateComponent<ComboBox>();

            // Items are bound through their Key and Value properties, so the objects supplied by
            // the item provider and items source below must expose both.
            l_oComboBox.DisplayMember = "Value";
            // DropDown style lets the user type text that is not in the list, unlike the
            // DropDownList style used by DropDownListCreate.
            l_oComboBox.DropDownStyle = ComboBoxStyle.DropDown;
            l_oComboBox.Enabled = element.IsEditable && !element.IsLocked;
            l_oComboBox.Name = element.Name;
            l_oComboBox.ValueMember = "Key";
            l_oComboBox.Visible = element.IsVisible;

            var l_oControlBounds = element.Bounds;

            l_oControlBounds.Height = l_oComboBox.GetPreferredSize(Size.Empty).Height;

            l_oComboBox.Bounds = l_oControlBounds;

            Extensible.Behaviors.SelectAllOnFocusBehaviors.ComboBoxSelectAllOnFocusBehavior.AddSelectAllOnFocusBehavior(l_oComboBox);

            if (element.MaxDataLength.HasValue) {

                Extensible.Validations.MaxLengthValidations.ComboBoxMaxLengthValidation.AddMaxLengthValidation(l_oComboBox, element.MaxDataLength.Value);

            }

            // Numeric filtering takes precedence over uppercase: an element that is both numeric
            // and uppercase gets only the digit filter.
            if (element.DataType == DataType.Numeric) {

                Extensible.Behaviors.ComboBoxCharacterFilterBehavior.AddCharacterFilterBehavior(l_oComboBox, Char.IsDigit);

            } else if (element.IsUppercase) {

                // ComboBox has no CharacterCasing property, so casing is set on the native window.
                // Reading Handle forces that window to be created at this point.
                Win32.ComboBox_SetCharacterCasing(l_oComboBox.Handle, CharacterCasing.Upper);

            }

            ValueAsStringAdapter.AddValueAsStringAdapter(l_oComboBox);

            IAssociatedItemProvider l_oItemProvider;


            // A possible-value item provider is attached only when the controller supplies one,
            // while the ItemsSource adapter is attached in every case.
            if (element.Page.Controller.TryGetPossibleValueItemProvider(element, out l_oItemProvider)) {

                Extensible.Adapters.ComboBoxItemProviderAdapter.AddItemProviderAdapter(l_oComboBox, l_oItemProvider);

            }

            Extensible.Adapters.ComboBoxItemsSourceAdapter.AddItemsSourceAdapter(l_oComboBox, element.ItemsSource);

            return l_oComboBox;

        }
        private static Control ComplexCreate(IInputElement element, ViewContext context, IAssociatedItemProvider<IInputElement, ViewContext, Control> complexControlProvider) {
            Control l_oComplexControl;

            // A failed lookup throws instead of returning false. The control that comes back gets
            // the element's name, full bounds and visibility, but its height is not recalculated.
            if (!complexControlProvider.TryGetItem(element, context, out l_oComplexControl)) {
              throw new InvalidOperationException("Unable to retrieve complex control");
            }
            l_oComplexControl.Name = element.Name;
            l_oComplexControl.Bounds = element.Bounds;
            l_oComplexControl.Visible = element.IsVisible;

            ValueAsStringAdapter.AddValueAsStringAdapter(l_oComplexControl);

            return l_oComplexControl;
        }

        private static Panel ContainerCreate(IInputElement element, ViewContext context) {

            var controlElement = ComponentProvider.Default.CreateComponent<Panel>();

            controlElement.Enabled = element.IsEditable && !element.IsLocked;
            controlElement.Name = element.Name;
            controlElement.Visible = element.IsVisible;
            controlElement.Bounds = element.Bounds;

            // Each child is asked for its view with the same context, so nested containers
            // recurse. Any child that yields no control aborts the whole container with an
            // exception.
            foreach (var childElement in element) {

                Control childControl;
                if (!childElement.TryGetOrCreateView(context, out childControl)) {
                    throw new InvalidOperationException();
                }
                // A child's header label, when present, goes into the same panel as the child
                // control. Its bounds were computed relative to the child's bounds, so both share
                // this panel's coordinate space.
                if (childElement.Header != null) controlElement.Controls.Add(childElement.Header);
                controlElement.Controls.Add(childControl);

            }


            return controlElement;

        }

        private static CalendarControl DatePickerCreate(IInputElement element) {


            var l_oDatePicker = new CalendarControl();


            l_oDatePicker.Enabled = element.IsEditable && !element.IsLocked;

            l_oDatePicker.Name = element.Name;

            l_oDatePicker.Visible = element.IsVisible;

            var l_oControlBounds = element.Bounds;

            // The calendar keeps its own default height rather than a measured preferred height.
            l_oControlBounds.Height = l_oDatePicker.Height;

            l_oDatePicker.Bounds = l_oControlBounds;

            Extensible.Behaviors.SelectAllOnFocusBehaviors.CalendarControlSelectAllOnFocusBehavior.AddSelectAllOnFocusBehavior(l_oDatePicker);

            ValueAsStringAdapter.AddValueAsStringAdapter(l_oDatePicker);

            return l_oDatePicker;

        }
        private static ComboBox DropDownListCreate(IInputElement element) {


            var l_oDropDownList = ComponentProvider.Default.CreateComponent<ComboBox>();

            l_oDropDownList.DisplayMember = "Value";
            l_oDropDownList.DropDownStyle = ComboBoxStyle.DropDownList;
            l_oDropDownList.Enabled = element.IsEditable && !element.IsLocked;
            l_oDropDownList.Name = element.Name;
            l_oDropDownList.ValueMember = "Key";
            l_oDropDownList.Visible = element.IsVisible;

            var l_oControlBounds = element.Bounds;

            l_oControlBounds.Height = l_oDropDownList.GetPreferredSize(Size.Empty).Height;

            l_oDropDownList.Bounds = l_oControlBounds;

            ValueAsStringAdapter.AddValueAsStringAdapter(l_oDropDownList);

            IAssociatedItemProvider l_oItemProvider;


            if (element.Page.Controller.TryGetPossibleValueItemProvider(element, out l_oItemProvider)) {

                Extensible.Adapters.ComboBoxItemProviderAdapter.AddItemProviderAdapter(l_oDropDownList, l_oItemProvider);

            }

            Extensible.Adapters.ComboBoxItemsSourceAdapter.AddItemsSourceAdapter(l_oDropDownList, element.ItemsSource);

            return l_oDropDownList;

        }
        private static Label LabelCreate(IInputElement element) {


            Label l_oLabel;


            // Section heading wins over bold when an element has both set.
            if (element.IsSectionHeading) {

                l_oLabel = LabelProvider.Default.CreateHeading1Label();

            } else if (element.IsFontBold) {

                l_oLabel = LabelProvider.Default.CreateStrongLabel();

            } else {

                l_oLabel = LabelProvider.Default.CreateLabel();

            }

            if(element.Status!=0){

                l_oLabel.SetStatus(element.Status);

            }

            element.IsEditable = true;
            l_oLabel.Text = element.ControlText;
            l_oLabel.Enabled = element.IsEditable && !element.IsLocked;
            l_oLabel.Name = element.Name;
            l_oLabel.Visible = element.IsVisible;

            var l_oControlBounds = element.Bounds;

            l_oControlBounds.Height = l_oLabel.GetPreferredSize(Size.Empty).Height;

            l_oLabel.Bounds = l_oControlBounds;

            return l_oLabel;

        }

        private static TextBox MultiLineTextBoxCreate(IInputElement element) {


            return TextBoxBaseCreate(element, true);

        }
        /// <summary>
        /// Minimum falls back to 0 and Maximum to Decimal.MaxValue when they are not configured,
        /// and Increment falls back to 1.
        /// </summary>
        private static NumericUpDown NumericSpinnerCreate(IInputElement element) {

            var control = ComponentProvider.Default.CreateComponent<NumericUpDown>();

            control.Enabled = element.IsEditable && !element.IsLocked;
            control.Minimum = element.MinValue ?? 0;
            control.Maximum = element.MaxValue ?? Decimal.MaxValue;
            control.Name = element.Name;
            control.Increment = element.Increment ?? 1;
            control.Visible = element.IsVisible;

            var controlBounds = element.Bounds;

            controlBounds.Height = control.GetPreferredSize(Size.Empty).Height;

            control.Bounds = controlBounds;

            // The remaining steps attach select-on-focus, a maximum-value check and beep
            // suppression. The length check is added only when MaxDataLength is set.
            Extensible.Behaviors.SelectAllOnFocusBehaviors.NumericUpDownSelectAllOnFocusBehavior.AddSelectAllOnFocusBehavior(control);

            Extensible.Validations.MaxValueValidations.NumericUpDownMaxValueValidation.AddMaxValueValidation(control);

            Extensible.Behaviors.KeyPressBehaviors.NumericUpDownSuppressBeepBehavior.AddSuppressBeepBehavior(control);

            if (element.MaxDataLength != null)
                Extensible.Validations.MaxLengthValidations.NumericUpDownMaxLengthValidation.AddMaxLengthValidation(control, element.MaxDataLength.Value);

            // Char.IsDigit rejects characters such as '-' and '.', so the filter is given digits
            // only.
            Extensible.Behaviors.NumericUpDownCharacterFilterBehavior.AddCharacterFilterBehavior(control, Char.IsDigit);

            ValueAsStringAdapter.AddValueAsStringAdapter(control);

            return control;
        }
        private static TextBox PasswordBoxCreate(IInputElement element) {


            var l_oPasswordBox = TextBoxBaseCreate(element, false);

            // A password box is the single-line text box with every character shown as '*', plus
            // select-on-focus.
            l_oPasswordBox.PasswordChar = '*';

            Extensible.Behaviors.SelectAllOnFocusBehaviors.TextBoxSelectAllOnFocusBehavior.AddSelectAllOnFocusBehavior(l_oPasswordBox);

            return l_oPasswordBox;

        }
        private static TextBox TextBoxBaseCreate(IInputElement element, Boolean multiLine) {


            var l_oTextBox = ComponentProvider.Default.CreateComponent<TextBox>();

            l_oTextBox.Multiline = multiLine;
            l_oTextBox.Enabled = element.IsEditable && !element.IsLocked;
            l_oTextBox.Name = element.Name;
            l_oTextBox.Visible = element.IsVisible;

            if (multiLine) {

                l_oTextBox.ScrollBars = ScrollBars.Vertical;

            }

            var l_oControlBounds = element.Bounds;

            // Single-line boxes take their preferred height. Multiline boxes keep the element's
            // full height and scroll vertically.
            if (!multiLine) {

                l_oControlBounds.Height = l_oTextBox.GetPreferredSize(Size.Empty).Height;

            }

            l_oTextBox.Bounds = l_oControlBounds;

            if (element.MaxDataLength.HasValue) {

                Extensible.Validations.MaxLengthValidations.TextBoxMaxLengthValidation.AddMaxLengthValidation(l_oTextBox, element.MaxDataLength.Value);

            }

            // The same precedence as ComboBoxCreate applies, but here uppercase uses the TextBox's
            // own CharacterCasing property.
            if (element.DataType == DataType.Numeric) {

                Extensible.Behaviors.TextBoxCharacterFilterBehavior.AddCharacterFilterBehavior(l_oTextBox, Char.IsDigit);

            } else if (element.IsUppercase) {

                l_oTextBox.CharacterCasing = CharacterCasing.Upper;

            }

            ValueAsStringAdapter.AddValueAsStringAdapter(l_oTextBox);

            // Every text box built here, including password and multiline ones, gets a
            // FillBehavior. Its action captures the element and runs the page controller's Fill
            // function with an empty argument array.
            ExtensibleProxyManager.Add(l_oTextBox, new FillBehavior("¥|££") { Action = () => element.Page.Controller.InvokeFunction("Fill", new Object[0]) });

            return l_oTextBox;

        }
        private static TextBox TextBoxCreate(IInputElement element) {


            TextBox l_oTextBox = TextBoxBaseCreate(element, false);


            // Plain single-line text boxes add select-on-focus; MultiLineTextBoxCreate returns the
            // base box without it.
            Extensible.Behaviors.SelectAllOnFocusBehaviors.TextBoxSelectAllOnFocusBehavior.AddSelectAllOnFocusBehavior(l_oTextBox);


            return l_oTextBox;

        }


        /// <summary>
        /// The single instance behind Default; the private constructor leaves this as the only way
        /// to obtain one.
        /// </summary>
        private static IAssociatedItemProvider<IInputElement, ViewContext, Control> _Default = new InputElementViewProvider();
    }


}
