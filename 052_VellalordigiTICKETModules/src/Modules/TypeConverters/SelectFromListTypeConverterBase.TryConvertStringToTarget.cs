using System;
using System.ComponentModel;
using System.Globalization;

namespace Vellalor.digiTICKET.Modules.Modules.TypeConverters
{
    internal abstract partial class SelectFromListTypeConverterBase
    {
        /// <summary>
        /// Converts a list entry's text to the target type.
        /// </summary>
        protected abstract Boolean TryConvertStringToTarget(ITypeDescriptorContext context, CultureInfo culture, String value, out Object result);
    }
}
