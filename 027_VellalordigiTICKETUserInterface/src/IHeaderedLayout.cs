/*
 * Layout that carries a settable Header string.
 */
namespace Vellalor.digiTICKET.UserInterface
{
	public interface IHeaderedLayout : ILayout
	{
		#region Properties

		string Header
		{
			get;
			set;
		}

		#endregion
	}
}
