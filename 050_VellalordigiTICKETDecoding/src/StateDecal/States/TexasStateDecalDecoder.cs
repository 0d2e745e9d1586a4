using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Decoders;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;
using Vellalor.digiTICKET.Decoding.States;
using Vellalor.digiTICKET.Decoding.StateDecal;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Decoding.StateDecal.States
{
	/// <summary>
	/// Decode Texas state decals.
	/// </summary>
	[CustomerStateSpecificAttribute(State.TX)]
	public class TexasStateDecalDecoder : OrderedDecoder<IStateDecalDecoder, IDecodedStateDecal>, IStateDecalDecoder
	{
		private const State DECAL_STATE = State.TX;

		#region IDecoder Members

		/// <summary>
		/// Gets the priority of this decoder, used to group decoders which
		/// should be executed in sequence.
		/// </summary>
		public override DecoderPriorities Priority
		{
			get
			{
				// Groups this decoder with the other state decoders so they run in sequence.
				return DecoderPriorities.State;
			}
		}

		#endregion IDecoder Members

		#region IInternalDecoder Members

		/// <summary>
		/// Decode a state decal.
		/// </summary>
		/// <param name="parsedRecord">The parsed state decal.</param>
		/// <returns>Decoded state decal</returns>
		internal override IDecodedStateDecal Decode(ParsedRecord parsedRecord)
		{

            // The record is decoded with the product's default text encoding before the state is
            // set.
            DecodedStateDecal decodedStateDecal = DecodedStateDecal.Create(parsedRecord, digiTICKETEncoding.Default);
            // The decal state comes from this decoder, not from the record's contents.
            decodedStateDecal.DecalState = DECAL_STATE;

             return decodedStateDecal;
		}

		#endregion IInternalDecoder Members

		#region OrderedDecoder Members

		/// <summary>
		/// Gets the fixed length parser used to group all decalement information
		/// for later decoding.
		/// </summary>
		/// <returns>Fixed length parser for all elements to be decoded.</returns>
		internal override IOrderedParser GetOrderedParser()
		{
			// Offsets run back to back, each start being the previous start plus length, e.g.
			// RecordNumber 3 + 17 = Vin at 20, and Vin 20 + 17 = Ignore at 37. Changing one length
			// shifts every field after it.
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
				new StateDecalElementMap(StateDecalField.Ignore, 97, 3),
			};
		}

		#endregion OrderedDecoder Members
	}
}
