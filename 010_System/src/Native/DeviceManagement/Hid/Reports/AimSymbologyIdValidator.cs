/*
 * Checks AIM symbology identifiers: a ']' prefix, a symbology character and a modifier character.
 * A static table, filled once in the static constructor, maps each known symbology byte to the
 * modifiers it accepts. The overloads go from a byte buffer, to a full prefix, to a symbology and
 * modifier pair, and each one hands off to the next. A '*' entry in the table widens the accepted
 * modifiers to any hex digit 0-9 or A-F. For example, ']','Q','3' passes, ']','Q','7' fails, and
 * ']','z','B' passes through the wildcard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Native.DeviceManagement.Hid.HidCollections;
using System.Native.DeviceManagement.Hid.Headers;

namespace System.Native.DeviceManagement.Hid.Reports {
  using System.Diagnostics;
  using System.Native.DeviceManagement.Hid.Reports;

  internal static class AimSymbologyIdValidator {
    #region Enumerations
    /// <summary>
    /// Each value is the ASCII code of a symbology character. ISBT shares 0x43 with CODE128 and
    /// AZTEC shares 0x7A with MESA, so a lookup of 'C' or 'z' finds the one table entry stored
    /// under that value.
    /// </summary>
    internal enum AIM_ID : byte {
      CODABAR  = 0x46, // F
      CODABLOCK  = 0x4F, // O
      UPC_EAN  = 0x45, // E
      CODE128  = 0x43, // C
      DATAMATRIX  = 0x64, // 'd'
      CODE49  = 0x54, // T
      ISBT  = 0x43, // C
      CODE93  = 0x47, // G
      IATA25  = 0x52, // R
      INT25  = 0x49, // I
      CODE11  = 0x48, // H
      MESA  = 0x7A, // z
      MSI  = 0x4D, // M
      NONBARCODE  = 0x5A, // Z
      OCR = 0x6F, //  'o'
      PDF417 = 0x4C, // L
      AZTEC = 0x7A, // z
      PHARMA = 0x70, // p
      PLESSY = 0x50,   // P
      CODE39 = 0x41, // A
      QR = 0x51,           // Q
      STANDARD25 = 0x53,   // S
      TELEPEN = 0x42, // B
      MAXICODE = 0x55,    // U
      OTHER = 0x58,   // X
      GS1DATABAR = 0x65    // e
    }
    #endregion


    /// <summary>
    /// Assigned only in the static constructor and read by both lookup overloads.
    /// </summary>
    private static readonly IDictionary<AIM_ID, char[]> _SymbologyDictionary;
    /// <summary>
    /// Marks a modifier list that accepts any character IsValidModifier accepts.
    /// </summary>
    private const char ANY_VALID_MODIFIERS = '*';      


    static AimSymbologyIdValidator() {
      var dictionary = new Dictionary<AIM_ID, char[]>();
                                    // none ˅ 
      dictionary.Add(AIM_ID.CODE39,       new[] {'0','1','3','4','5','7'});
      dictionary.Add(AIM_ID.TELEPEN,      new[] {'0','1','2','4'});
      dictionary.Add(AIM_ID.CODE128,      new[] {'0','1','2','4'});
      dictionary.Add(AIM_ID.DATAMATRIX,   new[] {'0','1','2','3','4','5','6'});
      dictionary.Add(AIM_ID.GS1DATABAR, new[] { '0' });
      dictionary.Add(AIM_ID.UPC_EAN,      new[] {'0','1','2','3','4'});
      dictionary.Add(AIM_ID.CODABAR,      new[] {'0','1','2','4'});
      dictionary.Add(AIM_ID.CODE93,       new[] { '0' });
      dictionary.Add(AIM_ID.CODE11,       new[] {'0','1','3'});
      dictionary.Add(AIM_ID.INT25,        new[] {'0','1','3'});
      dictionary.Add(AIM_ID.PDF417,       new[] {'0','1','2','3','4','5'});
      dictionary.Add(AIM_ID.MSI,          new[] { '0', '1' });
      dictionary.Add(AIM_ID.CODABLOCK,    new[] {'0','1','4','5','6'});
      dictionary.Add(AIM_ID.PHARMA,       new[] { '*' });
      dictionary.Add(AIM_ID.PLESSY,       new[] { '0' });
      dictionary.Add(AIM_ID.QR,           new[] {'0','1','2','3','4','5','6'});
      dictionary.Add(AIM_ID.IATA25,       new[] {'0','1', '3'});
      dictionary.Add(AIM_ID.STANDARD25,   new[] { '0' });
      dictionary.Add(AIM_ID.MAXICODE,     new[] {'0','1','2','3'});
      dictionary.Add(AIM_ID.OTHER,        new[] { '*' });
      dictionary.Add(AIM_ID.AZTEC,        new[] { '*' });
      dictionary.Add(AIM_ID.NONBARCODE,   new[] { '*' });
      _SymbologyDictionary = dictionary;
    }

    #region Process Validation
    /// <summary>
    /// Reads the three bytes at startIndex as prefix, symbology and modifier, and widens each byte
    /// directly to a char.
    /// </summary>
    public static bool IsValid(byte[] data, int startIndex) {
      if (data == null)
        throw new ArgumentNullException("data");
      // Three bytes must fit. With a 3-byte buffer only startIndex 0 is allowed, because 1 + 2 >=
      // 3 throws.
      if (startIndex < 0 || startIndex + 2 >= data.Length)
        throw new ArgumentOutOfRangeException("startIndex");

      return IsValid(
        (char)data[startIndex],
        (char)data[startIndex + 1],
        (char)data[startIndex + 2]);
    }

    public static bool IsValid(char prefix, char symbology, char modifier) {
      return prefix == ']' && AimSymbologyIdValidator.IsValid(symbology, modifier);
    }

    /// <summary>
    /// Reports only whether the symbology is in the table and ignores the modifier. The char is
    /// narrowed to its low byte before the lookup.
    /// </summary>
    public static bool IsValid(char symbology) {
      return _SymbologyDictionary.ContainsKey((AIM_ID)((byte)symbology));
    }

    public static bool IsValid(char symbology, char modifier) {
      var result = false;
      char[] modifiers;
      if (_SymbologyDictionary.TryGetValue((AIM_ID)((byte)symbology), out modifiers)) {
        // An exact match is tried first. Otherwise a '*' entry accepts any upper-case hex digit,
        // so for 'z' the modifier 'b' fails and 'B' passes.
        result = modifiers.Contains(modifier) || 
          (modifiers.Contains(ANY_VALID_MODIFIERS) && AimSymbologyIdValidator.IsValidModifier(modifier));                
      }

      return result;
    }

    /// <summary>
    /// Accepts exactly the sixteen characters 0-9 and upper-case A-F. Any other character,
    /// including a lower-case hex letter, returns false.
    /// </summary>
    private static bool IsValidModifier(char value) {
      switch (value) {
        case '0': case '1':   case '2':   case '3':   case '4':   case '5':
        case '6': case '7':   case '8':   case '9':   case 'A':   case 'B':
        case 'C': case 'D':   case 'E':   case 'F': break;
        default: return false;
      }
      return true;
    }
    #endregion
  }
}
