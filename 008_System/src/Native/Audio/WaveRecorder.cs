using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;

namespace System.Native.Audio {
	/// <summary>
	/// Records into two buffers that cycle between this class and the driver, writing each filled
	/// buffer to a wave writer over the caller's stream.
	/// </summary>
	public class WaveRecorder : WaveInDevice {
		#region Constructors
		public WaveRecorder()
			:base() {
		}

		internal WaveRecorder(PRODUCT_ID deviceId)
			: base(deviceId) {
		}
		#endregion

		#region class BufferDetail
		/// <summary>
		/// Owns one pinned data array and one unmanaged header; the driver reads and writes the
		/// header in place, so both must stay at fixed addresses until disposed.
		/// </summary>
		private sealed class BufferDetail : IDisposable {
			private GCHandle _DataHandle;
			#region Properties
			public byte[] Data { get; private set; }
			public IntPtr HeaderPtr { get; private set; }
			public int BytesRecorded {
				// Header fields are read and written at byte offsets computed from the pointer
				// size; the offsets must match the WAVEHDR layout.
				get { return MarshalIntPtr.ReadInt32(HeaderPtr, IntPtr.Size + 4); }
				set { MarshalIntPtr.WriteInt32(HeaderPtr, IntPtr.Size + 4, value); }
			}
			public IntPtr User {
				get { return MarshalIntPtr.ReadIntPtr(HeaderPtr, IntPtr.Size + 8); }
				set { MarshalIntPtr.WriteIntPtr(HeaderPtr, IntPtr.Size + 8, value); }
			}
			public WHDR Flags {
				get { return (WHDR)MarshalIntPtr.ReadInt32(HeaderPtr, 2 * IntPtr.Size + 8); }
				set { MarshalIntPtr.WriteInt32(HeaderPtr, 2 * IntPtr.Size + 8, (int)value); }
			}
			public uint Loops {
				get { return MarshalIntPtr.ReadUInt32(HeaderPtr, 2 * IntPtr.Size + 12); }
				set { MarshalIntPtr.WriteUInt32(HeaderPtr, 2 * IntPtr.Size + 12, value); }
			}
			public IntPtr Next {
				get { return MarshalIntPtr.ReadIntPtr(HeaderPtr, 2 * IntPtr.Size + 16); }
				set { MarshalIntPtr.WriteIntPtr(HeaderPtr, 2 * IntPtr.Size + 16, value); }
			}
			public IntPtr Reserved {
				get { return MarshalIntPtr.ReadIntPtr(HeaderPtr, 3 * IntPtr.Size + 16); }
				set { MarshalIntPtr.WriteIntPtr(HeaderPtr, 3 * IntPtr.Size + 16, value); }
			}
			#endregion

			#region Constructors and Destructors
			public BufferDetail(int bufferSize) {
				Data = new byte[bufferSize];
				_DataHandle = GCHandle.Alloc(Data, GCHandleType.Pinned); // Make sure to keep it pinned so the address is valid
				WAVEHDR hdr = new WAVEHDR();
				{
					hdr.BufferLength = bufferSize;
					hdr.Data = _DataHandle.AddrOfPinnedObject();
				}
				// Cannot set anything else because, in a threaded environment, something may quickly try to modify and may overwrite values.
				HeaderPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WAVEHDR)));
				MarshalIntPtr.StructToPtr(hdr, HeaderPtr, false);
			}
			#endregion

			#region Methods
			/// <summary>
			/// Resets the buffer.
			/// </summary>
			public void Reset() {
				BytesRecorded = 0;
				User = IntPtr.Zero;
				Flags = 0;
				Loops = 0;
				Next = IntPtr.Zero;
				Reserved = IntPtr.Zero;
				// Zeroing goes through the pinned address, so the handle must still be allocated
				// when Reset is called.
				Win32.ZeroMemory(_DataHandle.AddrOfPinnedObject(), Data.Length);
			}
			#endregion

			#region Dispose Pattern Implementation
			private void Dispose(bool disposing) {
				if (_DataHandle.IsAllocated) {
					_DataHandle.Free();
				}
				if (HeaderPtr != IntPtr.Zero) {
					Marshal.FreeHGlobal(HeaderPtr);
					HeaderPtr = IntPtr.Zero;
				}
			}

			public void Dispose() {
				Dispose(true);
				GC.SuppressFinalize(this);
			}
			#endregion
		}
		#endregion
		#region Fields
		private IList<BufferDetail> _Buffers = new List<BufferDetail>();
		private WAVEFORMATEX _Format;
		private TimeSpan _BufferDuration = TimeSpan.FromSeconds(5);
		private BinaryWriter _Writer;
		#endregion
		#region Events
		public event EventHandler WaveOpen;
		public event EventHandler WaveClosed;
		#endregion
		#region Properties
		public TimeSpan BufferDuration {
			get { return _BufferDuration; }
			set {
				EnsureNotOpen();
				_BufferDuration = value;
			}
		}
		#endregion
		#region Methods
		#region Dispose Pattern Implementation
		protected override void Dispose(bool disposing) {
			if (_Buffers != null) {
				foreach (var buffer in _Buffers) {
					// Unprepare before freeing, since the header and pinned data are released by
					// Dispose right after.
					UnprepareHeader(buffer.HeaderPtr);
					buffer.Dispose();
				}
				_Buffers = null;
			}
			if (_Writer != null) {
				_Writer.Dispose();
				_Writer = null;
			}
			base.Dispose(disposing);
		}
		#endregion
		/// <summary>
		/// Not supported; use the overload that takes an output stream.
		/// </summary>
		private void Open(ref WAVEFORMATEX format) {
			throw new NotSupportedException();
		}
		/// <summary>
		/// Opens the audio input device for recording and writes the recorded wave data to the specified stream.
		/// </summary>
		/// <param name="outputStream">The stream that receives the recorded wave data.</param>
		/// <param name="format">The wave format to record with.</param>
		public void Open(Stream outputStream, ref WAVEFORMATEX format) {
			base.Open(ref format);
			_Format = format;

			// Buffer size in bytes is the average byte rate times the duration, e.g. 16000 bytes/s
			// over the default 5 s gives 80000 bytes per buffer.
			int bufferSize = (int)(_Format.AvgBytesPerSec * _BufferDuration.TotalSeconds);
			// Two buffers let the driver fill one while the other is written out; the loop only
			// tops up the list, so a reopen with buffers still held does not add more.
			while (_Buffers.Count < 2) {
				var bufferDtl = new BufferDetail(bufferSize);
				// Ready the buffer
				PrepareHeader(bufferDtl.HeaderPtr);
				// Assign the buffer to the driver
				AddBuffer(bufferDtl.HeaderPtr);
				// Set up our buffer so it can be tracked
				_Buffers.Add(bufferDtl);
			}
			_Writer = WaveEncoder.CreateWriter(outputStream, ref _Format);
		}
		public override void Reset() {
			EnsureOpen();
			base.Reset();
		}

		public override void Stop() {
			EnsureOpen();
			base.Stop();
		}
		protected override void OnWaveData(IntPtr device, IntPtr value) {
			System.Diagnostics.Debug.WriteLine("OnWaveData");
			int index = -1;
			// The driver reports the header pointer, so the buffer is found by matching HeaderPtr.
			for(int i = 0; i < _Buffers.Count; i++) {
				if(_Buffers[i].HeaderPtr == value) {
					index = i;
					break;
				}
			}
			if (index < 0) {
				throw new InvalidOperationException("Unable to locate wave buffer");
			}
			// Get the buffer
			var buffer = _Buffers[index];
			// Remove the buffer from the current positioning
			_Buffers.RemoveAt(index);
			// Stop processing this; so we can reuse it
			UnprepareHeader(buffer.HeaderPtr);
			// Write the data
			_Writer.Write(buffer.Data, 0, buffer.BytesRecorded);
			// Once recording stops, returned buffers are disposed instead of requeued; the device
			// closes only after the last one has come back, so no recorded data is lost.
			if (IsRecording) {
				// Clear and setup the buffer again
				buffer.Reset();
				// Ready the buffer
				PrepareHeader(buffer.HeaderPtr);
				// Assign the buffer to the driver
				AddBuffer(buffer.HeaderPtr);
				// Put the buffer back in
				_Buffers.Add(buffer);
			} else {
				// We are done
				buffer.Dispose();
				if (_Buffers.Count == 0) {
					Close();
				}
			}
			base.OnWaveData(device, value);
		}

		protected override void OnWaveOpen(IntPtr device, IntPtr value) {
			System.Diagnostics.Debug.WriteLine("OnWaveOpen");
			if (WaveOpen != null) {
				WaveOpen(this, EventArgs.Empty);
			}
			base.OnWaveOpen(device, value);
		}
		protected override void OnWaveClosed(IntPtr device, IntPtr value) {
			System.Diagnostics.Debug.WriteLine("OnWaveClosed");
			if (_Writer != null) {
				_Writer.Flush();
				_Writer.Close();
				_Writer.Dispose();
				_Writer = null;
			}
			if (WaveClosed != null) {
				WaveClosed(this, EventArgs.Empty);
			}
			base.OnWaveClosed(device, value);
		}
		#endregion
	}
}
