/*
 * Maps a format name to the type of a TypeConverter for DateTime values. Only four exact,
 * case-sensitive names are recognised; any other name, including null, yields false and a null
 * type. Each recognised name selects a private subclass that hands a .NET date pattern to
 * FormatTypeConverter. That base class formats values to strings through a composite format and
 * parses strings back with ParseExact, both in the invariant culture.
 */
using System;
using System.ComponentModel;
using System.Globalization;


namespace Vellalor.digiTICKET.Controls.PropertyGrid2
{

  internal class FormattingTypeConverter
  {

    /// <summary>
    /// A null or unknown format falls to the switch's default branch, so the method returns false
    /// with result null.
    /// </summary>
    public static bool TryGetTypeConverterType(string format, out Type result)
    {

      if (!FormattingDateTime.TryGetType(format, out result))
      { result = null; }

      return result != null;
    }


    private abstract class FormatTypeConverter : TypeConverter
    {
      private string _Format;
      private string _Pattern;


      protected FormatTypeConverter(string format)
      {
        _Pattern = format;
        // The doubled braces become literal braces. For example, the pattern "MM/yyyy" produces
        // "{0:MM/yyyy}", which string.Format applies to the value in ConvertTo.
        _Format = String.Format(CultureInfo.InvariantCulture, "{{0:{0}}}", format);
      }


      /// <summary>
      /// Strings are accepted as a source; ConvertFrom parses them with the same pattern used
      /// for display.
      /// </summary>
      public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
      {
        return sourceType == typeof(string)
            || base.CanConvertFrom(context, sourceType);
      }

      public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
      {
        string text = value as string;
        // Leading and trailing spaces are trimmed first. ParseExact throws a FormatException when
        // the text does not match the pattern exactly.
        if (text != null) { return DateTime.ParseExact(text.Trim(), _Pattern, CultureInfo.InvariantCulture); }
        return base.ConvertFrom(context, culture, value);
      }

      public override object ConvertTo(ITypeDescriptorContext context,
        System.Globalization.CultureInfo culture,
        object value, Type destinationType)
      {
        // Any target type other than string throws. The culture argument is ignored in favour of
        // the invariant culture, and a null value formats as an empty string.
        if (destinationType != typeof(string)) { throw new NotSupportedException(); }

        return string.Format(CultureInfo.InvariantCulture, _Format, value);
      }

    }


    /// <summary>
    /// This static class determines the converter that is returned by a given DateTime format
    /// string.
    /// </summary>
    private static class FormattingDateTime
    {
      /// <summary>
      /// The first two names are lookup keys only. Their converters pass the lowercase "dd" and
      /// "yyyy" patterns instead, while the last two names are used as both key and pattern.
      /// </summary>
      private const string MMDDYYYY = "MMDDYYYY";
      private const string MM_DD_YYYY = "MM/DD/yyyy";
      private const string MM_YYYY = "MM/yyyy";
      private const string M_YYYY = "M/yyyy";


      public static bool TryGetType(string format, out Type result)
      {
        switch (format)
        {
          case MMDDYYYY: { result = typeof(FormatMMDDYYYY); } break;
          case MM_DD_YYYY: { result = typeof(FormatMM_DD_YYYY); } break;
          case MM_YYYY: { result = typeof(FormatMM_YYYY); } break;
          case M_YYYY: { result = typeof(FormatM_YYYY); } break;
          default: { result = null; } break;
        }
        return result != null;
      }


      private class FormatMMDDYYYY : FormatTypeConverter
      {
        public FormatMMDDYYYY()
          : base("MMddyyyy")
        { }
      }

      private class FormatMM_DD_YYYY : FormatTypeConverter
      {
        public FormatMM_DD_YYYY()
          : base("MM/dd/yyyy")
        { }
      }

      private class FormatMM_YYYY : FormatTypeConverter
      {
        public FormatMM_YYYY()
          : base(MM_YYYY)
        { }
      }

      private class FormatM_YYYY : FormatTypeConverter
      {
        public FormatM_YYYY()
          : base(M_YYYY)
        { }
      }
    }


  }
}
