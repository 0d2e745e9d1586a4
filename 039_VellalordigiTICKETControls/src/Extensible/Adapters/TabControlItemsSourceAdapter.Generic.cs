/*
 * Supplies a TabControlItemsAdapter so that the control-based items-source adapter can keep a
 * TabControl's tab pages in step with a source.
 */
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Adapters;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	internal class TabControlItemsSourceAdapter<TComponent> : ControlItemsSourceAdapterBase<TComponent>
		where TComponent : TabControl
	{
		protected override IItemsAdapter CreateItemsAdapter(TComponent component)
		{
			return new TabControlItemsAdapter<TComponent>();
		}
	}
}
