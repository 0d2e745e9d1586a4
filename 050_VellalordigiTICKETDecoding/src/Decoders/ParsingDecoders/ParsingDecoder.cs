/*
 * Turns raw bytes into a decoded object in three steps. The given encoding converts the bytes to
 * text, a parser obtained once from the subclass turns the text into a field-keyed record, and the
 * subclass's Decode builds the object from that record. Null or empty bytes, or a null encoding,
 * give false without parsing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders {
    public abstract class ParsingDecoder<TDecoder, TParsedValueKey, TDecodedObject> : Decoder<TDecoder, TDecodedObject> where TDecoder : class, IDecoder where TParsedValueKey : struct, IConvertible where TDecodedObject : class, IDecodedObject {
        /// <summary>
        /// Filled on first access through Parser and reused for every later decode. If GetParser
        /// returns null, it is asked again on the next access.
        /// </summary>
        private IParser<TParsedValueKey> _Parser;

        protected abstract TDecodedObject Decode(IReadOnlyDictionary<TParsedValueKey, IParsedValue> parsedRecord);

        protected abstract IParser<TParsedValueKey> GetParser();

        private IParser<TParsedValueKey> Parser {
            get { 
                EnsureParser(); 
                return _Parser; 
            }
        }

        private void EnsureParser() {
            if (_Parser == default(IParser<TParsedValueKey>)) { 
                _Parser = GetParser(); 
            }
        }

        protected override bool TryDecode(byte[] value, Encoding encoding, out TDecodedObject result) {
            result = default(TDecodedObject);
            if (value != default(byte[]) && value.Length > 0 && encoding != default(Encoding)) {
                // This conversion is outside the try block, so an exception thrown by the encoding
                // goes to the caller instead of to Handle.
                string s = encoding.GetString(value, 0, value.Length);
                try {
                    IReadOnlyDictionary<TParsedValueKey, IParsedValue> parsedRecord;
                    if (Parser.TryGetItem(s, out parsedRecord)) {
                        result = Decode(parsedRecord);
                    }
                }
                catch (Exception exception) { exception.Handle(); }
            }
            // Parse failures, exceptions passed to Handle, and a Decode that returns null all end
            // here as false with a null result.
            return result != default(TDecodedObject);
        }
    }
}
