using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Decoding.Decoders;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Decoders;
using Vellalor.digiTICKET.Decoding.Decal;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;
using Vellalor.digiTICKET.Utilities.Attributes;
using Vellalor.digiTICKET.Utilities.Providers;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer
{
    [IsValidForCustomers("PritaNix")]
    public class NorvarenDecalDecoder : OrderedDecoder<IDecalDecoder, DecalField, IDecodedDecal>, IDecalDecoder
    {
        /// <summary>
        /// Gets the <see cref="DecoderPriorities"/> that specifies the decoding order between decoders. <see cref="DecoderPriorities.Default"/> will place the decoder at the end.
        /// </summary>
        public override DecoderPriorities Priority { get { return Decoding.DecoderPriorities.PritaNixDecal; } }

        /// <summary>
        /// Decodes the parsed record.
        /// </summary>
        /// <param name="parsedRecord">The collection of the parsed data.</param>
        /// <returns>N/A.</returns>
        protected override IDecodedDecal Decode(IReadOnlyDictionary<DecalField, IParsedValue> parsedRecord)
        {
            return new DecodedDecalProvider().GetItem(parsedRecord);
        }

        /// <summary>
        /// Gets the <see cref="IOrderedParser{StructureType}"/> for the decoder.
        /// </summary>
        /// <returns>N/A.</returns>
        protected override IOrderedParser<DecalField> GetOrderedParser()
        {
            var ret = new FixedLengthParser<DecalField>();
            // Only the first nine characters form the decal number, and that field is required.
            ret.Add(DecalField.DecalNumber, 0, 9, ElementType.Required);
            return ret;
        }
    }
}
