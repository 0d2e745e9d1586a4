/*
 * Represents a file that is serialised to or from a stream, holding either a FileInfo for a local
 * file or a byte array read back from a stream. Write emits target path, name and content in that
 * order and Read consumes them in the same order, so the two must stay in step. Equality uses only
 * name and target path.
 */
namespace Vellalor.digiTICKET.Data.DataObjects
{
    using System;
    using System.IO;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters;

    public sealed class SyncedFile : IEquatable<SyncedFile>
    {

        private byte[] _Content;
        private FileInfo _File;

        /// <summary>
        /// Content comes from the buffer after Read, otherwise from _File each time it is accessed.
        /// </summary>
        public byte[] Content { get { return _Content ?? _File.Read(); } }

        public string Name { get; private set; }
        public string Path { get; private set; }
        public int Size { get { return _Content != null ? _Content.Length : (int)_File.Length; } }
        public string TargetPath { get; private set; }

        /// <summary>
        /// Used only by Read, which sets the rest of the fields.
        /// </summary>
        private SyncedFile()
        { 
            this.TargetPath = String.Empty;
        }

        public SyncedFile(FileInfo file, string targetPath)
        {
            if (file == null) throw new ArgumentNullException("file");
            _File = file;

            this.Name = file.Name;
            this.Path = file.DirectoryName;
            // A null target path becomes empty so Equals and Write never see null.
            this.TargetPath = targetPath ?? String.Empty;
        }

        #region Implementation: IEquatable<SyncedFile>

        /// <summary>
        /// Case is ignored and Path and Content are not compared, so "report.txt" under "a" equals
        /// "REPORT.TXT" under "A".
        /// </summary>
        public bool Equals(SyncedFile other) 
        {
            return other != null
                && String.Equals(this.Name, other.Name, StringComparison.OrdinalIgnoreCase) 
                && String.Equals(this.TargetPath, other.TargetPath, StringComparison.OrdinalIgnoreCase);
        }

        #endregion


        internal void Write(Stream stream)
        {
            BinaryTypeFormatter<string>.Default.Write(TargetPath ?? String.Empty, stream);
            BinaryTypeFormatter<string>.Default.Write(this.Name, stream);
            
            // Content is taken once here, so a file-backed object reads its file a single time per
            // write.
            var buffer = this.Content;
            BinaryTypeFormatter<byte[]>.Default.Write(buffer, stream);
        }

        /// <summary>
        /// Path is empty because the stream carries no source directory.
        /// </summary>
        public static SyncedFile Read(Stream stream)
        {
            return new SyncedFile()
            {
                TargetPath = BinaryTypeFormatter<string>.Default.Read(stream),
                Name = BinaryTypeFormatter<string>.Default.Read(stream),
                _Content = BinaryTypeFormatter<byte[]>.Default.Read(stream),
                Path = String.Empty
            };
        }
    }
}
