/*
 * Turns a support page controller into a WinForms tab page. It asks the controller for its view
 * using the context given at construction, wraps that view in a new tab page titled with the
 * controller's title, and docks the view to fill the page. Both interface entry points cast their
 * argument and forward to the typed TryGetItem, so all three give the same result.
 */
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Support.Controllers;
using Vellalor.digiTICKET.Utilities.Providers;

using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Mvc.Support
{
	internal class SupportPageItemProvider
		: IAssociatedItemProvider<ISupportPageController, TabPage>
		, IAssociatedItemProvider
	{
		private readonly ViewContext _Context;

		public SupportPageItemProvider(ViewContext context)
		{
			_Context = context;
		}

		bool IAssociatedItemProvider.TryGetItem(object value, out object result)
		{
			if (TryGetItem((ISupportPageController)value, out var itemResult))
			{
				result = itemResult;

				return true;
			}
			else
			{
				result = null;

				return false;
			}
		}

		/// <summary>
		/// Fails with a null result when the controller is null or yields no view. The final return
		/// is reached only in that case, so it returns false.
		/// </summary>
		public bool TryGetItem(ISupportPageController value, out TabPage result)
		{
			result = null;

			if (value != null && value.TryGetOrCreateView(_Context, out var view))
			{
				result = ComponentProvider.Default.CreateComponent<TabPage>();

				result.Text = value.Title;

				result.TabIndex = 0;

				view.Dock = DockStyle.Fill;

				result.Controls.Add(view);

				return true;
			}

			return result != null;
		}

		bool IAssociatedItemProvider<TabPage>.TryGetItem(object value, out TabPage result)
		{
			return TryGetItem((ISupportPageController)value, out result);
		}
	}
}
