/*
 * Provides the layout suspend and resume hooks that the items-source base class needs, for any
 * WinForms Control, by calling the control's own SuspendLayout and ResumeLayout.
 */
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	internal abstract class ControlItemsSourceAdapterBase<TComponent> : ItemsSourceAdapterBase<TComponent>
		where TComponent : Control
	{
		protected override void ResumeLayout(TComponent component, bool performLayout)
		{
			component.ResumeLayout(performLayout);
		}

		protected override void SuspendLayout(TComponent component)
		{
			component.SuspendLayout();
		}
	}
}
