/*
 * Wraps a named, readable stream as a data item that can be copied out in full, written to and
 * read back from XML, and disposed. The constructors check the name and stream and record whether
 * disposing this object should also dispose the stream. The parameterless constructor leaves the
 * stream unset, and reading the Content element then creates one. Dispose closes only a stream
 * this object owns and then clears the reference.
 */
using System;
using System.IO;
using System.Security.Permissions;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Transformers
{
    [Serializable]
    public sealed class DataInfo : Disposable, IDataInfo
    {
        #region Fields

        private const string CONTENT = "Content";
        private const string NAME = "Name";
        /// <summary>
        /// When true, Dispose also disposes _Stream. This is the case for streams created here, or
        /// when the caller passed closeInput as true.
        /// </summary>
        private bool _CloseInput;

        private Stream _Stream;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves Name and the stream unset. SetValueFromXml fills them when it reads the Name and
        /// Content elements.
        /// </summary>
        public DataInfo()
        {
        }

        /// <summary>
        /// The two-argument form passes closeInput as true, so this instance takes ownership of the
        /// caller's stream.
        /// </summary>
        public DataInfo([NotNull] string name, [NotNull] Stream value) : this(name, value, true)
        {
        }

        public DataInfo([NotNull] string name, [NotNull] Stream value, bool closeInput)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            // An empty name is rejected separately from null and raises ArgumentEmptyException
            // instead.
            if (name == string.Empty)
            {
                throw new ArgumentEmptyException("name");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            value.EnsureCanRead("value");

            Name = name;
            _Stream = value;
            _CloseInput = closeInput;
        }

        /// <summary>
        /// The new temporary stream goes through the two-argument constructor, so it is owned and
        /// is disposed with this object.
        /// </summary>
        public DataInfo([NotNull] string name) : this(name, new TemporaryStreamProvider().GetItem())
        {
        }

        #endregion

        #region Implementation of IDataInfo

        public string Name { get; private set; }

        public void ReadAll(Stream output)
        {
            if (output == null)
            {
                throw new ArgumentNullException("output");
            }

            EnsureNotDisposed();

            output.EnsureCanWrite();

            // The position is saved and the stream rewound so the whole content is copied,
            // whatever the current position is. The old position is then restored. For example, at
            // position 40 in a 100-byte stream, all 100 bytes are copied and the position returns
            // to 40. The stream must support seeking.
            long position = _Stream.Position;
            _Stream.Seek(0, SeekOrigin.Begin);

            output.Write(_Stream);

            _Stream.Seek(position, SeekOrigin.Begin);
        }

        #endregion

        #region Implementation of IXmlConvertible

        void IXmlConvertible.ReadXml(XmlReader reader)
        {
            reader.ReadXml(SetValueFromXml);
        }

        void IXmlConvertible.WriteXml(XmlWriter writer)
        {
            // ReadXml accepts the two element names written here, Name and Content, in either
            // order; it rejects any other element name.
            writer.AddItem(NAME, Name);
            writer.AddItem(CONTENT, _Stream);
        }

        #endregion

        #region Methods

        private void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case NAME:
                    Name = reader.ReadElementContentAsString();
                    break;
                case CONTENT:
                    // An existing stream is reused. It must be writable and seekable, and it is
                    // cut to zero length so that bytes from the old content do not stay past the
                    // end of the new content. The ownership flag is left unchanged.
                    if (_Stream != null)
                    {
                        _Stream.EnsureCanWrite();
                        _Stream.EnsureCanSeek();
                        _Stream.SetLength(0);
                    }
                    else
                    {
                        // There is no stream yet, as after the parameterless constructor, so a
                        // temporary stream is created and marked as owned.
                        _Stream = new TemporaryStreamProvider().GetItem();
                        _CloseInput = true;
                    }
                    reader.ReadElementContentAsBase64(_Stream);
                    break;
                default:
                    throw reader.CreateUnexpectedElementException();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The reference is cleared whether or not the stream was disposed, so this object no
            // longer holds a caller-owned stream either.
            if (_Stream != null && _CloseInput)
            {
                _Stream.Dispose();
            }
            _Stream = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a temporary stream from the bytes and rewinds it to the start. If the seek fails,
        /// the stream is disposed before the exception is rethrown.
        /// </summary>
        internal static Stream ByteArrayToStream(byte[] value)
        {
            var retVal = new TemporaryStreamProvider().GetItem(value, false);

            try
            {
                retVal.Seek(0, SeekOrigin.Begin);
            }
            catch
            {
                retVal.Dispose();
                throw;
            }

            return retVal;
        }

        #endregion
    }
}
