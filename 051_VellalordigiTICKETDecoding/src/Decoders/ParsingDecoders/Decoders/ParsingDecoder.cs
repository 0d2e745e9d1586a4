/*
 * Runs a fixed decode pipeline for parser-based decoders. The bytes are turned into text with the
 * supplied encoding and passed through TextFilter. The text is then parsed into a ParsedRecord,
 * screened by AccepDecodingResult and handed to AddDecoders. Finally GetDecodedResult builds the
 * object and OnRetrievedResult sees it. Any failed step stops the pipeline, returns false and
 * leaves result null.
 */
using System.Collections.Generic;
using System.Text;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Decoders
{
    public abstract class ParsingDecoder<TDecoder, TDecodedObject> : StandardDecoder<TDecoder, TDecodedObject>
        where TDecoder : class, IDecoder
        where TDecodedObject : class, IDecodedObject
    {
        internal abstract IParser GetParser();

        protected override bool TryDecodeCore(byte[] bytes, Encoding encoding, out IDictionary<ErrorTypes, string[]> innerErrors, out TDecodedObject result)
        {
            bool success = false;

            innerErrors = null;
            result = null;

            // The whole byte array is decoded at once, so the filter and the parser always see the
            // complete text.
            string value = TextFilter(encoding.GetString(bytes, 0, bytes.Length));

            ParsedRecord parsedRecord;
            if (TryParse(value, out parsedRecord))
            {
                if (AccepDecodingResult(parsedRecord))
                {
                    // Only AddDecoders can fill innerErrors; when parsing or the acceptance check
                    // fails, the errors stay null.
                    if (AddDecoders(parsedRecord, encoding, out innerErrors))
                    {
                        result = GetDecodedResult(parsedRecord, encoding);

                        OnRetrievedResult(result, parsedRecord, encoding);

                        success = true;
                    }
                }
            }

            return success;
        }

        protected virtual bool AccepDecodingResult(ParsedRecord parsedRecord)
        {
            return true;
        }

        protected virtual void OnRetrievedResult(TDecodedObject result, ParsedRecord parsedRecord, Encoding encoding)
        {
        }

        /// <summary>
        /// Asks GetParser for a parser on every call, so subclasses decide whether a parser
        /// instance is reused.
        /// </summary>
        protected virtual bool TryParse(string value, out ParsedRecord result)
        {
            IParser parser = GetParser();

            return parser.TryParse(value, out result);
        }

        protected virtual string TextFilter(string originalText)
        {
            return originalText;
        }

        protected abstract bool AddDecoders(ParsedRecord parsedRecord, Encoding encoding, out IDictionary<ErrorTypes, string[]> innerErrors);

        protected abstract TDecodedObject GetDecodedResult(ParsedRecord parsedRecord, Encoding encoding);
    }
}
