/*
 * Decodes a Virginia vehicle registration record laid out as fixed-width text. GetOrderedParser
 * builds the column layout, and Decode turns the resulting ParsedRecord into a registration
 * through DecodedVehicleRegistration.Create. Both are overrides of the OrderedDecoder base.
 */
using Vellalor.digiTICKET.Decoding.Decoders;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Decoders;
using Vellalor.digiTICKET.Decoding.States;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Decoding.VehicleRegistration.States
{
    [CustomerStateSpecific(State.VA)]
    public class VirginiaRegistrationDecoder : OrderedDecoder<IVehicleRegistrationDecoder, IDecodedVehicleRegistration>, IVehicleRegistrationDecoder
    {
        public override DecoderPriorities Priority
        {
            get
            {
                return DecoderPriorities.State;
            }
        }

        /// <summary>
        /// Does no field conversion itself; all of it is left to DecodedVehicleRegistration.Create.
        /// </summary>
        internal override IDecodedVehicleRegistration Decode(ParsedRecord parsedRecord)
        {
            return DecodedVehicleRegistration.Create(parsedRecord);
        }

        internal override IOrderedParser GetOrderedParser()
        {
            // The columns are contiguous and in order: each start equals the previous start plus
            // its length. For example, Make at 22 follows the 22-character VIN at 0, and
            // GrossWeight at 115 follows the 5-character Ignore field at 110. Four spans share the
            // Ignore name, so field names are not unique in this layout.
            var rv = new FixedLengthParser()
            {
                new FixedLengthElementMap(RegistrationField.VIN.ToString(), 0, 22, ElementType.Text),
                new FixedLengthElementMap(RegistrationField.Make.ToString(), 22, 20, ElementType.Text),
                new FixedLengthElementMap(RegistrationField.ModelYear.ToString(), 42, 4, ElementType.Text),
                new FixedLengthElementMap(RegistrationField.BodyStyle.ToString(), 46, 12, ElementType.Text),
                new FixedLengthElementMap(RegistrationField.FuelType.ToString(), 58, 4, ElementType.Text),
                new FixedLengthElementMap(RegistrationField.RecordNumber.ToString(), 62, 10, ElementType.Text),
                new FixedLengthElementMap(RegistrationField.PlateNumber.ToString(), 72, 10, ElementType.Text),
                new FixedLengthElementMap(RegistrationField.Ignore.ToString(), 82, 6, ElementType.Text),
                new FixedLengthElementMap(RegistrationField.Ignore.ToString(), 88, 22, ElementType.Text),
                new FixedLengthElementMap(RegistrationField.Ignore.ToString(), 110, 5, ElementType.Text),
                new FixedLengthElementMap(RegistrationField.GrossWeight.ToString(), 115, 6, ElementType.Text),
                new FixedLengthElementMap(RegistrationField.Ignore.ToString(), 121, 6, ElementType.Text)
            };

            // Equals the end of the last column: 121 + 6 = 127.
            rv.TotalLength = 127;

            // Set after the initializer so that every map, including the Ignore ones, gets it
            // without repeating it in each entry.
            rv.ForEach(x => x.TrimValue = true);

            return rv;
        }
    }
}
