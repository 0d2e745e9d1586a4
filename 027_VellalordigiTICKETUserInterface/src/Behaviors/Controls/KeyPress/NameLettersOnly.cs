/*
 * Narrows the LettersOnly behavior to name characters. The constructor sets Value to a pattern
 * allowing lowercase or uppercase letters, a hyphen or an apostrophe.
 */
namespace Vellalor.digiTICKET.UserInterface.Behaviors.Controls.KeyPress
{
	using System.ServiceModel;
	using System.Windows.Forms;

	public class NameLettersOnly<TControl> : LettersOnly<TControl> where TControl : Control, IExtensibleObject<TControl>
	{
		#region Constants

		internal const string NAME_PATTERN = @"\p{Ll}|\p{Lu}|[\-']";

		#endregion

		#region Constructors

		public NameLettersOnly()
		{
			Value = NAME_PATTERN;
		}

		#endregion
	}
}
