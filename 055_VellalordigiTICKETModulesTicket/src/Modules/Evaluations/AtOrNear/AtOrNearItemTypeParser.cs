/*
 * Maps an input's name to an AtOrNearItemType by matching a regex against the end of the name. It
 * then maps that item type to the AtOrNearItem property it fills and to the CLR type of its value.
 * Parse and ParseProperty call their TryParse and TryParseProperty counterparts and turn a false
 * result into an exception. ParseType and TryParseType each hold their own copy of the same
 * switch. The three lookup tables are static, filled once when the class is first used and never
 * reassigned, so callers share them without any setup or call order.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.CustomDataTypes;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations.AtOrNear {
  public static class AtOrNearItemTypeParser {
    
    /// <summary>
    /// Short suffix keys for _Lookup; each one is also the tail of the PATTERN_ constant with the
    /// same name.
    /// </summary>
    private const string ENUM_AREA = "Area";
    private const string ENUM_CAT1 = "Cat1";
    private const string ENUM_CAT2 = "Cat2";
    private const string ENUM_CAT3 = "Cat3";
    private const string ENUM_CAT4 = "Cat4";
    private const string ENUM_CAT5 = "Cat5";
    private const string ENUM_CITY = "City";
    private const string ENUM_DIR1 = "Dir1";
    private const string ENUM_DIR2 = "Dir2";
    private const string ENUM_NAME = "Name";
    private const string ENUM_NUMBER = "Number";
    private const string ENUM_OCC_CODE = "OccCode";
    private const string ENUM_OCC_NUM = "OccNum";
    private const string ENUM_OTHER = "Other";
    private const string ENUM_STATE = "State";
    private const string ENUM_SUFFIX = "Suffix";
    private const string ENUM_XDIR1 = "XDir1";
    private const string ENUM_XDIR2 = "XDir2";
    private const string ENUM_XNAME = "XName";
    private const string ENUM_XSUFFIX = "XSuffix";
    private const string ENUM_ZIP = "Zip";
    /// <summary>
    /// Each pattern needs the literal AtNear, then at least one word character, then the suffix at
    /// the very end of the name. The match is case-sensitive and is not anchored at the start. For
    /// example "txtAtNearStreetName" matches PATTERN_NAME, while "AtNearName" matches nothing
    /// because \w+ has no character left to take before "Name".
    /// </summary>
    private const string PATTERN_AREA = @"AtNear\w+Area$";
    private const string PATTERN_CAT1 = @"AtNear\w+Cat1$";
    private const string PATTERN_CAT2 = @"AtNear\w+Cat2$";
    private const string PATTERN_CAT3 = @"AtNear\w+Cat3$";
    private const string PATTERN_CAT4 = @"AtNear\w+Cat4$";
    private const string PATTERN_CAT5 = @"AtNear\w+Cat5$";
    private const string PATTERN_CITY = @"AtNear\w+City$";
    private const string PATTERN_DIR1 = @"AtNear\w+Dir1$";
    private const string PATTERN_DIR2 = @"AtNear\w+Dir2$";
    private const string PATTERN_NAME = @"AtNear\w+Name$";
    private const string PATTERN_NUMBER = @"AtNear\w+Number$";
    private const string PATTERN_OCC_CODE = @"AtNear\w+OccCode$";
    private const string PATTERN_OCC_NUM = @"AtNear\w+OccNum$";
    private const string PATTERN_OTHER = @"AtNear\w+Other$";
    private const string PATTERN_STATE = @"AtNear\w+State$";
    private const string PATTERN_SUFFIX = @"AtNear\w+Suffix$";
    private const string PATTERN_XDIR1 = @"AtNear\w+XDir1$";
    private const string PATTERN_XDIR2 = @"AtNear\w+XDir2$";
    private const string PATTERN_XNAME = @"AtNear\w+XName$";
    private const string PATTERN_XSUFFIX = @"AtNear\w+XSuffix$";
    private const string PATTERN_ZIP = @"AtNear\w+Zip$";
    /// <summary>
    /// Property names looked up on AtOrNearItem by reflection in _ItemTypeToProperty. Several
    /// differ from the enum suffix: Cat1 fills Category1, Number fills NumberRanges and Dir1 fills
    /// PreDirection.
    /// </summary>
    private const string PROPERTY_AREA = "Area";
    private const string PROPERTY_CAT1 = "Category1";
    private const string PROPERTY_CAT2 = "Category2";
    private const string PROPERTY_CAT3 = "Category3";
    private const string PROPERTY_CAT4 = "Category4";
    private const string PROPERTY_CAT5 = "Category5";
    private const string PROPERTY_CITY = "City";
    private const string PROPERTY_DIR1 = "PreDirection";
    private const string PROPERTY_DIR2 = "PostDirection";
    private const string PROPERTY_NAME = "Name";
    private const string PROPERTY_NUMBER = "NumberRanges";
    private const string PROPERTY_OCC_CODE = "OccupancyCode";
    private const string PROPERTY_OCC_NUM = "OccupancyNumber";
    private const string PROPERTY_OTHER = "Other";
    private const string PROPERTY_STATE = "State";
    private const string PROPERTY_SUFFIX = "Suffix";
    private const string PROPERTY_XDIR1 = "XPreDirection";
    private const string PROPERTY_XDIR2 = "XPostDirection";
    private const string PROPERTY_XNAME = "XName";
    private const string PROPERTY_XSUFFIX = "XSuffix";
    private const string PROPERTY_ZIP = "ZipCode";
    /// <summary>
    /// Pairs each short suffix with its item type, listing each X-prefixed suffix ahead of its
    /// plain form.
    /// </summary>
    private static KeyValuePair<string, AtOrNearItemType>[] _Lookup = new[] {
      new KeyValuePair<string, AtOrNearItemType> (ENUM_AREA, AtOrNearItemType.Area),
      new KeyValuePair<string, AtOrNearItemType> (ENUM_CAT1, AtOrNearItemType.Category1),
      new KeyValuePair<string, AtOrNearItemType> (ENUM_CAT2, AtOrNearItemType.Category2),
      new KeyValuePair<string, AtOrNearItemType> (ENUM_CAT3, AtOrNearItemType.Category3),
      new KeyValuePair<string, AtOrNearItemType> (ENUM_CAT4, AtOrNearItemType.Category4),
      new KeyValuePair<string, AtOrNearItemType> (ENUM_CAT5, AtOrNearItemType.Category5),
      new KeyValuePair<string, AtOrNearItemType> (ENUM_CITY, AtOrNearItemType.City),
      new KeyValuePair<string, AtOrNearItemType> (ENUM_XDIR1, AtOrNearItemType.XPreDirection),
      new KeyValuePair<string, AtOrNearItemType> (ENUM_DIR1, AtOrNearItemType.PreDirection),
      new KeyValuePair<string, AtOrNearItemType> (ENUM_XDIR2, AtOrNearItemType.XPostDirection),
      new KeyValuePair<string, AtOrNearItemType> (ENUM_DIR2, AtOrNearItemType.PostDirection),
      new KeyValuePair<string, AtOrNearItemType> (ENUM_XNAME, AtOrNearItemType.XName),
      new KeyValuePair<string, AtOrNearItemType> (ENUM_NAME, AtOrNearItemType.Name),
      new KeyValuePair<string, AtOrNearItemType> (ENUM_NUMBER, AtOrNearItemType.NumberRange),
      new KeyValuePair<string, AtOrNearItemType> (ENUM_OCC_CODE, AtOrNearItemType.OccupancyCode),
      new KeyValuePair<string, AtOrNearItemType> (ENUM_OCC_NUM, AtOrNearItemType.OccupancyNumber),
      new KeyValuePair<string, AtOrNearItemType> (ENUM_OTHER, AtOrNearItemType.Other),
      new KeyValuePair<string, AtOrNearItemType> (ENUM_STATE, AtOrNearItemType.State),
      new KeyValuePair<string, AtOrNearItemType> (ENUM_XSUFFIX, AtOrNearItemType.XSuffix),
      new KeyValuePair<string, AtOrNearItemType> (ENUM_SUFFIX, AtOrNearItemType.Suffix),
      new KeyValuePair<string, AtOrNearItemType> (ENUM_ZIP, AtOrNearItemType.ZipCode)
    };
    /// <summary>
    /// TryParse searches this table with TryGetFirst. The XDir1/Dir1, XDir2/Dir2, XName/Name and
    /// XSuffix/Suffix pairs overlap: "AtNearCrossXName" satisfies both the XName and Name patterns
    /// because \w+ can absorb the X. Which type comes back therefore rests on which entry
    /// TryGetFirst reaches first, and each X form is added here before its plain form.
    /// </summary>
    private static IDictionary<string, AtOrNearItemType> _PatternToItemType = new Dictionary<string, AtOrNearItemType>() {
      { PATTERN_AREA, AtOrNearItemType.Area },
      { PATTERN_CAT1, AtOrNearItemType.Category1 },
      { PATTERN_CAT2, AtOrNearItemType.Category2 },
      { PATTERN_CAT3, AtOrNearItemType.Category3 },
      { PATTERN_CAT4, AtOrNearItemType.Category4 },
      { PATTERN_CAT5, AtOrNearItemType.Category5 },
      { PATTERN_CITY, AtOrNearItemType.City },
      { PATTERN_XDIR1, AtOrNearItemType.XPreDirection },
      { PATTERN_DIR1, AtOrNearItemType.PreDirection },
      { PATTERN_XDIR2, AtOrNearItemType.XPostDirection },
      { PATTERN_DIR2, AtOrNearItemType.PostDirection },
      { PATTERN_XNAME, AtOrNearItemType.XName },
      { PATTERN_NAME, AtOrNearItemType.Name },
      { PATTERN_NUMBER, AtOrNearItemType.NumberRange },
      { PATTERN_OCC_CODE, AtOrNearItemType.OccupancyCode },
      { PATTERN_OCC_NUM, AtOrNearItemType.OccupancyNumber },
      { PATTERN_OTHER, AtOrNearItemType.Other },
      { PATTERN_STATE, AtOrNearItemType.State },
      { PATTERN_XSUFFIX, AtOrNearItemType.XSuffix },
      { PATTERN_SUFFIX, AtOrNearItemType.Suffix },
      { PATTERN_ZIP, AtOrNearItemType.ZipCode }
    };
    /// <summary>
    /// Resolved once at type initialization. GetProperty yields null when AtOrNearItem has no
    /// public property of that name, and such a null is stored as the value. That is why
    /// ParseProperty checks the found value as well as the lookup result.
    /// </summary>
    private static IDictionary<AtOrNearItemType, PropertyInfo> _ItemTypeToProperty = new Dictionary<AtOrNearItemType, PropertyInfo>() {
      { AtOrNearItemType.Area, typeof(AtOrNearItem).GetProperty(PROPERTY_AREA) },
      { AtOrNearItemType.Category1, typeof(AtOrNearItem).GetProperty(PROPERTY_CAT1) },
      { AtOrNearItemType.Category2, typeof(AtOrNearItem).GetProperty(PROPERTY_CAT2) },
      { AtOrNearItemType.Category3, typeof(AtOrNearItem).GetProperty(PROPERTY_CAT3) },
      { AtOrNearItemType.Category4, typeof(AtOrNearItem).GetProperty(PROPERTY_CAT4) },
      { AtOrNearItemType.Category5, typeof(AtOrNearItem).GetProperty(PROPERTY_CAT5) },
      { AtOrNearItemType.City, typeof(AtOrNearItem).GetProperty(PROPERTY_CITY) },
      { AtOrNearItemType.XPreDirection, typeof(AtOrNearItem).GetProperty(PROPERTY_XDIR1) },
      { AtOrNearItemType.PreDirection, typeof(AtOrNearItem).GetProperty(PROPERTY_DIR1) },
      { AtOrNearItemType.XPostDirection, typeof(AtOrNearItem).GetProperty(PROPERTY_XDIR2) },
      { AtOrNearItemType.PostDirection, typeof(AtOrNearItem).GetProperty(PROPERTY_DIR2) },
      { AtOrNearItemType.XName, typeof(AtOrNearItem).GetProperty(PROPERTY_XNAME) },
      { AtOrNearItemType.Name, typeof(AtOrNearItem).GetProperty(PROPERTY_NAME) },
      { AtOrNearItemType.NumberRange, typeof(AtOrNearItem).GetProperty(PROPERTY_NUMBER) },
      { AtOrNearItemType.OccupancyCode, typeof(AtOrNearItem).GetProperty(PROPERTY_OCC_CODE) },
      { AtOrNearItemType.OccupancyNumber, typeof(AtOrNearItem).GetProperty(PROPERTY_OCC_NUM) },
      { AtOrNearItemType.Other, typeof(AtOrNearItem).GetProperty(PROPERTY_OTHER) },
      { AtOrNearItemType.State, typeof(AtOrNearItem).GetProperty(PROPERTY_STATE) },
      { AtOrNearItemType.XSuffix, typeof(AtOrNearItem).GetProperty(PROPERTY_XSUFFIX) },
      { AtOrNearItemType.Suffix, typeof(AtOrNearItem).GetProperty(PROPERTY_SUFFIX) },
      { AtOrNearItemType.ZipCode, typeof(AtOrNearItem).GetProperty(PROPERTY_ZIP) }
    };

    /// <summary>
    /// Parses the <param name="input"/> for its related <see cref="AtOrNearItemType"/> value.
    /// </summary>
    /// <param name="input">The input info to parse.</param>
    /// <exception cref="ArgumentNullException"><paramref name="input"/> is <see langword="null"/>.</exception>
    /// <exception cref="FormatException">Unable to determine an <see cref="AtOrNearItemType"/> for the given input.</exception>
    public static AtOrNearItemType Parse([NotNull]IInputInfo input) {
      // Hands the input's Name to the string overload, so the same regex rules apply.
      return Parse(input.Name);
    }

    /// <summary>
    /// Parses the <param name="input"/> for its related <see cref="AtOrNearItemType"/> value.
    /// </summary>
    /// <param name="input">The input of name to parse.</param>
    /// <exception cref="ArgumentNullException"><paramref name="input"/> is <see langword="null"/>.</exception>
    /// <exception cref="FormatException">Unable to determine an <see cref="AtOrNearItemType"/> for the given input.</exception>
    public static AtOrNearItemType Parse([NotNull]string input) {
      // Only null is rejected here; an empty string passes this check, then fails in TryParse and
      // ends in FormatException.
      if (input == null)
        throw new ArgumentNullException("input");

      AtOrNearItemType result;

      // result is only meaningful when TryParse returns true; on failure it holds Category1, which
      // must not be returned.
      if (!TryParse(input, out result))
        throw new FormatException("Unrecognized AtOrNearItemType");

      return result;
    }

    /// <summary>
    /// Gets <see cref="AtOrNearItem"/> property which corresponds to the give <param name="itemType"/>.
    /// </summary>
    /// <param name="itemType">The item type to find a corresponding property for.</param>
    /// <exception cref="InvalidOperationException">Unable to locate property for the specified item type.</exception>
    public static PropertyInfo ParseProperty(AtOrNearItemType itemType) {
      PropertyInfo result;

      // Both conditions are needed, because TryParseProperty reports true for any item type in the
      // table even when reflection found no property.
      if (!TryParseProperty(itemType, out result) || result == null)
        throw new InvalidOperationException(string.Format("Unable to locate property for '{0}'", itemType));

      return result;
    }

    /// <summary>
    /// Returns the CLR type which relates to the given <see cref="AtOrNearItemType"/> value.
    /// </summary>
    /// <param name="itemType">The <see cref="AtOrNearItemType"/> to base the type parsing off of.</param>
    public static Type ParseType(AtOrNearItemType itemType) {
      // Categories and State carry a parameter value, NumberRange carries a collection of ranges,
      // and the other fourteen item types carry plain strings. TryParseType repeats this mapping,
      // so the two switches must be changed together.
      switch (itemType) {
        case AtOrNearItemType.Category1:
        case AtOrNearItemType.Category2:
        case AtOrNearItemType.Category3:
        case AtOrNearItemType.Category4:
        case AtOrNearItemType.Category5:
        case AtOrNearItemType.State:
          return typeof(IParameter);

        case AtOrNearItemType.NumberRange:
          return typeof(NumberRangeCollection);

        case AtOrNearItemType.PreDirection:
        case AtOrNearItemType.Name:
        case AtOrNearItemType.Suffix:
        case AtOrNearItemType.PostDirection:
        case AtOrNearItemType.OccupancyCode:
        case AtOrNearItemType.OccupancyNumber:
        case AtOrNearItemType.XPreDirection:
        case AtOrNearItemType.XName:
        case AtOrNearItemType.XSuffix:
        case AtOrNearItemType.XPostDirection:
        case AtOrNearItemType.Area:
        case AtOrNearItemType.Other:
        case AtOrNearItemType.City:
        case AtOrNearItemType.ZipCode:
          return typeof(string);
      }

      // Reached only for values outside the cases above, such as an integer cast to the enum.
      throw new ArgumentOutOfRangeException("itemType");
    }

    /// <summary>
    /// Returns the CLR type which relates to the given <see cref="AtOrNearItemType"/> value.
    /// </summary>
    /// <param name="itemType">The <see cref="AtOrNearItemType"/> to base the type parsing off of.</param>
    /// <param name="result">When this method returns, it contains the found type, otherwise <see langword="null"/>.</param>
    /// <returns><see langword="true"/> if parsing succeeded; otherwise, <see langword="false"/>.</returns>
    public static bool TryParseType(AtOrNearItemType itemType, out Type result) {
      // Starts as null, so a value not listed below leaves it null and the method returns false
      // instead of throwing.
      result = null;

      switch (itemType) {
        case AtOrNearItemType.Category1:
        case AtOrNearItemType.Category2:
        case AtOrNearItemType.Category3:
        case AtOrNearItemType.Category4:
        case AtOrNearItemType.Category5:
        case AtOrNearItemType.State:
          result = typeof(IParameter);
          break;

        case AtOrNearItemType.NumberRange:
          result = typeof(NumberRangeCollection);
          break;

        case AtOrNearItemType.PreDirection:
        case AtOrNearItemType.Name:
        case AtOrNearItemType.Suffix:
        case AtOrNearItemType.PostDirection:
        case AtOrNearItemType.OccupancyCode:
        case AtOrNearItemType.OccupancyNumber:
        case AtOrNearItemType.XPreDirection:
        case AtOrNearItemType.XName:
        case AtOrNearItemType.XSuffix:
        case AtOrNearItemType.XPostDirection:
        case AtOrNearItemType.Area:
        case AtOrNearItemType.Other:
        case AtOrNearItemType.City:
        case AtOrNearItemType.ZipCode:
          result = typeof(string);
          break;
      }

      // Success means one of the cases assigned a type.
      return result != null;
    }

    /// <summary>
    /// Parses the <paramref name="input"/> for its related <see cref="AtOrNearItemType"/> value.
    /// </summary>
    /// <param name="input">The input info to parse.</param>
    /// <param name="result">When this method returns, it contains the found enum value, otherwise <see cref="AtOrNearItemType.Category1"/>.</param>
    /// <returns>True if parsing was successful.</returns>
    public static bool TryParse(IInputInfo input, out AtOrNearItemType result) {
      // Category1 is assigned first because an out parameter must be set on every path, including
      // the early false for a null input.
      result = AtOrNearItemType.Category1;
      return input != null && TryParse(input.Name, out result);
    }

    /// <summary>
    /// Parses the <paramref name="input"/> for its related <see cref="AtOrNearItemType"/> value.
    /// </summary>
    /// <param name="input">The input info name to parse.</param>
    /// <param name="result">When this method returns, it contains the found enum value, otherwise <see cref="AtOrNearItemType.Category1"/>.</param>
    /// <returns>True if parsing was successful.</returns>
    public static bool TryParse(string input, out AtOrNearItemType result) {
      // On failure the result is Category1, the same default as the IInputInfo overload.
      result = AtOrNearItemType.Category1;

      // Null or empty names skip the regex scan and return false.
      if (!string.IsNullOrEmpty(input)) {
        KeyValuePair<string, AtOrNearItemType> lookup;
        // Each pattern key is tested with Regex.IsMatch. The static Regex methods keep a cache of
        // parsed patterns, so repeated calls don't parse the same pattern again.
        if (_PatternToItemType.TryGetFirst(x => Regex.IsMatch(input, x.Key), out lookup)) {
          result = lookup.Value;
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Gets <see cref="AtOrNearItem"/> property which corresponds to the give <param name="itemType"/>.
    /// </summary>
    /// <param name="itemType">The item type to find a corresponding property for.</param>
    /// <param name="result">When this method returns, it contains the found property, otherwise <see langword="null"/>.</param>
    public static bool TryParseProperty(AtOrNearItemType itemType, out PropertyInfo result) {
      // Returns true for every item type in the table, even when its stored PropertyInfo is null.
      // For a type missing from the table it returns false and result is null.
      return _ItemTypeToProperty.TryGetValue(itemType, out result);
    }
  }
}
