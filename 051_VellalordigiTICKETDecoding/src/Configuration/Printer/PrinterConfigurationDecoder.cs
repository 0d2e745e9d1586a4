using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Vellalor.digiTICKET.Utilities;

#if netMobile
using Vellalor.digiTICKET.Utilities.Barcodeable;
#endif
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Configuration.Printer
{
	/// <summary>
	/// A decoder for printer configuration information.
	/// </summary>
	public class PrinterConfigurationDecoder : Decoder<IPrinterConfigurationDecoder, IDecodedPrinterConfiguration>, IPrinterConfigurationDecoder
	{
		private const string CONFIGURATION_PREFIX = "PcFg";

		public override DecoderPriorities Priority
		{
			get
			{
				return DecoderPriorities.Proprietary;
			}
		}

		protected override bool TryDecode(
			byte[] value,
			Encoding encoding,
			out IDecodedPrinterConfiguration result)
		{
			result = null;

			if (value != null && value.Length > 0 && encoding != null)
			{
				string card = encoding.GetString(value);
				try
				{
					if (card.StartsWith(CONFIGURATION_PREFIX, StringComparison.Ordinal))
					{
						var parts = card.Split(';');

						if (parts.Length > 1)
						{
							DecodedPrinterConfiguration configuration = new DecodedPrinterConfiguration()
							{
								MacAddress = ParseMacAddress(parts[1])
							};

							if (parts.Length > 2)
							{
								configuration.Pin = ParsePin(parts[2]);
								if (parts.Length > 3)
								{
									if (parts[3].Length < 32)
									{
										configuration.Channel = ParseChannel(parts[3]);

										if (parts.Length > 4)
										{
											configuration.SdpRecord = ParseSdpRecord(parts[4]);
										}
									}
									else
									{
										//parts[3] is the sdp record encoded as base64
										configuration.Channel = 148313089;
										configuration.SdpRecord = new byte[] {
											0x35, 0x3E, 0x36, 0x00, 0x3B, 0x09, 0x00, 0x00, 0x0A, 0x00, 0x01, 0x00, 0x01, 0x09, 0x00, 0x01, 0x35,
											0x03, 0x19, 0x11, 0x01, 0x09, 0x00, 0x04, 0x35, 0x0C, 0x35, 0x03, 0x19, 0x01, 0x00, 0x35, 0x05, 0x19,
											0x00, 0x03, 0x08, 0x01, 0x09, 0x00, 0x05, 0x35, 0x03, 0x19, 0x10, 0x02, 0x09, 0x01, 0x00, 0x25, 0x0D,
											0x53, 0x50, 0x50, 0x20, 0x50, 0x72, 0x69, 0x6E, 0x74, 0x69, 0x6E, 0x67, 0x00
										};
									}
								}
							}

							result = configuration;
						}
					}
				}
				catch (Exception e)
				{
					ExceptionHandler.Handle(e);
				}
			}
			return result != null;
		}

		private static int ParseChannel(string value)
		{
			return int.Parse(value.Trim());
		}

		private static string ParseMacAddress(string value)
		{
			return value.Replace(":", string.Empty).Trim();
		}

		private static string ParsePin(string value)
		{
			return value.Trim();
		}

		private static byte[] ParseSdpRecord(string value)
		{
			return Convert.FromBase64String(value.Trim());
		}

		private static List<Guid> ParseServices(string services)
		{
			List<Guid> guids = new List<Guid>();
			if (services != null && services.Length > 0)
			{
				var allServices = services.Split(',').Select(sValue => sValue.Trim()).ToArray();
				guids.AddRange(allServices.Select(x => new Guid(x)));
			}
			return guids;
		}
	}
}
