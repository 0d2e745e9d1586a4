/*
 * Wraps a HID top-level collection, built from preparsed data obtained from a device handle, and
 * exposes its capabilities and child link collections. The parameterless constructor registers an
 * OnDemand factory for each derived value, and Load then stores the preparsed data those factories
 * read. Every factory checks for null data and falls back to empty or default results. Caps is
 * read by most other factories, which pass it to the HidDeviceManager queries for each report
 * type. Children are LinkCollection objects created from the sibling chain under node 0, and
 * disposal releases the preparsed data handle.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Native.DeviceManagement.Hid.Headers;
using System.Runtime.InteropServices;

// ReSharper disable once CheckNamespace
namespace System.Native.DeviceManagement.Hid.HidCollections
{
    internal class TopLevelCollection : HidCollectionBase<LinkCollection>, IDisposable
    {
        /// <summary>
        /// Lock used only by EnsureValueCapsLookup to serialize building the value caps lookup.
        /// </summary>
        private readonly object _SyncRoot = new object();

        private OnDemand<IDictionary<HIDP_REPORT_TYPE, HIDP_BUTTON_CAPS[]>> _ButtonCapsDictionary;

        private OnDemand<HIDP_CAPS> _Caps;

        private OnDemand<IDictionary<HIDP_REPORT_TYPE, HIDP_DATA[]>> _DataIndicesDictionary;

        private OnDemand<IList<LinkCollection>> _InternalCollection;

        private OnDemand<HIDP_LINK_COLLECTION_NODE[]> _LinkCollectionArray;

        /// <summary>
        /// Handle to the device's preparsed data. It is null when none was obtained or after
        /// disposal, and every query below treats null as having no capabilities.
        /// </summary>
        private SafeHandle _PreparsedData;

        private OnDemand<Usage> _Usage;

        /// <summary>
        /// Value caps keyed by report type, then by link collection index. It is filled once by
        /// EnsureValueCapsLookup rather than through OnDemand.
        /// </summary>
        private IDictionary<HIDP_REPORT_TYPE, IDictionary<int, HIDP_VALUE_CAPS[]>> _ValueCapsLookup;

        /// <summary>
        /// Only registers the factories. Without a Load call, as with Empty, each factory sees null
        /// preparsed data and yields defaults.
        /// </summary>
        internal TopLevelCollection()
        {
            _InternalCollection = new OnDemand<IList<LinkCollection>>(GetInternalCollection);
            _Caps = new OnDemand<HIDP_CAPS>(GetCaps);
            _LinkCollectionArray = new OnDemand<HIDP_LINK_COLLECTION_NODE[]>(GetLinkCollectionArray);
            _ButtonCapsDictionary = new OnDemand<IDictionary<HIDP_REPORT_TYPE, HIDP_BUTTON_CAPS[]>>(GetButtonCapsDictionary);
            _DataIndicesDictionary = new OnDemand<IDictionary<HIDP_REPORT_TYPE, HIDP_DATA[]>>(GetDataIndicesDictionary);
            _Usage = new OnDemand<Usage>(GetUsage);
        }

        /// <summary>
        /// The chained parameterless constructor runs first, so the factories are in place before
        /// Load sets the preparsed data they read.
        /// </summary>
        internal TopLevelCollection(SafeHandle hidDevice)
            : this()
        {
            Load(hidDevice);
        }

        private IDictionary<HIDP_REPORT_TYPE, HIDP_BUTTON_CAPS[]> ButtonCapsDictionary
        {
            get { return _ButtonCapsDictionary.Value; }
        }

        /// <summary>
        /// Each read returns a fresh instance with no preparsed data: Count is 0, report lengths
        /// are 0, and Usage is built from a default HIDP_CAPS.
        /// </summary>
        internal static TopLevelCollection Empty
        {
            get { return new TopLevelCollection(); }
        }

        private HIDP_CAPS Caps
        {
            get { return _Caps.Value; }
        }

        public override int Count
        {
            get { return InternalCollection.Count; }
        }

        internal IDictionary<HIDP_REPORT_TYPE, HIDP_DATA[]> DataIndicesDictionary
        {
            get { return _DataIndicesDictionary.Value; }
        }

        /// <summary>
        /// The report lengths come from Caps, so reading any of them triggers the caps query.
        /// </summary>
        public ushort FeatureReportByteLength
        {
            get { return Caps.FeatureReportByteLength; }
        }

        public ushort InputReportByteLength
        {
            get { return Caps.InputReportByteLength; }
        }

        private IList<LinkCollection> InternalCollection
        {
            get { return _InternalCollection.Value; }
        }

        protected bool IsDisposed { get; private set; }
        
        internal HIDP_LINK_COLLECTION_NODE[] LinkCollectionArray
        {
            get { return _LinkCollectionArray.Value; }
        }

        private HIDP_LINK_COLLECTION_NODE Node
        {
            // Index 0 is taken as this collection's own node. An empty array yields a default node
            // whose NumberOfChildren is 0, so GetInternalCollection returns an empty list.
            get { return (LinkCollectionArray == null || LinkCollectionArray.Length <= 0 ? new HIDP_LINK_COLLECTION_NODE() : LinkCollectionArray[0]); }
        }

        public ushort OutputReportByteLength
        {
            get { return Caps.OutputReportByteLength; }
        }

        public override Usage Usage
        {
            get { return _Usage.Value; }
        }

        private IDictionary<HIDP_REPORT_TYPE, IDictionary<int, HIDP_VALUE_CAPS[]>> ValueCapsLookup
        {
            // Not an OnDemand wrapper: each read goes through EnsureValueCapsLookup, which builds
            // the table once.
            get
            {
                EnsureValueCapsLookup();
                return _ValueCapsLookup;
            }
        }

        public override LinkCollection this[int index]
        {
            get { return InternalCollection[index]; }
        }

        public void Dispose()
        {
            // Only the first call releases the handle; later calls do nothing.
            if (!IsDisposed)
            {
                Dispose(true);
                IsDisposed = true;
                // The finalizer is no longer needed because the handle has already been released.
                GC.SuppressFinalize(this);
            }
        }

        // Lazily-Loaded Properties

        private void EnsureValueCapsLookup()
        {
            IDictionary<HIDP_REPORT_TYPE, IDictionary<int, HIDP_VALUE_CAPS[]>> dictionary;

            // Double-checked test: the outer check skips the lock once the table is built, and the
            // inner one stops a thread that waited on the lock from building it again.
            if (_ValueCapsLookup == null)
            {
                lock (_SyncRoot)
                {
                    if (_ValueCapsLookup == null)
                    {
                        // Built in a local and assigned to the field only when complete, so
                        // readers passing the unlocked null check never see a half-filled table.
                        dictionary = new Dictionary<HIDP_REPORT_TYPE, IDictionary<int, HIDP_VALUE_CAPS[]>>();
                        if (_PreparsedData != null)
                        {
                            foreach (var reportType in (HIDP_REPORT_TYPE[]) Enum.GetValues(typeof (HIDP_REPORT_TYPE)))
                            {
                                HIDP_VALUE_CAPS[] array;
                                // Report types the manager rejects get no entry, so later lookups
                                // for them return false.
                                if (HidDeviceManager.TryGetValueCaps(_PreparsedData, reportType, Caps, out array))
                                {
                                    // Grouping by LinkCollection gives unique keys for
                                    // ToDictionary and non-empty arrays. For example, caps for
                                    // collections 0, 0 and 2 become {0: two caps, 2: one cap}.
                                    dictionary[reportType] = array.GroupBy(x => x.LinkCollection).ToDictionary(y => (int)y.Key, y => y.ToArray());
                                }
                            }
                        }
                        _ValueCapsLookup = dictionary;
                    }
                }
            }
        }

        /// <summary>
        /// Follows the NextSibling chain until it reaches index 0, which is the top-level node and
        /// so marks the end. For example, FirstChild 1, node 1 NextSibling 3 and node 3 NextSibling
        /// 0 yield 1, then 3.
        /// </summary>
        private IEnumerable<ushort> GetAllChildIndexes(ushort firstChildIndex)
        {
            var nextSiblingIndex = firstChildIndex;
            while (nextSiblingIndex > 0)
            {
                // As an iterator, the walk runs only while the caller enumerates it.
                yield return nextSiblingIndex;
                nextSiblingIndex = LinkCollectionArray[nextSiblingIndex].NextSibling;
            }
        }

        private IDictionary<HIDP_REPORT_TYPE, HIDP_BUTTON_CAPS[]> GetButtonCapsDictionary()
        {
            var result = new Dictionary<HIDP_REPORT_TYPE, HIDP_BUTTON_CAPS[]>();

            if (_PreparsedData != null)
            {
                // Enumerates every HIDP_REPORT_TYPE value. Types whose query fails are left out
                // rather than mapped to empty arrays.
                foreach (var reportType in (HIDP_REPORT_TYPE[]) Enum.GetValues(typeof (HIDP_REPORT_TYPE)))
                {
                    HIDP_BUTTON_CAPS[] array;
                    if (HidDeviceManager.TryGetButtonCaps(_PreparsedData, reportType, Caps, out array))
                    {
                        result[reportType] = array;
                    }
                }
            }

            return result;
        }

        private HIDP_CAPS GetCaps()
        {
            HIDP_CAPS result;

            // Short-circuits so the manager is never called with null. On failure, a zeroed
            // HIDP_CAPS makes the report lengths and usage 0.
            if (_PreparsedData == null || !HidDeviceManager.TryGetCaps(_PreparsedData, out result))
            {
                result = new HIDP_CAPS();
            }

            return result;
        }

        private IDictionary<HIDP_REPORT_TYPE, HIDP_DATA[]> GetDataIndicesDictionary()
        {
            var result = new Dictionary<HIDP_REPORT_TYPE, HIDP_DATA[]>();

            if (_PreparsedData != null)
            {
                foreach (var reportType in (HIDP_REPORT_TYPE[]) Enum.GetValues(typeof (HIDP_REPORT_TYPE)))
                {
                    HIDP_DATA[] array;
                    if (HidDeviceManager.TryGetDataIndices(_PreparsedData, reportType, Caps, out array))
                    {
                        result[reportType] = array;
                    }
                }
            }

            return result;
        }

        public override IEnumerator<LinkCollection> GetEnumerator()
        {
            return InternalCollection.GetEnumerator();
        }

        private IList<LinkCollection> GetInternalCollection()
        {
            // Children exist only when the node both counts some and names a first child above 0.
            // Each LinkCollection gets this instance and its node index.
            return (Node.NumberOfChildren > 0 && Node.FirstChild > 0 ? (IList<LinkCollection>) GetAllChildIndexes(Node.FirstChild).Select(x => new LinkCollection(this, x)).ToArray() : new List<LinkCollection>());
        }
        private HIDP_LINK_COLLECTION_NODE[] GetLinkCollectionArray()
        {
            HIDP_LINK_COLLECTION_NODE[] result;

            // Falls back to an empty array, which Node turns into a default node.
            if (_PreparsedData == null || !HidDeviceManager.TryGetLinkCollectionNodes(_PreparsedData, Caps, out result))
            {
                result = new HIDP_LINK_COLLECTION_NODE[0];
            }

            return result;
        }

        private Usage GetUsage()
        {
            return new Usage(Caps.UsagePage, Caps.Usage);
        }

        private void Load(SafeHandle hidDevice)
        {
            // first get the windows representation
            if (!HidDeviceManager.TryGetPreParsedData(hidDevice, out _PreparsedData))
            {
                // The out field may have been written even on failure, so it is reset to null to
                // mark that no data is available.
                _PreparsedData = null;
            }

            HID_COLLECTION_INFORMATION CollectionInfo;
            if(HidDeviceManager.TryGetCollectionInformation(hidDevice, out CollectionInfo))
            {
            }
        }

        internal bool TryGetButtonCaps(HIDP_REPORT_TYPE reportType, ushort linkCollectionIndex, out HIDP_BUTTON_CAPS[] result)
        {
            HIDP_BUTTON_CAPS[] caps;
            result = null;

            // Filters the per-type array on each call. Returns true only when at least one button
            // cap belongs to the given link collection.
            if (ButtonCapsDictionary.TryGetValue(reportType, out caps))
            {
                result = caps.Where(x => x.LinkCollection == linkCollectionIndex).ToArray();
            }

            return (result != null && result.Length > 0);
        }

        internal bool TryGetValueCaps(HIDP_REPORT_TYPE reportType, int linkCollectionIndex, out HIDP_VALUE_CAPS[] result)
        {
            result = null;
            IDictionary<int, HIDP_VALUE_CAPS[]> valueCapsDictionary;

            // Both lookups must succeed. Result stays null when the report type or the link
            // collection has no value caps.
            return ValueCapsLookup.TryGetValue(reportType, out valueCapsDictionary) && valueCapsDictionary.TryGetValue(linkCollectionIndex, out result);
        }
        public bool TryInitializeFeatureReport(byte reportId)
        {
            return TryInitializeReport(HIDP_REPORT_TYPE.Feature, reportId);
        }

        public bool TryInitializeInputReport(byte reportId)
        {
            return TryInitializeReport(HIDP_REPORT_TYPE.Input, reportId);
        }

        public bool TryInitializeOutputReport(byte reportId)
        {
            return TryInitializeReport(HIDP_REPORT_TYPE.Output, reportId);
        }

        public bool TryInitializeReport(HIDP_REPORT_TYPE reportType, byte reportId)
        {
            var result = true;

            byte[] initializedReport;

            // Returns false when there is no preparsed data or the manager cannot initialize a
            // report of that type and ID. Only the success flag reaches the caller.
            if (_PreparsedData == null || !HidDeviceManager.TryInitializeReportForId(_PreparsedData, reportType, reportId, Caps, out initializedReport))
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Finalizer path: releases the handle through Dispose(false) if Dispose was never called.
        /// </summary>
        ~TopLevelCollection()
        {
            if (!IsDisposed)
            {
                Dispose(false);
                IsDisposed = true;
            }
        }

        protected void Dispose(bool disposing)
        {
            // Releases and clears the handle whatever the disposing flag is. Factories not yet
            // evaluated will then see null and produce defaults.
            if (_PreparsedData != null)
            {
                _PreparsedData.Dispose();
                _PreparsedData = null;
            }
        }

        protected void EnsureNotDisposed()
        {
            // Throws ObjectDisposedException named after the runtime type once Dispose or the
            // finalizer has run.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }
    }
}
