/*
 * Maps visual controllers to the WinForms controls they create by asking each controller for its
 * view through a ViewContext. The non-generic provider takes the context on each call and exposes
 * a shared default instance. The generic provider stores a context at construction and returns
 * views typed as TView.
 */
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Utilities.Providers;

using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Providers
{
	public class ViewItemProvider
		: AssociatedItemProviderBase<IVisualController, ViewContext, Control>
	{
		protected override bool TryGetValue(IVisualController value, ViewContext context, out Control result)
		{
			// Null is returned when the controller is null or produces no view.
			result = value != null && value.TryGetOrCreateView(context, out var controlResult) ? controlResult : null;

			return result != null;
		}

		private static ViewItemProvider _Default = new ViewItemProvider();

		public static IAssociatedItemProvider<IVisualController, Control> Default
		{
			get
			{
				return _Default;
			}
		}
	}

	public class ViewItemProvider<TView>
		: AssociatedItemProviderBase<IVisualController<TView>, ViewContext, TView>
		where TView : Control
	{
		private readonly ViewContext _Context;

		public ViewItemProvider(ViewContext context)
		{
			_Context = context;
		}

		protected override bool TryGetValue(object[] value, out TView result)
		{
			result = default(TView);

			// Succeeds directly when the arguments are exactly one IVisualController<TView> whose
			// view the stored context yields. Any other argument shape, or a controller with no
			// view, falls back to the base implementation.
			return !(value == null
				|| value.Length != 1
				|| !(value[0] is IVisualController<TView> visualController)
				|| !TryGetValue(visualController, _Context, out result))
				|| base.TryGetValue(value, out result);
		}

		protected override bool TryGetValue(IVisualController<TView> controller, ViewContext context, out TView result)
		{
			result = controller != null && controller.TryGetOrCreateView(context, out var controllerResult)
					? controllerResult
					: default(TView);

			return result != null;
		}
	}
}
