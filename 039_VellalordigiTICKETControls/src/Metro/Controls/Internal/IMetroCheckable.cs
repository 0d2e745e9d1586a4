/*
 * A Checked flag, marked bindable and settings-bindable for designers and application settings.
 */
using System.ComponentModel;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroCheckable : IMetroComponent
    {
        [DefaultValue(false), SettingsBindable(true), RefreshProperties(RefreshProperties.All), Bindable(true)]
        bool Checked { get; set; }
    }
}
