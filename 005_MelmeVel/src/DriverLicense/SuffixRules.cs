using System;

namespace DriverLicense
{
    /// <summary>
    /// Name words that are not names: generation suffixes and, unless IncludePrefixes is false,
    /// titles.
    /// </summary>
    internal static class SuffixRules
    {
        private static readonly string[] Suffixes = { "JR", "SR", "I", "II", "III", "IV", "V", "2ND", "3RD", "4TH", "ESQ" };
        private static readonly string[] Prefixes = { "MR", "MRS", "MS", "DR", "REV" };

        internal static bool IsSuffixOrTitle(string Word, bool IncludePrefixes = true)
        {
            if (string.IsNullOrEmpty(Word))
                return false;
            Word = Word.Trim().TrimEnd('.').ToUpperInvariant();
            return Array.IndexOf(Suffixes, Word) > -1 || (IncludePrefixes && Array.IndexOf(Prefixes, Word) > -1);
        }
    }
}
