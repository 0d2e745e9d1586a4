/*
 * Holds one audio compression driver's details and id, exposing its name strings, its support
 * flags and the formats it offers. Description returns the details' Features text. The format list
 * is built only on the first read of Formats and then cached.
 */
using System;
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
	internal class AcmDriverInfo
	{
		private readonly ACMDRIVERDETAILS _Details;
		private AcmFormatInfo[] _Formats;

		public string Description
		{
			get { return _Details.Features; }
		}

		public IntPtr DriverId { get; private set; }

		public ACMDRIVERDETAILS_SUPPORTF Flags
		{
			get { return (ACMDRIVERDETAILS_SUPPORTF)_Details.Support; }
		}

		public AcmFormatInfo[] Formats
		{
			get
			{
				EnsureFormats();
				return _Formats;
			}
		}

		public string LongName
		{
			get { return _Details.LongName; }
		}

		public string ShortName
		{
			get { return _Details.ShortName; }
		}

		internal AcmDriverInfo(ACMDRIVERDETAILS details, IntPtr driverId)
		{
			_Details = details;
			DriverId = driverId;
		}

		private void EnsureFormats()
		{
			if (_Formats == null)
			{
				_Formats = GetFormats(DriverId);
			}
		}

		internal static AcmFormatInfo[] GetFormats(IntPtr driverId)
		{
			ACMFORMATTAGDETAILS[] details;
			// The driver handle is closed before the tags are wrapped, so each AcmFormatInfo gets
			// only the driver id. A direct call re-enumerates every time.
			using (var handle = Win32.AcmDriverOpen(driverId))
			{
				details = Win32.AcmFormatTagEnum(handle, 0);
			}
			var formats = new AcmFormatInfo[details.Length];
			for (int i = 0; i < details.Length; i++)
			{
				formats[i] = new AcmFormatInfo(driverId, details[i]);
			}
			return formats;
		}

	}
}
