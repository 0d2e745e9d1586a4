/*
 * Two TryConvert overrides of CustomTypeConverter<IOrdinance> map between an ordinance and a
 * string. Each returns true only when its out result is non-null.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.TypeConverters
{
  /// <summary>
  /// Turns an ordinance into its OrdinanceId text and back through OrdinanceCache.Default.
  /// </summary>
  internal class OrdinanceConverter : CustomTypeConverter<IOrdinance>
  {
    public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, IOrdinance value, out String result)
    {
      // A null ordinance, or one whose OrdinanceId is null, gives a null result and so returns
      // false.
      result = value != null ? value.OrdinanceId : null;
      return result != null;
    }

    public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, String value, out IOrdinance result)
    {
      // A null result from Lookup makes the method return false.
      result = OrdinanceCache.Default.Lookup(value);
      return result != null;
    }
  }
}
