/*
 * Multi-object counterpart to the single-object parsing decoder. It decodes bytes into text,
 * parses the text with a parser from the subclass that is cached after first use, and lets the
 * subclass turn the parsed record into any number of decoded objects. Exceptions raised while
 * parsing or mapping are passed on as expected errors.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders {
	public abstract class ParsingDecoder<TDecoder> : Decoder<TDecoder> where TDecoder : class, IDecoder {
		#region ParsingDecoder

		internal abstract IEnumerable<IDecodedObject> Decode(ParsedRecord parsedRecord);

		internal abstract IParser GetParser();

		#endregion ParsingDecoder

		#region Decoder

		private IParser _Parser;
		private IParser Parser {
			get {
				if (_Parser == null) {
					_Parser = GetParser();
				}
				return _Parser;
			}
		}

		protected override bool TryDecode(byte[] value, Encoding encoding, out IEnumerable<IDecodedObject> result) {
			result = null;
			if (value != null && value.Length > 0 && encoding != null) {
				var text = encoding.GetString(value, 0, value.Length);
				try {
					ParsedRecord parsedRecord;
					if (Parser.TryParse(text, out parsedRecord)) {
						result = Decode(parsedRecord);
					}
				} catch (System.Exception ex) {
					ExceptionHandler.Handle(ex, ErrorImportance.Expected);
				}
			}
			// An empty sequence returns false even though result still holds it. Any() enumerates
			// the sequence once.
			return result != null && result.Any();
		}
		#endregion Decoder
	}
}
