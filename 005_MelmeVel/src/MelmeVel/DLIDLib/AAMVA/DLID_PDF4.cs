using DriverLicense;
using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.Decryption;
using MelmeVel.DLIDLib.UnitNormalization;

namespace MelmeVel.DLIDLib.AAMVA
{
	public class DLID_PDF4 : DLID_PDF3
	{
		public ComplianceType ComplianceType
		{
			get
			{
				return AgeCalculator.ToComplianceType(GetFirstElement(new string[] { EmbeddedResources.hz(5600) }));
			}
		}

		public DateTime? HazmatExpirationDate
		{
			get
			{
				return GetDate(EmbeddedResources.hz(5607));
			}
		}

		/// <summary>
		/// The field is read first. Only for Michigan cards, when it is missing, a subfile element
		/// is tried, with four characters stripped when it starts with the prefix. Null is returned
		/// when DateParsing.TryParseDate rejects the text.
		/// </summary>
		public DateTime? CardRevisionDate
		{
			get
			{
				// Only a holder for TryParseDate's ref result. It is returned only when TryParseDate
				// succeeds.
				DateTime result = default(DateTime);
				DateTime? dateTime = GetDate(EmbeddedResources.hz(5614));
				DateTime? revisionDate = dateTime;
				if (!dateTime.HasValue)
				{
					Issuer issuer = Issuer;
					if (issuer == MelmeVel.DLIDLib.Issuer.Michigan)
					{
						string text = GetSubfileElement(EmbeddedResources.hz(5621), new string[] {
							EmbeddedResources.hz(5626)
						});
						if (!String.IsNullOrEmpty(text))
						{
							if (text.StartsWith(EmbeddedResources.hz(5633)))
							{
								text = text.Substring(4);
							}
							if (DateParsing.TryParseDate(text, ref result))
							{
								revisionDate = new DateTime?(result);
							}
						}
					}
				}
				return revisionDate;
			}
		}

		public OptionalYesNo LimitedDurationDocument
		{
			get
			{
				return AgeCalculator.ToYesNo(GetFirstElement(new string[] { EmbeddedResources.hz(5642) }), new string[0]);
			}
		}

		/// <summary>
		/// NameParts is combined as flags: the result ORs the value from each selected part. When
		/// no part is selected, the default NameTruncation is returned.
		/// </summary>
		[IndexerName("IsNameTruncated")]
		public NameTruncation this[NameParts NamePart]
		{
			get
			{
				NameTruncation result = default(NameTruncation);
				if ((NamePart & NameParts.LastName) != 0)
				{
					result = (result | AgeCalculator.ToNameTruncation(GetFirstElement(new string[] { EmbeddedResources.hz(5649) })));
				}
				if ((NamePart & NameParts.FirstName) != 0)
				{
					result = (result | AgeCalculator.ToNameTruncation(GetFirstElement(new string[] { EmbeddedResources.hz(5656) })));
				}
				if ((NamePart & NameParts.MiddleName) != 0)
				{
					result = (result | AgeCalculator.ToNameTruncation(GetFirstElement(new string[] { EmbeddedResources.hz(5663) })));
				}
				return result;
			}
		}

		internal DLID_PDF4(string data) : base(data, 4)
		{
		}

		internal DLID_PDF4(string data, byte version) : base(data, version)
		{
		}

		internal DLID_PDF4(DriverLicenseHeader header, string data) : base(header, data)
		{
		}
	}
}
