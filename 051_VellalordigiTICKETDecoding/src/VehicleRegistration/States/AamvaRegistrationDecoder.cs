/*
 * Decodes AAMVA-formatted vehicle registration scans with a regex parser keyed on three-letter
 * element IDs. It turns each parsed record into one decoded registration. The header pattern and
 * the element separator are built from the constants below. The parser finds elements by ID in any
 * order, and each ID names the registration field that receives its value.
 */
namespace Vellalor.digiTICKET.Decoding.VehicleRegistration.States
{
	using System.Collections.Generic;
	using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Decoders;
	using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders;
	using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;
	
	using Vellalor.digiTICKET.Utilities;

	public class AamvaRegistrationDecoder : UnorderedDecoder<IVehicleRegistrationDecoder>, IVehicleRegistrationDecoder
	{
		public override DecoderPriorities Priority
		{
			get { return DecoderPriorities.MultiState; }
		}
		
		/// <summary>
		/// Each parsed record yields exactly one registration, wrapped in an array to fit the base
		/// class's sequence of decoded objects.
		/// </summary>
		internal override IEnumerable<IDecodedObject> Decode(ParsedRecord parsedRecord)
		{
			return new IDecodedVehicleRegistration[] 
			{
				DecodedVehicleRegistration.Create(parsedRecord)
			};
		}
		
		internal override IUnorderedParser GetUnorderedParser()
		{
			// A new parser is built on each call. RAL and RAE are mapped to Ignore, so those
			// elements are known to the parser but no registration field receives them.
			return new RegExUnorderedParser(
				AamvaHeader, 
				AamvaDataElementSeparator2, 
				AamvaFooter)
			{
				new RegistrationElementMap(@"VAD", RegistrationField.VIN),
				new RegistrationElementMap(@"VAL", RegistrationField.ModelYear),
				new RegistrationElementMap(@"VAK", RegistrationField.Make),
				new RegistrationElementMap(@"VAM", RegistrationField.Model),
				new RegistrationElementMap(@"VAO", RegistrationField.BodyStyle),
				new RegistrationElementMap(@"VBD", RegistrationField.Color),
				new RegistrationElementMap(@"VAN", RegistrationField.FuelType),
				new RegistrationElementMap(@"VAQ", RegistrationField.Cylinders),
				new RegistrationElementMap(@"VAT", RegistrationField.GrossWeight),
				new RegistrationElementMap(@"VBC", RegistrationField.Axles),
				new RegistrationElementMap(@"RAM", RegistrationField.PlateNumber),
				new RegistrationElementMap(@"RAL", RegistrationField.Ignore),
				new RegistrationElementMap(@"RAE", RegistrationField.Ignore),
				new RegistrationElementMap(@"RAG", RegistrationField.ExpDate),
				new RegistrationElementMap(@"NAB", RegistrationField.LastName),
				new RegistrationElementMap(@"NAC", RegistrationField.FirstName),
				new RegistrationElementMap(@"NAR", RegistrationField.AddressLine1),
				new RegistrationElementMap(@"NAS", RegistrationField.AddressLine2),
				new RegistrationElementMap(@"NAT", RegistrationField.AddressCity),
				new RegistrationElementMap(@"NAU", RegistrationField.AddressState),
				new RegistrationElementMap(@"NAV", RegistrationField.AddressZipCode)
			};
		}
		
		/// <summary>
		/// These are verbatim regex fragments: \@ matches a literal @ and \x1E matches the record
		/// separator character.
		/// </summary>
		const string AamvaHeaderComplianceIndicator1 = @"\@";
		const string AamvaHeaderRecordSeparator3 = @"\x1E";
		const string AamvaHeaderSegmentTerminator4 = @"\r";
		const string AamvaHeaderFileType5 = @"AAMVA";
		const string AamvaHeaderIssuerIdentificationNumber6 = @"\d{6}";
		const string AamvaHeaderVersionNumber7 = @"\d{2}";
		const string AamvaHeaderNumberOfEntries8 = @"\d{2}";
		const string AamvaHeaderSubfileType9 = @".{2}";
		const string AamvaHeaderSubfileOffset10 = @"\d{4}";
		const string AamvaHeaderSubfileLength11 = @"\d{4}";
		/// <summary>
		/// Only the compliance indicator, the separators, the segment terminator and the literal
		/// AAMVA are matched exactly. ".*" then takes the remaining header text up to a line feed,
		/// so the digit-field constants below are not part of this pattern.
		/// </summary>
		const string AamvaHeader = 
			AamvaHeaderComplianceIndicator1 +
			AamvaDataElementSeparator2 +
			AamvaHeaderRecordSeparator3 +
			AamvaHeaderSegmentTerminator4 +
			AamvaHeaderFileType5 +
			@".*" +
			AamvaDataElementSeparator2;
		
		/// <summary>
		/// The line feed serves both inside the header pattern and as the separator handed to the
		/// parser, so each data element is read as its own line.
		/// </summary>
		const string AamvaDataElementSeparator2 = @"\n";
		/// <summary>
		/// The parser is given no footer pattern.
		/// </summary>
		const string AamvaFooter = null;
	}
}
