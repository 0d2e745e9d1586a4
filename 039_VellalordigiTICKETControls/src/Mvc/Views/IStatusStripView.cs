/*
 * View side that receives the entries of its status strip as an untyped sequence.
 */
using System.Collections;

namespace Vellalor.digiTICKET.Controls.Mvc.Views
{
	public interface IStatusStripView
	{
		IEnumerable StatusStripItemsSource { get; set; }
	}
}
