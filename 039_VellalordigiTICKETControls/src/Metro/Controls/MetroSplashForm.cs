namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    using Vellalor.digiTICKET.Controls.Metro.Attributes;

    /// <summary>
    /// Splash form looked up by the "Form.Splash" style name.
    /// </summary>
    [MetroStyleName("Form.Splash")]
    public class MetroSplashForm : MetroForm {}

}
