/*
 * Consumes a string from the front, field by field. Every Eat method reads from the start of the
 * shared ParseData and replaces it with the unread rest, so the order of calls must follow the
 * order of the fields in the data. EatNextValue takes a fixed width that may stop early at a
 * delimiter and then trims the value. The other methods take one or two characters and return them
 * as a char, a digit, a byte code or a 16-bit value.
 */
using System;
using System.Linq;
using System.Text;

using Microsoft.VisualBasic;

namespace App
{
  class FieldParser
  {
    #region Fields

    /// <summary>
    /// String value of track data.
    /// </summary>
    /// <remarks>
    /// Parsing methods will individually strip off characters, so they can't be moved or removed, etc. Therefore, all access members have been marked "protected friend".
    /// </remarks>
    protected internal string ParseData;

    #endregion

    #region Constructors

    protected internal FieldParser()
    {
    }

    protected internal FieldParser(string TrackData)
    {
      ParseData = TrackData;
    }

    #endregion

    #region MemberAccess

    /// <summary>
    /// Returns the remaining number of unparsed characters.
    /// </summary>
    protected internal int Length => ParseData.Length;

    #endregion

    #region Methods

    protected internal string EatNextValue(int Length, TrimStyles TrimStyle = TrimStyles.TrimBoth)
    {
      string Result = this.EatNextValue(Length, null, TrimStyle);
      return Result;
    }

    /// <summary>
    /// The width is capped at what remains, and null is returned when nothing is left or Length is
    /// not positive. The delimiter is searched for only within that width. When it is found, the
    /// value stops before it, and the character at the delimiter position is also consumed.
    /// Example: ParseData "AB,CD", Length 5 and Delimiter "," find index 2, return "AB" and leave
    /// "CD".
    /// </summary>
    protected internal string EatNextValue(int Length, string Delimiter, TrimStyles TrimStyle = TrimStyles.TrimBoth)
    {
      string Result;

      int IndexValue = -1;
      Length = Math.Min(Length, this.ParseData.Length);

      if (Length <= 0)
        return null;

      if (!String.IsNullOrEmpty(Delimiter))
      {
        IndexValue = this.ParseData.IndexOf(Delimiter, 0, Length, StringComparison.Ordinal);
        if (IndexValue > -1)
          Length = IndexValue;
      }

      string Cur = Strings.Left(this.ParseData, Length);
      if (IndexValue > -1)
        this.ParseData = this.ParseData.Substring(IndexValue + 1);
      else
        this.ParseData = this.ParseData.Substring(Length);

      // TrimStyles.TrimNone falls to the default case and returns the text untouched.
      switch (TrimStyle)
      {
        case TrimStyles.TrimEnd:
          Result = Cur.TrimEnd();
          break;
        case TrimStyles.TrimBoth:
          Result = Cur.Trim();
          break;
        default:
          Result = Cur;
          break;
      }

      return Result;
    }

    protected internal char EatChar()
    {
      char Result;

      var Cur = ParseData[0];
      this.ParseData = ParseData.Substring(1);

      Result = Cur;
      return Result;
    }

    protected internal string EatChars(int Count)
    {
      string Result;

      var Cur = Strings.Left(ParseData, Count);
      this.ParseData = ParseData.Substring(Count);

      Result = Cur;
      return Result;
    }

    protected internal byte EatDigit()
    {
      byte Result;

      byte Cur = byte.Parse(ParseData[0].ToString());
      this.ParseData = ParseData.Substring(1);

      Result = Cur;
      return Result;
    }

    protected internal byte EatByte()
    {
      byte Result;

      // The checked cast throws OverflowException when the character code is above 255.
      byte Cur = checked((byte)Strings.Asc(ParseData[0]));
      this.ParseData = ParseData.Substring(1);

      Result = Cur;
      return Result;
    }

    protected internal ushort EatUInt16()
    {
      ushort Result;

      // Two characters are encoded with Encoding.Default and read in machine byte order. For the
      // characters 0x01 and 0x02 on a little-endian machine, the result is 513.
      ushort Cur = BitConverter.ToUInt16((System.Text.Encoding.Default.GetBytes(ParseData.ToCharArray(0,2))),0);
      this.ParseData = ParseData.Substring(2);

      Result = Cur;
      return Result;
    }

    #endregion

    #region Types

    protected internal enum TrimStyles
    {
      TrimNone = 0,
      TrimEnd = 1,
      TrimBoth = 3
    }

    #endregion
  }
}
