/*
 * Describes a binding as a Source object, an IDataBindingPath into it, a Value, and the converter,
 * parameter and culture used for conversion; source and target types can be read but not set here.
 */
using Vellalor.Activity.digiTICKET.Utilities.Annotations;
using Vellalor.Activity.digiTICKET.Utilities.Binding.DataPaths;
using System;
using System.Globalization;
using Vellalor.Activity.digiTICKET.System.Windows.Data;

namespace Vellalor.Activity.digiTICKET.Utilities.Binding
{
    public interface IDataBinding
    {
        IValueConverter Converter { get; set; }
        object ConverterParameter { get; set; }
        CultureInfo Culture { get; set; }
        IDataBindingPath Path { get; set; }
        object Source { get; set; }
        Type SourceType { get; }
        Type TargetType { get; }
        object Value { get; set; }
    }
}
