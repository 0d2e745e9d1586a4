/*
 * Adds an indexer, named UnderAgeUntil through IndexerName, that maps an age of 18, 19 or 21 to
 * its own date element ID and reads it with GetDate. Constructors forward version 5, a given
 * version, or a header to DLID_PDF4.
 */
using DriverLicense;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.Decryption;
using MelmeVel.DLIDLib.UnitNormalization;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace MelmeVel.DLIDLib.AAMVA
{
	public class DLID_PDF5 : DLID_PDF4
	{
		[IndexerName("UnderAgeUntil")]
		public DateTime? this[int Age]
		{
			get
			{
				int age = Age;
				DateTime? dateTime;
				// Only these three ages have an element. Any other value, including zero or a
				// negative, throws instead of returning null.
				if (age == 18 || age == 19 || age == 21)
				{
					// Interaction.Switch returns the value paired with the first true condition,
					// so age 19 selects the second ID. Conversions.ToString turns that object back
					// into the string key.
					dateTime = GetDate(Conversions.ToString(Interaction.Switch(new object[] {
						Age == 18,
						EmbeddedResources.hz(5670),
						Age == 19,
						EmbeddedResources.hz(5677),
						Age == 21,
						EmbeddedResources.hz(5684)
					})));
				}
				else
				{
					ArgumentException ex = new ArgumentException(EmbeddedResources.hz(5691));
					throw ex;
				}
				return dateTime;
			}
		}

		internal DLID_PDF5(string data) : base(data, 5)
		{
		}

		internal DLID_PDF5(string data, byte version) : base(data, version)
		{
		}

		internal DLID_PDF5(DriverLicenseHeader header, string data) : base(header, data)
		{
		}
	}
}
