using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Decoders;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;
using Vellalor.digiTICKET.Decoding.States;

using Vellalor.digiTICKET.Utilities;

#if netMobile
using Vellalor.digiTICKET.Utilities.Barcodeable;
#endif

namespace Vellalor.digiTICKET.Decoding.VehicleRegistration.States
{
	/// <summary>
	/// A decoder for Virginia's Vehicle Registration Decal.
	/// </summary>
	/// <remarks>
	/// DL record length = 127 
	/// http://www.aamva.org/uploadedFiles/MainSite/Content/2013Annual_Conference_Proceedings/VA%20Hand%20Held%20pdf5.pdf
	/// </remarks>
	[CustomerStateSpecific(State.VA)]
	public class VirginiaRegistrationDecoder
		: OrderedDecoder<IVehicleRegistrationDecoder, IDecodedVehicleRegistration>
		, IVehicleRegistrationDecoder
	{
		/// <summary>
		/// Gets the <see cref="DecoderPriorities"/> of the 
		/// current <see cref="Decoder{TDecoder, TResult}"/>.
		/// </summary>
		public override DecoderPriorities Priority
		{
			get { return DecoderPriorities.State; }
		}

		internal override IDecodedVehicleRegistration Decode(ParsedRecord parsedRecord)
		{
			return DecodedVehicleRegistration.Create(parsedRecord);
		}

		internal override IOrderedParser GetOrderedParser()
		{
			FixedLengthParser orderedParser = new FixedLengthParser()
			{
				new FixedLengthElementMap(RegistrationField.VIN.ToString(),         0, 22),
				new FixedLengthElementMap(RegistrationField.Make.ToString(),       22, 20),
				new FixedLengthElementMap(RegistrationField.ModelYear.ToString(),  42,  4),
				new FixedLengthElementMap(RegistrationField.Model.ToString(),      46, 12),
				new FixedLengthElementMap(RegistrationField.FuelType.ToString (),  58,  4),
				new FixedLengthElementMap(RegistrationField.RecordNumber.ToString (),  62, 10),
				new FixedLengthElementMap(RegistrationField.PlateNumber.ToString (),  72, 10),
				new FixedLengthElementMap(RegistrationField.Ignore.ToString (), 82,  6),
				new FixedLengthElementMap(RegistrationField.Ignore.ToString (), 88, 22),
				new FixedLengthElementMap(RegistrationField.Ignore.ToString (), 110,  5),
				new FixedLengthElementMap(RegistrationField.GrossWeight.ToString (), 115,  6),
				new FixedLengthElementMap(RegistrationField.Ignore.ToString (), 121,  6)
			};

			//total length 127
			orderedParser.TotalLength = 127;

			orderedParser.ForEach(x => x.TrimValue = true);

			return orderedParser;
		}
	}
}
