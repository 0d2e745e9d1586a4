using System;
using System.IO;
using System.Threading;

namespace Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters
{
    /// <summary>
    /// Reads and writes a Guid as 16 bytes in the layout of Guid.ToByteArray.
    /// </summary>
    internal class GuidFormatter : BinaryTypeFormatterBase<Guid>
    {
        private const Int32 SIZE = 16;
        private Byte[] _Buffer;

        private readonly IBinaryTypeFormatter<Int32> _IntegerFormatter;
        private readonly IBinaryTypeFormatter<Int16> _ShortFormatter;

        /// <summary>
        /// The parameterless constructor leaves both number formatters null, so only the Write and
        /// ToBytes paths work with it. The Read overloads need this constructor.
        /// </summary>
        public GuidFormatter( IBinaryTypeFormatter<Int32> integerFormatter, IBinaryTypeFormatter<Int16> shortFormatter )
            : this()
        {
            _IntegerFormatter = integerFormatter;
            _ShortFormatter = shortFormatter;
        }

        /// <summary>
        /// Instantiates a new GuidFormmatter
        /// </summary>
        public GuidFormatter()
        {
            _Buffer = new Byte[ SIZE ];
        }

        /// <summary>
        /// Allocates a stream buffer for the value.
        /// </summary>
        /// <remarks>
        /// Use this before using the stream buffer.  Supply a <paramref name="usingCache"/>
        /// parameter to some "release buffer" mechanism.
        /// </remarks>
        /// <param name="usingCache">
        /// A value indicating whether the cache for the buffer is used, or a new
        /// buffer is created.  If not using the cache, the buffer will be newed, and must
        /// be disposed.
        /// </param>
        /// <returns>
        /// A buffer to use.
        /// </returns>
        private Byte[] AllocateBuffer( out Boolean usingCache )
        {
            // The one cached buffer is taken atomically. A concurrent caller finds null and
            // allocates its own buffer, so two reads never share the same array.
            var buffer = Interlocked.Exchange( ref _Buffer, null );
            usingCache = buffer != null;

            if( !usingCache )
            {
                buffer = new Byte[ SIZE ];
            }

            return buffer;
        }

        public override Guid Read( Stream stream )
        {
            if( stream == null )
            {
                throw new ArgumentNullException( "stream" );
            }

            ExtensionMethods.EnsureCanRead( stream );

            Byte[] buffer;
            Boolean usingCache;
            Guid result;

            buffer = AllocateBuffer( out usingCache );
            try
            {
                // Reads until all 16 bytes arrive. A stream that ends before that fails here.
                stream.ReadExactly( buffer, 0, SIZE );

                Int32 bytesRead;
                result = Read( buffer, 0, SIZE, out bytesRead );
            }
            finally
            {
                ReleaseBuffer( usingCache, buffer );
            }


            return result;
        }

        public override Guid Read( Byte[] buffer, Int32 offset, Int32 count, out Int32 bytesRead )
        {
            var capacity = buffer.Length;
            if( offset < 0 || offset >= capacity )
            {
                throw new ArgumentOutOfRangeException( "offset" );
            }

            if( count < 0 || ( offset + count ) > capacity )
            {
                throw new ArgumentOutOfRangeException( "count" );
            }

            if( count < GuidFormatter.SIZE )
            {
                throw new ArgumentException( "Buffer not large enough to read value", "count" );
            }

            // The first three fields come from the injected formatters. For the result to match
            // Guid.ToByteArray, they must read 4, 2 and 2 bytes in little-endian order. The last
            // eight bytes are copied as they are from positions 8 to 15.
            var data1 = _IntegerFormatter.Read( buffer, offset, count, out bytesRead );
            Int32 bytesReadOnLast;
            var data2 = _ShortFormatter.Read( buffer, offset + bytesRead, count - bytesRead, out bytesReadOnLast );
            bytesRead += bytesReadOnLast;
            var data3 = _ShortFormatter.Read( buffer, offset + bytesRead, count - bytesRead, out bytesReadOnLast );
            bytesRead += bytesReadOnLast;
            var byte8 = buffer[ offset + 8 ];
            var byte9 = buffer[ offset + 9 ];
            var byte10 = buffer[ offset + 10 ];
            var byte11 = buffer[ offset + 11 ];
            var byte12 = buffer[ offset + 12 ];
            var byte13 = buffer[ offset + 13 ];
            var byte14 = buffer[ offset + 14 ];
            var byte15 = buffer[ offset + 15 ];

            return new Guid( data1, data2, data3, byte8, byte9, byte10, byte11, byte12, byte13, byte14, byte15 );
        }

        /// <summary>
        /// Releases a used stream buffer for the value.
        /// </summary>
        /// <param name="usingCache">
        /// A value indicating whether the cache for the buffer is used, or a new
        /// buffer is created.  If not using the cache, the buffer will be newed, and must
        /// be disposed.
        /// </param>
        /// <param name="buffer">
        /// The buffer to release.
        /// </param>
        private void ReleaseBuffer( Boolean usingCache, Byte[] buffer )
        {
            // Only the buffer taken from the cache goes back. A buffer allocated on contention is
            // left for the garbage collector.
            if( usingCache )
            {
                Interlocked.Exchange( ref _Buffer, buffer );
            }
        }

        public override Byte[] ToBytes( Guid value )
        {
            return value.ToByteArray();
        }

        public override Int32 Write( Guid value, Byte[] buffer, Int32 offset, Int32 count )
        {
            var capacity = buffer.Length;
            if( offset < 0 || offset >= capacity )
            {
                throw new ArgumentOutOfRangeException( "offset" );
            }

            if( count < 0 || ( offset + count ) > capacity )
            {
                throw new ArgumentOutOfRangeException( "count" );
            }

            if( count < GuidFormatter.SIZE )
            {
                throw new ArgumentException( "Buffer not large enough to write value", "count" );
            }

            var bytes = value.ToByteArray();
            // Exactly 16 bytes are written. Any further room in count is left untouched.
            Buffer.BlockCopy( bytes, 0, buffer, offset, SIZE );

            return SIZE;
        }

        public override Int32 Write( Guid value, Stream stream )
        {
            if( stream == null )
            {
                throw new ArgumentNullException( "stream" );
            }

            ExtensionMethods.EnsureCanWrite( stream );

            var bytes = value.ToByteArray();
            stream.Write( bytes, 0, SIZE );

            return SIZE;
        }
    }
}
