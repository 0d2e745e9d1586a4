/*
 * Regular expression fragments for dates and times, meant to be concatenated. None carries ^ or $,
 * so a caller adds anchors to match a whole string.
 */
namespace Vellalor.digiTICKET.Utilities.Validation.RegExPatterns
{
  /// <summary>
  ///   Encapsulates regular expressions used while checking if
  ///   a string is of a valid date/time format.
  /// </summary>
  public static class DateTimePatterns
  {
    #region Dates

    /// <summary>
    /// A 1 suffix means no leading zero and a 2 suffix means exactly two digits: matched whole,
    /// DAY1 takes 7 but not 07, and DAY2 takes 07 but not 7.
    /// </summary>
    public const string DAY1 = "([1-9]|[12][0-9]|3[01])";
    public const string DAY2 = "(0[1-9]|[12][0-9]|3[01])";
    public const string DAY1_OR_DAY2 = "(0?[1-9]|[12][0-9]|3[01])";

    public const string MONTH1 = "([1-9]|1[012])";
    public const string MONTH2 = "(0[1-9]|1[012])";
    public const string MONTH1_OR_MONTH2 = "(0?[1-9]|1[012])";

    /// <summary>
    /// Accepts years 1800 to 2199; the century group is non-capturing, so it adds no group number.
    /// </summary>
    public const string YEAR4 = "(?:18|19|20|21)\\d\\d";

    public const string DATE_DELIMITER = "[-/]";
    public const string DATE_DELIMITER_OPTIONAL = "[-/]?";

    /// <summary>
    /// With no delimiters and optional leading zeros the split can be ambiguous: digits 112 before
    /// the year read as month 1, day 12 or month 11, day 2, and the engine keeps month 1.
    /// </summary>
    public const string MMDDYYYY = "(0?[1-9]|1[012])(0?[1-9]|[12][0-9]|3[01])" + YEAR4;
    /// <summary>
    /// Each delimiter is optional on its own, so 12-31 followed directly by the year also matches;
    /// only MM_DD_YYYY requires both.
    /// </summary>
    public const string MMDDYYYY_OR_MM_DD_YYYY = "(0?[1-9]|1[012])" + DATE_DELIMITER_OPTIONAL + "(0?[1-9]|[12][0-9]|3[01])" + DATE_DELIMITER_OPTIONAL + YEAR4;
    public const string MM_DD_YYYY = "(0?[1-9]|1[012])" + DATE_DELIMITER + "(0?[1-9]|[12][0-9]|3[01])" + DATE_DELIMITER + YEAR4;

    public const string YYYYMMDD = YEAR4 + "(0?[1-9]|1[012])(0?[1-9]|[12][0-9]|3[01])";
    public const string YYYYMMDD_OR_YYYY_MM_DD = YEAR4 + DATE_DELIMITER_OPTIONAL + "(0?[1-9]|1[012])" + DATE_DELIMITER_OPTIONAL + "(0?[1-9]|[12][0-9]|3[01])";
    public const string YYYY_MM_DD = YEAR4 + DATE_DELIMITER + "(0?[1-9]|1[012])" + DATE_DELIMITER + "(0?[1-9]|[12][0-9]|3[01])";

    #endregion

    #region Times

    public const string TIME_DELIMITER = "[:]";
    /// <summary>
    /// Optional single whitespace, so 9:30PM and 9:30 PM both match once joined.
    /// </summary>
    public const string TIME_AM_PM_DELIMITER = "\\s?";
    
    public const string DATE_TIME_DELIMITER = "[T -]";

    /// <summary>
    /// These accept 0 to 23; HOUR2_24 needs two digits, and the middle one takes both 7 and 07.
    /// </summary>
    public const string HOUR1_24 = "([0-9]|1[0-9]|2[0-3])";
    public const string HOUR1_OR_HOUR2_24 = "(0?[0-9]|1[0-9]|2[0-3])";
    public const string HOUR2_24 = "(0[0-9]|1[0-9]|2[0-3])";

    /// <summary>
    /// Same split as hours, over 0 to 59; MINUTE2 has no capturing group, unlike the other two.
    /// </summary>
    public const string MINUTE1 = "([0-9]|[1-5][0-9])";
    public const string MINUTE1_OR_MINUTE2 = "([0-9]|[0-5][0-9])";
    public const string MINUTE2 = "[0-5][0-9]";

    public const string SECOND1 = "([0-9]|[1-5][0-9])";
    public const string SECOND1_OR_SECOND2 = "([0-9]|[0-5][0-9])";
    public const string SECOND2 = "[0-5][0-9]";

    /// <summary>
    /// Uppercase only, unless the caller matches with IgnoreCase.
    /// </summary>
    public const string A_OR_P = "[AP]";
    public const string AM_OR_PM = "[AP]M";

    /// <summary>
    /// One to four fractional digits with no decimal point; the caller adds an escaped dot.
    /// </summary>
    public const string SECONDS_FRACTION1 = "\\d";
    public const string SECONDS_FRACTION2 = "\\d\\d";
    public const string SECONDS_FRACTION3 = "\\d\\d\\d";
    public const string SECONDS_FRACTION4 = "\\d\\d\\d\\d";

    #endregion
  }
}
