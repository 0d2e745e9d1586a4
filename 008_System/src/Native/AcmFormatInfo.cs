/*
 * Describes one ACM format tag of one driver. The name and the tag come straight from the stored
 * tag details. The driver's standard formats for that tag are enumerated on first request and then
 * cached on the instance.
 */
using System;
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
	// Moved out of AcmWavEncoder.cs, which can't come in whole.
	internal class AcmFormatInfo
	{
		private ACMFORMATTAGDETAILS _Details;
		private WAVEFORMATEX[] _StandardFormats;

		public IntPtr DriverId { get; private set; }

		public string FormatName
		{
			get { return _Details.FormatTagName; }
		}

		public WAVE_FORMAT FormatTag
		{
			// The double cast keeps only the low 16 bits of the tag and reads them as unsigned
			// before converting to the enum.
			get { return (WAVE_FORMAT)(ushort)(short)_Details.FormatTag; }
		}

		public WAVEFORMATEX[] StandardFormats
		{
			get
			{
				EnsureStandardFormats();
				return _StandardFormats;
			}
		}

		internal AcmFormatInfo(IntPtr driverId, ACMFORMATTAGDETAILS details)
		{
			DriverId = driverId;
			_Details = details;
		}

		private void EnsureStandardFormats()
		{
			if (_StandardFormats == null)
			{
				// The details go by ref, so whatever the enumeration writes back into them stays
				// in this instance's copy.
				_StandardFormats = GetStandardFormats(DriverId, ref _Details);
			}
		}

		internal static WAVEFORMATEX[] GetStandardFormats(IntPtr driverId, ref ACMFORMATTAGDETAILS details)
		{
			WAVEFORMATEX[] structures;
			// The driver is opened only for the enumeration, and the using block closes it even if
			// the enumeration throws.
			using (var handle = Win32.AcmDriverOpen(driverId))
			{
				structures = Win32.AcmDriverStandardFormats(handle, ref details);
			}
			return structures;
		}
	}
}
