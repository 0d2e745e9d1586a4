using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.IO.Compression;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataObjects
{
    /// <summary>
    /// The collection of synced files
    /// </summary>
    public sealed class SyncedFileCollection : CollectionBase<SyncedFile>, IXmlConvertible
    {
        #region Constants

        /// <summary>
        /// Platform
        /// </summary>
        private const string PLATFORM = "Platform";

        /// <summary>
        /// Value
        /// </summary>
        private const string VALUE = "Value";

        #endregion
        #region Accessors

        /// <summary>
        /// Gets the platform
        /// </summary>
        public Platform Platform { get; private set; }

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncedFileCollection"/> class.
        /// </summary>
        public SyncedFileCollection()
        {
            Platform = Utilities.Platform.Unknown;
        }

        #endregion

        #region IXmlConvertible Interface Implementations

        void IXmlConvertible.ReadXml(XmlReader reader)
        {
            // delegate the reading
            reader.ReadXml(SetValueFromXml);
        }

        void IXmlConvertible.WriteXml(XmlWriter writer)
        {
            try
            {
                Platform value = this.Platform;
                // The element written here is the value of the Platform property held in the local.
                writer.AddItem(PLATFORM, value, Platform.All);
                writer.AddItem(VALUE, SerializeSyncFiles(this));
            }
            catch (Exception exception)
            {
                // The inner exception is kept so the original failure and its stack stay
                // reachable.
                throw new InvalidOperationException("SyncedFile.WriteXml" + exception.StackTrace, exception);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds the specified file.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="serverPath">The server path.</param>
        public void Add([NotNull]FileInfo file, [CanBeNull]string serverPath)
        {
            Add(new SyncedFile(file, serverPath));
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Elements are matched by name, so Platform and Value may arrive in either order; any
        /// other name stops the load with an exception.
        /// </summary>
        private void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case PLATFORM:
                    // read the platform
                    this.Platform = reader.ReadElementContentAsEnum<Platform>();
                    break;

                case VALUE:
                    // A Value element replaces the whole collection rather than appending to
                    // entries already present.
                    Clear();
                    // deserialize and add any existing items that were loaded from the original settings
                    this.AddRange(DeserializeSyncFiles(reader.ReadElementContentAsBase64()));
                    break;

                default:
                    // throw an exception in the case of an unexpected element
                    throw reader.CreateUnexpectedElementException();
            }
        }

        /// <summary>
        /// Deserializes the specified value into an enumerable collection of SyncedFiles
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private static IEnumerable<SyncedFile> DeserializeSyncFiles(byte[] value)
        {
            // Because this method is an iterator, a null value is reported on first enumeration
            // rather than at the call.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // initialize a new memory stream from the byte array that contains the sync files
            using (Stream stream = new TemporaryStreamProvider().GetItem(value, false))
            {
                // initialize a new stream to receive the decompressed bytes
                stream.Seek(0, SeekOrigin.Begin);
                // leaveOpen is true, so disposing the decompressor leaves the outer stream to its
                // own using block.
                using (DeflateStream deflateStream = new DeflateStream(stream, CompressionMode.Decompress, true))
                {
                    // The count prefix is a ushort, matching the one SerializeSyncFiles writes, so
                    // exactly that many entries are read back and any trailing bytes are ignored.
                    int count = BinaryTypeFormatter<ushort>.Default.Read(deflateStream);

                    for (int i = 0; i < count; i++)
                    {
                        yield return SyncedFile.Read(deflateStream);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the specified sync file to a byte[]
        /// </summary>
        /// <param name="value">The sync file.</param>
        /// <returns></returns>
        private static byte[] SerializeSyncFiles(ICollection<SyncedFile> value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            byte[] buffer;
            // compress the sync files into a new stream
            using (Stream stream = new TemporaryStreamProvider().GetItem())
            {
                // leaveOpen is true so the buffer stream survives the decompressor's disposal;
                // disposing the DeflateStream writes the final compressed block, so the byte array
                // must be taken only after this block ends.
                using (DeflateStream deflateStream = new DeflateStream(stream, CompressionMode.Compress, true))
                {
                    // The count is cast to ushort, so the format can describe at most 65535
                    // entries; DeserializeSyncFiles reads this same prefix to know how many
                    // entries follow.
                    BinaryTypeFormatter<ushort>.Default.Write((ushort)value.Count, deflateStream);

                    foreach (SyncedFile item in value)
                    {
                        // write the sync file to the stream
                        item.Write(deflateStream);
                    }
                }

                // flush all of the content from the memory stream to the sub stream
                stream.Flush();

                // set the sync file value to be the byte array of the compressed content
                buffer = stream.ToByteArray();
            }

            return buffer;
        }

        #endregion
    }
}
