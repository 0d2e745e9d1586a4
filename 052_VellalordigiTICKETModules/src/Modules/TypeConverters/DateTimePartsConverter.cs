/*
 * Turns a set of separately entered date and time parts, each with its own text and format, into
 * one nullable DateTime, and renders a combined value back as the text of a single part. TryParse
 * walks the parts and parses each through a per-part helper. The numeric helpers first try a plain
 * integer, then an exact parse with the part's format or a default pattern. A part whose text
 * fails to parse leaves its default in place. GetCombineValue returns null when no date can be
 * built, and GetPartFormat picks each part's default pattern from the constants.
 */
namespace Vellalor.digiTICKET.Modules.Modules.TypeConverters
{
  using Utilities;
  using Utilities.Annotations;
  using Utilities.Parsing;
  using Modules.InputElements;
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;

  /// <summary>
  /// <see cref="ITypeConverter&lt;IInputElement&gt;"/> that converts date date parts (i.e. Month, Year, etc.) into a single DateTime value.
  /// </summary>
  public class DateTimePartsConverter : ManyToOneTypeConverterBase<DateTimePart, DateTime?>
  {
    /*=====================================================================================
     * Constants
     *===================================================================================*/
    #region protected

    protected const string DATE_FORMAT = "MM/dd/yyyy";
    protected const string DATE_TIME_SHORT_FORMAT = "MM/dd/yyyy HH:mm";
    protected const string DAY_FORMAT = "dd";
    protected const string HOUR_FORMAT = "HH";
    protected const string MINUTE_FORMAT = "mm";
    protected const string MONTH_FORMAT = "MM";
    protected const string SECOND_FORMAT = "ss";
    /// <summary>
    /// Tick sizes follow DateTime's 100-nanosecond tick: 10,000 per millisecond, 10,000,000 per
    /// second, 600,000,000 per minute, 36,000,000,000 per hour and 864,000,000,000 per day. C#
    /// constants may refer to ones declared later, so the order here does not matter.
    /// </summary>
    private const long TICKS_PER_DAY = TICKS_PER_HOUR * 24;
    private const long TICKS_PER_HOUR = TICKS_PER_MINUTE * 60;
    private const long TICKS_PER_MILLISECOND = 10000;
    private const long TICKS_PER_MINUTE = TICKS_PER_SECOND * 60;
    private const long TICKS_PER_SECOND = TICKS_PER_MILLISECOND * 1000;
    protected const string TIME_SHORT_FORMAT = "HH:mm";
    protected const string YEAR_FORMAT = "yyyy";

    #endregion

    /*=====================================================================================
     * Public Constructors
     *===================================================================================*/
    #region public

    /// <summary>
    /// Creates a new instance of this object given and <paramref name="context"/> and <paramref name="part"/>.
    /// </summary>
    /// <param name="context">The parent <see cref="IInputElement"/> in which this object is associated</param>
    /// <param name="part">The target <see cref="DateTimePart"/>.</param>
    /// <exception cref="ArgumentNullException">
    /// When <paramref name="context"/> is null.
    /// </exception>
    /// <exception cref="ArgumentOutOfRangeException">
    /// When <paramref name="part"/> is not a member of defined <see cref="DateTimePart"/> values.
    /// </exception>
    public DateTimePartsConverter(
      [NotNull] IInputElement context,
      DateTimePart part)
      : base(context, GetPartFormat(part), part)
    {
    }

    #endregion

    /*=====================================================================================
     * Protected Methods
     *===================================================================================*/
    #region protected

    protected virtual string FormatDate(DateTime value)
    {
      // Format is inherited from the base class, and a derived class can override this method to
      // render the combined value differently for its part.
      return value.ToString(Format);
    }

    /// <summary>
    /// Wraps TryParse so that any failure, including parts that give neither a year nor a date,
    /// becomes null rather than an exception.
    /// </summary>
    protected override DateTime? GetCombineValue(IEnumerable<IManyToOnePart<DateTimePart>> parts)
    {
      DateTime temp;

      return (TryParse(parts, out temp))
        ? temp
        : (DateTime?)null;
    }

    /// <summary>
    /// Sealed, so further derived classes change the text only through FormatDate; a null combined
    /// value shows as an empty string.
    /// </summary>
    protected sealed override string GetCurrentPartValue(DateTime? value)
    {
      return (value.HasValue)
        ? FormatDate(value.Value)
        : string.Empty;
    }

    /// <summary>
    /// Year is nullable while month and day default to 1 and the time fields to 0, so a Year part
    /// of 2020 alone gives 1 January 2020 00:00. A part whose text does not parse is skipped
    /// without failing the call.
    /// </summary>
    protected virtual bool TryParse([CanBeNull] IEnumerable<IManyToOnePart<DateTimePart>> parts, out DateTime result)
    {
      bool found = false;
      result = new DateTime();

      if (parts != null)
      {
        int? year = null;
        int month = 1;
        int day = 1;
        int hour = 0;
        int minute = 0;
        int second = 0;
        // Date and DateTimeShort both write here, so the last such part in the sequence wins.
        DateTime? date = null;

        bool success = true;

        foreach (var part in parts)
        {
          switch (part.Part)
          {
            case DateTimePart.Year:
              {
                int result0;
                if (TryParseYear(part.Value, part.Format, out result0))
                {
                  year = result0;
                }

                break;
              }
            case DateTimePart.Month:
              {
                int result0;
                if (TryParseMonth(part.Value, part.Format, out result0))
                {
                  month = result0;
                }

                break;
              }
            case DateTimePart.Day:
              {
                int result0;
                if (TryParseDay(part.Value, part.Format, out result0))
                {
                  day = result0;
                }

                break;
              }
            case DateTimePart.Hour:
              {
                int result0;
                if (TryParseHour(part.Value, part.Format, out result0))
                {
                  hour = result0;
                }

                break;
              }
            case DateTimePart.Minute:
              {
                int result0;
                if (TryParseMinute(part.Value, part.Format, out result0))
                {
                  minute = result0;
                }

                break;
              }
            case DateTimePart.Second:
              {
                int result0;
                if (TryParseMinute(part.Value, part.Format, out result0))
                {
                  second = result0;
                }

                break;
              }
            case DateTimePart.Date:
              {
                DateTime result0;
                if (TryParseDate(part.Value, part.Format, out result0))
                {
                  date = result0;
                }

                break;
              }
            case DateTimePart.DateTimeShort:
              {
                DateTime result0;
                if (TryParseDateTimeShort(part.Value, part.Format, out result0))
                {
                  date = result0;
                }

                break;
              }
            // TimeShort sets hour and minute together and overrides any earlier Hour or Minute
            // part, and a later Hour or Minute part overrides it in turn.
            case DateTimePart.TimeShort:
              {
                int result0;
                int result1;
                if (TryParseTimeShort(part.Value, part.Format, out result0, out result1))
                {
                  hour = result0;
                  minute = result1;
                }

                break;
              }
            default:
              {
                success = false;
                break;
              }
          }

          // An unrecognised Part value stops the loop with success false, so the call returns
          // false even if earlier parts already formed a complete date.
          if (!success)
          {
            break;
          }
        }

        if (success)
        {
          // A parsed year takes precedence over any Date or DateTimeShort part, which is then
          // ignored. An out-of-range combination such as day 31 in month 2 returns false.
          if (year.HasValue)
          {
            try
            {
              result = new DateTime(year.Value, month, day, hour, minute, second);
              found = true;
            }
            catch (ArgumentOutOfRangeException)
            {
            }
          }
          else if (date.HasValue)
          {
            // The time parts are added to whatever time the parsed date already has. For example,
            // DateTimeShort "03/15/2020 10:00" with TimeShort "02:30" gives 12:30 on 15 March
            // 2020, and Date "03/15/2020" with Hour "9" gives 09:00.
            result = date.Value.Add(new TimeSpan(hour, minute, second));
            found = true;
          }
        }
      }

      return found;
    }

    /// <summary>
    /// Converts one part into a tick count for TryParse_NEW to sum, using -1 as the failure value.
    /// Day 5 yields 5 × 864,000,000,000 = 4,320,000,000,000 ticks. Month always returns -1 here
    /// because a month has no fixed length in ticks, and the caller handles it separately.
    /// </summary>
    private bool TryParse(IManyToOnePart<DateTimePart> part, out long result)
    {
      int result0;
      DateTime result1;
      int result2;
      int result3;

      switch (part.Part)
      {
        case DateTimePart.Year:
          result = (TryParseYear(part.Value, part.Format, out result0))
            ? new DateTime(result0, 1, 1).Ticks
            : -1;
          break;
        case DateTimePart.Month:
          result = -1;
          break;
        case DateTimePart.Day:
          result = (TryParseDay(part.Value, part.Format, out result0))
            ? (TICKS_PER_DAY * result0)
            : -1;
          break;
        case DateTimePart.Hour:
          result = (TryParseHour(part.Value, part.Format, out result0))
            ? (TICKS_PER_HOUR * result0)
            : -1;
          break;
        case DateTimePart.Minute:
          result = (TryParseMinute(part.Value, part.Format, out result0))
            ? (TICKS_PER_MINUTE * result0)
            : -1;
          break;
        case DateTimePart.Second:
          result = (TryParseSecond(part.Value, part.Format, out result0))
            ? (TICKS_PER_SECOND * result0)
            : -1;
          break;
        case DateTimePart.Date:
          result = (TryParseDate(part.Value, part.Format, out result1))
            ? result1.Ticks
            : -1;
          break;
        case DateTimePart.TimeShort:
          result = (TryParseTimeShort(part.Value, part.Format, out result2, out result3))
            ? ((TICKS_PER_HOUR * result2) + (TICKS_PER_MINUTE * result3))
            : -1;
          break;
        case DateTimePart.DateTimeShort:
          result = (TryParseDateTimeShort(part.Value, part.Format, out result1))
            ? result1.Ticks
            : -1;
          break;
        default:
          result = -1;
          break;
      }

      return result > -1;
    }

    /// <summary>
    /// Sums the tick counts of all parts into one DateTime, then adds the parsed month count with
    /// AddMonths. Any part that neither converts to ticks nor is a parsable Month fails the call.
    /// </summary>
    protected virtual bool TryParse_NEW([CanBeNull] IEnumerable<IManyToOnePart<DateTimePart>> parts, out DateTime result)
    {
      result = DateTime.MinValue;

      if (parts != null)
      {
        int month = 0;
        long seed = 0;
        var success = true;

        foreach (var part in parts)
        {
          long result0;
          if (TryParse(part, out result0))
          {
            seed += result0;
          }
          else
          {
            int result1;
            if ((part.Part == DateTimePart.Month) && TryParseMonth(part.Value, part.Format, out result1))
            {
              month = result1;
            }
            else
            {
              success = false;
              break;
            }
          }
        }

        if (success)
        {
          var method = new DateTime(seed);

          if (month > 0)
          {
            method = method.AddMonths(month);
          }

          result = method;
        }
      }

      // DateTime.MinValue doubles as the not-found marker, so a total of zero ticks with no month
      // also returns false.
      return result != DateTime.MinValue;
    }

    protected virtual bool TryParseDate([CanBeNull]string value, [CanBeNull]string format, out DateTime result)
    {
      // Exact parse against the given format, or MM/dd/yyyy when format is null; for example,
      // "03/15/2020" gives 15 March 2020 under the default.
      return Parse.TryParseExact(value, format ?? DATE_FORMAT, null, DateTimeStyles.None, out result);
    }

    protected virtual bool TryParseDateTimeShort([CanBeNull]string value, [CanBeNull]string format, out DateTime result)
    {
      // Same as TryParseDate but with MM/dd/yyyy HH:mm as the default, so "03/15/2020 14:30" keeps
      // its time of day.
      return Parse.TryParseExact(value, format ?? DATE_TIME_SHORT_FORMAT, null, DateTimeStyles.None, out result);
    }

    /// <summary>
    /// An integer accepted by Parse.TryParse is returned with no range check here, and the range is
    /// enforced only when TryParse builds the DateTime. Text that the integer parse rejects is
    /// parsed exactly with format or "dd", and its Day is taken.
    /// </summary>
    protected virtual bool TryParseDay([CanBeNull]string value, [CanBeNull]string format, out int result)
    {
      bool found = false;

      if (Parse.TryParse(value, out result))
      {
        found = true;
      }
      else
      {
        DateTime result0;
        if (Parse.TryParseExact(value, format ?? DAY_FORMAT, null, DateTimeStyles.None, out result0))
        {
          result = result0.Day;
          found = true;
        }
      }

      return found;
    }

    /// <summary>
    /// Same two-step parse as TryParseDay, with "HH" as the default pattern and Hour taken from the
    /// result.
    /// </summary>
    protected virtual bool TryParseHour([CanBeNull]string value, [CanBeNull]string format, out int result)
    {
      bool found = false;

      if (Parse.TryParse(value, out result))
      {
        found = true;
      }
      else
      {
        DateTime result0;
        if (Parse.TryParseExact(value, format ?? HOUR_FORMAT, null, DateTimeStyles.None, out result0))
        {
          result = result0.Hour;
          found = true;
        }
      }

      return found;
    }

    /// <summary>
    /// Same two-step parse, with "mm" as the default pattern and Minute taken from the result.
    /// </summary>
    protected virtual bool TryParseMinute([CanBeNull]string value, [CanBeNull]string format, out int result)
    {
      bool found = false;

      if (Parse.TryParse(value, out result))
      {
        found = true;
      }
      else
      {
        DateTime result0;
        if (Parse.TryParseExact(value, format ?? MINUTE_FORMAT, null, DateTimeStyles.None, out result0))
        {
          result = result0.Minute;
          found = true;
        }
      }

      return found;
    }

    /// <summary>
    /// Same two-step parse with "MM"; a value such as 13 passes here and fails later in the
    /// DateTime constructor.
    /// </summary>
    protected virtual bool TryParseMonth([CanBeNull]string value, [CanBeNull]string format, out int result)
    {
      bool found = false;

      if (Parse.TryParse(value, out result))
      {
        found = true;
      }
      else
      {
        DateTime result0;
        if (Parse.TryParseExact(value, format ?? MONTH_FORMAT, null, DateTimeStyles.None, out result0))
        {
          result = result0.Month;
          found = true;
        }
      }

      return found;
    }

    /// <summary>
    /// Same two-step parse, with "ss" as the default pattern and Second taken from the result.
    /// </summary>
    protected virtual bool TryParseSecond([CanBeNull]string value, [CanBeNull]string format, out int result)
    {
      bool found = false;

      if (Parse.TryParse(value, out result))
      {
        found = true;
      }
      else
      {
        DateTime result0;
        if (Parse.TryParseExact(value, format ?? SECOND_FORMAT, null, DateTimeStyles.None, out result0))
        {
          result = result0.Second;
          found = true;
        }
      }

      return found;
    }

    /// <summary>
    /// Parses hour and minute together from one text, so "14:30" gives 14 and 30; both stay 0 on
    /// failure.
    /// </summary>
    protected virtual bool TryParseTimeShort([CanBeNull]string value, [CanBeNull]string format, out int hour, out int minute)
    {
      bool found = false;
      hour = 0;
      minute = 0;

      DateTime result0;
      if (Parse.TryParseExact(value, TIME_SHORT_FORMAT, null, DateTimeStyles.None, out result0))
      {
        hour = result0.Hour;
        minute = result0.Minute;
        found = true;
      }

      return found;
    }

    /// <summary>
    /// Same two-step parse with "yyyy" as the default; the integer goes straight into the DateTime
    /// constructor, which accepts only years 1 to 9999.
    /// </summary>
    protected virtual bool TryParseYear([CanBeNull]string value, [CanBeNull]string format, out int result)
    {
      bool found = false;

      if (Parse.TryParse(value, out result))
      {
        found = true;
      }
      else
      {
        DateTime result0;
        if (Parse.TryParseExact(value, format ?? YEAR_FORMAT, null, DateTimeStyles.None, out result0))
        {
          result = result0.Year;
          found = true;
        }
      }

      return found;
    }

    /// <summary>
    /// Picks the default pattern a part is shown and parsed with. The constructor calls it while
    /// building the base-constructor arguments, so an undefined DateTimePart throws before the base
    /// constructor runs.
    /// </summary>
    private static string GetPartFormat(DateTimePart part)
    {
      string result;
      switch (part)
      {
        case DateTimePart.Year:
          result = YEAR_FORMAT;
          break;
        case DateTimePart.Month:
          result = MONTH_FORMAT;
          break;
        case DateTimePart.Day:
          result = DAY_FORMAT;
          break;
        case DateTimePart.Hour:
          result = HOUR_FORMAT;
          break;
        case DateTimePart.Minute:
          result = MINUTE_FORMAT;
          break;
        case DateTimePart.Second:
          result = SECOND_FORMAT;
          break;
        case DateTimePart.Date:
          result = DATE_FORMAT;
          break;
        case DateTimePart.DateTimeShort:
          result = DATE_TIME_SHORT_FORMAT;
          break;
        case DateTimePart.TimeShort:
          result = TIME_SHORT_FORMAT;
          break;
        default:
          throw new ArgumentOutOfRangeException("part");
      }
      return result;
    }

    #endregion
  }
}
