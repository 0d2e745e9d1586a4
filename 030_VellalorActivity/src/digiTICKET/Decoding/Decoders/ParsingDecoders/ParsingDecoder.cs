/*
 * Two abstract decoder bases share one flow. The bytes become text through the given encoding, a
 * parser created on first use turns the text into a ParsedRecord, and the subclass's Decode builds
 * the results from that record. The UnorderedDecoder classes only route parser creation to
 * GetUnorderedParser.
 */
using Vellalor.Activity.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace Vellalor.Activity.digiTICKET.Decoding.Decoders.ParsingDecoders
{
    /// <summary>
    /// A <see cref="Decoder{TDecoder}"/> implementation that decodes the
    /// physical media based on specified formats using a <see cref="IParser"/>.
    /// </summary>
    public abstract class ParsingDecoder<TDecoder> : Decoder<TDecoder>
        where TDecoder : class, IDecoder
    {
        /// <summary>
        /// Filled by EnsureParser on first access and then reused by every later call on this
        /// instance.
        /// </summary>
        private IParser _Parser;
        /// <summary>
        /// The returned sequence must hold at least one item for TryDecode to report success.
        /// </summary>
        internal abstract IEnumerable<IDecodedObject> Decode(ParsedRecord parsedRecord);
        internal abstract IParser GetParser();
        private IParser Parser
        {
            get
            {
                EnsureParser();
                return _Parser;
            }
        }
        private void EnsureParser()
        {
            if (_Parser == null)
                _Parser = GetParser();
        }

        /// <summary>
        /// Null or empty bytes, or a null encoding, return false without creating the parser.
        /// Exceptions from GetParser, parsing or Decode are printed to the console and leave result
        /// null.
        /// </summary>
        protected override bool TryDecode(byte[] value, Encoding encoding, out IEnumerable<IDecodedObject> result)
        {
            result = null;
            if ((value != null) && (value.Length > 0) && (encoding != null))
            {
                string decodingValue = encoding.GetString(value, 0, value.Length);
                try
                {
                    ParsedRecord parsedRecord;
                    if (Parser.TryParse(decodingValue, out parsedRecord))
                        result = Decode(parsedRecord);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            // A Decode that returns an empty sequence still sets result, yet the call reports
            // false.
            return ((result != null) && (result.Any()));
        }
    }


    /// <summary>
    /// A <see cref="Decoder{TDecoder,TDecodedObject}"/> implementation that decodes the
    /// physical media based on specified formats using a <see cref="IParser"/>.
    /// </summary>
    public abstract class ParsingDecoder<TDecoder, TDecodedObject> : Decoder<TDecoder, TDecodedObject>
        where TDecoder : class, IDecoder
        where TDecodedObject : class, IDecodedObject
    {
        private IParser _Parser;
        /// <summary>
        /// Gets the record from a successful TryParse; returning null makes TryDecode report false.
        /// </summary>
        internal abstract TDecodedObject Decode(ParsedRecord parsedRecord);
        internal abstract IParser GetParser();
        private IParser Parser
        {
            get
            {
                EnsureParser();
                return _Parser;
            }
        }
        private void EnsureParser()
        {
            if (_Parser == null)
                _Parser = GetParser();
        }

        /// <summary>
        /// Same flow as the single-type base, but success only needs Decode to return a non-null
        /// object.
        /// </summary>
        public override bool TryDecode(byte[] value, Encoding encoding, out TDecodedObject result)
        {
            result = null;
            if ((value != null) && (value.Length > 0) && (encoding != null))
            {
                string decodingValue = encoding.GetString(value, 0, value.Length);
                try
                {
                    ParsedRecord parsedRecord;
                    if (Parser.TryParse(decodingValue, out parsedRecord))
                        result = Decode(parsedRecord);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            return (result != null);
        }
    }


    /// <summary>
    /// A <see cref="Decoder{TDecoder}"/> implementation that decodes the
    /// physical media based on specified unordered formats.
    /// </summary>
	public abstract class UnorderedDecoder<TDecoder>: ParsingDecoder<TDecoder>
        where TDecoder : class, IDecoder
    {
        internal abstract IUnorderedParser GetUnorderedParser();
        /// <summary>
        /// Lets unordered decoders supply an IUnorderedParser, which the base caches like any other
        /// parser.
        /// </summary>
        internal override IParser GetParser()
        {
            return GetUnorderedParser();
        }
    }

    /// <summary>
    /// A <see cref="Decoder{TDecoder,TDecodedObject}"/> implementation that decodes the
    /// physical media based on specified unordered formats.
    /// </summary>
    public abstract class UnorderedDecoder<TDecoder, TDecodedObject>: ParsingDecoder<TDecoder, TDecodedObject>
        where TDecoder : class, IDecoder
        where TDecodedObject : class, IDecodedObject
    {
        internal abstract IUnorderedParser GetUnorderedParser();
        /// <summary>
        /// Same routing for the two-type base.
        /// </summary>
        internal override IParser GetParser()
        {
            return GetUnorderedParser();
        }
    }

}
