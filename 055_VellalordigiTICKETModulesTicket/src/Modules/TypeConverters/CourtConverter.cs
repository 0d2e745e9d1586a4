/*
 * Converts between a court and the text of its id. TryConvertFrom turns a court into its CourtId
 * string, and TryConvertTo parses an integer id and looks it up in the default CourtCache.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Utilities.Parsing;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.TypeConverters
{
  internal class CourtConverter : CustomTypeConverter<ICourt>
  {
    public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, ICourt value, out String result)
    {
      result = null;
      if (value != null)
      {
        result = value.CourtId.ToString();
      }
      return result != null;
    }

    public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, String value, out ICourt result)
    {
      result = null;
      Int32 id;
      // Empty or unparsable text leaves result null and returns false. Text such as "12" returns
      // whatever Lookup(12) gives, and returns false if that is null.
      if (!String.IsNullOrEmpty(value) && Parse.TryParse(value, out id))
      {
        result = CourtCache.Default.Lookup(id);
      }
      return result != null;
    }
  }
}
