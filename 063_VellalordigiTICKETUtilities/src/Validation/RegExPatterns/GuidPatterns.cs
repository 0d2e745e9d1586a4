namespace Vellalor.digiTICKET.Utilities.Validation.RegExPatterns
{
  /// <summary>
  ///   Encapsulates regular expressions used while checking if
  ///   a string is a globally unique identifier (GUID).
  /// </summary>
  public static class GuidPatterns
  {
    /// <summary>
    /// Hyphens and braces are each optional alone, so unbalanced braces and mixed hyphens pass; no
    /// anchors.
    /// </summary>
    public const string GUID = "\\{?[a-fA-F\\d]{8}-?([a-fA-F\\d]{4}-?){3}[a-fA-F\\d]{12}\\}?";
  }
}
