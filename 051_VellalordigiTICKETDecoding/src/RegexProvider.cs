using System;
using System.Text.RegularExpressions;
using Vellalor.digiTICKET.Utilities.Caching;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding {
	/// <summary>
	/// Although derived from a caching base, both overrides build a new Regex on every call, so
	/// nothing is reused between calls.
	/// </summary>
	internal class RegexProvider : CachedItemProviderBase<String, RegexOptions, Regex> {
		protected override bool TryCreateItem(String key1, RegexOptions key2, out Regex result) {
			result = new Regex(key1, key2);
			return true;
		}

		public override bool TryGetItem(String key1, RegexOptions key2, out Regex result) {
			result = new Regex(key1, key2);
			return true;
		}

		/// <summary>
		/// Gets the shared instance of a class that provides <see cref="Regex" /> instances for a given pattern.
		/// </summary>
		public static IAssociatedItemProvider<String, RegexOptions, Regex> Default {
			get {
				return global::Vellalor.digiTICKET.Decoding.RegexProvider._Default;
			}
		}

		/// <summary>
		/// One shared instance serves all callers through Default.
		/// </summary>
		static readonly IAssociatedItemProvider<String, RegexOptions, Regex> _Default = new RegexProvider();
	}
}
