/*
 * Binds a command adapter to a Windows Forms control through the base class's hooks. The control's
 * Click event triggers the command, and its Enabled property and EnabledChanged event carry the
 * enabled state.
 */
namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	using System;
	using System.Windows.Forms;

	internal class ControlCommandingAdapter<TControl> : CommandingAdapterBase<TControl> where TControl : Control
	{
		protected override void CommandHandlerAdd(TControl component, EventHandler handler)
		{
			component.Click += handler;
		}

		protected override void CommandHandlerRemove(TControl component, EventHandler handler)
		{
			component.Click -= handler;
		}

		protected override void EnabledChangedHandlerAdd(TControl component, EventHandler handler)
		{
			component.EnabledChanged += handler;
		}

		protected override void EnabledChangedHandlerRemove(TControl component, EventHandler handler)
		{
			component.EnabledChanged -= handler;
		}

		protected override Boolean EnabledGet(TControl component)
		{
			return component.Enabled;
		}

		protected override void EnabledSet(TControl component, Boolean value)
		{
			// Writes to a disposed control are dropped without error.
			if (!component.IsDisposed)
			{
				component.Enabled = value;
			}
		}

		protected override string GetText(TControl component)
		{
			// A disposed control yields an empty string instead of reading Text.
			return component.IsDisposed
				? String.Empty
				: component.Text;
		}
	}
}
