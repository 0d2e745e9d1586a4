/*
 * Parses the RIFF/WAVE header at the front of a stream into a WAVEFORMATEX and leaves the reader
 * positioned at the first sample byte. Only uncompressed PCM with at most two channels is
 * accepted. Both constructors run ReadHeader as their last step, so a bad header makes
 * construction throw FormatException or NotSupportedException. Create uses the private constructor
 * and hands the reader back as a plain BinaryReader with the parsed format. Disposal closes the
 * underlying stream unless leaveOpen was set.
 */
using System.Globalization;
using System.IO;
using System.Native.Audio;

namespace System.Native.Audio
{
	/*
	          Offset  Size  Name                Value
	   RIFF header:
	            0       4   "RIFF"
	            4       4   file size - 8
	   WAVE header:
	            8       4   "WAVE"
	   WAVE format sub-chunk:
	           12       4   "fmt "
	           16       4   wave format size, in bytes
	           20       2   compression ID      PCM = 1
	           22       2   channels            Mono = 1, Stereo = 2, etc.
	           24       4   sample rate         8000, 44100, etc.
	           28       4   bytes per second
	           32       2   block align  -sample size; 1 for 8-bit mono
	           34       2   bits per sample     8, 16, etc.
	   DATA sub-chunk:
	           36       4   "data"
	           40       4   number of sample bytes
	           44       ?   data
	*/
	internal class WaveReader : BinaryReader
	{
		#region Constructors

		/// <summary>
		/// The stream must be seekable, because ReadHeader reads Length and sets Position.
		/// </summary>
		private WaveReader(Stream input, bool leaveOpen)
			: base(input)
		{
			_LeaveOpen = leaveOpen;
			Format = ReadHeader();
		}

		public WaveReader(Stream input, bool leaveOpen, out WAVEFORMATEX format)
			: base(input)
		{
			_LeaveOpen = leaveOpen;
			format = ReadHeader();
			Format = format;
		}

		#endregion

		#region BinaryReader Members

		protected override void Dispose(bool disposing)
		{
			// Passing false to the base Dispose skips closing the stream, so the caller keeps
			// ownership of it.
			if (_LeaveOpen)
			{
				base.Dispose(false);
			}
			else
			{
				base.Dispose(disposing);
			}
		}

		#endregion

		#region Members

		private readonly bool _LeaveOpen;

		public WAVEFORMATEX Format { get; private set; }

		private WAVEFORMATEX ReadHeader()
		{
			// Streams shorter than 47 bytes are rejected before any field is read.
			if (BaseStream.Length < 47)
			{
				throw new FormatException("Invalid file format");
			}

			if (ReadUInt32() != 0x46464952) //"RIFF"
			{
				throw new FormatException("Invalid file format - no RIFF header");
			}

			var fileSize = ReadInt32();
			if (fileSize < 0)
			{
				throw new FormatException("Invalid file size");
			}

			if (ReadUInt32() != 0x45564157) //"WAVE"
			{
				throw new FormatException("Invalid file format - no WAVE header");
			}

			if (ReadUInt32() != 0x20746D66) //"fmt "
			{
				throw new FormatException("Invalid file format - no fmt header");
			}

			var waveFormatSize = ReadInt32();
			// The PCM fields that follow take exactly 16 bytes, so 16 is the minimum. Anything
			// beyond 16 is read below as the extra block; for example, a size of 18 gives a 2-byte
			// attachment.
			if (waveFormatSize < 16)
			{
				throw new FormatException("Invalid file format - incorrect wave format size");
			}

			var format = (WAVE_FORMAT)ReadUInt16();
			if (format != WAVE_FORMAT.PCM)
			{
				throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Wave format compression '{0}' is not supported", format));
			}

			var channels = (CHANNELS)ReadUInt16();
			if ((ushort)channels > 2)
			{
				throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Wave format channels '{0}' is not supported", channels));
			}

			var sampleRate = ReadInt32();
			if (sampleRate < 0)
			{
				throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Invalid file format - sample rate value of '{0}' is invalid", sampleRate));
			}

			var byteRate = ReadInt32();
			if (byteRate < 0)
			{
				throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Invalid file format - byte rate value of '{0}' is invalid", byteRate));
			}

			var blockAlign = ReadUInt16();

			var bitsPerSample = ReadInt16();
			if (bitsPerSample <= 0)
			{
				throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Invalid file format - bits per sample value of '{0}' is invalid", bitsPerSample));
			}

			// Bits per sample are rounded up to whole bytes, so 12 bits gives (12 + 7) / 8 = 2.
			// The block align must then be a nonzero multiple of that; for example, 16-bit stereo
			// with blockAlign 4 passes because 4 % 2 is 0.
			var bytesToSample = (bitsPerSample + 7) / 8;
			if (blockAlign == 0 || blockAlign % bytesToSample != 0)
			{
				throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Invalid file format - block align value of '{0}' is invalid", blockAlign));
			}

			var attachmentSize = (short)(waveFormatSize - 16);
			var attachment = new byte[0];
			if (attachmentSize > 0)
			{
				attachment = ReadBytes(attachmentSize);
			}

			var chunkId = ReadUInt32();
			// Chunks other than "data" are skipped. Each chunk has a 4-byte id and a 4-byte size,
			// and its payload is padded to an even length. For a chunk of size 5 read at position
			// P, the next chunk starts at P + 5 + 1. There must be room for another 8-byte chunk
			// header, or the file is rejected.
			while (chunkId != 0x61746164) //"data"
			{
				var chunkSize = ReadUInt32();
				var next = BaseStream.Position + chunkSize + (chunkSize & 1);
				if (next + 8 > BaseStream.Length)
				{
					throw new FormatException("Invalid file format - no DATA header");
				}
				BaseStream.Position = next;
				chunkId = ReadUInt32();
			}

			// Reading the size field moves past it, so dataStart marks the first sample byte.
			var samplesSize = ReadInt32();
			var dataStart = BaseStream.Position;

			// The data must hold at least one whole block; the stream is then returned to the start
			// of the sample data.
			var firstBlock = new byte[blockAlign];
			if (Read(firstBlock, 0, blockAlign) != blockAlign)
			{
				throw new FormatException("Invalid file format");
			}
			BaseStream.Position = dataStart;

			// ExtraSize and Extra carry the bytes beyond the 16 PCM fields. When there are none,
			// they are 0 and an empty array.
			return new WAVEFORMATEX
			{
				FormatTag = format,
				Channels = channels,
				SamplesPerSec = sampleRate,
				AvgBytesPerSec = byteRate,
				BlockAlign = blockAlign,
				BitsPerSample = bitsPerSample,
				ExtraSize = attachmentSize,
				Extra = attachment
			};
		}

		/// <summary>
		/// The returned reader is positioned after the header, at the start of the sample data.
		/// </summary>
		public static BinaryReader Create(Stream waveStream, bool leaveOpen, out WAVEFORMATEX format)
		{
			var reader = new WaveReader(waveStream, leaveOpen);
			format = reader.Format;
			return reader;
		}

		#endregion
	}
}
