namespace Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters
{
    using System;
    using System.IO;

    /// <summary>
    /// Defines the <see cref="TimeSpanFormatter" />.
    /// </summary>
    internal class TimeSpanFormatter : BinaryTypeFormatterBase<TimeSpan>
    {
        #region Fields

        /// <summary>
        /// Defines the _LongFormatter.
        /// </summary>
        private readonly IBinaryTypeFormatter<long> _LongFormatter;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeSpanFormatter"/> class.
        /// </summary>
        public TimeSpanFormatter() : this(new Int64Formatter())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeSpanFormatter"/> class.
        /// </summary>
        /// <param name="longFormatter">The longFormatter.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public TimeSpanFormatter(IBinaryTypeFormatter<long> longFormatter)
        {
            // The injected formatter does all byte work here, so a null one would only fail later,
            // on the first read or write.
            if (longFormatter == null)
            {
                throw new ArgumentNullException("longFormatter");
            }

            _LongFormatter = longFormatter;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The Read.
        /// </summary>
        /// <param name="stream">The stream<see cref="Stream"/>.</param>
        /// <returns>The <see cref="TimeSpan"/>.</returns>
        public override TimeSpan Read(Stream stream)
        {
            // A TimeSpan is stored as its raw tick count, with one tick being 100 nanoseconds; the
            // bytes read from the stream are handed straight to the TimeSpan constructor.
            return new TimeSpan(_LongFormatter.Read(stream));
        }

        /// <summary>
        /// The Read.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="offset">The offset<see cref="int"/>.</param>
        /// <param name="count">The count<see cref="int"/>.</param>
        /// <param name="bytesRead">The bytesRead<see cref="int"/>.</param>
        /// <returns>The <see cref="TimeSpan"/>.</returns>
        public override TimeSpan Read(byte[] buffer, int offset, int count, out int bytesRead)
        {
            // Any count or offset checks are left to the long formatter, and bytesRead reports
            // what it consumed.
            return new TimeSpan(_LongFormatter.Read(buffer, offset, count, out bytesRead));
        }

        /// <summary>
        /// The ToBytes.
        /// </summary>
        /// <param name="value">The value<see cref="TimeSpan"/>.</param>
        /// <returns>The bytes.</returns>
        public override byte[] ToBytes(TimeSpan value)
        {
            // The encoded bytes are exactly those of the tick count, so the layout matches a plain
            // long written by the same formatter, with one second written as 10,000,000 ticks.
            return _LongFormatter.ToBytes(value.Ticks);
        }

        /// <summary>
        /// The Write.
        /// </summary>
        /// <param name="value">The value<see cref="TimeSpan"/>.</param>
        /// <param name="buffer">The buffer.</param>
        /// <param name="offset">The offset<see cref="int"/>.</param>
        /// <param name="count">The count<see cref="int"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        public override int Write(TimeSpan value, byte[] buffer, int offset, int count)
        {
            // Returns the number of bytes the long formatter wrote into the buffer.
            return _LongFormatter.Write(value.Ticks, buffer, offset, count);
        }

        /// <summary>
        /// Write T out the stream and return the number of bytes that where written.
        /// </summary>
        /// <param name="value">The value<see cref="TimeSpan"/>.</param>
        /// <param name="stream">The stream<see cref="Stream"/>.</param>
        /// <returns>The <see cref="int"/>.</returns>
        public override int Write(TimeSpan value, Stream stream)
        {
            return _LongFormatter.Write(value.Ticks, stream);
        }

        #endregion
    }
}
