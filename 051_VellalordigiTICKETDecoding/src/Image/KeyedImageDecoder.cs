using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Vellalor.digiTICKET.Utilities.Annotations;

#if netMobile
using Vellalor.digiTICKET.Utilities.Barcodeable;
#endif

namespace Vellalor.digiTICKET.Decoding.Image
{
	/// <summary>
	/// A decoder of keyed images.
	/// </summary>
	public class KeyedImageDecoder : ImageDecoder
	{
		protected override bool TryDecode([NotNull] byte[] value, Encoding encoding, out IDecodedImage result)
		{
			bool opResult = false;

			result = null;

			byte[][] splitOnFirst = SplitFirstOccurance(value, (byte)'|');
			if (splitOnFirst.Length > 1 &&
				splitOnFirst[0] != null && splitOnFirst[0].Length > 0 &&
				splitOnFirst[1] != null && splitOnFirst[1].Length > 0)
			{
				if (base.TryDecode(
					splitOnFirst[1],
					encoding,
					out result))
				{
					opResult = true;
					result = new DecodedKeyedImage(
						Encoding.ASCII.GetString(splitOnFirst[0]),
						result);
				}
			}
			return opResult;
		}

		public static byte[][] SplitFirstOccurance(byte[] arr, byte keyword)
		{
			List<List<byte>> returnList = new List<List<byte>>();
			List<byte> currentList = new List<byte>();
			for (int i = 0; i < arr.Length; i++)
			{
				if (arr[i] != keyword || returnList.Count > 0)
				{
					currentList.Add(arr[i]);
				}
				else
				{
					returnList.Add(currentList);
					currentList = new List<byte>();
				}
			}
			returnList.Add(currentList);
			return ToArrayOfArray<byte>(returnList);
		}

		public static T[][] ToArrayOfArray<T>(List<List<T>> list)
		{
			T[][] arr = new T[list.Count][];
			for (int i = 0; i < list.Count; i++)
			{
				arr[i] = list[i].ToArray();
			}
			return arr;
		}
	}
}
