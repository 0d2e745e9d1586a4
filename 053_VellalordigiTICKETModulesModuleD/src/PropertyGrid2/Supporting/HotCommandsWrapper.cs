/*
 * Holds a Windows Forms control given at construction and exposes it through a read-only Control
 * property.
 */
using System.Windows.Forms;

// ReSharper disable once RedundantNameQualifier
namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2.Supporting
{
	internal class HotCommandsWrapper
	{
		#region Constructors

		public HotCommandsWrapper(Control hotCommandsControl)
		{
			Control = hotCommandsControl;
		}

		#endregion

		#region Public Properties

		public Control Control { get; private set; }

		#endregion
	}
}
