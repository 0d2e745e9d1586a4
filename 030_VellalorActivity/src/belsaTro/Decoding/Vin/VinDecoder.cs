/*
 * Finds a 17-character VIN in a string, checks it, and wraps the accepted text in a VinObject. The
 * decode entry points pass through TryMakeValid, which tests either the whole text or each
 * 17-character window. The check is done by IsVinValid, which sums TryGetCheckSum products mod 11
 * and compares the result with the character at index 8. ForceDecode skips every check.
 */
using System;
using System.Text;

namespace Vellalor.Activity.belsaTro.Decoding.Vin
{
	public class VinDecoder : Decoder<IVinDecoder, IDecodedVin>, IVinDecoder, IDecoder
	{
		public override DecoderPriorities Priority => DecoderPriorities.Always;

		public IDecodedVin DecodeOrNull(string value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			IDecodedVin result = null;
			if (TryMakeValid(value, out var check))
			{
				result = new VinObject(check);
			}
			return result;
		}

		public IDecodedVin ForceDecode(string value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			return new VinObject(value);
		}

		/// <summary>
		/// Null or empty bytes, or a null encoding, return false before any decoding; otherwise the
		/// whole array is decoded and checked as a string.
		/// </summary>
		public override bool TryDecode(byte[] value, Encoding encoding, out IDecodedVin result)
		{
			result = null;
			return value != null && value.Length != 0 && encoding != null && TryDecode(encoding.GetString(value, 0, value.Length), out result);
		}

		/// <summary>
		/// Index 8 has weight 0, so the check character adds nothing to its own sum, and a
		/// remainder of 10 must match 'X'. An I, O, Q, lowercase letter or other symbol anywhere
		/// makes the check return false.
		/// </summary>
		internal static bool IsVinValid(string vin)
		{
			bool result = false;
			if (vin.Length == 17)
			{
				int sum = 0;
				for (int i = 0; i < vin.Length; i++)
				{
					if (!TryGetCheckSum(i, vin[i], out var value))
					{
						return false;
					}
					sum += value;
				}
				sum %= 11;
				result = vin[8] == ((sum != 10) ? sum.ToString()[0] : 'X');
			}
			return result;
		}

		public static bool TryDecode(string value, out IDecodedVin decodedObject)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			decodedObject = null;
			if (TryMakeValid(value, out var check))
			{
				decodedObject = new VinObject(check);
			}
			return decodedObject != null;
		}

		/// <summary>
		/// Weights are 8..2 for indexes 0..6, then 10 and 0 for indexes 7 and 8, then 9..2 for
		/// indexes 9..16. Letters A–H count 1–8, J–R count 1–9 with O and Q skipped, S–Z count 2–9,
		/// and digits count as themselves.
		/// </summary>
		private static bool TryGetCheckSum(int index, char character, out int result)
		{
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("index");
			}
			bool success = false;
			if (index < 7)
			{
				result = 8 - index;
			}
			else if (index == 7)
			{
				result = 10;
			}
			else if (index == 8)
			{
				result = 0;
			}
			else if (index < 17)
			{
				result = 18 - index;
			}
			else
			{
				throw new ArgumentOutOfRangeException("index");
			}
			if (character >= 'A' && character <= 'H')
			{
				result = result * (character - 64);
				success = true;
			}
			else if (character >= 'J' && character <= 'R' && character != 'O' && character != 'Q')
			{
				result = result * (character - 73);
				success = true;
			}
			else if (character >= 'S' && character <= 'Z')
			{
				result = result * (character - 83 + 2);
				success = true;
			}
			else if (character >= '0' && character <= '9')
			{
				result = result * (character - 48);
				success = true;
			}
			return success;
		}

		/// <summary>
		/// A 20-character input tests offsets 0 to 3 and keeps the first window that passes;
		/// lengths under 17 or over 25 return false.
		/// </summary>
		private static bool TryMakeValid(string value, out string result)
		{
			result = null;
			int length = value.Length;
			switch (length)
			{
			case 17:
				if (IsVinValid(value))
				{
					result = value;
				}
				break;
			default:
				if (value.Length > 17 && value.Length < 26)
				{
					for (int i = 0; i <= value.Length - 17; i++)
					{
						string check = value.Substring(i, 17);
						if (IsVinValid(check))
						{
							result = check;
							break;
						}
					}
				}
				break;
			}
			return result != null;
		}
	}
}
