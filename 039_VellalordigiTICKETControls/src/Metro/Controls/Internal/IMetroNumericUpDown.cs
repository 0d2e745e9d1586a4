/*
 * Declares the numeric up-down contract on top of the up-down base and text contracts. It covers
 * acceleration steps, decimal places, hexadecimal and thousands-separator display, the increment,
 * the bounds and the bindable value.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroNumericUpDown : IMetroUpDownBase, IMetroText
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        NumericUpDownAccelerationCollection Accelerations { get; }
        [DefaultValue(0)]
        int DecimalPlaces { get; set; }
        [DefaultValue(false)]
        bool Hexadecimal { get; set; }
        decimal Increment { get; set; }
        /// <summary>
        /// Maximum and Minimum use RefreshProperties.All, so the property grid requeries every
        /// property after either bound changes.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        decimal Maximum { get; set; }
        [RefreshProperties(RefreshProperties.All)]
        decimal Minimum { get; set; }
        [DefaultValue(false)]
        [Localizable(true)]
        bool ThousandsSeparator { get; set; }
        [Bindable(true)]
        decimal Value { get; set; }
    }
}
