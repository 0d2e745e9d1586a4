/*
 * Parses the fixed-position header at the start of a DLID string: a leading marker, three control
 * characters, a five-character code, a six-digit issuer number, a two-digit version, and an
 * optional sub-version and trailer. Known jurisdiction variants are normalized by inserting or
 * removing characters in a local copy. The net shift is tracked so that DataEnd ends up as an
 * offset into the caller's original string. Any FormatException raised during parsing is rethrown
 * as ParseException.
 */
using MelmeVel.DLIDLib;
using System;

namespace App
{
	internal struct DlidHeader
	{
		internal readonly char IdPrefix;
		internal readonly char SecondaryCode;
		internal readonly char Separator;
		public readonly string IssuerCode;
		public readonly Issuer IssuerId;
		public readonly Byte JurisdictionVersion;
		public readonly Byte SubVersion;
		public readonly Byte TrailerValue;
		internal readonly int DataEnd;

		internal DlidHeader(string value)
		{
			// Net character shift applied to DataEnd at the end: removals add, insertions
			// subtract, so DataEnd indexes the unmodified input.
			int modification = 0;
			Issuer detectedIssuer = default(Issuer);
			// Assigning default first gives every field a value, which a struct constructor must
			// do before its fields are read.
			this = default(DlidHeader);
			if (value.Length < 19) {
				throw new InvalidFormatException("The given value is not long enough to be parsed.");
			}
			if (value[0].ToString() != StringTable.Get(2418)) {
				throw new InvalidFormatException(StringTable.Get(9936));
			}
			IdPrefix = value[1];
			SecondaryCode = value[2];
			Separator = value[3];
			DataEnd = 19;
			IssuerCode = value.Substring(4, 5);

			if (IssuerCode == StringTable.Get(10025))
			{
				IssuerCode = StringTable.Get(10036);
				value = value.Insert(8, StringTable.Get(2549));
				modification = -1;
			}
			else if (IssuerCode == StringTable.Get(10047))
			{
				value = value.Insert(2, StringTable.Get(10058));
				SecondaryCode = value[2];
				Separator = value[3];
				IssuerCode = StringTable.Get(10036);
				modification = -1;
			}
			if (IssuerCode != StringTable.Get(10061) && IssuerCode != StringTable.Get(10036))
			{
				throw new InvalidFormatException(StringTable.Get(10072) + IssuerCode);
			}

			try
			{
				if (value.Substring(9, 7) == (IdPrefix + "604429"))
				{
					// Characters are removed from the highest index down, so each earlier index
					// still points at the original character.
					value = value.Remove(22, 1);
					value = value.Remove(19, 1);
					value = value.Remove(16, 1);
					value = value.Remove(9, 1);
					modification = modification + 4;
				}
				try
				{
					// A non-numeric issuer field falls to the catch block, which recognizes two
					// known variants and rejects anything else.
					IssuerId = (Issuer)Int32.Parse(value.Substring(9, 6), SharedState.Culture);
				}
				catch (FormatException)
				{
					string issuerDigits = value.Substring(9, 6);
					if (issuerDigits.StartsWith(StringTable.Get(10149)))
					{
						detectedIssuer = Issuer.Alabama;
						// For this variant, the sixth character of the issuer field is taken as
						// SubVersion.
						SubVersion = Byte.Parse(issuerDigits[5].ToString());
					}
					else if (issuerDigits == StringTable.Get(10160))
					{
						detectedIssuer = Issuer.WestVirginia;
						value = value.Insert(9, StringTable.Get(10173));
						modification = modification - 5;
					}
					else
					{
						throw new ParseException("Unknown issuer identification number modification:  " + issuerDigits);
					}
				}
				switch ((int)IssuerId)
				{
					case 100930:
						detectedIssuer = Issuer.Arkansas;
						break;
					case 360010:
						detectedIssuer = Issuer.NewYork;
						break;
					case 360040:
						detectedIssuer = Issuer.NorthCarolina;
						break;
					case 360110:
						detectedIssuer = Issuer.Delaware;
						break;
					case 360180:
						detectedIssuer = Issuer.Iowa;
						break;
					case 360260:
						detectedIssuer = Issuer.Arizona;
						break;
					case 360290:
						detectedIssuer = Issuer.Oregon;
						break;
					case 360381:
						detectedIssuer = Issuer.Minnesota;
						break;
					case 360340:
						detectedIssuer = Issuer.NorthDakota;
						break;
					case 360370:
						detectedIssuer = Issuer.Indiana;
						break;
					// This number maps to Hawaii only when both delimited tokens appear in the
					// data; otherwise the parsed number stays.
					case 636039:
						if (value.Contains(IdPrefix + StringTable.Get(10223) + IdPrefix)
							&& value.Contains(IdPrefix + StringTable.Get(10234)))
						{
							detectedIssuer = Issuer.Hawaii;
						}
						break;
				}
				// A detected issuer overrides the parsed number; default means nothing was
				// detected.
				if (detectedIssuer != default(Issuer))
				{
					IssuerId = detectedIssuer;
				}
				if ((int)IssuerId == 636040 && IdPrefix == Separator)
				{
					// When the separator equals the prefix character for this issuer, a carriage
					// return is used as the separator instead.
					Separator = '\r';
				}
				if ((int)IssuerId == 636026
					&& (value.IndexOf(StringTable.Get(4573)) == 18 || value.IndexOf(StringTable.Get(4319)) == 18))
				{
					value = value.Insert(15, StringTable.Get(10245));
					modification = modification - 1;
				}
				if ((int)IssuerId == 636018
					&& (value.IndexOf(StringTable.Get(4573)) == 18 || value.IndexOf(StringTable.Get(4319)) == 18))
				{
					value = value.Insert(16, StringTable.Get(10248));
					modification = modification - 1;
				}
				// Version 1 has no sub-version field and 2 to 9 may have one; a value above 9
				// throws UpdateRequiredException and 0 throws InvalidFormatException.
				JurisdictionVersion = Byte.Parse(value.Substring(15, 2));
				if (JurisdictionVersion != 1)
				{
					if (JurisdictionVersion < 2 || JurisdictionVersion > 9)
					{
						if (JurisdictionVersion > 9)
						{
							throw new UpdateRequiredException(JurisdictionVersion);
						}
						throw new InvalidFormatException("Unknown version number:  " + JurisdictionVersion.ToString());
					}
					// A record marker at position 17 means the sub-version is absent; otherwise
					// two digits at 17 are read and DataEnd moves from 19 to 21.
					if (value.IndexOf(StringTable.Get(4573)) == 17 || value.IndexOf(StringTable.Get(4319)) == 17)
					{
						SubVersion = 0;
					}
					else
					{
						DataEnd = DataEnd + 2;
						SubVersion = Byte.Parse(value.Substring(17, 2));
					}
				}
				if (value.Length >= DataEnd)
				{
					// The two characters before DataEnd are either a marker, which pulls DataEnd
					// back by 2, or a numeric trailer; for version 1 with a marker at 17, DataEnd
					// becomes 17.
					string trailer = value.Substring(DataEnd - 2, 2);
					if (trailer == StringTable.Get(4573) || trailer == StringTable.Get(4319))
					{
						DataEnd = DataEnd - 2;
					}
					else
					{
						TrailerValue = Byte.Parse(trailer);
					}
				}
				DataEnd = DataEnd + modification;
			}
			catch (FormatException ex)
			{
				throw new ParseException(StringTable.Get(10320) + ex.Message, ex);
			}
		}

		public override string ToString()
		{
			const string Format = "IIN: {0}, Issuer: {1}, Version: {2}, JurisdictionVersion: {3}";

			return String.Format(SharedState.Culture, Format, IssuerCode, IssuerId, JurisdictionVersion, SubVersion);
		}
	}
}
