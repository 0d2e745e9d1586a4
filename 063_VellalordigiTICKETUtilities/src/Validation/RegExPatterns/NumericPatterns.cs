/*
 * Matches a signed integer or decimal such as -3, 4. or .5, with no exponent.
 */
namespace Vellalor.digiTICKET.Utilities.Validation.RegExPatterns
{
  public static class NumericPatterns
  {
    public const string INT_OR_DECIMAL = "[+-]?(?:\\d+\\.?\\d*|\\d*\\.?\\d+)";
  }
}
