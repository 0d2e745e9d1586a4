/*
 * Control provider for layout components that creates a new ExtensibleCheckBox for each call to
 * CreateControl. Its override of ApplyLayoutSpecificProperties is empty, so no layout-specific
 * settings are copied onto the check box.
 */
namespace Vellalor.digiTICKET.UserInterface.Layouts.Views
{
	using Vellalor.digiTICKET.Controls.Extensible;
	using Vellalor.digiTICKET.UserInterface.Components;
	using Vellalor.digiTICKET.UserInterface.Layouts.ViewModels;

	using System.Diagnostics.Contracts;

	public class CheckBoxProvider : ControlProvider<ExtensibleCheckBox>
	{
		#region Methods

		[System.Diagnostics.Contracts.Pure]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="1", Justification="Validated on key line.")]
		protected override void ApplyLayoutSpecificProperties(ILayoutComponent value, ExtensibleCheckBox control)
		{
		}

		[Pure]
		protected override ExtensibleCheckBox CreateControl()
		{
			return new ExtensibleCheckBox();
		}

		#endregion
	}
}
