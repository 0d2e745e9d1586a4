/*
 * View side that lets a controller place a header control into the hosting view.
 */
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Mvc.Views
{
	public interface IHeaderView
	{
		Control Header { get; set; }
	}
}
