using System;
using System.IO;
using System.Runtime.InteropServices;



namespace System
{
namespace Native
{
namespace Audio
{
/// <summary>
/// Provides access to Audio Compression Manager conversion streams as a writable <see cref="System.IO.Stream"/>.
/// </summary>
///
/// <remarks>
///
/// <para>
/// The ACM API requires a <em>source</em> PCM format and a <em>destination</em> format-tag.
/// </para>
///
/// </remarks>
///
internal class AcmStreamWriter : RiffStreamWriter
{

	// The region covered by a set of buffers is the product of functions of these two parameters.
	// The actual size of the buffers may differ.
	private const int DEFAULT_BUFFER_SIZE_IN_SECONDS = 5;
	private const int HEADER_COUNT = 2;

	private SafeHandle _Driver;
	private ACMSTREAMHEADER[] _Headers;
	private ArrayBuffer[] _InBuffers;
	private ArrayBuffer[] _OutBuffers;
	private bool _SetConvertFlags;
	private SafeHandle _Stream;

	/// <summary>
	/// The output format.
	/// </summary>
	///
	protected WAVEFORMATEX OutFormat;

	// Contains the number of bytes currently held in each input buffer, used to defer invocations of AcmStreamConvert.
	protected int[] PtrBuffers;




	/// <summary>
	/// Gets the format of the data.
	/// </summary>
	///
	public override WAVEFORMATEX Format
	{
		get
		{
			return OutFormat;
		}
	}




	/// <summary>
	/// Initializes a new instance of the <see cref="AcmStreamWriter"/> class.
	/// </summary>
	///
	/// <param name="stream">
	/// The destination stream.
	/// </param>
	///
	/// <param name="format">
	/// The format of the data.
	/// </param>
	///
	public AcmStreamWriter(Stream stream, ref WAVEFORMATEX format)
		: this(stream, ref format, ref format)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="AcmStreamWriter"/> class.
	/// </summary>
	///
	/// <param name="stream">
	/// The destination stream.
	/// </param>
	///
	/// <param name="formatIn">
	/// The input format.
	/// </param>
	///
	/// <param name="formatOut">
	/// The output format.
	/// </param>
	///
	public AcmStreamWriter(Stream stream, ref WAVEFORMATEX formatIn, ref WAVEFORMATEX formatOut)
		: base(stream, ref formatIn)
	{
		// Find ACM driver and stream:
		if (!TryFindMatchingAcmDriver(ref formatIn, ref formatOut, out _Driver))
		{
			// When no driver matches, the stream is opened with no driver handle, and formatIn
			// keeps the values passed in.
			_Driver = null;
		}
		// The driver search may have rewritten formatIn, so the stream opens with the adjusted
		// input format.
		_Stream = Win32.AcmStreamOpen(_Driver, ref formatIn, ref formatOut, IntPtr.Zero, 0, ACM_STREAMOPENF.NONREALTIME);
		OutFormat = formatOut;

		// Buffer sizes depend on the adjusted formatIn and on the opened stream, so this call must
		// come last.
		InitializeBuffers(ref formatIn, ACM_STREAMSIZEF.DESTINATION);
	}




	/// <summary>
	/// Closes the current stream and releases any resources associated with the current stream.
	/// </summary>
	///
	public override void Close()
	{
		Flush();
		base.Close();
	}

	/// <summary>
	/// Writes any buffered data to the underlying file.
	/// </summary>
	///
	public override void Flush()
	{
		Write(new byte[] { }, 0, 0);
		base.Flush();
	}



	/// <summary>
	/// Initializes the ACM stream buffers and headers.
	/// </summary>
	///
	/// <param name="formatIn">
	/// The input format of the buffers.
	/// </param>
	///
	/// <param name="streamSizeFlags">
	/// The stream size flags.
	/// </param>
	///
	private void InitializeBuffers(ref WAVEFORMATEX formatIn, ACM_STREAMSIZEF streamSizeFlags)
	{
		// Rounds 5 seconds of input down to whole blocks and adds one block, so the size is always
		// a multiple of BlockAlign. Example: 176400 bytes/s and BlockAlign 4 give (882000 / 4 + 1)
		// * 4 = 882004. A BlockAlign of zero throws DivideByZeroException.
		int inBufferSize = (formatIn.AvgBytesPerSec * DEFAULT_BUFFER_SIZE_IN_SECONDS / formatIn.BlockAlign + 1) * formatIn.BlockAlign;
		// Needs the open stream, so this must run after AcmStreamOpen. The output size comes from
		// ACM for this input size under the given flags.
		int outBufferSize = Win32.AcmStreamSize(_Stream, inBufferSize, streamSizeFlags);
		//
		// We'll use two buffers and two headers in a 'pipeline' fashion:
		//
		PtrBuffers = new int[HEADER_COUNT];
		_InBuffers = new ArrayBuffer[HEADER_COUNT];
		_OutBuffers = new ArrayBuffer[HEADER_COUNT];
		_Headers = new ACMSTREAMHEADER[HEADER_COUNT];
		for (int index = 0; index < HEADER_COUNT; index++)
		{
			// A 'set' of data consists of two buffers - one for each direction.
			_InBuffers[index] = new ArrayBuffer(inBufferSize);
			_OutBuffers[index] = new ArrayBuffer(outBufferSize);
			//
			// Each buffer is covered by a header:
			//
			_Headers[index] = new ACMSTREAMHEADER
			{
				Size = Marshal.SizeOf(typeof(ACMSTREAMHEADER)),
				Src = _InBuffers[index].Handle,
				SrcLength = _InBuffers[index].Size,
				Dest = _OutBuffers[index].Handle,
				DstLength = _OutBuffers[index].Size
			};
			// Headers must be prepared before AcmStreamConvert can use them. Dispose unprepares
			// only headers whose status shows PREPARED.
			Win32.AcmStreamPrepareHeader(_Stream, ref _Headers[index]);
		}
	}




	/// <summary>
	/// Writes a sequence of bytes to the current stream and advances the current position within
	/// this stream by the number of bytes written.
	/// </summary>
	///
	/// <param name="buffer">
	/// An array of bytes. This method copies <paramref name="count"/> bytes from <paramref name="buffer"/>
	/// to the current stream.
	/// </param>
	///
	/// <param name="offset">
	/// The zero-based byte offset in <paramref name="buffer"/> at which to begin copying bytes to the
	/// current stream.
	/// </param>
	///
	/// <param name="count">
	/// The number of bytes to be written to the current stream.
	/// </param>
	///
	public override void Write(byte[] buffer, int offset, int count)
	{
		// A negative count returns at once; a zero count converts any pending input.
		if (count >= 0)
		{
			int written = 0;
			do
			{
				// The full buffer length is saved here because it is shortened for a final partial
				// block and restored after the conversion.
				int orgLen = _Headers[0].SrcLength;
				ACM_STREAMCONVERTF streamConvertFlags;
				//
				// Convert if buffers are full:
				//
				if (PtrBuffers[0] == _Headers[0].SrcLength || count - written == 0)
				{
					if (count - written == 0)
					{
						//
						// This is the final block (we didn't fill input buffer).  If using 'END' flag, the original length must be
						// set, else we will get ACMERR_NOTPOSSIBLE.
						//
						_Headers[0].SrcLength = PtrBuffers[0];
					}
					// START is sent on the first conversion only, and the flag is never reset for
					// this instance. Later conversions use BLOCKALIGN so the output stays in whole
					// blocks, and END once nothing remains.
					if (!_SetConvertFlags)
					{
						streamConvertFlags = ACM_STREAMCONVERTF.START;
						_SetConvertFlags = true;
					}
					else
					{
						streamConvertFlags = (count - written > 0 || PtrBuffers[0] > 0) ? ACM_STREAMCONVERTF.BLOCKALIGN : ACM_STREAMCONVERTF.END;
					}
					Win32.AcmStreamConvert(_Stream, ref _Headers[0], streamConvertFlags);
					// Resetting the fill count and restoring SrcLength lets the next fill use the
					// whole buffer again.
					PtrBuffers[0] = 0;
					_Headers[0].SrcLength = orgLen;
					//
					// Write out to underlying stream:
					//
					base.Write(_OutBuffers[0].Buffer, 0, _Headers[0].DstLengthUsed);
				}

				// Copies no more than the room left in the buffer. Example: with 882004 bytes of
				// space, 882000 already held and 10 to write, 4 are copied, the buffer is
				// converted, and the next pass copies 6.
				int l = Math.Min(_Headers[0].SrcLength - PtrBuffers[0], count - written);
				//
				// Copy from source into buffer:
				//
				Array.Copy(buffer, offset + written, _InBuffers[0].Buffer, PtrBuffers[0], l);
				written += l;
				PtrBuffers[0] += l;
			}
			while (count - written > 0);
		}
	}

	/// <summary>
	/// Disposes this instance.
	/// </summary>
	///
	/// <param name="disposing">
	/// <see langword="true"/> to indicate we are explicitly disposing, else <see langword="false"/>.
	/// </param>
	///
	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);

		if (disposing)
		{
			if (_Stream != null)
			{
				if (_Headers != null)
				{
					// Headers point into the pinned buffers, so they are unprepared while the
					// stream is still open and before the buffers are freed.
					for (int index = 0; index < HEADER_COUNT; index++)
					{
						if ((_Headers[index].Status & ACMSTREAMHEADER_STATUSF.PREPARED) != 0)
						{
							Win32.AcmStreamUnprepareHeader(_Stream, ref _Headers[index]);
						}
					}
					_Headers = null;
				}
				// The stream is closed before the driver it was opened on.
				_Stream.Dispose();
				_Stream = null;
			}
			if (_Driver != null)
			{
				_Driver.Dispose();
				_Driver = null;
			}
			if (_InBuffers != null)
			{
				for (int index = 0; index < HEADER_COUNT; index++)
				{
					_InBuffers[index].Dispose();
				}
				_InBuffers = null;
			}
			if (_OutBuffers != null)
			{
				for (int index = 0; index < HEADER_COUNT; index++)
				{
					_OutBuffers[index].Dispose();
				}
				_OutBuffers = null;
			}
		}
	}




	/// <summary>
	/// Attempts to find an ACM driver that supports in/out formats, setting
	/// in/out formats in the process.
	/// </summary>
	///
	/// <param name="formatIn">
	/// The input format.
	/// </param>
	///
	/// <param name="formatOut">
	/// The output format.
	/// </param>
	///
	/// <param name="result">
	/// On successful completion, handle to an open ACM driver object.
	/// </param>
	///
	/// <returns>
	/// <see langword="true"/> if a driver was found that could convert between the two formats, else <see langword="false"/>.
	/// </returns>
	///
	private static bool TryFindMatchingAcmDriver(ref WAVEFORMATEX formatIn, ref WAVEFORMATEX formatOut, out SafeHandle result)
	{
		result = null;
		var inWfxFormat = new WAVEFORMATEX();
		bool hasInFormat = false, hasOutFormat = false;
		IntPtr[] driverIdArray = Win32.AcmDriverIdEnum(0, ACM_DRIVERENUMF.None);
		for (int i = 0; i < driverIdArray.Length; i++)
		{
			IntPtr driverId = driverIdArray[i];
			hasInFormat = hasOutFormat = false;
			SafeHandle driver = Win32.AcmDriverOpen(driverId);
			try
			{
				WAVEFORMATEX[] wfxFormatArray = Win32.AcmDriverStandardFormats(driver);
				for (int j = 0; j < wfxFormatArray.Length; j++)
				{
					WAVEFORMATEX wfxFormat = wfxFormatArray[j];
					// The output format must match a standard format exactly, while the input
					// matches on FormatTag alone. The first such input format then replaces
					// formatIn.
					if (!hasOutFormat && formatOut.Equals(wfxFormat))
					{
						hasOutFormat = true;
						if (hasInFormat)
						{
							break;
						}
					}
					if (!hasInFormat && wfxFormat.FormatTag == formatIn.FormatTag)
					{
						inWfxFormat = wfxFormat;
						hasInFormat = true;
						if (hasOutFormat)
						{
							break;
						}
					}
				}
			}
			catch
			{
				// A driver that throws while listing its formats discards any matches found so
				// far.
				hasInFormat = hasOutFormat = false;
			}
			if (hasInFormat && hasOutFormat)
			{
				formatIn.AvgBytesPerSec = inWfxFormat.AvgBytesPerSec;
				formatIn.BitsPerSample = inWfxFormat.BitsPerSample;
				formatIn.BlockAlign = inWfxFormat.BlockAlign;
				formatIn.Channels = inWfxFormat.Channels;
				// Extra is cloned so formatIn does not share its array with the driver's format
				// list.
				formatIn.Extra = inWfxFormat.Extra.Clone() as byte[];
				formatIn.FormatTag = inWfxFormat.FormatTag;
				formatIn.SamplesPerSec = inWfxFormat.SamplesPerSec;
				formatIn.ExtraSize = inWfxFormat.ExtraSize;
				// The matching driver stays open and passes to the caller. Every driver that does
				// not match is disposed below.
				result = driver;
				break;
			}
			driver.Dispose();
		}
		return result != null;
	}

	/// <summary>
	/// Manages a pinned byte array.
	/// </summary>
	///
	private class ArrayBuffer : Disposable
	{

		private DisposableGCHandle _Handle;

		/// <summary>
		/// Gets the byte array.
		/// </summary>
		///
		public byte[] Buffer;

		/// <summary>
		/// Gets the handle to the buffer.
		/// </summary>
		///
		public IntPtr Handle
		{
			get
			{
				if (_Handle == null)
				{
					throw new ObjectDisposedException(typeof(ArrayBuffer).Name);
				}

				// Throws once disposed, because the pinned address is no longer valid.
				return _Handle.AddrOfPinnedObject();
			}
		}

		/// <summary>
		/// Gets the buffer size.
		/// </summary>
		///
		public int Size;




		/// <summary>
		/// Initializes a new instance of the <see cref="AcmStreamWriter.ArrayBuffer"/>
		/// class.
		/// </summary>
		///
		/// <param name="size">
		/// The size of the buffer.
		/// </param>
		///
		public ArrayBuffer(int size)
		{
			Buffer = new byte[Size = size];
			// The array is pinned so the address stored in the ACM headers stays fixed until
			// Dispose.
			_Handle = DisposableGCHandle.Alloc(Buffer, GCHandleType.Pinned);
		}




		/// <summary>
		/// Disposes this instance.
		/// </summary>
		///
		/// <param name="disposing">
		/// <see langword="true"/> to indicate we are explicitly disposing, else <see langword="false"/>.
		/// </param>
		///
		protected override void Dispose(bool disposing)
		{
			if (_Handle != null)
			{
				_Handle.Dispose();
				_Handle = null;
			}
		}
	}

}
}
}
}
