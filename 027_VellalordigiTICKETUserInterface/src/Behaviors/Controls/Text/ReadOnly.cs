/*
 * Declares a behavior for TextBoxBase controls that holds one boolean field, _OriginalValue, and
 * defines no methods of its own.
 */
namespace Vellalor.digiTICKET.UserInterface.Behaviors.Controls.Text
{
	using Vellalor.digiTICKET.Utilities;
	using Vellalor.digiTICKET.Utilities.Behaviors;

	using System.Diagnostics.Contracts;
	using System.ServiceModel;
	using System.Windows.Forms;

	public class ReadOnly<TOwner> : Behavior<TOwner> where TOwner : TextBoxBase, IExtensibleObject<TOwner>
	{
		#region Fields

		private bool _OriginalValue;

		#endregion
	}
}
