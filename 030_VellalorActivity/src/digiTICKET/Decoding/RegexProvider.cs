/*
 * Supplies Regex instances keyed by pattern and options. Both the creation and the lookup
 * overrides build a new Regex from the two keys and report success, and Default holds one shared
 * provider.
 */
using Vellalor.Activity.digiTICKET.Utilities.Caching;
using Vellalor.Activity.digiTICKET.Utilities.Providers;
using System.Text.RegularExpressions;

namespace Vellalor.Activity.digiTICKET.Decoding
{
    internal class RegexProvider : CachedItemProviderBase<string, RegexOptions, Regex>
    {
        protected override bool TryCreateItem(string key1, RegexOptions key2, out Regex result)
        {
            // An invalid pattern makes the Regex constructor throw, so failure shows up as an
            // exception rather than as a false return.
            result = new Regex(key1, key2);
            return true;
        }

        public override bool TryGetItem(string key1, RegexOptions key2, out Regex result)
        {
            result = new Regex(key1, key2);
            return true;
        }

        public static IAssociatedItemProvider<string, RegexOptions, Regex> Default { get { return _Default; } }
        private static IAssociatedItemProvider<string, RegexOptions, Regex> _Default = new RegexProvider();
    }
}
