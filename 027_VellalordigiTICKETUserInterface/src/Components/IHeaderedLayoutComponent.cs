/*
 * Layout component whose layout has a header, exposing that layout and a header view.
 */
namespace Vellalor.digiTICKET.UserInterface.Components
{
	public interface IHeaderedLayoutComponent : ILayoutComponent
	{
		#region Properties

		IHeaderedLayout Layout
		{
			get;
		}

		object HeaderView
		{
			get;
		}

		#endregion
	}
}
