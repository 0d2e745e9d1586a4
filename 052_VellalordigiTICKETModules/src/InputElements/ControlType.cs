namespace Vellalor.digiTICKET.Modules.InputElements
{
    //Disable stylecop warnings in this file
    #pragma warning disable
    public enum ControlType
    {
        /// <summary>
        /// Members take implicit values from zero in declaration order, so inserting or reordering
        /// entries changes the numbers of every later member.
        /// </summary>
        TextBox,
        MultiLineTextBox,
        PasswordBox,
        NumericSpinner,
        ComboBox,
        DropDownList,
        CheckBox,
        DatePicker,
        Button,
        Label,
        Container,
        Complex
    }
    //Final disabled of stylecop warnings in this file
	#pragma warning restore
}
