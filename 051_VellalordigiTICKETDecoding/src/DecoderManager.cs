using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Vellalor.digiTICKET.Decoding.Address;
using Vellalor.digiTICKET.Decoding.Decal;
using Vellalor.digiTICKET.Decoding.DriversLicense;
using Vellalor.digiTICKET.Decoding.StateDecal;
using Vellalor.digiTICKET.Decoding.Tag;
using Vellalor.digiTICKET.Decoding.VehicleRegistration;
using Vellalor.digiTICKET.Decoding.VehicleRegistration.States;
using Vellalor.digiTICKET.Decoding.Vin;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;
using Vellalor.digiTICKET.Decoding.Configuration.Printer;
using Vellalor.digiTICKET.Decoding.Image;

#if netMobile
using Vellalor.digiTICKET.Utilities.Barcodeable;
#endif

namespace Vellalor.digiTICKET.Decoding
{
	/// <summary>
	/// Provides some generic static members for managing the
	/// data derived from scanned inputs.
	/// </summary>
	public static class DecoderManager
	{
		static DecoderManager()
		{
			DecoderGroup decoder = new DecoderGroup();
			decoder.Add(
				new DecoderManager<IDecalDecoder>());
			decoder.Add(
				new DecoderManager<IDriversLicenseDecoder>());
			decoder.Add(
				new DecoderManager<ITagDecoder>());
			decoder.Add(
				new DecoderManager<IVehicleRegistrationDecoder>());
			decoder.Add(
				new DecoderManager<IVinDecoder>());
			decoder.Add(
				new DecoderManager<IStateDecalDecoder>());
			decoder.Add(
				new DecoderManager<IPrinterConfigurationDecoder>());
			decoder.Add(
				new DecoderManager<IImageDecoder>());
			decoder.Add(
				new DecoderManager<IKeyedImageDecoder>());

			_Decoder = decoder;
			_Decoder.Initialize();
		}
		private static IDecoder _Decoder;

		/// <summary>
		/// Gets whether or not the current instance is initialized.
		/// </summary>
		/// <value>
		/// <c>true</c> if the instance is initialized; otherwise, <c>false</c>.
		/// </value>
		public static bool IsInitialized
		{
			get { return _Decoder.IsInitialized; }
		}

		public static IEnumerable<IDecodedObject> Decode(byte[] data, Encoding encoding)
		{
			IEnumerable<IDecodedObject> result;
			if (!_Decoder.TryDecode(
				data,
				encoding,
				out result))
			{
				result = null;
			}

			return result;
		}

		/// <summary>
		/// Attempts to decode the specified <paramref name="data"/> using
		/// the specified <paramref name="encoding"/>.
		/// </summary>
		/// <param name="data">
		/// The data to decode.
		/// </param>
		/// <param name="encoding">
		/// The <see cref="Encoding"/> used to decode the
		/// <paramref name="data"/>.
		/// </param>
		/// <param name="result">
		/// Receives the decoded objects or <c>null</c>.
		/// </param>
		/// <returns>
		/// <c>true</c> if one or more objects were found, otherwise <c>false</c>.
		/// </returns>
		public static bool TryDecode(
			byte[] data,
			Encoding encoding,
			out IEnumerable<IDecodedObject> result)
		{
			return _Decoder.TryDecode(
				data,
				encoding,
				out result);
		}

		internal static string TestingLoadScannedData(int saveNumber)
		{
			string result = null;
			FileInfo file = GetFile(saveNumber);
			if (file.Exists)
			{
				byte[] fileData = file.Read();
				result = Encoding.UTF8.GetString(fileData, 0, fileData.Length);
			}
			return result;
		}

		private static FileInfo GetFile(int saveNumber)
		{
			return AppConfig.BackupDirectory.GetFile(
				string.Format(
					CultureInfo.InvariantCulture,
					"DecoderTesting{0}.bak",
					saveNumber));
		}

		internal static void TestingSaveScannedData(
			int saveNumber,
			string value)
		{
			GetFile(saveNumber).Write(Encoding.UTF8.GetBytes(value));
		}
	}
}
