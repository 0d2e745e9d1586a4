/*
 * Splits a pipe-separated string into fields and converts the leading fields into typed values,
 * returned as a KeyValuePair, a Tuple or separate out parameters. Each typed overload splits the
 * text and checks that there are enough fields. It then hands each field in order to the shared
 * Parse.TryParse converter and stops at the first one that fails. The throwing Parse overloads
 * wrap the matching TryParse and turn a false result into a FormatException that names the input.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Parsing;

namespace Vellalor.digiTICKET.Modules.Modules
{
  public static class PipeParser
  {
    /// <summary>
    /// A null input is treated as empty, so it yields one empty field instead of throwing; for
    /// example "a||b" yields three fields with an empty middle one.
    /// </summary>
    public static String[] Parse(String value)
    {
      return (value ?? String.Empty).Split('|');
    }

    /// <summary>
    /// Throws FormatException when the input has fewer than two fields or either field fails to
    /// convert; fields after the second are ignored.
    /// </summary>
    public static KeyValuePair<T1, T2> Parse<T1, T2>(String value)
    {
      KeyValuePair<T1, T2> result;

      if (!TryParse(value, out result))
        throw new FormatException(String.Format(CultureInfo.InvariantCulture, "Unable to parse '{0}'", value));

      return result;
    }

    public static Tuple<T1, T2, T3> Parse<T1, T2, T3>(String value)
    {
      Tuple<T1, T2, T3> result;

      if (!TryParse(value, out result))
        throw new FormatException(String.Format(CultureInfo.InvariantCulture, "Unable to parse '{0}'", value));

      return result;
    }

    public static Tuple<T1, T2, T3, T4> Parse<T1, T2, T3, T4>(String value)
    {
      Tuple<T1, T2, T3, T4> result;

      if (!TryParse(value, out result))
        throw new FormatException(String.Format(CultureInfo.InvariantCulture, "Unable to parse '{0}'", value));

      return result;
    }

    /// <summary>
    /// Needs at least two fields and converts only the first two, so "5|7|x" splits into three
    /// fields of which only "5" and "7" are converted. Null or empty input gives one field and
    /// fails.
    /// </summary>
    public static Boolean TryParse<T1, T2>(String value, out KeyValuePair<T1, T2> result)
    {
      String[] values = Parse(value);
      T1 res1;
      T2 res2;

      if (values.Length >= 2 && Vellalor.digiTICKET.Utilities.Parsing.Parse.TryParse(values[0], out res1) && Vellalor.digiTICKET.Utilities.Parsing.Parse.TryParse(values[1], out res2))
      {
        result = new KeyValuePair<T1, T2>(res1, res2);

        return true;
      }

      result = default(KeyValuePair<T1, T2>);
      return false;
    }

    public static Boolean TryParse<T1, T2>(String value, out T1 result1, out T2 result2)
    {
      String[] values = (value ?? String.Empty).Split('|');

      // Both out values are kept only when every conversion succeeds; a failed or short-circuited
      // conversion can leave one unassigned, so both are reset to default below.
      if (values.Length >= 2 && Vellalor.digiTICKET.Utilities.Parsing.Parse.TryParse(values[0], out result1) && Vellalor.digiTICKET.Utilities.Parsing.Parse.TryParse(values[1], out result2))
        return true;

      result1 = default(T1);
      result2 = default(T2);
      return false;
    }

    /// <summary>
    /// Tuple is a reference type, so result stays null unless all three fields convert, and the
    /// null check serves as the success flag.
    /// </summary>
    public static Boolean TryParse<T1, T2, T3>(String value, out Tuple<T1, T2, T3> result)
    {
      result = null;
      String[] values = (value ?? String.Empty).Split('|');
      T1 res1;
      T2 res2;
      T3 res3;

      if (values.Length >= 3 && Vellalor.digiTICKET.Utilities.Parsing.Parse.TryParse(values[0], out res1) && Vellalor.digiTICKET.Utilities.Parsing.Parse.TryParse(values[1], out res2) && Vellalor.digiTICKET.Utilities.Parsing.Parse.TryParse(values[2], out res3))
        result = new Tuple<T1, T2, T3>(res1, res2, res3);

      return result != null;
    }

    public static Boolean TryParse<T1, T2, T3>(String value, out T1 result1, out T2 result2, out T3 result3)
    {
      String[] values = (value ?? String.Empty).Split('|');

      if (values.Length >= 3 && Vellalor.digiTICKET.Utilities.Parsing.Parse.TryParse(values[0], out result1) && Vellalor.digiTICKET.Utilities.Parsing.Parse.TryParse(values[1], out result2) && Vellalor.digiTICKET.Utilities.Parsing.Parse.TryParse(values[2], out result3))
        return true;

      result1 = default(T1);
      result2 = default(T2);
      result3 = default(T3);
      return false;
    }

    public static Boolean TryParse<T1, T2, T3, T4>(String value, out Tuple<T1, T2, T3, T4> result)
    {
      result = null;
      String[] values = (value ?? String.Empty).Split('|');
      T1 res1;
      T2 res2;
      T3 res3;
      T4 res4;

      if (values.Length >= 4 && Vellalor.digiTICKET.Utilities.Parsing.Parse.TryParse(values[0], out res1) && Vellalor.digiTICKET.Utilities.Parsing.Parse.TryParse(values[1], out res2) && Vellalor.digiTICKET.Utilities.Parsing.Parse.TryParse(values[2], out res3) && Vellalor.digiTICKET.Utilities.Parsing.Parse.TryParse(values[3], out res4))
        result = new Tuple<T1, T2, T3, T4>(res1, res2, res3, res4);

      return result != null;
    }

    public static Boolean TryParse<T1, T2, T3, T4>(String value, out T1 result1, out T2 result2, out T3 result3, out T4 result4)
    {
      String[] values = (value ?? String.Empty).Split('|');

      // On any failure all four outputs are reset to default, so a failed call does not hand back
      // a mix of converted and default values.
      if (values.Length >= 4 && Vellalor.digiTICKET.Utilities.Parsing.Parse.TryParse(values[0], out result1) && Vellalor.digiTICKET.Utilities.Parsing.Parse.TryParse(values[1], out result2) && Vellalor.digiTICKET.Utilities.Parsing.Parse.TryParse(values[2], out result3) && Vellalor.digiTICKET.Utilities.Parsing.Parse.TryParse(values[3], out result4))
        return true;

      result1 = default(T1);
      result2 = default(T2);
      result3 = default(T3);
      result4 = default(T4);
      return false;
    }
  }
}
