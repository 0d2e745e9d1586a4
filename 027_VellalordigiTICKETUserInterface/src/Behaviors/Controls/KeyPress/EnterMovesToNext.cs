/*
 * Attaches a key-press handler so that pressing Enter in the associated control moves focus to the
 * next selectable control, and clicks that control if it is a button. When the associated control
 * changes, the handler is moved from the old control to the new one before the base class is
 * notified.
 */
namespace Vellalor.digiTICKET.UserInterface.Behaviors.Controls.KeyPress
{
	using Vellalor.digiTICKET.Utilities.Behaviors;

	using System.Diagnostics.CodeAnalysis;
	using System.Diagnostics.Contracts;
	using System.ServiceModel;
	using System.Windows.Forms;

	public class EnterMovesToNext<TControl> : Behavior<TControl> where TControl : Control, IExtensibleObject<TControl>
	{
		#region Methods

		protected override void OnAssociatedObjectChanged(TControl oldValue, TControl newValue)
		{
			if (oldValue != null)
			{
				oldValue.KeyPress -= OnKeyPress;
			}

			if (newValue != null)
			{
				newValue.KeyPress += OnKeyPress;
			}

			base.OnAssociatedObjectChanged(oldValue, newValue);
		}

		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification="Event handler.")]
		private static void OnKeyPress(object sender, KeyPressEventArgs e)
		{
			if (!e.Handled)
			{
				const char carriageReturn = '\r';
				if (e.KeyChar == carriageReturn)
				{
					// e.Handled is set only when a next control exists and accepts focus.
					// Otherwise the Enter key passes on unchanged.
					var next = FocusManager.GetNextSelectableControl(true);
					if (next != null && next.Focus())
					{
						e.Handled = true;
						var nextAsButton = next as Button;
						if (nextAsButton != null)
							nextAsButton.PerformClick();
					}
				}
			}
		}

		#endregion
	}
}
