/*
 * Builds a WinForms Label whose text is the layout's Header, used as header view.
 */
using System.Windows.Forms;

namespace Vellalor.digiTICKET.UserInterface.Layouts.HeaderViewProviders
{
	public class LabelHeaderViewProvider : HeaderViewProvider<Label>
	{
		protected override Label CreateHeaderView(IHeaderedLayout value)
		{
			return new Label
			{
				Text = value.Header,
			};
		}
	}
}
