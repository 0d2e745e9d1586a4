/*
 * Holds a set of IDataInfo items in two forms, a list of objects and a single serialized stream,
 * and rebuilds either one lazily from the other when it is missing. Count, Contains, CopyTo and
 * enumeration build the list from the stream, and ReadAll builds the stream from the list. Add and
 * a successful Remove change the list and drop the stream so it is regenerated later. The instance
 * owns both forms: it disposes the stream whenever it drops it, and disposes every listed item on
 * Clear or Dispose. XML round-tripping writes the name and the content, and prefers the list when
 * it exists.
 */
namespace Vellalor.digiTICKET.Transformers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.IO;
    using Vellalor.digiTICKET.Utilities.Providers;
    using Vellalor.digiTICKET.Utilities.Xml;

    [Serializable]
    public class DirectoryDataInfo : Disposable, IDataInfo, ICollection<IDataInfo>, IXmlConvertible
    {
        /// <summary>
        /// Element names shared by SetValueFromXml and WriteXml; a child element with any other
        /// name makes reading throw.
        /// </summary>
        const string CONTENT = "Content";
        const string NAME = "Name";

        /// <summary>
        /// Object form of the content. Null means not built yet, so a null list together with a
        /// null stream reads as an empty directory.
        /// </summary>
        ICollection<IDataInfo> _InternalCollection;

        /// <summary>
        /// Serialized form of the content. It can coexist with the list while both describe the
        /// same items, and it is disposed and nulled as soon as the list changes.
        /// </summary>
        Stream _Stream;

        /// <summary>
        /// Leaves Name null and both forms unset, so the instance reads as empty until ReadXml or
        /// Add fills it.
        /// </summary>
        public DirectoryDataInfo()
        {
        }

        public DirectoryDataInfo([ NotNull ] string name)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));

            Name = name;
        }

        public DirectoryDataInfo([ NotNull ] IEnumerable<IDataInfo> collection)
            : this()
        {
            if (collection == null)
                throw new ArgumentNullException(nameof(collection));

            // The sequence is copied into a new list, but the items themselves are now disposed by
            // this instance on Clear or Dispose.
            _InternalCollection = new List<IDataInfo>(collection);
        }

        public DirectoryDataInfo([ NotNull ] string name, [ NotNull ] IEnumerable<IDataInfo> collection)
            : this(collection)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));

            Name = name;
        }

        public DirectoryDataInfo([ NotNull ] string name, Stream content)
            : this(name)
        {
            // The given stream becomes the content as is, and this instance disposes it on Add, a
            // successful Remove, Clear or Dispose. A null stream gives an empty directory.
            _Stream = content;
        }

        #region ICollection<IDataInfo> Members

        public int Count
        {
            get
            {
                // With no list but a stream, the stream is deserialized first. With neither, 0 is
                // reported and no list is allocated.
                if (_InternalCollection == null && _Stream != null)
                    EnsureInternalCollection();
                return _InternalCollection != null ? _InternalCollection.Count : 0;
            }
        }

        public bool IsReadOnly => false;

        public void Add(IDataInfo item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            // Any stream content is turned into items first so existing entries survive the add.
            // After that the stream is stale and is dropped.
            EnsureInternalCollection();
            _InternalCollection.Add(item);
            InvalidateStream();
        }

        public void Clear()
        {
            // Disposes every item and releases the stream, leaving both forms null, so Count
            // afterwards is 0.
            InvalidateObjects();
            InvalidateStream();
        }

        public bool Contains(IDataInfo item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            if (_InternalCollection == null && _Stream != null)
                EnsureInternalCollection();
            return _InternalCollection != null && _InternalCollection.Contains(item);
        }

        public void CopyTo(IDataInfo[] array, int arrayIndex)
        {
            if (_InternalCollection == null && _Stream != null)
                EnsureInternalCollection();
            // When the directory is empty, nothing is copied and the array is not touched.
            _InternalCollection?.CopyTo(array, arrayIndex);
        }

        public bool Remove(IDataInfo item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            bool result = false;
            if (_InternalCollection == null && _Stream != null)
                EnsureInternalCollection();
            // Only an actual removal makes the stream stale. A missing item leaves both forms
            // untouched and returns false.
            if (_InternalCollection != null && _InternalCollection.Remove(item))
            {
                InvalidateStream();
                result = true;
            }

            return result;
        }

        #endregion

        #region IDataInfo Members

        public string Name { get; private set; }

        public void ReadAll(Stream output)
        {
            if (output == null)
                throw new ArgumentNullException(nameof(output));

            EnsureNotDisposed();
            // With neither form present, a new temporary stream is created and nothing is
            // serialized into it.
            EnsureStream();
            output.EnsureCanWrite();
            // The position is saved and later restored, so copying from offset 0 does not disturb
            // other readers of the same stream.
            long position = _Stream.Position;
            _Stream.Seek(0, SeekOrigin.Begin);
            output.Write(_Stream);
            _Stream.Seek(position, SeekOrigin.Begin);
        }

        #endregion

        #region IEnumerable<IDataInfo> Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<IDataInfo> GetEnumerator()
        {
            if (_InternalCollection == null && _Stream != null)
                EnsureInternalCollection();
            return _InternalCollection != null ? _InternalCollection.GetEnumerator() : Enumerable.Empty<IDataInfo>().GetEnumerator();
        }

        #endregion

        #region IXmlConvertible Members

        public void ReadXml(XmlReader reader)
        {
            // Each child element is passed to SetValueFromXml, which fills Name and the raw
            // content stream.
            reader.ReadXml(SetValueFromXml);
        }

        void IXmlConvertible.WriteXml(XmlWriter writer)
        {
            WriteXml(writer);
        }

        #endregion

        void EnsureInternalCollection()
        {
            if (_InternalCollection == null)
            {
                // The stream is kept after deserializing, so both forms stay in step until the
                // next change.
                _InternalCollection = new List<IDataInfo>();
                if (_Stream != null)
                    _InternalCollection.AddRange(StreamToObjects(_Stream));
            }
        }

        void EnsureStream()
        {
            if (_Stream == null)
            {
                // The list is serialized into a fresh temporary stream, which ObjectsToStream
                // rewinds so later reads start at offset 0.
                _Stream = new TemporaryStreamProvider().GetItem();
                if (_InternalCollection != null)
                {
                    _Stream.Seek(0, SeekOrigin.Begin);
                    ObjectsToStream(_InternalCollection, _Stream);
                }
            }
        }

        void InvalidateObjects()
        {
            if (_InternalCollection != null)
            {
                // The list owns its items and disposes each of them.
                _InternalCollection.ForEach(x => x.Dispose());
                _InternalCollection = null;
            }
        }

        void InvalidateStream()
        {
            if (_Stream != null)
            {
                _Stream.Dispose();
                _Stream = null;
            }
        }

        protected virtual void SetValueFromXml([ NotNull ] XmlReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException(nameof(reader));
            switch (reader.Name)
            {
                case NAME:
                    Name = reader.ReadElementContentAsString();
                    break;
                case CONTENT:
                    // Content is kept as a raw stream and only turned into items when first read.
                    _Stream = reader.ReadElementContentAsStream();
                    break;
                default:
                    throw reader.CreateUnexpectedElementException();
            }
        }

        protected virtual void WriteXml(XmlWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException(nameof(writer));
            writer.AddItem(NAME, Name);
            // The list is written when it exists; if both forms exist, they describe the same
            // items.
            if (_InternalCollection != null)
                Serialization.SerializeCollection(CONTENT, _InternalCollection, writer);
            else if (_Stream != null)
                writer.AddItem(CONTENT, _Stream);
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the stream, then disposes each listed item, before the base class finishes
            // disposal.
            InvalidateStream();
            InvalidateObjects();
            base.Dispose(disposing);
        }

        static void ObjectsToStream(IEnumerable<IDataInfo> values, Stream outputStream)
        {
            Serialization.SerializeEnumerableItems(values, outputStream);
            // Rewinds so that ReadAll and StreamToObjects read from the start.
            outputStream.Seek(0, SeekOrigin.Begin);
        }
        
        static IEnumerable<IDataInfo> StreamToObjects(Stream value)
        {
            // Rewinds first because the stream may already have been read or written. AddRange
            // consumes the result right away.
            value.Seek(0, SeekOrigin.Begin);
            return Serialization.DeserializeEnumerableContent<IDataInfo>(value, new Type[0]);
        }
    }
}
