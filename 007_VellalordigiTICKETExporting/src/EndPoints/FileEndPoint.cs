using Vellalor.digiTICKET.Exporting.ConnectionsBase;
using Vellalor.digiTICKET.Exporting.ConnectionsBase.EndPoints;
using Vellalor.digiTICKET.Exporting.Connections;
using Vellalor.digiTICKET.Transformers;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Providers;
using System.IO;

namespace Vellalor.digiTICKET.Exporting.EndPoints
{
    /// <summary>
    /// Provides an endpoint to files on a file system.
    /// </summary>
    public class FileEndPoint : EndPoint<string, IDataInfo>
    {
        /// <summary>
        /// Sends the given <see cref="IDataInfo"/> instance to the given file system path.
        /// </summary>
        /// <param name="path">The file system path to send the data info to.</param>
        /// <param name="data">The data info to send.</param>
        public override void Send(string path, IDataInfo data)
        {
            SendDataInfo(path, data);
        }

        /// <summary>
        /// Creates a connection for the given path and data info.
        /// </summary>
        /// <param name="path">The file system path.</param>
        /// <param name="dataInfo">The data info to be transmitted.</param>
        /// <returns>A connection that can be opened to write the given data info to
        /// the given file system path.</returns>
        static IConnection CreateConnection(string path, IDataInfo dataInfo)
        {
            // The data item's name becomes the file name inside the folder, so two items with the
            // same name target the same file.
            var filePath = Path.Combine(path, dataInfo.Name);

            // CreateNew makes opening fail with an IOException when the file already exists, so
            // existing exports are never overwritten.
            return new FileSystemConnection
            {
                FileName = filePath,
                FileAccess = FileAccess.Write,
                FileMode = FileMode.CreateNew
            };
        }

        /// <summary>
        /// Sends a data info to a new file in the given directory.
        /// </summary>
        /// <param name="path">The directory where <paramref name="value"/> will be written.</param>
        /// <param name="value">The data to be sent.</param>
        internal static void SendDataInfo(string path, IDataInfo value)
        {
            // The whole item is buffered in a temporary stream first, so the target file is
            // created only after ReadAll succeeds.
            using (var dataStream = new TemporaryStreamProvider().GetItem())
            {
                value.ReadAll(dataStream);

                // Move data stream's position in order to read it
                // again in write method.
                dataStream.Seek(0, SeekOrigin.Begin);

                // The connection is disposed before the temporary stream, because the nested using
                // blocks close in reverse order.
                using (var connection = CreateConnection(path, value))
                {
                    connection.Open();
                    connection.Write(dataStream);
                }
            }
        }
    }
}
