/*
 * Supplies the layout-view coercer for Windows Forms controls, building a ControlCoercer for each
 * given layout view object.
 */
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.UserInterface.Coercion.EntityCoercers;
using Vellalor.digiTICKET.UserInterface.Coercion.EntityCoercers.Controls;
using Vellalor.digiTICKET.UserInterface.Components.Stores;

namespace Vellalor.digiTICKET.UserInterface.Components.LayoutViewSynchronizers
{
	public class ControlSynchronizer<TView> : LayoutViewSynchronizer<TView>
		where TView : Control, ILayoutView, IExtensibleObject<TView>
	{
		protected override IEntityCoercer<TView> CreateLayoutViewCoercer(object layoutView)
		{
			// The coercer is keyed on the object's runtime type, which can be narrower than TView.
			return new ControlCoercer<TView>(layoutView.GetType());
		}
	}
}
