namespace Vellalor.digiTICKET.Utilities.Localization
{
  /// <summary>
  /// Wraps a built-in text as the value for the current culture; no translation table is loaded.
  /// </summary>
  public static class Translator
  {
    public static ILocalized<string> Localize(string text)
    {
      return new Localized<string>(text);
    }
  }
}
