/*
 * Holds a settable WPF value converter and the parameter to pass it.
 */
using System.Windows.Data;

namespace Vellalor.digiTICKET.Utilities.Converters
{
  public interface IValueConvertible
  {
    IValueConverter Converter { get; set; }
    object ConverterParameter { get; set; }
  }
}
