/*
 * Extension methods that read one typed value out of a parsed record keyed by TKey, leaving the
 * conversion to the stored IParsedValue. Each one returns false and leaves the out value at its
 * default when the key is absent or the conversion fails.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders
{
	internal static class ParsedRecordExtends
	{
		public static bool TryGetParsedValue<TKey>([NotNull] this IReadOnlyDictionary<TKey, IParsedValue> source, TKey key, out string result)
		{
			if (source == null) { throw new ArgumentNullException(nameof(source)); }
			result = null;
			// The && short-circuits, so the value's own conversion runs only when the key exists,
			// and the preset null still gives a defined output on a miss.
			return source.TryGetValue(key, out IParsedValue value) && value.TryGetValue(out result);
		}
		public static bool TryGetParsedValue<TKey>([NotNull] this IReadOnlyDictionary<TKey, IParsedValue> source, TKey key, out int result)
		{
			if (source == null) { throw new ArgumentNullException(nameof(source)); }
			result = 0;
			return source.TryGetValue(key, out IParsedValue value) && value.TryGetValue(out result);
		}
		public static bool TryGetParsedValue<TKey>([NotNull] this IReadOnlyDictionary<TKey, IParsedValue> source, TKey key, out byte[] result)
		{
			if (source == null) { throw new ArgumentNullException(nameof(source)); }
			result = null;
			// Only strings whose length is a multiple of four reach the Base64 decoder: a
			// 6-character string returns false, while an 8-character one is decoded. An empty
			// string passes (0 % 4 == 0) and decodes to an empty, non-null array, so the method
			// returns true.
			if (source.TryGetValue(key, out IParsedValue value) && value.TryGetValue(out string temp) && 0 == temp.Length % 4)
			{
				result = Convert.FromBase64String(temp);
			}
			return null != result;
		}
		public static bool TryGetParsedValue<TKey>([NotNull] this IReadOnlyDictionary<TKey, IParsedValue> source, TKey key, out DateTime result)
		{
			if (source == null) { throw new ArgumentNullException(nameof(source)); }
			result = default(DateTime);
			return source.TryGetValue(key, out IParsedValue value) && value.TryGetValue(out result);
		}
		public static bool TryGetParsedValue<TKey>([NotNull] this IReadOnlyDictionary<TKey, IParsedValue> source, TKey key, string format, out DateTime result)
		{
			if (source == null) { throw new ArgumentNullException(nameof(source)); }
			result = default(DateTime);
			// The format string is passed unchanged to the parsed value, which does the date
			// conversion.
			return source.TryGetValue(key, out IParsedValue value) && value.TryGetValue(format, out result);
		}
	}
}
