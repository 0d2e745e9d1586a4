/*
 * View side that receives the entries of its toolbar as an untyped sequence.
 */
using System.Collections;

namespace Vellalor.digiTICKET.Controls.Mvc.Views
{
	public interface IToolBarView
	{
		IEnumerable ToolBarItemsSource { get; set; }
	}
}
