using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders
{
	/// <summary>
	/// Represents a strongly typed collection of elements map used to parse a string input and generate a collection of <see cref="IParsedValue"/> enumerated by the type <typeparamref name="TParsedValueKey"/>.
	/// </summary> 
	public abstract class ParserBase<TElementMap, TParsedValueKey> : CollectionBase<TElementMap>, IParser<TParsedValueKey>
		where TElementMap : IElementMap
		where TParsedValueKey : struct, IConvertible
	{
		/// <summary>
		/// Attempts to create a new <see cref="IReadOnlyDictionary{TKey,TValue}"/> with keys from <typeparamref name="TParsedValueKey"/> and values from <see cref="IParsedValue"/> by parsing a specified <paramref name="value"/>.
		/// </summary>
		/// <param name="value">The value to be parsed for <see cref="IParsedValue"/>.</param>
		/// <param name="result">When this method returns, contains the <see cref="ReadOnlyDictionary{TKey,TValue}"/> of <typeparamref name="TParsedValueKey"/> and <see cref="IParsedValue"/> parsed out of <paramref name="value"/>, if a match was found; <see langword="null"/> otherwise.</param>
		public abstract bool TryGetItem(string value, out IReadOnlyDictionary<TParsedValueKey, IParsedValue> result);
		
		/// <summary>
		/// Non-generic entry point; a non-string value throws on the cast, while null reaches the
		/// typed TryGetItem unchanged.
		/// </summary>
		bool IAssociatedItemProvider.TryGetItem(object value, out object result)
		{
			IReadOnlyDictionary<TParsedValueKey, IParsedValue> item;
			result = TryGetItem((string)value, out item) ? item : null;

			return result != null;
		}

		/// <summary>
		/// Same forwarding as the untyped overload, but the result keeps its dictionary type.
		/// </summary>
		bool IAssociatedItemProvider<IReadOnlyDictionary<TParsedValueKey, IParsedValue>>.TryGetItem(object value, out IReadOnlyDictionary<TParsedValueKey, IParsedValue> result)
		{
			return TryGetItem((string)value, out result);
		}

		/// <summary>
		/// Generates a new key value of <typeparamref name="TParsedValueKey"/> for the <see cref="ParserBase{TElementMap,TParsedValueKey}"/> using a specified name <paramref name="value"/>.
		/// </summary>
		/// <param name="value">A <see cref="string"/> representing the key name.</param>
		/// <returns>A <typeparamref name="TParsedValueKey"/> transformed from <paramref name="value"/>.</returns>
		protected TParsedValueKey GetKey(string value)
		{
			// Case-insensitive enum lookup, so "platenumber" maps to PlateNumber; an unknown name
			// throws ArgumentException rather than returning a default.
			return (TParsedValueKey)Enum.Parse(typeof(TParsedValueKey), value, true);
		}
	}
}
