using System.Collections.Generic;
using System.IO;
using System.Net.Ipc.Messages;
using System.IO.Compression;

namespace System.Net.Ipc.Protocols {
	public abstract class StreamingProtocol : IIpcProtocol {
		/// <summary>
		/// Each frame is start marker, payload, end marker. A payload that contains the end marker
		/// bytes ends the frame early, because the reader stops at the first match.
		/// </summary>
		private static readonly byte[] _StartOfMessage = new byte[] { 0xbe, 0xeb, 0xee };
		private static readonly byte[] _EndOfMessage = new byte[] { 0xde, 0xca, 0xde };

		/// <summary>
		/// One context per stream lets a frame split across several reads be completed on later
		/// calls.
		/// </summary>
		private IDictionary<Stream, ReadContext> _ReadContexts = new Dictionary<Stream, ReadContext>();

		protected StreamingProtocol() {
		}
		
		protected abstract IIpcMessage DeserializeMessage(Stream stream);
		protected abstract void SerializeMessage(IIpcMessage message, Stream outputStream);

		#region IIpcProtocol Members
		public bool TryRead(Stream stream, out IIpcMessage message) {
			ReadContext context;
			//** get or create read context per stream
			if(!_ReadContexts.TryGetValue(stream, out context)) {
				context = new ReadContext();
				_ReadContexts[stream] = context;
			}

			//** attempt read and decode message stream
			Stream messageStream;
			if(context.TryRead(stream, out messageStream)) {
				// A null result from DeserializeMessage makes TryRead return false even though a
				// whole frame was consumed.
				message = DeserializeMessage(messageStream);
			}
			else {
				message = null;
			}

			//** cleanup read context if required
			if(!context.KeepAlive) {
				_ReadContexts.Remove(stream);
				context.Dispose();
			}

			return (message != null);
		}

		public void Write(IIpcMessage message, Stream outputStream) {
			outputStream.Write(_StartOfMessage, 0, _StartOfMessage.Length);
			SerializeMessage(message, outputStream);
			outputStream.Write(_EndOfMessage, 0, _EndOfMessage.Length);
			//** don't flush, let socket handler do it
		}
		#endregion

		#region Inner Types
		private class ReadContext : Disposable {
			static int _StartLen = _StartOfMessage.Length;
			static int _EndLen = _EndOfMessage.Length;
			//** default buffer size is 4K
			private byte[] _Buffer;
			//** bytes read from stream
			private int _BytesRead;
			//** current offset into read data
			private int _Current;
			//** indicates we have read the message start tag
			private bool _FoundStart;
			//** temp storage for message data
			private Stream _TempStream;
			//** number retained from previous read
			private int _Wrapped;

			//** indicates if this object should be discarded when read operation is complete
			public bool KeepAlive { get { return _FoundStart || _Wrapped > 0 || _TempStream != null || _Current < _BytesRead; } }
			//** temp stream object
			private Stream TempStream {
				get {
					if(_TempStream == null) {
						_TempStream = new MemoryStream();
					}
					return _TempStream;
				}
			}

			public ReadContext() {
				// 4096 bytes is far larger than a marker, so retained bytes plus a fresh read
				// always fit.
				_Buffer = new byte[4096];
			}

			/// <summary>
			/// Fill buffer
			/// </summary>
			private static bool TryFillBuffer(Stream stream, byte[] buffer, out int offset, ref int length, ref int wrapped) {
				//** retain current wrapped content at the beginning of buffer
				if(wrapped > 0) {
					// Moves the last `wrapped` bytes to the front so a marker split across two
					// reads can still be matched.
					Array.Copy(buffer, length - wrapped, buffer, 0, wrapped);
				}

				//** fill rest of buffer
				offset = 0;
				// The length includes the retained bytes. The call reports success only when Read
				// returned new bytes, so 0 from Read ends the search.
				length = stream.Read(buffer, wrapped, buffer.Length - wrapped) + wrapped;
				int prevWrap = wrapped;
				wrapped = 0;

				return (length > prevWrap);
			}
			/// <summary>
			/// Look for search pattern
			/// </summary>
			private static bool TryFind(Stream stream, byte[] buffer, ref int offset, ref int length, ref int wrapped, byte[] search, bool writeUntilFound, Stream outStream) {
				bool found = false;

				while(!found) {
					int index;
					//** check for buffer ending
					if((length - offset) >= search.Length && TryFind(buffer, offset, length - offset, search, out index)) {
						if(writeUntilFound) {
							outStream.Write(buffer, offset, index - offset);
						}
						//** move offset passes found section
						offset = index + search.Length;
						found = true;
					}
					//** no match
					else {
						// Up to marker length - 1 unmatched bytes are held back because they may
						// begin a marker. For example, with 4096 unmatched bytes and a 3-byte
						// marker, 4094 are written and 2 are kept.
						wrapped = Math.Min(search.Length - 1, length - offset);
						if(writeUntilFound && (length - offset - wrapped) > 0) {
							outStream.Write(buffer, offset, length - offset - wrapped);
						}
						//** read more
						if(!TryFillBuffer(stream, buffer, out offset, ref length, ref wrapped)) {
							// When no new bytes arrive, the retained bytes stay in the buffer from
							// offset 0 and are searched again on the next call.
							break;
						}
					}
				}

				return found;
			}

			/// <summary>
			/// Try to read a message from isolated load
			/// </summary>
			public bool TryRead(Stream stream, out Stream messageStream) {
				messageStream = null;

				// While looking for the start marker, bytes before it are discarded, not
				// collected.
				if(_FoundStart || TryFind(stream, _Buffer, ref _Current, ref _BytesRead, ref _Wrapped, _StartOfMessage, false, _TempStream)) {
					_FoundStart = true;
					if(TryFind(stream, _Buffer, ref _Current, ref _BytesRead, ref _Wrapped, _EndOfMessage, true, this.TempStream)) {
						// Cleared so the next call looks for a new start marker.
						_FoundStart = false;
						messageStream = this.TempStream;
						messageStream.Seek(0, SeekOrigin.Begin);
						// The filled stream is handed to the caller, and the context starts a
						// fresh one. Dispose therefore never touches a stream already returned.
						_TempStream = null;
					}
				}
				return (messageStream != null);
			}

			protected override void Dispose(bool disposing) {
				//** dispose temp stream
				if(_TempStream != null) {
					_TempStream.Dispose();
					_TempStream = null;
				}
			}

			#region Utility Functions
			/// <summary>
			/// Try to find section within a buffer
			/// </summary>
			/// <param name="buffer">Buffer to search</param>
			/// <param name="offset">Offset into buffer</param>
			/// <param name="length">Length ofg data in </param>
			/// <param name="search">Search pattern</param>
			/// <param name="result">Index of match</param>
			private static bool TryFind(byte[] buffer, int offset, int length, byte[] search, out int result) {
				// Starting one before offset makes the first IndexOf begin exactly at offset.
				int ret = offset - 1;
				result = -1;

				// The count stops the first-byte search early enough for the whole pattern to fit.
				// For example, offset 0, length 10 and a 3-byte pattern give count 8, so indexes 0
				// to 7 are searched.
				while(result == -1 && (ret = Array.IndexOf(buffer, search[0], ret + 1, offset + length - (ret + 1) - (search.Length - 1))) > -1) {
					result = ret;
					for(int i = 1; i < search.Length; i++) {
						if(buffer[ret + i] != search[i]) {
							result = -1;
							break;
						}
					}
				}
				return (result > -1);
			}
			#endregion
		}
		#endregion
	}
}
