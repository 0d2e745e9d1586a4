/*
 * Check-box contract that joins the button members with Checked and adds appearance, auto-check, a
 * check state and a three-state switch.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroCheckBox : IMetroButtonBase,
                                        IMetroCheckable
    {
        [DefaultValue(Appearance.Normal), Localizable(true)]
        Appearance Appearance { get; set; }

        [DefaultValue(true)]
        bool AutoCheck { get; set; }

        /// <summary>
        /// RefreshProperties.All makes the property grid requery every property whenever this one
        /// changes.
        /// </summary>
        [Bindable(true), DefaultValue(CheckState.Unchecked), RefreshProperties(RefreshProperties.All)]
        CheckState CheckState { get; set; }

        [DefaultValue(false)]
        bool ThreeState { get; set; }
    }
}
