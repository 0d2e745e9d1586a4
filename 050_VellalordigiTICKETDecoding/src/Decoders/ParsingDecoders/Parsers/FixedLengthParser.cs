using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers
{
	/// <summary>
	/// Represents a strongly typed collections of elements used to parse a fixed length string input generate a collection of <see cref="IParsedValue"/> keyed by the type <typeparamref name="TParsedValueKey"/>.
	/// </summary>
	public class FixedLengthParser<TParsedValueKey> : ParserBase<IFixedLengthElementMap, TParsedValueKey>, IOrderedParser<TParsedValueKey>
		where TParsedValueKey : struct, IConvertible
	{

		/// <summary>
		/// int.MinValue marks the total as not yet computed, so it is summed lazily from the
		/// element lengths.
		/// </summary>
		private int _TotalLength;

		public int TotalLength
		{
			get
			{
				EnsureTotalLength();
				return _TotalLength;
			}
			set
			{
				_TotalLength = value;
			}
		}




		/// <summary>
		/// Leaving the total unset lets it be derived later, e.g. elements of length 7, 10 and 4
		/// give 21.
		/// </summary>
		public FixedLengthParser() : this(int.MinValue) { }

		public FixedLengthParser(int totalLength)
		{
			_TotalLength = totalLength;
		}

		public void Add(TParsedValueKey key, int index, int length, ElementType elementType)
		{
			Add(new FixedLengthElementMap(key.ToString(CultureInfo.InvariantCulture), index, length, elementType));
		}

		/// <summary>
		/// Reads each capturing element's characters into the record; fails on any other length,
		/// or when a <see cref="ElementType.Required"/> element is blank.
		/// </summary>
		public override bool TryGetItem(string value, out IReadOnlyDictionary<TParsedValueKey, IParsedValue> result)
		{
			result = null;
			if (value == null || !Supports(value)) { return false; }

			var record = new ParsedRecord<TParsedValueKey>(this);
			foreach (var item in this.Where(x => x.IsCapturing))
			{
				var text = value.Substring(item.Index, item.Length);
				if (item.ElementType == ElementType.Required && string.IsNullOrWhiteSpace(text)) { return false; }
				record[GetKey(item.DecodedName)].SetValue(text);
			}
			result = record;
			return true;
		}

		private void EnsureTotalLength()
		{
			//Use a flag/marker to avoid unnecessary looping
			if (_TotalLength == int.MinValue)
			{
				// Computed once; elements added after the first read of TotalLength are not
				// counted.
				_TotalLength = this.Sum(x => x.Length);
			}
		}

		private bool Supports(string value)
		{
			var length = value.Length;
			// Input must match the total length exactly; a longer or shorter string is not
			// supported.
			return length == TotalLength;
		}

	}
}
