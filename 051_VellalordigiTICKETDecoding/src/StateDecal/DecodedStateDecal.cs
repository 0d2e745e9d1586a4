/*
 * Holds a decoded state vehicle decal and builds it from a parsed record. Create copies the string
 * and date fields from the ParsedRecord. It then re-encodes the VIN field with the same encoding
 * and runs it through one DecoderManager shared by all instances. DecodedVin is set only when a
 * VIN decoder succeeds; otherwise it stays null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders;
using Vellalor.digiTICKET.Decoding.Vin;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Decoding.StateDecal
{
	class DecodedStateDecal : IDecodedStateDecal
	{
	    /// <summary>
	    /// Static, so every Create call goes through this one manager.
	    /// </summary>
	    private static DecoderManager<IVinDecoder> _VinManager = new DecoderManager<IVinDecoder>();

		public string RecordNumber { get; set; }
        public IDecodedVin DecodedVin { get; set; }
        public DateTime? RegDate { get; set; }
        public string PlateType { get; set; }
        public string DecalType { get; set; }
        public DateTime? ExpDate { get; set; }
        public string PlateNumber { get; set; }
        public Decoding.States.State? DecalState { get; set; }

		public static DecodedStateDecal Create([NotNull] ParsedRecord parsedRecord, [NotNull] Encoding encoding)
		{
		    if (parsedRecord == null)
		    {
		        throw new ArgumentNullException("parsedRecord");
		    }

            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }

            // Expiration is read with the yyyyMM format (year and month only), while RegDate uses
            // ValueAsDate's default parsing.
            DecodedStateDecal dsd = new DecodedStateDecal
		                            	{
                                            RecordNumber = parsedRecord[StateDecalField.RecordNumber].ValueAsString(),
                                            RegDate = parsedRecord[StateDecalField.RegDate].ValueAsDate(),
		                            		PlateType = parsedRecord[StateDecalField.PlateType].ValueAsString(),
                                            DecalType = parsedRecord[StateDecalField.DecalType].ValueAsString(),
                                            ExpDate = parsedRecord[StateDecalField.ExpDate].ValueAsDate("yyyyMM"),
                                            PlateNumber = parsedRecord[StateDecalField.PlateNumber].ValueAsString()
		                            	};

            var bytes = encoding.GetBytes(parsedRecord[StateDecalField.Vin].ValueAsString());
            IEnumerable<IDecodedObject> dec;
            if (_VinManager.TryDecode(bytes, encoding, out dec))
            {
                // Takes the first decoded object, which IDecoder's contract says is the
                // most-derived type, and casts it to VinObject.
                dsd.DecodedVin = (VinObject)dec.First();
            }

            return dsd;
		}
	}
}
