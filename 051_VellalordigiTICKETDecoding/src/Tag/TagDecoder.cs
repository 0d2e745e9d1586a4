using System.Text;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Providers;

#if netMobile
using Vellalor.digiTICKET.Utilities.Barcodeable;
#endif

namespace Vellalor.digiTICKET.Decoding.Tag
{
	/// <summary>
	/// Handles decoding tag information.
	/// </summary>
	public class TagDecoder : Decoder<ITagDecoder, IDecodedTag>, ITagDecoder
	{
		/// <summary>
		/// Gets the <see cref="DecoderPriorities"/> of the 
		/// current <see cref="Decoder{TDecoder, TResult}"/>.
		/// </summary>
		public override DecoderPriorities Priority
		{
			get
			{
				return DecoderPriorities.LastResort;
			}
		}
		protected override bool TryDecode(byte[] value, Encoding encoding, out IDecodedTag result)
		{
			result = null;
			if (value != null && value.Length > 0 && encoding != null)
			{
				string tagString = encoding.GetString(value, 0, value.Length);
				if (IsValid(tagString))
				{
					result = new Tag(tagString);
				}
			}
			return result != null;
		} //end method		TryDecode

		public static bool IsValid(string tagString)
		{
			const string tagRegex =
				@"^(?:" +
					@"[A-Z\d]{1}[-\s]?[A-Z\d]{1,6}" +
					@"|[A-Z\d]{2}[-\s][A-Z\d]{1,5}" +
					@"|[A-Z\d]{3}[-\s][A-Z\d]{1,4}" +
					@"|[A-Z\d]{4}[-\s][A-Z\d]{1,5}" +
					@"|[A-Z\d]{5}[-\s][A-Z\d]{1,6}" +
					@"|[A-Z\d]{6}[-\s][A-Z\d]{1}" +
				@")$";

			return RegexProvider.Default.GetItem(tagRegex).IsMatch(tagString);
		} //end method		IsValid

		public static bool TryDecode(string value, out IDecodedTag result)
		{
			result = IsValid(value) ? new Tag(value) : null;
			return result != null;
		} //end method		TryDecode
	}		//end class		TagDecoder
}
