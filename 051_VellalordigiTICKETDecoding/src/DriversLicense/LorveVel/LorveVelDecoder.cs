/*
 * Turns raw scanned driver's license bytes into a decoded operator record. It converts the bytes
 * to text, hands the text to the DLIDLib parser, and copies the parsed fields into the program's
 * own name, address, person, ID and jurisdiction types. Initialize gives the parser its license
 * bytes. Every call with usable input that ends without a record writes the raw bytes to a
 * timestamped file in the data directory. This covers input that is too short, text the parser
 * rejects, and any exception.
 */
namespace Vellalor.digiTICKET.Decoding.DriversLicense.LorveVel
{
	using System;
	using System.Globalization;
	using System.Text;
	using Name;
	using Person;
	using Vellalor.digiTICKET.Decoding.States;
	using Vellalor.digiTICKET.Utilities;
	using Vellalor.digiTICKET.Utilities.Providers;
	using MelmeVel.DLIDLib;
	using MelmeVel.DLIDLib.AAMVA;

	public class LorveVelDecoder : Decoder<IDriversLicenseDecoder, IDecodedOperator>, IDriversLicenseDecoder
	{
		public override DecoderPriorities Priority
		{
			get { return DecoderPriorities.Always; }
		}

		protected override void Initialize()
		{
			Log.Add("Initializing DL Parser");
			Parser.License.Init(GetSoftwareLicense());
		}
		
		/// <summary>
		/// Returns false without logging when the bytes are null or empty or the encoding is null.
		/// Input of 20 bytes or fewer is treated as a failure and is logged.
		/// </summary>
		protected override bool TryDecode(byte[] value, Encoding encoding, out IDecodedOperator result)
		{
			result = null;
			
			if((value != null) && (value.Length > 0) && (encoding != null))
			{
				try
				{
					if(value.Length > 20)
					{
						// The whole buffer is converted with the caller's encoding, so that
						// encoding decides how any non-ASCII bytes reach the parser.
						var parseValue = encoding.GetString(value, 0, value.Length);
						
						IIdentification idData = null;
						
						if(Parser.TryParse(parseValue, ref idData))
						{
							// The parsed identification is cast to the DLID schema. If the parser
							// returns another IIdentification type, the cast throws and the catch
							// below treats the scan as a failed decode.
							var dLSchema = (DLID)idData;
							
							if(dLSchema != null)
							{
								// Enum fields are passed across by name through the program's
								// ConvertOrNull converters; for Issuer, StateConverter gives null
								// when no state table knows the name. Race is always left null.
								// Height goes through DecodedHeight.Create from inches, and weight
								// is carried in pounds.
								result = new DecodedOperator
								{
									#region Name
									
									Name = new Name
									{
										FirstName = dLSchema.Name.FirstName,
										MiddleNames = dLSchema.Name.MiddleNames,
										LastName = dLSchema.Name.LastName,
										Title = dLSchema.Name.Title,
										Suffix = dLSchema.Name.Suffix,
									},
									
									#endregion
									
									#region Address
									
									Address = Address.AddressDecoder.Decode(
										dLSchema.Address.Address1,
										dLSchema.Address.Address2,
										dLSchema.Address.City,
										dLSchema.Address.State,
										dLSchema.Address.ZipCode, 
										null, 
										dLSchema.Address.Country),
									
									#endregion
									
									#region Person Info
									
									Age = dLSchema.Age,
									Birthdate = dLSchema.Birthdate.IsValidSqlDate() ? dLSchema.Birthdate : (DateTime?)null, // corrupted dates result in invalid date errors 
									ExpirationDate = dLSchema.ExpirationDate.IsValidSqlDate() ? dLSchema.ExpirationDate : (DateTime?)null, // corrupted dates result in invalid date errors 
									EyeColor = EyeColorConverter.ConvertOrNull(dLSchema.EyeColor.ToString()),
									Gender = GenderConverter.ConvertOrNull(dLSchema.Gender.ToString()),
									HairColor = HairColorConverter.ConvertOrNull(dLSchema.HairColor.ToString()),
									Race = null,
									Height = DecodedHeight.Create(dLSchema.Height.Inches),
									Weight = new Weight
									{
										Lbs = dLSchema.Weight.Lbs
									},
									
									#endregion
									
									#region Id Info
									
									IdNumber = dLSchema.IdNumber,
									IdType = IdTypeConverter.ConvertOrNull(dLSchema.IdType.ToString()),
									Issuer = StateConverter.ConvertOrNull(dLSchema.Issuer.ToString()),
									
									#endregion
									
									#region Jurisdiction Specifi
									
									Class = new JurisdictionCodes
									{
										Codes = dLSchema.JurisdictionVehicleClass.Codes,
										Description = dLSchema.JurisdictionVehicleClass.Description
									},
									Endorsements = new JurisdictionCodes
									{
										Codes = dLSchema.JurisdictionEndorsements.Codes,
										Description = dLSchema.JurisdictionEndorsements.Description
									},
									JurisdictionVersion = dLSchema.JurisdictionVersion,
									Restrictions = new JurisdictionCodes
									{
										Codes = dLSchema.JurisdictionRestrictions.Codes,
										Description = dLSchema.JurisdictionRestrictions.Description
									}
									
									#endregion
								};
							}
						}
					}
				}
				catch(Exception ex)
				{
					// Any exception thrown during parsing or mapping discards a partly built
					// record, so the caller sees failure and not a half-filled operator.
					result = null;
					ex.Handle();
				}

				if(result == null)
				{
					// Logging runs after the try block, so it covers exceptions, parser rejections
					// and input that was too short.
					LogInvalidDlData(value);
				}
			}
			
			return (result != null);
		}
		
		/// <summary>
		/// Turns the embedded Base64 text into the license bytes. Convert.FromBase64String throws a
		/// FormatException for text that is not valid Base64, and that exception would come out of
		/// Initialize.
		/// </summary>
		private static byte[] GetSoftwareLicense()
		{
			var license =
				"YourLicenseKeyHere=="
			;
			
			return Convert.FromBase64String(license);
		}
		
		private static bool IsInvalid(IIdentification idData)
		{
			return idData.Birthdate == DateTime.MinValue;
		}
		
		/// <summary>
		/// Writes the raw bytes to a file named BadScan- followed by a month, day, two-digit year,
		/// hour, minute and second stamp, so two failures within the same second share one name.
		/// Write errors are handled here, so logging never turns a failed decode into an exception.
		/// </summary>
		private static void LogInvalidDlData(byte[] data)
		{
			try
			{
				var file = AppConfig.DataDirectory.GetFile(
					String.Format(
						CultureInfo.InvariantCulture, 
						"BadScan-{0}.dat", 
						DateTime.Now.ToString("MMddyyHHmmss", CultureInfo.InvariantCulture)));
				
				file.Write(data);
			}
			catch(Exception ex)
			{
				ex.Handle();
			}
		}
	}
}
