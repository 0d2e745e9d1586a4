/*
 * Decodes vehicle registration text for Montana: the attribute ties it to State.MT, and Priority
 * reports the State level. GetOrderedParser builds a regex parser that splits fields on a pipe
 * character with no header or footer. It maps each three-letter element code to a registration
 * field or to Ignore. Decode then turns each parsed record into exactly one
 * DecodedVehicleRegistration.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Decoders;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;
using Vellalor.digiTICKET.Decoding.States;

namespace Vellalor.digiTICKET.Decoding.VehicleRegistration.States
{
	[CustomerStateSpecificAttribute(State.MT)]
	public class MontanaRegistrationDecoder : OrderedDecoder<IVehicleRegistrationDecoder>, IVehicleRegistrationDecoder
	{
		public override DecoderPriorities Priority
		{
			get { return DecoderPriorities.State; }
		}

		#region IDecoder methods

		///		<summary>
		/// This method decodes all the fields in the parsed record.
		///		</summary>
		internal override IEnumerable<IDecodedObject> Decode(ParsedRecord parsedRecord)
		{

			return new[] {DecodedVehicleRegistration.Create(parsedRecord)};
		}

		/// <summary>
		/// Entries marked Ignore are kept in the map alongside the decoded fields. Only VIN, plate
		/// number, registration state, expiration and registration dates, make, model year and body
		/// style are mapped to named fields.
		/// </summary>
		internal override IOrderedParser GetOrderedParser()
		{
			// The delimiter is the regex-escaped pipe, because an unescaped pipe would mean
			// alternation; the header argument is null and the footer is empty.
			return new RegExOrderedParser(null, FIELD_DELIMITER, FOOTER)
			{
				new RegistrationElementMap("VAD", RegistrationField.VIN),
				new RegistrationElementMap("ZMB", RegistrationField.PlateNumber),
				new RegistrationElementMap("NAA", RegistrationField.Ignore),
				new RegistrationElementMap("NAE", RegistrationField.Ignore),
				new RegistrationElementMap("NAR", RegistrationField.Ignore),
				new RegistrationElementMap("NAU", RegistrationField.RegState),
				new RegistrationElementMap("NAV", RegistrationField.Ignore),
				new RegistrationElementMap("ZML", RegistrationField.Ignore),
				new RegistrationElementMap("ZMM", RegistrationField.Ignore),
				new RegistrationElementMap("ZMT", RegistrationField.ExpDate),
				new RegistrationElementMap("ZMO", RegistrationField.RegDate),
				new RegistrationElementMap("ZMP", RegistrationField.Ignore),
				new RegistrationElementMap("VAK", RegistrationField.Make),
				new RegistrationElementMap("VAL", RegistrationField.ModelYear),
				new RegistrationElementMap("VAM", RegistrationField.Ignore),
				new RegistrationElementMap("VAO", RegistrationField.BodyStyle),
				new RegistrationElementMap("ZMR", RegistrationField.Ignore),
				new RegistrationElementMap("ZMS", RegistrationField.Ignore)
			};
		}

		#endregion

		#region Class constants

		private const string FIELD_DELIMITER = @"\|";
		private const string FOOTER = "";
		private const string HEADER = null;

		#endregion
	}
}
