/*
 * A headered, valued layout for a WinForms TextBox, tagged with the XML alias TextBox.
 */
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.Layouts.ViewModels
{
    [XmlAlias("TextBox")]
    public class TextBoxLayout : HeaderedValuedLayout<TextBox>
    {
    }
}
