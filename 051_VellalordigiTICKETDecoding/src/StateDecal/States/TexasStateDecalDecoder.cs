/*
 * Decodes Texas state decal records with a FixedLengthParser whose maps each pair a decal field
 * with two numbers. Decode turns the parsed record into a decoded decal using the default
 * encoding. Entries marked Ignore sit between the wanted fields.
 */
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Decoders;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;
using Vellalor.digiTICKET.Decoding.States;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Decoding.StateDecal.States
{
    [CustomerStateSpecific(State.TX)]
    public class TexasStateDecalDecoder : OrderedDecoder<IStateDecalDecoder, IDecodedStateDecal>
    {
        public override DecoderPriorities Priority
        {
            get
            {
                return DecoderPriorities.State;
            }
        }

        internal override IDecodedStateDecal Decode(ParsedRecord parsedRecord)
        {
            return DecodedStateDecal.Create(parsedRecord, digiTICKETEncoding.Default);
        }

        internal override IOrderedParser GetOrderedParser()
        {
            // The numbers chain: each entry's first number equals the previous entry's first plus
            // second, e.g. 20 = 3 + 17 and 58 = 37 + 21, so changing one entry's second number
            // means updating the first numbers that follow.
            return new FixedLengthParser
                       {
                               new StateDecalElementMap(StateDecalField.Ignore, 0, 3),
                               new StateDecalElementMap(StateDecalField.RecordNumber, 3, 17),
                               new StateDecalElementMap(StateDecalField.Vin, 20, 17),
                               new StateDecalElementMap(StateDecalField.Ignore, 37, 21),
                               new StateDecalElementMap(StateDecalField.RegDate, 58, 8),
                               new StateDecalElementMap(StateDecalField.PlateType, 66, 3),
                               new StateDecalElementMap(StateDecalField.Ignore, 69, 5),
                               new StateDecalElementMap(StateDecalField.DecalType, 74, 2),
                               new StateDecalElementMap(StateDecalField.Ignore, 76, 6),
                               new StateDecalElementMap(StateDecalField.PlateNumber, 82, 7),
                               new StateDecalElementMap(StateDecalField.ExpDate, 89, 6),
                               new StateDecalElementMap(StateDecalField.Ignore, 97, 3)
                       };
        }
    }
}
