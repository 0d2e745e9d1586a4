/*
 * Layout that carries a settable, non-generic ItemsSource sequence.
 */
namespace Vellalor.digiTICKET.UserInterface
{
	using System.Collections;

	public interface IItemsSourceLayout : ILayout
	{
		#region Properties

		IEnumerable ItemsSource
		{
			get;
			set;
		}

		#endregion
	}
}
