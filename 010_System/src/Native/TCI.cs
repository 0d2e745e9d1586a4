namespace System.Native {
  /// <summary>
  /// Source selectors for TranslateCharsetInfo. SRCLOCALE is 0x1000, and the others count up from
  /// one.
  /// </summary>
  public enum TCI : uint {
    SRCCHARSET = 1,
    SRCCODEPAGE = 2,
    SRCFONTSIG = 3,
    SRCLOCALE = 0x1000
  }
}
