/*
 * Combo box layout under the XML alias "DropDownList". It replaces the inherited layout type
 * "ComboBox" with "DropDownList".
 */
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.Layouts.ViewModels
{
    [XmlAlias("DropDownList")]
    public class DropDownListLayout : ComboBoxLayout
    {
        protected override string LayoutType
        {
            get
            {
                return "DropDownList";
            }
        }
    }
}
