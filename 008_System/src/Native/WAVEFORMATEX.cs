using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace System.Native
{
	/// <summary>
	/// Structure representing a wave format.
	/// </summary>
	/// <remarks>
	/// http://msdn.microsoft.com/en-us/library/dd757720.aspx
	/// + this article says:
	/// http://msdn.microsoft.com/en-us/library/dd390970.aspx
	/// • The WAVEFORMATEX structure can be placed in memory in a byte array and cast into the WAVEFORMAT, 
	/// PCMWAVEFORMAT, or FXM_WAVEFORMATEX structure, if the nSampleRate, nSamplesPerSec, and wBitsPerSample 
	/// values are all 0. This method for retrieving the important members of the structure (those members 
	/// related to audio sampling rate and bit depth) should not be used together with any new structures, 
	/// including WAVEFORMATEX. Such use might lead to undefined behavior. 
	/// </remarks>
	public struct WAVEFORMATEX : IEquatable<WAVEFORMATEX>
	{
		#region Fields

		/// <summary>
		/// Only the first 16 bytes take part in marshaling. Layout: tag at 0, channels at 2, rate
		/// at 4, average rate at 8, alignment at 12, bits at 14, optional extra size at 16, and
		/// extra bytes from 18.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
		private Byte[] _Bytes;

		#endregion

		#region Properties

		/// <summary> Format type. </summary>
		/// <remarks> If wFormatTag is WAVE_FORMAT_PCM, the extra size member must be set to zero, or may be omitted. </remarks>
		public WAVE_FORMAT FormatTag
		{
			get { return (WAVE_FORMAT)(UInt16)BitConverter.ToInt16(_Bytes, 0); }
			set { Set(BitConverter.GetBytes((short)(UInt16)value), 0); }
		}

		/// <summary> Number of channels in the waveform-audio data. </summary>
		public CHANNELS Channels
		{
			get { return (CHANNELS)(UInt16)BitConverter.ToInt16(_Bytes, 2); }
			set { Set(BitConverter.GetBytes((short)(UInt16)value), 2); }
		}

		/// <summary> Sample rate, in samples per second. </summary>
		public Int32 SamplesPerSec
		{
			get { return BitConverter.ToInt32(_Bytes, 4); }
			set { Set(BitConverter.GetBytes(value), 4); }
		}

		/// <summary> Required average data-transfer rate. </summary>
		public Int32 AvgBytesPerSec
		{
			get { return BitConverter.ToInt32(_Bytes, 8); }
			set { Set(BitConverter.GetBytes(value), 8); }
		}

		/// <summary> Block alignment, in bytes. </summary>
		public UInt16 BlockAlign
		{
			get { return BitConverter.ToUInt16(_Bytes, 12); }
			set { Set(BitConverter.GetBytes(value), 12); }
		}

		/// <summary> Bits per sample for the wFormatTag format type. </summary>
		public Int16 BitsPerSample
		{
			get { return BitConverter.ToInt16(_Bytes, 14); }
			set { Set(BitConverter.GetBytes(value), 14); }
		}

		/// <summary> Size, in bytes, of extra format information. </summary>
		public Int16 ExtraSize
		{
			// A 16-byte buffer has no size field, so ExtraSize reads as 0.
			get { return _Bytes.Length == 16 ? (Int16)0 : BitConverter.ToInt16(_Bytes, 16); }
			set { Set(BitConverter.GetBytes(value), 16); }
		}

		public Byte[] Extra
		{
			get
			{
				var retval = new Byte[ExtraSize];
				// If the buffer is shorter than 18 + ExtraSize, this returns a zero-filled array
				// of length ExtraSize.
				if (retval.Length > 0 && _Bytes != null && _Bytes.Length >= (18 + retval.Length))
				{
					Buffer.BlockCopy(_Bytes, 18, retval, 0, retval.Length);
				}

				return retval;
			}
			set
			{
				// Writing Extra does not change ExtraSize, so set that field separately.
				Set(value, 18);
			}
		}

		#endregion

		#region Constructors

		public WAVEFORMATEX(Int32 rate, Int16 bits, CHANNELS channels)
		{
			_Bytes = new Byte[16];
			FormatTag = WAVE_FORMAT.PCM;
			Channels = channels;                
			SamplesPerSec = rate;
			BitsPerSample = bits;
			// This grows the buffer from 16 to 18 bytes.
			ExtraSize = 0;
			// Example: 2 channels of 16 bits give BlockAlign 4, and at 44100 Hz AvgBytesPerSec is
			// 176400.
			BlockAlign = (UInt16)((UInt16)channels * (bits / 8));
			AvgBytesPerSec = SamplesPerSec * BlockAlign;
			Extra = new Byte[0];
		}

		#endregion

		#region Methods

		public WAVEFORMATEX Clone()
		{
			return Create(_Bytes);
		}

		#region Helper

		private void Set(byte[] data, Int32 offset)
		{
			// The buffer grows to cover offset + data length, never stays below 16 bytes and never
			// shrinks. Example: writing 2 bytes at offset 16 gives 18 bytes.
			Int32 fullLength = Math.Max(data.Length + offset, 16); // sometimes "ExtraSize" is not set at all!
			if (_Bytes == null) _Bytes = new Byte[fullLength];
			else if (_Bytes.Length < fullLength) Array.Resize(ref _Bytes, fullLength);

			Buffer.BlockCopy(data, 0, _Bytes, offset, data.Length);
		}

		#endregion

		/// <summary>
		/// Creates a new <see cref="WAVEFORMATEX"/> from a byte array.
		/// </summary>
		public static WAVEFORMATEX Create(Byte[] data)
		{
			// 16 bytes are read as a format with no extra data. 17 bytes hold only part of the
			// size field and are rejected.
			if (data.Length < 16 || data.Length == 17) throw new InvalidOperationException("Not enough data");
            WAVEFORMATEX retval = new WAVEFORMATEX() {
                FormatTag = (WAVE_FORMAT)(UInt16)BitConverter.ToInt16(data, 0),
		        Channels = (CHANNELS)(UInt16)BitConverter.ToInt16(data, 2),
		        SamplesPerSec = BitConverter.ToInt32(data, 4),
		        AvgBytesPerSec = BitConverter.ToInt32(data, 8),
		        BlockAlign = BitConverter.ToUInt16(data, 12),
		        BitsPerSample = BitConverter.ToInt16(data, 14),
		        ExtraSize = data.Length == 16 ? (Int16)0 : BitConverter.ToInt16(data, 16),
            };
		    retval.Extra = new Byte[retval.ExtraSize];
			if (retval.ExtraSize > 0)
			{
				// The declared extra bytes must all be present after byte 18.
				if (data.Length - 18 < retval.ExtraSize) throw new InvalidOperationException("Not enough data");
				Byte[] extra = new Byte[retval.ExtraSize];
				Buffer.BlockCopy(data, 18, extra, 0, (Int32)retval.ExtraSize);
				retval.Extra = extra;
			}

			return retval;
		}

		/// <summary>
		/// Creates a new <see cref="WAVEFORMATEX" /> for PCM samples.
		/// </summary>
		/// <param name="audioFormat">Audio format</param>
		public static WAVEFORMATEX CreatePCM(AUDIO_FORMAT audioFormat)
		{
			short bits = audioFormat.GetBitsPerSample();
			CHANNELS channels = audioFormat.GetChannels();
			int rate = audioFormat.GetSamplesPerSecond();
			return CreatePCM(rate, channels, bits);
		}

		/// <summary>
		/// Creates a new <see cref="WAVEFORMATEX" /> for PCM samples.
		/// </summary>
		/// <param name="samplesPerSecond">Sample rate.</param>
		/// <param name="channels">Channels.</param>
		/// <param name="bitsPerSample">Bit per sample (8, 16, 24, 32).</param>
		public static WAVEFORMATEX CreatePCM(Int32 samplesPerSecond, CHANNELS channels, Int16 bitsPerSample)
		{
			WAVEFORMATEX retval = new WAVEFORMATEX()
			{
				BitsPerSample = bitsPerSample,
				Channels = channels,
				FormatTag = WAVE_FORMAT.PCM,
				SamplesPerSec = samplesPerSecond
			};

			// Multiplication happens before division. Example: 2 channels of 16 bits at 48000 Hz
			// give BlockAlign 4 and AvgBytesPerSec 192000.
			retval.BlockAlign = (UInt16)((UInt16)channels * bitsPerSample / 8);
			retval.AvgBytesPerSec = samplesPerSecond * (UInt16)channels * bitsPerSample / 8;
			return retval;
		}

		/// <summary>
		/// Reads the 18-byte header, then ExtraSize more bytes when that size is positive.
		/// </summary>
		public static WAVEFORMATEX FromStream(System.IO.Stream stream)
		{
			if (stream == null) throw new ArgumentNullException("stream");

			Byte[] buffer = new Byte[18];
			if (ReadFully(stream, buffer, 0, buffer.Length) < buffer.Length) throw new System.IO.EndOfStreamException();
			Int16 extra = BitConverter.ToInt16(buffer, 16);
			if (extra > 0)
			{
				Array.Resize(ref buffer, 18 + extra);
				// Extra bytes the stream no longer holds stay zero, as after a 16-byte PCM format
				// chunk, where the next chunk's id is read as the extra length.
				ReadFully(stream, buffer, 18, extra);
			}
			return Create(buffer);
		}

		/// <summary>
		/// Reads until count bytes have arrived or the stream ends, and returns the number read.
		/// </summary>
		private static Int32 ReadFully(System.IO.Stream stream, Byte[] buffer, Int32 offset, Int32 count)
		{
			Int32 total = 0;
			while (total < count)
			{
				Int32 read = stream.Read(buffer, offset + total, count - total);
				if (read <= 0) break;
				total += read;
			}
			return total;
		}

		#endregion

		#region IEquatable<WAVEFORMATEX> Member

		/// <summary>
		/// Compares decoded fields and extra bytes rather than raw buffers. A 16-byte and an
		/// 18-byte buffer with ExtraSize 0 compare equal.
		/// </summary>
		public Boolean Equals(WAVEFORMATEX other)
		{
			return this.FormatTag == other.FormatTag && 
				this.Channels == other.Channels && 
				this.SamplesPerSec == other.SamplesPerSec &&
				this.BitsPerSample == other.BitsPerSample && 
				this.ExtraSize == other.ExtraSize && 
				this.BlockAlign == other.BlockAlign &&
				this.AvgBytesPerSec == other.AvgBytesPerSec &&
				(this.Extra == null && other.Extra == null || 
					this.Extra != null && other.Extra != null && this.Extra.Length == other.Extra.Length && Enumerable.SequenceEqual(this.Extra, other.Extra));
		}

		#endregion
	}
}
