/*
 * Headered, valued layout for a CheckBox, aliased "CheckBox" through XmlAlias.
 */
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.Layouts.ViewModels
{
	[XmlAlias("CheckBox")]
	public class CheckBoxLayout : HeaderedValuedLayout<CheckBox>
	{
	}
}
