/*
 * Extension methods that copy all of a readable stream into an IConnection, one chunk at a time,
 * through the connection's Write(buffer, offset, count). The two-argument overload uses a
 * 4096-byte buffer.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Exporting.ConnectionsBase
{
    /// <summary>
    /// http://msdn.microsoft.com/en-us/library/system.io.stream.aspx
    /// </summary>
    public static class ConnectionExtends
    {
        //
        // Constants
        //

        private const int BUFFER_SIZE = 4096;

        //
        // Methods
        //

        [SuppressMessage("Microsoft.Contracts", "Vellalor.CodeContracts.CC1039:M000306", Justification = "Ignore")]
        [SuppressMessage("Microsoft.Contracts", "Vellalor.CodeContracts.CC1039:M000307", Justification = "Ignore")]
        [SuppressMessage("Microsoft.Contracts", "Vellalor.CodeContracts.CC1032:M000198", Justification = "Ignore")]
        public static void Write([NotNull] this IConnection source, [NotNull] Stream value, int bufferSize)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (value == null)
                throw new ArgumentNullException("value");
            // A zero-length buffer would make Read return 0 at once, so the copy would end
            // silently with nothing written.
            if (bufferSize < 1)
                throw new ArgumentOutOfRangeException("bufferSize");

            // One buffer is reused for every chunk, and copying stops when Read returns 0. For
            // example, a 10000-byte stream with the 4096-byte default is written as 4096, 4096,
            // then 1808 bytes.
            var buffer = new byte[bufferSize];
            int count;
            while ((count = value.Read(buffer, 0, buffer.Length)) > 0)
                source.Write(buffer, 0, count);
        }

        public static void Write([NotNull] this IConnection source, [NotNull] Stream value)
        {
            Write(source, value, BUFFER_SIZE);
        }
    }
}
