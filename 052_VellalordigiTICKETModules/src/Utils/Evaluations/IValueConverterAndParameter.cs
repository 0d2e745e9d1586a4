using System.Windows.Data;

namespace Vellalor.digiTICKET.Modules.Utils.Evaluations
{
    /// <summary>
    /// Groups a WPF value converter with the parameter passed to it, so both travel together
    /// wherever a conversion is applied.
    /// </summary>
    public interface IValueConverterAndParameter
    {
        /// <summary>
        /// Gets the converter.
        /// </summary>
        /// <value>
        /// The converter.
        /// </value>
        IValueConverter Converter { get; }

        /// <summary>
        /// Gets the converter parameter.
        /// </summary>
        /// <value>
        /// The converter parameter.
        /// </value>
        object ConverterParameter { get; }
    }
}
