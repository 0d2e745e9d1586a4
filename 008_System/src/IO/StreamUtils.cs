using System.Collections.Generic;

namespace System.IO
{
    /// <summary>
    /// Stream helpers that work in place on seekable, writable streams.
    /// </summary>
    internal static class StreamUtils
    {
        private const int BUFFER_SIZE = 4096;

        /// <summary>
        /// Pooled buffers keep repeated trims from allocating a fresh 4 KB array each time.
        /// </summary>
        private static Pool<byte[]> _BufferPool = new Pool<byte[]>(() => { return new byte[BUFFER_SIZE]; });

        /// <summary>
        /// Removes the first trimLength bytes by shifting the remainder to offset 0 and then
        /// truncating. A zero or negative trimLength does nothing, and so does one longer than the
        /// stream.
        /// </summary>
        public static void TrimStart(Stream stream, long trimLength)
        {
            if (trimLength > 0)
            {
                long length = stream.Length;
                if (trimLength < length)
                {
                    //Skip past the part being trimmed
                    stream.Seek(trimLength, SeekOrigin.Begin);

                    //Ready a space at the writing end for trim logic
                    long writeEnd = 0;

                    //If we can read some bytes
                    if (stream.Position < length)
                    {
                        //Ready reuseable, fixed-size buffer
                        byte[] buffer = _BufferPool.Allocate();
                            
                        // The copy moves forward safely because the write position always trails
                        // the read position by trimLength. For example, a 10000-byte stream
                        // trimmed by 1000 copies chunks of 4096, 4096 and 808 bytes, leaving
                        // writeEnd at 9000.
                        try
                        {
                            //While we can read some bytes
                            while (stream.Position < length)
                            {
                                //Calculate how much to read
                                int bytesToRead = (int)Math.Min(buffer.Length, length - stream.Position);

                                //Perform a read
                                int bytesRead = stream.Read(buffer, 0, bytesToRead);
                                // Saved before the write seeks away, so that reading resumes where
                                // it stopped.
                                long readEnd = stream.Position;

                                //Perform a write
                                stream.Seek(writeEnd, SeekOrigin.Begin);
                                stream.Write(buffer, 0, bytesRead);
                                // Advances by the bytes actually read, which can be fewer than
                                // requested.
                                writeEnd += bytesRead;

                                //Bring back reading seek
                                stream.Seek(readEnd, SeekOrigin.Begin);
                            }
                        }
                        finally
                        {
                            /*execute always*/
                            _BufferPool.Release(buffer);
                        }
                    }

                    //At this point, the writeEnd should be 
                    //The original length minus the trim length
                    //Set stream length to this new value
                    stream.SetLength(writeEnd);
                }
                else if(trimLength == length)
                {
                    //Trim the entire length of the stream
                    stream.SetLength(0);
                }
            }
        }
    }
}
