/*
 * Frames IPC messages on a byte stream: Write surrounds the serialized body with a three-byte
 * start marker and a three-byte end marker, and TryRead scans incoming bytes for those markers and
 * hands the bytes between them to DeserializeMessage. Subclasses supply only the serialization of
 * a single message body. Read state is kept per stream in a ReadContext, so a body arriving over
 * several reads is assembled across calls, and the context is dropped once nothing is pending.
 * IpcProtocolProvider exposes one shared Default instance that creates XmlSerializationProtocol
 * objects.
 */
using System.IO;
using System.Net.Ipc.Messages;
using System.Collections.Generic;
using System;

namespace System.Net.Ipc.Protocols
{
    public abstract class StreamingProtocol : IIpcProtocol
    {
        #region Constructors

        protected StreamingProtocol()
        { }
        #endregion

        #region Private Fields

        private static readonly byte[] _EndOfMessage = { 0xDE, 0xCA, 0xDE };
        private static readonly byte[] _StartOfMessage = { 0xBE, 0xEB, 0xEE };
        /// <summary>
        /// One ReadContext per stream being read, keyed by stream reference; an entry is added on
        /// the first read and removed when its context reports nothing pending.
        /// </summary>
        private IDictionary<Stream, ReadContext> _ReadContexts = new Dictionary<Stream, ReadContext>();

        #endregion

        #region IIpcProtocol Members

        public bool TryRead(Stream stream, out IIpcMessage message)
        {
            ReadContext context;

            if(!_ReadContexts.TryGetValue(stream, out context))
            {
                context = new ReadContext();
                _ReadContexts[stream] = context;
            }

            Stream output;

            if (context.TryRead(stream, out output))
            {
                // Deserialization sees a MemoryStream rewound to position 0 that holds only the
                // body bytes, markers excluded.
                message = this.DeserializeMessage(output);
            }
            else
            {
                message = null;
            }

            // The context is dropped only when no start marker, carried-over or unread buffered
            // bytes, or partial body are pending.
            if (!context.KeepAlive)
            {
                _ReadContexts.Remove(stream);
                context.Dispose();
            }

            // False either when no complete frame was found or when DeserializeMessage returned
            // null.
            return message != null;
        }

        /// <summary>
        /// Frame layout is start marker, body, end marker; the reader ends the body at the first
        /// end-marker bytes it meets.
        /// </summary>
        public void Write(IIpcMessage message, Stream outputStream)
        {
            outputStream.Write(_StartOfMessage, 0, _StartOfMessage.Length);
            this.SerializeMessage(message, outputStream);
            outputStream.Write(_EndOfMessage, 0, _EndOfMessage.Length);
        }

        #endregion

        #region Protected Methods

        protected abstract IIpcMessage DeserializeMessage(Stream stream);

        protected abstract void SerializeMessage(IIpcMessage message, Stream outputStream);

        #endregion

        #region ReadContext Nested Class

        /// <summary>
        /// Holds the read buffer and partial-frame state for one stream between TryRead calls.
        /// </summary>
        private class ReadContext : Disposable
        {
            public ReadContext()
            {
                _Buffer = new byte[_BufferSize];
            }

            #region Private Fields

            private const int _BufferSize = 4096;
            private static int _StartLen = _StartOfMessage.Length;
            private static int _EndLen = _EndOfMessage.Length;
            private byte[] _Buffer;
            /// <summary>
            /// _BytesRead is the count of valid bytes in _Buffer and _Current the next unscanned
            /// index; _Wrapped counts bytes at the end of the valid region that TryFillBuffer must
            /// carry to the front.
            /// </summary>
            private int _BytesRead;
            private int _Current;
            /// <summary>
            /// True once a start marker has been consumed while the end marker is still being
            /// sought, so the next call skips the start search.
            /// </summary>
            private bool _FoundStart = false;
            private Stream _TempStream;
            private int _Wrapped;
            #endregion

            #region Public Properties

            public bool KeepAlive
            {
                get { return _FoundStart || _Wrapped > 0 || _TempStream != null || _Current < _BytesRead; }
            }
            #endregion

            #region Private Properties

            private Stream TempStream
            {
                get
                {
                    if (_TempStream == null)
                    {
                        _TempStream = new MemoryStream();
                    }

                    return _TempStream;
                }
            }
            #endregion

            #region Public Methods

            #region Private Methods

            /// <summary>
            /// Moves the last wrapped bytes of the valid region to the front, then reads after
            /// them. Example: length 4096 and wrapped 2 copy bytes 4094 and 4095 to 0 and 1, then
            /// read up to 4094 bytes at index 2. Returns true only if the read added bytes;
            /// otherwise length equals the carried count with offset 0, so those bytes stay unread.
            /// </summary>
            private static bool TryFillBuffer(Stream stream, byte[] buffer, out int offset, ref int length, ref int wrapped)
            {
                if (wrapped > 0)
                    Array.Copy(buffer, length - wrapped, buffer, 0, wrapped);

                offset = 0;
                length = stream.Read(buffer, wrapped, buffer.Length - wrapped) + wrapped;

                int len = wrapped;
                wrapped = 0;

                return length > len;
            }
            /// <summary>
            /// Scans for search from offset, refilling the buffer from the stream until the marker
            /// is found or a read adds nothing. With writeUntilFound every byte before the marker
            /// is copied to outStream; otherwise skipped bytes are discarded. On success offset
            /// points just past the marker.
            /// </summary>
            private static bool TryFind(Stream stream, byte[] buffer, ref int offset, ref int length, ref int wrapped, byte[] search, bool writeUntilFound, Stream outStream)
            {
                bool found = false;
                int next;

                while (!found)
                {
                    if ((length - offset) >= search.Length && TryFind(buffer, offset, length - offset, search, out next))
                    {
                        if (writeUntilFound)
                            outStream.Write(buffer, offset, next - offset);

                        offset = next + search.Length;

                        found = true;
                    }
                    else
                    {
                        // Holds back up to search.Length - 1 unscanned bytes because a marker may
                        // straddle the refill; for example 10 unread bytes and a 3-byte marker
                        // keep 2 and write the first 8.
                        wrapped = Math.Min(search.Length - 1, length - offset);

                        if(writeUntilFound)
                            if ((length - offset - wrapped) > 0)
                                outStream.Write(buffer, offset, (length - offset) - wrapped);

                        if (!TryFillBuffer(stream, buffer, out offset, ref length, ref wrapped))
                            break;
                    }
                }

                return found;
            }
            #endregion

            public bool TryRead(Stream stream, out Stream messageStream)
            {
                messageStream = null;

                // Bytes before a start marker are dropped, and _TempStream is not written on this
                // search because writeUntilFound is false.
                if (_FoundStart ||
                    StreamingProtocol.ReadContext.TryFind(stream, _Buffer, ref _Current, ref _BytesRead, ref _Wrapped, _StartOfMessage, false, _TempStream))
                {
                    _FoundStart = true;

                    // If the end marker is not found, the body so far stays in TempStream with
                    // _FoundStart still set, and the next call resumes the end search.
                    if (StreamingProtocol.ReadContext.TryFind(stream, _Buffer, ref _Current, ref _BytesRead, ref _Wrapped, _EndOfMessage, true, this.TempStream))
                    {
                        _FoundStart = false;

                        // Grab the stream, and move past the "End of Message" sequence

                        messageStream = this.TempStream;
                        messageStream.Seek(0, SeekOrigin.Begin);

                        // Clearing the field hands the stream to the caller, makes the next body
                        // start in a fresh MemoryStream, and keeps Dispose from disposing the
                        // returned one.
                        _TempStream = null;
                    }
                }

                return messageStream != null;
            }
            #endregion

            #region Protected Methods

            protected override void Dispose(bool disposing)
            {
                if (_TempStream != null)
                {
                    _TempStream.Dispose();
                    _TempStream = null;
                }
            }
            #endregion

            #region Private Methods

            /// <summary>
            /// Searches the range from offset for length bytes and gives the index of the marker's
            /// first byte.
            /// </summary>
            private static bool TryFind(byte[] buffer, int offset, int length, byte[] search, out int result)
            {
                result = -1;

                int idx = offset - 1;

                // The IndexOf count covers only positions where the whole marker still fits: with
                // offset 0, length 5 and a 3-byte marker, the first pass scans indices 0 to 2. A
                // mismatch in the inner check resets result, and the next scan starts at idx + 1.
                while (result == -1 &&
                    (idx = Array.IndexOf<byte>(buffer, search[0], idx + 1, offset + length - (idx + 1) - (search.Length - 1))) > -1)
                {
                    result = idx;

                    for (int j = 1; j < search.Length; j++)
                    {
                        if (buffer[idx + j] != search[j])
                        {
                            result = -1;
                            break;
                        }
                    }
                }

                return result > -1;
            }
            #endregion
        }

        #endregion
    }

    
    /// <summary>
    /// Shared provider whose CreateProtocol returns a new XmlSerializationProtocol on every call,
    /// so each caller gets its own read contexts.
    /// </summary>
    public class IpcProtocolProvider : IIpcProtocolProvider
    {
        #region Private Fields

        private static IpcProtocolProvider _Default = new IpcProtocolProvider();

        #endregion

        #region IIpcProtocolProvider Members

        public IIpcProtocol CreateProtocol()
        {
            return new XmlSerializationProtocol();
        }

        #endregion

        #region Public Properties

        public static IpcProtocolProvider Default
        {
            get { return _Default; }
        }

        #endregion

    }
}
