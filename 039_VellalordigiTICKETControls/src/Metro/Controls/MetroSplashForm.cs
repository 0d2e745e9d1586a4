/*
 * Declares a splash form type that carries the Form.Splash style name.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls
{

    [MetroStyleName("Form.Splash")]
    public class MetroSplashForm : MetroForm {}

}
