/*
 * Single-object decoder that turns bytes into text with the given encoding, parses the text with a
 * parser from the subclass, and maps the parsed record to the result. Exceptions from parsing or
 * mapping go to ExceptionHandler as expected errors and end in a false return.
 */
using System;
using System.Text;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders {
	public abstract class ParsingDecoder<TDecoder, TDecodedObject> : Decoder<TDecoder, TDecodedObject>
		where TDecoder : class, IDecoder where TDecodedObject : class, IDecodedObject {
		#region ParsingDecoder

		internal abstract TDecodedObject Decode(ParsedRecord parsedRecord);

		internal abstract IParser GetParser();

		#endregion ParsingDecoder

		#region Decoder

		private IParser _Parser;

		/// <summary>
		/// GetParser runs on first access and its result is reused afterwards. A null from
		/// GetParser means it is called again on the next access.
		/// </summary>
		private IParser Parser {
			get {
				if (_Parser == null) {
					_Parser = GetParser();
				}
				return _Parser;
			}
		}

		protected override bool TryDecode(byte[] value, Encoding encoding, out TDecodedObject result) {
			result = null;
			if (value != null && value.Length > 0 && encoding != null) {
				var text = encoding.GetString(value, 0, value.Length);
				try {
					ParsedRecord parsedRecord;
					if (Parser.TryParse(text, out parsedRecord)) {
						result = Decode(parsedRecord);
					}
				}
				catch (Exception ex) {
					Utilities.ExceptionHandler.Handle(ex, Utilities.ErrorImportance.Expected);
				}
			}
			// A null from Decode also counts as failure.
			return result != null;
		}
		#endregion Decoder
	}
}
