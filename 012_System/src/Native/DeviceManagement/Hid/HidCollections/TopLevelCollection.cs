/*
 * Describes the top-level HID collection of one device: Load fetches its preparsed data handle,
 * and every capability query (caps, link collection nodes, button and value caps, data indices,
 * usage) comes from a factory method held in an OnDemand wrapper that reads that handle. Each
 * factory falls back to a default struct, an empty array or an empty dictionary when the handle is
 * null or the HidDeviceManager call fails. The child LinkCollection list is built by walking the
 * sibling chain of the link collection node array, starting at the first node's FirstChild.
 * Disposing releases the preparsed data handle, from Dispose or the finalizer, guarded by
 * IsDisposed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Native.DeviceManagement.Hid.Headers;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Hid.HidCollections
{
    public class TopLevelCollection : HidCollection<LinkCollection>, IDisposable
    {
        #region Fields
        private OnDemand<Usage> _UsagePage;
        private OnDemand<Usage> _Usage;
        private OnDemand<HIDP_CAPS> _Caps;
        /// <summary>
        /// Preparsed data handle owned by this instance. It is null when Load was not run or
        /// failed, and after Dispose, and every factory tests for that before calling
        /// HidDeviceManager.
        /// </summary>
        private SafeHandle _PreparsedData;
        #endregion Fields

        #region Properties
        protected bool IsDisposed { get; private set; }

        public Usage UsagePage
        {
            get { return _UsagePage.Value; }
        }

        public Usage Usage
        {
            get { return _Usage.Value; }
        }

        public ushort InputReportByteLength
        {
            get { return Caps.InputReportByteLength; }
        }

        public ushort OutputReportByteLength
        {
            get { return Caps.OutputReportByteLength; }
        }

        public ushort FeatureReportByteLength
        {
            get { return Caps.FeatureReportByteLength; }
        }

        private HIDP_LINK_COLLECTION_NODE Node
        {
            // The first node of the link collection array is taken as the top-level node. With no
            // nodes a default node is returned, and its zero NumberOfChildren makes
            // GetInternalCollection return an empty list.
            get {  return (LinkCollectionArray!=null && LinkCollectionArray.Length > 0) ? LinkCollectionArray[0] : new HIDP_LINK_COLLECTION_NODE(); }
        }

        private HIDP_CAPS Caps
        {
            get { return _Caps.Value; }
        }

        private OnDemand<IDictionary<HIDP_REPORT_TYPE, HIDP_BUTTON_CAPS[]>> _ButtonCapsDictionary;
        /// <summary>
        /// Keyed by report type. A type is present only when HidDeviceManager returned its button
        /// caps, so lookups go through TryGetValue.
        /// </summary>
        private IDictionary<HIDP_REPORT_TYPE, HIDP_BUTTON_CAPS[]> ButtonCapsDictionary { get { return _ButtonCapsDictionary.Value; } }

        private OnDemand<IDictionary<HIDP_REPORT_TYPE, HIDP_VALUE_CAPS[]>> _ValueCapsDictionary;
        private IDictionary<HIDP_REPORT_TYPE, HIDP_VALUE_CAPS[]> ValueCapsDictionary { get { return _ValueCapsDictionary.Value; } }

        private OnDemand<IDictionary<HIDP_REPORT_TYPE, HIDP_DATA[]>> _DataIndicesDictionary;
        private IDictionary<HIDP_REPORT_TYPE, HIDP_DATA[]> DataIndicesDictionary { get { return _DataIndicesDictionary.Value; } }

        private OnDemand<HIDP_LINK_COLLECTION_NODE[]> _LinkCollectionArray;
        internal HIDP_LINK_COLLECTION_NODE[] LinkCollectionArray { get { return _LinkCollectionArray.Value; } }

        private OnDemand<IList<LinkCollection>> _InternalCollection;
        private IList<LinkCollection> InternalCollection { get { return _InternalCollection.Value; } }

        public override LinkCollection this[int index]
        {
            get { return InternalCollection[index]; }
        }

        public override int Count
        {
            get { return InternalCollection.Count; }
        }
        #endregion Properties

        /// <summary>
        /// Hands each OnDemand wrapper its factory method. The factories read _PreparsedData, which
        /// is still null here and is set only by Load in the other constructor, so a value computed
        /// before Load runs sees the null handle and yields a default.
        /// </summary>
        internal TopLevelCollection()
        {
            _InternalCollection = new OnDemand<IList<LinkCollection>>(GetInternalCollection);
            _Caps = new OnDemand<HIDP_CAPS>(GetCaps);
            _LinkCollectionArray = new OnDemand<HIDP_LINK_COLLECTION_NODE[]>(GetLinkCollectionArray);
            _ButtonCapsDictionary = new OnDemand<IDictionary<HIDP_REPORT_TYPE, HIDP_BUTTON_CAPS[]>>(GetButtonCapsDictionary);
            _ValueCapsDictionary = new OnDemand<IDictionary<HIDP_REPORT_TYPE, HIDP_VALUE_CAPS[]>>(GetValueCapsDictionary);
            _DataIndicesDictionary = new OnDemand<IDictionary<HIDP_REPORT_TYPE, HIDP_DATA[]>>(GetDataIndicesDictionary);
            _UsagePage = new OnDemand<Usage>(GetUsagePage);
            _Usage = new OnDemand<Usage>(GetUsage);
        }

        /// <summary>
        /// Runs the parameterless constructor first so the wrappers exist, then loads the preparsed
        /// data from the open device handle.
        /// </summary>
        internal TopLevelCollection(SafeHandle hidDevice) : this()
        {
            Load(hidDevice);
        }

        /// <summary>
        /// The IsDisposed check keeps repeated calls from releasing the handle twice.
        /// SuppressFinalize stops the finalizer from running Dispose(false) afterwards.
        /// </summary>
        public void Dispose()
        {
            if (!IsDisposed)
            {
                Dispose(true);
                IsDisposed = true;
                GC.SuppressFinalize(this);
            }
        }

        private Usage GetUsagePage()
        {
            return new Usage(Caps.UsagePage);
        }

        private Usage GetUsage()
        {
            // Builds the full usage from both the page and the usage id in the caps, whereas
            // GetUsagePage passes only the page.
            return new Usage(Caps.UsagePage, Caps.Usage);
        }

        private HIDP_CAPS GetCaps()
        {
            HIDP_CAPS result;
            // A missing handle and a failed query both give a default HIDP_CAPS, so the three
            // report length properties then read 0.
            if (_PreparsedData == null || !HidDeviceManager.TryGetCaps(_PreparsedData, out result))
            {
                result = new HIDP_CAPS();
            }
            return result;
        }

        private HIDP_LINK_COLLECTION_NODE[] GetLinkCollectionArray()
        {
            HIDP_LINK_COLLECTION_NODE[] result;
            // Caps is passed along with the handle, so this factory also triggers GetCaps. On
            // failure an empty array keeps Node and GetAllChildIndexes from ever seeing null.
            if (_PreparsedData == null || !HidDeviceManager.TryGetLinkCollectionNodes(_PreparsedData, Caps, out result))
            {
                result = new HIDP_LINK_COLLECTION_NODE[0];
            }
            return result;
        }

        private IDictionary<HIDP_REPORT_TYPE, HIDP_BUTTON_CAPS[]> GetButtonCapsDictionary()
        {
            IDictionary<HIDP_REPORT_TYPE, HIDP_BUTTON_CAPS[]> result = new Dictionary<HIDP_REPORT_TYPE, HIDP_BUTTON_CAPS[]>();
            if (_PreparsedData != null)
            {
                HIDP_BUTTON_CAPS[] resultForType;
                // Queries every value of HIDP_REPORT_TYPE and stores only the types whose query
                // succeeded; a failed type simply has no key.
                foreach (HIDP_REPORT_TYPE reportType in Enum.GetValues(typeof(HIDP_REPORT_TYPE)))
                {
                    if (HidDeviceManager.TryGetButtonCaps(_PreparsedData, reportType, Caps, out resultForType))
                    {
                        result[reportType] = resultForType;
                    }
                }
            }
            return result;
        }

        private IDictionary<HIDP_REPORT_TYPE, HIDP_VALUE_CAPS[]> GetValueCapsDictionary()
        {
            IDictionary<HIDP_REPORT_TYPE, HIDP_VALUE_CAPS[]> result = new Dictionary<HIDP_REPORT_TYPE, HIDP_VALUE_CAPS[]>();
            if (_PreparsedData != null)
            {
                HIDP_VALUE_CAPS[] resultForType;
                // Same per-type loop as the button caps factory, for value caps.
                foreach (HIDP_REPORT_TYPE reportType in Enum.GetValues(typeof(HIDP_REPORT_TYPE)))
                {
                    if (HidDeviceManager.TryGetValueCaps(_PreparsedData, reportType, Caps, out resultForType))
                    {
                        result[reportType] = resultForType;
                    }
                }
            }
            return result;
        }

        private IDictionary<HIDP_REPORT_TYPE, HIDP_DATA[]> GetDataIndicesDictionary()
        {
            IDictionary<HIDP_REPORT_TYPE, HIDP_DATA[]> result = new Dictionary<HIDP_REPORT_TYPE, HIDP_DATA[]>();
            if (_PreparsedData != null)
            {
                HIDP_DATA[] resultForType;
                // Same per-type loop again, for data indices.
                foreach (HIDP_REPORT_TYPE reportType in Enum.GetValues(typeof(HIDP_REPORT_TYPE)))
                {
                    if (HidDeviceManager.TryGetDataIndices(_PreparsedData, reportType, Caps, out resultForType))
                    {
                        result[reportType] = resultForType;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The finalizer releases the preparsed data handle if Dispose was never called.
        /// </summary>
        ~TopLevelCollection()
        {
            if (!IsDisposed)
            {
                Dispose(false);
                IsDisposed = true;
            }
        }

        /// <summary>
        /// Releases the handle whether or not disposing is true. Setting the field to null makes a
        /// second call do nothing, and any factory that runs later falls back to defaults.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (_PreparsedData != null)
            {
                _PreparsedData.Dispose();
                _PreparsedData = null;
            }
        }

        /// <summary>
        /// Throws ObjectDisposedException named after the runtime type once Dispose or the
        /// finalizer has run.
        /// </summary>
        protected void EnsureNotDisposed()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        public bool TryInitializeInputReport(byte reportId)
        {
            return TryInitializeReport(HIDP_REPORT_TYPE.Input, reportId);
        }

        public bool TryInitializeOutputReport(byte reportId)
        {
            return TryInitializeReport(HIDP_REPORT_TYPE.Output, reportId);
        }

        public bool TryInitializeFeatureReport(byte reportId)
        {
            return TryInitializeReport(HIDP_REPORT_TYPE.Feature, reportId);
        }

        /// <summary>
        /// Returns true only when preparsed data is loaded and HidDeviceManager can initialise a
        /// report of this type and id; Caps is passed along for that call.
        /// </summary>
        internal bool TryInitializeReport(HIDP_REPORT_TYPE reportType, byte reportId)
        {
            bool result = true;
            byte[] reportData;
            if (_PreparsedData == null || !HidDeviceManager.TryInitializeReportForId(_PreparsedData, reportType, reportId, Caps, out reportData))
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Narrows the button caps stored for one report type to those whose LinkCollection equals
        /// the given index. result stays null when the type has no entry and is an empty array when
        /// nothing matches, and both cases return false. For example, caps with LinkCollection
        /// values 0, 2 and 2 and index 2 give two entries and true.
        /// </summary>
        internal bool TryGetButtonCaps(HIDP_REPORT_TYPE reportType, ushort linkCollectionIndex, out HIDP_BUTTON_CAPS[] result)
        {
            HIDP_BUTTON_CAPS[] resultSet;
            result = null;
            if (ButtonCapsDictionary.TryGetValue(reportType, out resultSet))
            {
                result = resultSet.Where(x => x.LinkCollection == linkCollectionIndex).ToArray();
            }
            return result != null && result.Length > 0;
        }

        /// <summary>
        /// Same filtering and result rules as TryGetButtonCaps, applied to value caps.
        /// </summary>
        internal bool TryGetValueCaps(HIDP_REPORT_TYPE reportType, int linkCollectionIndex, out HIDP_VALUE_CAPS[] result)
        {
            HIDP_VALUE_CAPS[] resultSet;
            result = null;
            if (ValueCapsDictionary.TryGetValue(reportType, out resultSet))
            {
                result = resultSet.Where(x => x.LinkCollection == linkCollectionIndex).ToArray();
            }
            return result != null && result.Length > 0;
        }

        #region Loading
        /// <summary>
        /// A failed TryGetPreParsedData may still have written to the out field. It is reset to
        /// null here because null is the signal every factory tests.
        /// </summary>
        private void Load(SafeHandle hidDevice)
        {
            if (!HidDeviceManager.TryGetPreParsedData(hidDevice, out _PreparsedData))
            {
                _PreparsedData = null;
            }
           
            HID_COLLECTION_INFORMATION hidCollectionInformation;
            if (HidDeviceManager.TryGetCollectionInformation(hidDevice, out hidCollectionInformation))
            {
                //Here for possible future use.
            }
        }
        #endregion Loading

        private IList<LinkCollection> GetInternalCollection()
        {
            // Only when the top node reports children and a FirstChild above 0 are the sibling
            // indexes turned into LinkCollection objects bound to this instance. Otherwise an
            // empty list is returned.
            return Node.NumberOfChildren > 0 && Node.FirstChild > 0 ? GetAllChildIndexes(Node.FirstChild).Select(x => new LinkCollection(this, x)).ToArray() : new List<LinkCollection>();
        }

        /// <summary>
        /// Follows NextSibling links from firstChildIndex, and 0 ends the chain, since index 0 is
        /// the top-level node that Node reads. For example, FirstChild 1, node 1 NextSibling 3 and
        /// node 3 NextSibling 0 yield 1 then 3.
        /// </summary>
        private IEnumerable<ushort> GetAllChildIndexes(ushort firstChildIndex)
        {
            const ushort blank = 0;
            for (var nextIndex = firstChildIndex; nextIndex > blank; nextIndex = LinkCollectionArray[nextIndex].NextSibling)
            {
                yield return nextIndex;
            }
        }

        public override IEnumerator<LinkCollection> GetEnumerator()
        {
            return InternalCollection.GetEnumerator();
        }

        /// <summary>
        /// Returns a new instance on each access. It has no preparsed data, so all of its queries
        /// give default or empty results and it holds no handle to dispose.
        /// </summary>
        internal static TopLevelCollection Empty
        {
            get { return new TopLevelCollection(); }
        }
        
    }
}
