/*
 * Builds, saves and reloads per-descriptor groupings of integer ids keyed by a value, one binary
 * file per distinct descriptor file. A build runs as BeginBuild, then Append per row, then
 * EndBuild, which writes every primary builder's collection to disk. Descriptors that share a file
 * share one nested builder, so only the first such builder collects, writes and deletes, and the
 * later ones forward to its collection. Read, Count and ModifiedDate refuse to run mid-build.
 * Outside a build they reload collections from the files on first use and cache the results.
 */
namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.GroupedIdCollections
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using Vellalor.digiTICKET.Modules.Modules.Evaluations.CustomLookupItems;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Collections;
    using Vellalor.digiTICKET.Utilities.Comparers;
    using Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters;

    #region Classes

    #region GroupedIdCollectionsDataBuilder

    internal class GroupedIdCollectionsDataBuilder : IEvaluationDataBuilder<IList<IGroupedIdCollection>>
    {
        #region Constants

        /// <summary>
        /// Byte length assumed for the serialized DateTime header that starts every file;
        /// TryReadCount seeks past exactly this many bytes.
        /// </summary>
        private const int DATE_TIME_SIZE = 8;
        /// <summary>
        /// Build lifecycle values held in _State, changed with Interlocked.CompareExchange so that
        /// only one caller can move from none to building.
        /// </summary>
        private const int STATE_BUILDING = 1;
        private const int STATE_BUILT = 2;
        private const int STATE_NONE = 0;

        #endregion

        #region Fields

        /// <summary>
        /// One entry per descriptor, in descriptor order, so Append can match values[i] to the i-th
        /// descriptor.
        /// </summary>
        private IList<GroupedIdCollectionDataBuilder> _CollectionBuilders;
        private int? _Count;
        private bool _GotCount;
        private bool _GotModifiedDate;
        private DateTime? _ModifiedDate;
        private int _State;

        #endregion

        #region Properties

        /// <summary>
        /// Null when no data file exists or it holds no ids; computed once and then cached until
        /// the next BeginBuild.
        /// </summary>
        public int? Count
        {
            get 
            { 
                EnsureCount();
                return _Count; 
            }
        }

        /// <summary>
        /// Taken from the header of the first builder's file; null when that file is missing or its
        /// stored date is DateTime.MinValue.
        /// </summary>
        public DateTime? ModifiedDate
        {
            get
            { 
                EnsureModifiedDate();
                return _ModifiedDate; 
            }
        }

        #endregion

        #region Constructors

        public GroupedIdCollectionsDataBuilder([NotNull] IList<IGroupedIdCollectionDescriptor> descriptors)
        {
            if (descriptors == null) 
                throw new ArgumentNullException("descriptors");

            _CollectionBuilders = CreateCollectionBuilders(descriptors);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Values are positional. With descriptors A(file1), B(file2), C(file1), Append(7, [x, y,
        /// z], d) adds x under A and y under B, while z is dropped because C shares A's builder.
        /// Values longer than the descriptor list makes the index throw.
        /// </summary>
        public void Append(int id, object[] values, DateTime modifiedDate)
        {
            if (_State != STATE_BUILDING) 
                throw new InvalidOperationException("Not building");
            if (values == null) 
                throw new ArgumentNullException("values");

            for (int i = 0; i < values.Length; i++)
            {
                GroupedIdCollectionDataBuilder builder = _CollectionBuilders[i];
                if (builder.IsPrimary)
                    builder.Add(values[i], id, modifiedDate);
            }
        }

        /// <summary>
        /// Valid only from the none state; it clears cached count and date and removes the primary
        /// files so that a failed build leaves no stale data.
        /// </summary>
        public void BeginBuild()
        {
            int oldState = Interlocked.CompareExchange(ref _State, STATE_BUILDING, STATE_NONE);
            if (oldState != STATE_NONE) 
                throw new InvalidOperationException("Already building");

            _GotCount = false;
            _GotModifiedDate = false;
            _Count = null;
            _ModifiedDate = null;

            _CollectionBuilders.ForEach(x => x.DeleteFile());
        }

        /// <summary>
        /// All primary files are written before the state moves to built. If a write throws, the
        /// state stays building and reads keep failing.
        /// </summary>
        public void EndBuild()
        {
            if (_State != STATE_BUILDING) 
                throw new InvalidOperationException("Not building");

            _CollectionBuilders.ForEach(x => x.Write());
            
            if (Interlocked.CompareExchange(ref _State, STATE_BUILT, STATE_BUILDING) != STATE_BUILDING) 
                throw new InvalidOperationException();
        }

        /// <summary>
        /// Outside a build, each Collection access may load and parse its file, and it throws
        /// IOException when the file is absent. Shared builders return the same instance as their
        /// owner.
        /// </summary>
        public IList<IGroupedIdCollection> Read()
        {
            if (_State == STATE_BUILDING) 
                throw new InvalidOperationException("Cannot read while building");

            return _CollectionBuilders
                .Select(x => x.Collection)
                .ToList();
        }

        /// <summary>
        /// The flag is set even when no date is found, so a missing file is not checked again until
        /// BeginBuild resets it.
        /// </summary>
        private void EnsureModifiedDate()
        {
            if (_GotModifiedDate)
                return;

            if (_State == STATE_BUILDING) 
                throw new InvalidOperationException("Cannot get modified date while building");

            DateTime modifiedDate;
            if (_CollectionBuilders[0].TryReadModifiedDate(out modifiedDate))
                _ModifiedDate = modifiedDate;

            _GotModifiedDate = true;
        }

        /// <summary>
        /// Counts ids across all groups of the first collection, not the number of groups stored in
        /// the file header.
        /// </summary>
        private void EnsureCount()
        {
            if (_GotCount)
                return;

            if (_State == STATE_BUILDING) 
                throw new InvalidOperationException("Cannot get count while building");

            int count;
            // Returns zero without touching disk when there are no builders or the first file was
            // never written.
            if (_CollectionBuilders == null || _CollectionBuilders.Count == 0 || 
                !_CollectionBuilders[0].IsCollectionWritten)
            {
                count = 0;
            }
            else
            {
                count = _CollectionBuilders[0].Collection.SelectMany(x => x).Count();
            }            
            
            // A zero result leaves _Count null, so Count reports "no data" rather than 0.
            if (count > 0)
                _Count = count;

            _GotCount = true;
        }

        /// <summary>
        /// Quadratic scan: each descriptor is compared with the ones before it, and the first
        /// earlier one with an equal file, per FileInfoComparer, becomes its owner.
        /// </summary>
        private static IList<GroupedIdCollectionDataBuilder> CreateCollectionBuilders(IList<IGroupedIdCollectionDescriptor> descriptors)
        {
            GroupedIdCollectionDataBuilder[] builders = new GroupedIdCollectionDataBuilder[descriptors.Count];

            FileInfoComparer fileInfoComparer = new FileInfoComparer();

            for (int i = 0; i < descriptors.Count; i++)
            {
                IGroupedIdCollectionDescriptor current = descriptors[i];
                GroupedIdCollectionDataBuilder owner = null;

                for (int j = 0; j < i; j++)
                {
                    if (fileInfoComparer.Equals(descriptors[j].File, current.File))
                    {
                        owner = builders[j];
                        break;
                    }
                }

                builders[i] = new GroupedIdCollectionDataBuilder(current, owner);
            }

            return builders;
        }

        #endregion

        #region Classes

        #region GroupedIdCollectionDataBuilder

        /// <summary>
        /// Handles one descriptor. A primary instance owns a file and an in-memory building
        /// collection, while an associated instance delegates everything to its owner.
        /// </summary>
        private sealed class GroupedIdCollectionDataBuilder
        {
            #region Constants

            // ReSharper disable once InconsistentNaming
            private const string PASSWORD = "PASSWORD_PLACEHOLDER";
            
            // ReSharper disable once InconsistentNaming
            private const string USERNAME = "USERNAME_PLACEHOLDER";

            #endregion
			
			#region Fields

            /// <summary>
            /// Non-null means this builder shares an earlier builder's file; IsPrimary is derived
            /// from it.
            /// </summary>
            private GroupedIdCollectionDataBuilder _AssociatedItem;
            /// <summary>
            /// Collection being filled during a build, created only for primary builders; it
            /// becomes _Collection after Write.
            /// </summary>
            private IGroupedIdCollection _BuildingCollection;
            /// <summary>
            /// Last written or loaded collection, lazily loaded by the Collection getter.
            /// </summary>
            private IGroupedIdCollection _Collection;
            private IGroupedIdCollectionDescriptor _Descriptor;

            #endregion
			
			#region Properties

            public IGroupedIdCollection Collection
            {
                get
                {
                    if (_AssociatedItem != null) 
                        return _AssociatedItem.Collection;

                    if (_Collection == null)
                    {
                        // Uses the FileInfo's cached existence state; Read refreshes it again
                        // before opening.
                        if (!_Descriptor.File.Exists) 
                            throw new IOException("File does not exist");

                        _Collection = Read(_Descriptor);
                    }

                    return _Collection;
                }
            }

            public bool IsCollectionWritten
            {
                get { return _Descriptor.File.Exists; }
            }

            public bool IsPrimary
            {
                get { return _AssociatedItem == null; }
            }

            #endregion
			
			#region Constructors

            public GroupedIdCollectionDataBuilder(IGroupedIdCollectionDescriptor descriptor, GroupedIdCollectionDataBuilder associatedItem)
            {
                _Descriptor = descriptor;
                _AssociatedItem = associatedItem;

                if (_AssociatedItem == null)
                {
                    // Associated builders get no building collection, which is why Append skips
                    // them.
                    _BuildingCollection = new GroupedIdCollection(_Descriptor.Comparer);
                }
            }

            #endregion
            
            #region Methods

            public void Add(object value, int id, DateTime modifiedDate)
            {
                _BuildingCollection.Add(value, id, modifiedDate);
            }

            /// <summary>
            /// Associated builders never delete, so the shared file is removed once by its owner.
            /// </summary>
            public void DeleteFile()
            {
                if (IsPrimary && _Descriptor.File.Exists)
                    _Descriptor.File.Delete();
            }

            /// <summary>
            /// Reads the group count stored right after the date header; -1 means no file or a
            /// failed seek.
            /// </summary>
            public bool TryReadCount(out int result)
            {
                FileInfo file = _Descriptor.File;
                result = -1;

                if (file.Exists)
                {
                    using (FileStream stream = file.OpenRead())
                    {
                        // Seek returns the new position, so equality confirms the stream reached
                        // the end of the header.
                        if (stream.Seek(GroupedIdCollectionsDataBuilder.DATE_TIME_SIZE, SeekOrigin.Begin) == GroupedIdCollectionsDataBuilder.DATE_TIME_SIZE)
                        {
                            result = stream.ReadSerialized<int>();
                        }
                    }
                }

                return result != -1;
            }

            /// <summary>
            /// Reads only the leading DateTime, without parsing the rest of the file.
            /// </summary>
            public bool TryReadModifiedDate(out DateTime result)
            {
                FileInfo file = _Descriptor.File;
                result = DateTime.MinValue;

                if (file.Exists)
                {
                    using (FileStream stream = file.OpenRead())
                    {
                        result = stream.ReadSerialized<DateTime>();
                    }
                }

                // A stored DateTime.MinValue cannot be told apart from a missing file and is
                // reported as not found.
                return result != DateTime.MinValue;
            }

            /// <summary>
            /// After writing, the written collection becomes the readable one, so no reload from
            /// disk is needed.
            /// </summary>
            public void Write()
            {
                if (!IsPrimary)
                    return;

                Write(_Descriptor, _BuildingCollection);
                _Collection = _BuildingCollection;
                // FileInfo caches its state, so Refresh makes IsCollectionWritten and Exists see
                // the newly created file.
                _Descriptor.File.Refresh();
            }

            /// <summary>
            /// Parses the layout that Write produces: date, group count, then each group's id
            /// string and its value. On any failure the file is deleted and the exception rethrown,
            /// so the next load will not retry a damaged file.
            /// </summary>
            private static IGroupedIdCollection Read([NotNull] IGroupedIdCollectionDescriptor descriptor)
            {
                if (descriptor == null) 
                    throw new ArgumentNullException("descriptor");

                descriptor.File.Refresh();
                if (!descriptor.File.Exists)
                    throw new FileNotFoundException(descriptor.File.FullName);

                IGroupedIdCollection collection;
                try
                {
                    // The formatter is chosen from the descriptor's value type and has to match
                    // the one used when writing.
                    IBinaryTypeFormatter valueFormatter = BinaryTypeFormatter.GetDefault(descriptor.ValueType);

                    using (Stream stream = descriptor.File.OpenRead())
                    {
                        DateTime modifiedDate = stream.ReadSerialized<DateTime>();
                        collection = new GroupedIdCollection(modifiedDate, descriptor.Comparer);

                        // This is the group count that Write stored from
                        // groupedIdCollection.Count, and it drives the loop below.
                        int count = BinaryTypeFormatter<int>.Default.Read(stream);
                        // A negative stored group count is treated as a damaged file. The catch
                        // below then deletes it.
                        if (count < 0)
                            throw new InvalidOperationException("Filtered items descriptor.File is empty");

                        for (int i = 0; i < count; i++)
                        {
                            // Ids are stored as the text form of a RangeCollection, so consecutive
                            // ids are rebuilt from ranges rather than listed one by one.
                            RangeCollection<int> ids = RangeCollection<int>.Parse(BinaryTypeFormatter<string>.Default.Read(stream));
                            object value = descriptor.ContentIsEncrypted
                                ? stream.ReadSerializedEncrypted(valueFormatter, USERNAME, PASSWORD)
                                : stream.ReadSerialized(valueFormatter);

                            // Every id parsed for this group goes under the same key value.
                            collection.AddRange(value, ids.Items);
                        }
                    }
                }
                catch (Exception)
                {
                    // Refresh after Delete keeps later Exists checks on this FileInfo accurate.
                    if (descriptor.File.Exists)
                    {
                        descriptor.File.Delete();
                        descriptor.File.Refresh();
                    }

                    throw;
                }

                return collection;
            }

            /// <summary>
            /// Layout: last-modified DateTime, int group count, then per group the ids as a range
            /// string followed by the key value, written either encrypted or plain as the
            /// descriptor says.
            /// </summary>
            private static void Write([NotNull] IGroupedIdCollectionDescriptor descriptor, [NotNull] IGroupedIdCollection groupedIdCollection)
            {
                if (descriptor == null) 
                    throw new ArgumentNullException("descriptor");
                if (groupedIdCollection == null) 
                    throw new ArgumentNullException("groupedIdCollection");

                try
                {
                    // FileInfo.OpenWrite does not truncate, so an old, longer file would leave
                    // trailing bytes after the new content without this delete.
                    if (descriptor.File.Exists)
                        descriptor.File.Delete();

                    IBinaryTypeFormatter valueFormatter = BinaryTypeFormatter.GetDefault(descriptor.ValueType);

                    using (FileStream fileStream = descriptor.File.OpenWrite())
                    {
                        // The date must come first, because TryReadModifiedDate and TryReadCount
                        // read the file at fixed offsets.
                        fileStream.WriteSerialized(groupedIdCollection.LastModified);
                        fileStream.WriteSerialized(groupedIdCollection.Count);

                        foreach (IGrouping<object, int> grouping in groupedIdCollection)
                        {
                            // A group with no ids is written as an empty string instead of a range
                            // text.
                            string idsValue = grouping.Any() ? new RangeCollection<int>(grouping).ToString() : string.Empty;
                            object value = grouping.Key;

                            fileStream.WriteSerialized(idsValue);

                            if (descriptor.ContentIsEncrypted)
                                fileStream.WriteSerializedEncrypted(valueFormatter, value, USERNAME, PASSWORD);
                            else
                                fileStream.WriteSerialized(valueFormatter, value);
                        }
                    }
                }
                catch (Exception)
                {
                    // A partly written file is removed before the exception is rethrown, so no
                    // truncated file survives for Read to parse.
                    if (descriptor.File.Exists)
                    {
                        descriptor.File.Delete();
                        descriptor.File.Refresh();
                    }

                    throw;
                }
            }

            #endregion
        }
        
        #endregion

        #endregion
    }

    #endregion

    #endregion
}
