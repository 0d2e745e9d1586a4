/*
 * Combo box layout whose behaviour is all inherited. Its XML alias is "ComboBox", and its layout
 * type, taken from the type argument, is also "ComboBox".
 */
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.Layouts.ViewModels
{
    [XmlAlias("ComboBox")]
    public class ComboBoxLayout : ListControlLayout<ComboBox>
    {
    }
}
