/*
 * Abstract base for menued user controls that enter data; subclasses must implement IsReadOnly,
 * and TabControl is a settable reference with no further behavior here.
 */
using Vellalor.digiTICKET.Controls.MenuedControl;

namespace Vellalor.digiTICKET.Controls
{
	public abstract class DataEntryControlBase : MenuedUserControlBase
	{
		#region properties/events
		
		public abstract bool IsReadOnly { get; set; }

		public NotifyingTabControl TabControl { get; set; }

		#endregion properties/events

		#region constructors/destructors

		protected DataEntryControlBase()
		{ }

		#endregion constructors/destructors
	}
}
