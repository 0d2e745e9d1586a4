/*
 * Layout with a settable binding Path and a settable WPF IValueConverter with its converter
 * parameter.
 */
namespace Vellalor.digiTICKET.UserInterface
{
	using Vellalor.digiTICKET.UserInterface.Layouts;
	using Vellalor.digiTICKET.Utilities.Behaviors;

	using System.Windows.Forms;
	using System.Windows.Data;

	public interface IBindableLayout : ILayout
	{
		#region Properties

		string Path
		{
			get;
			set;
		}

		IValueConverter Converter
		{
			get;
			set;
		}

		object ConverterParameter
		{
			get;
			set;
		}
		#endregion
	}
}
