using System;
using System.Text;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Decoding.DriversLicense.InterAct
{
	/// <summary>
	/// Concrete driver's license barcode decoder of InterAct barcodes. <seealso cref="Vellalor.digiTICKET.Decoding.IDecoder"/>. Also a COM object.
	/// </summary>
	[IsComComponentRegistered(PCM_APPLET_CLASS_GUID)]
	public class InterActDecoder : Decoder<IDriversLicenseDecoder, IDecodedOperator>, IDriversLicenseDecoder
	{
		/// <summary>
		/// // Class ID of PCM driver's license decoder.
		/// </summary>
		private const string PCM_APPLET_CLASS_GUID = "87ABDB5E-A67E-11D3-AAC0-00104BF20B1A";

		/// <see cref="IDecoder.Priority"/>
		public override DecoderPriorities Priority
		{
			// Tried after other decoders.
			get { return DecoderPriorities.LastResort; }
		}

		/// <see cref="IDecoder.TryDecode"/>
		protected override bool TryDecode(byte[] value, Encoding encoding, out IDecodedOperator result)
		{
			result = null;

			// Null or empty input, or a missing encoding, skips decoding and returns false.
			if (value != null && value.Length > 0 && encoding != null)
			{
				string text = encoding.GetString(value);
				// Any exception from detection or parsing is reported through the handler, and the
				// method returns false instead of throwing.
				try
				{
					if (InterActHelper.IsInteract(text))
						result = InterActHelper.GetDlInfo(text);
				}
				catch(Exception ex)
				{
					// Clear any partial result so a failed parse never reports success.
					result = null;
					ExceptionHandler.Handle(ex);
				}
			}
			// Success is defined only by whether a result was produced.
			return result != null;
		}
	}
}
