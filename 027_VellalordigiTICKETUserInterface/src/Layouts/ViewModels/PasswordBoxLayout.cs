/*
 * Text box layout registered under the XML alias "PasswordBox", with the same string as its layout
 * type.
 */
namespace Vellalor.digiTICKET.UserInterface.Layouts.ViewModels
{
	using Vellalor.digiTICKET.Utilities.Xml;

	[XmlAlias("PasswordBox")]
	public class PasswordBoxLayout : TextBoxLayout
	{
		#region Properties

		[System.Diagnostics.Contracts.Pure]
		protected override string LayoutType
		{
			get
			{
				return "PasswordBox";
			}
		}

		#endregion
	}
}
