using System.Linq;
using System.Runtime.InteropServices;

namespace System.Native {

	/// <summary>
	/// Defines the format of waveform audio.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 2)]
	public struct WAVEFORMATEX: IEquatable<WAVEFORMATEX>
	{
		/// <summary>
		/// Sequential layout with Pack = 2 keeps the fields in wire order with no padding, so the
		/// fixed part is the 18 bytes that FromStream reads.
		/// </summary>
		public WAVE_FORMAT FormatTag;
		public CHANNELS Channels;
		public int SamplesPerSec;
		public int AvgBytesPerSec;
		public ushort BlockAlign;
		public short BitsPerSample;
		public short ExtraSize;
		/// <summary>(buffer range: 0 to cbSize)</summary>
		public byte[] Extra;

		/// <summary>
		/// Initialize a WAVEFORMATEX struct
		/// 
		/// Calculates the other fields:
		///		FormatTag =			WAVE_FORMAT.PCM
		///		Channels =			the channels you pass in to the constructor
		///		SamplesPerSec =		the sample rate (rate) you pass in to the constructor
		///		BitsPerSample =		the bits per sample (bits) you pass in to the constructor
		///		ExtraSize =			0, This field not PCM-specific
		///		
		///		BlockAlign =		calculated from the other fields
		///		AvgBytesPerSec =	calculated from the other fields
		///		Extra =				empty, This has no effect on PCM
		/// </summary>
		public WAVEFORMATEX(int rate, short bits, CHANNELS channels)
		{
			this.FormatTag = WAVE_FORMAT.PCM;
			this.Channels = channels;
			this.SamplesPerSec = rate;
			this.BitsPerSample = bits;
			this.ExtraSize = 0;

			// bits / 8 is truncated before multiplying. For example, 2 channels at 16 bits gives 2
			// * 2 = 4 bytes per frame.
			this.BlockAlign = (ushort)((ushort)channels * (bits / 8));
			// Bytes per frame times frames per second. For example, 44100 * 4 = 176400.
			this.AvgBytesPerSec = this.SamplesPerSec * this.BlockAlign;

			this.Extra = new byte[0];
		}

		internal WAVEFORMATEX Clone()
		{
			// Extra is copied, so the clone and the source never share a buffer.
			return new WAVEFORMATEX
			{
				FormatTag = this.FormatTag,
				Channels = this.Channels,
				SamplesPerSec = this.SamplesPerSec,
				AvgBytesPerSec = this.AvgBytesPerSec,
				BlockAlign = this.BlockAlign,
				BitsPerSample = this.BitsPerSample,
				ExtraSize = this.ExtraSize,
				Extra = this.Extra == null ? null : (byte[])this.Extra.Clone()
			};
		}

		public static WAVEFORMATEX CreatePCM(AUDIO_FORMAT audioFormat)
		{
			var bits = GetBitsPerSample(audioFormat);
			var channels = GetChannels(audioFormat);
			var rate = GetSamplesPerSecond(audioFormat);

			return CreatePCM(rate, channels, bits);
		}

		public static WAVEFORMATEX CreatePCM(int samplesPerSecond, CHANNELS channels, short bitsPerSample)
		{
			return new WAVEFORMATEX
			{
				BitsPerSample = bitsPerSample,
				Channels = channels,
				FormatTag = WAVE_FORMAT.PCM,
				SamplesPerSec = samplesPerSecond,
				BlockAlign = (ushort)((ushort)channels * bitsPerSample / 8),
				AvgBytesPerSec = (samplesPerSecond * (ushort)channels * bitsPerSample / 8)
			};
		}

		public static WAVEFORMATEX FromStream(System.IO.Stream stream)
		{
			if (stream == null)
			{
				throw new ArgumentNullException("stream");
			}

			// Reads the fixed 18-byte header first; the 16-bit value at offset 16 is taken as the
			// length of the extra data that follows.
			var data = new byte[18];
			if (ReadFully(stream, data, 0, data.Length) < data.Length)
			{
				throw new System.IO.EndOfStreamException();
			}
			var extraLength = BitConverter.ToInt16(data, 16);
			// A zero or negative length reads nothing further and keeps the 18-byte buffer.
			if (extraLength > 0)
			{
				Array.Resize(ref data, 18 + extraLength);
				// Extra bytes the stream no longer holds stay zero, as after a 16-byte PCM format
				// chunk, where the next chunk's id is read as the extra length.
				ReadFully(stream, data, 18, extraLength);
			}

			return MarshalBinary.ToStruct<WAVEFORMATEX>(data);
		}

		/// <summary>
		/// Reads until count bytes have arrived or the stream ends, and returns the number read.
		/// </summary>
		private static int ReadFully(System.IO.Stream stream, byte[] buffer, int offset, int count)
		{
			var total = 0;
			while (total < count)
			{
				var read = stream.Read(buffer, offset + total, count - total);
				if (read <= 0)
				{
					break;
				}
				total += read;
			}
			return total;
		}

		private static short GetBitsPerSample(AUDIO_FORMAT audioFormat)
		{
			// Any bit of the 8-bit mask gives 8; everything else gives 16.
			return (audioFormat & AUDIO_FORMAT.BitsPerSampleMask08) != 0 ? (short)8 : (short)16;
		}

		private static CHANNELS GetChannels(AUDIO_FORMAT audioFormat)
		{
			return (audioFormat & AUDIO_FORMAT.MonoMask) != 0 ? CHANNELS.MONO : CHANNELS.STEREO;
		}

		private static int GetSamplesPerSecond(AUDIO_FORMAT audioFormat)
		{
			// Mask11 is checked before Mask22, and neither gives the 4x rate, so the result is
			// 11025, 22050 or 44100.
			return ((audioFormat & AUDIO_FORMAT.SampleRateMask11) != 0 ? 1 : (audioFormat & AUDIO_FORMAT.SampleRateMask22) != 0 ? 2 : 4) * 11025;
		}

		public bool Equals(WAVEFORMATEX other)
		{
			// Extra is compared by content. Null equals only null, so an empty array never equals
			// a null one.
			return this.FormatTag == other.FormatTag
				&& this.Channels == other.Channels
				&& this.SamplesPerSec == other.SamplesPerSec
				&& this.BitsPerSample == other.BitsPerSample
				&& this.ExtraSize == other.ExtraSize
				&& this.BlockAlign == other.BlockAlign
				&& this.AvgBytesPerSec == other.AvgBytesPerSec
				&& ((this.Extra == null && other.Extra == null)
					|| (this.Extra != null && other.Extra != null && this.Extra.Length == other.Extra.Length && this.Extra.SequenceEqual(other.Extra)));
		}
	}
}
