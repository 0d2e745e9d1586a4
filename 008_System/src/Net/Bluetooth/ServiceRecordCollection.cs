using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Bluetooth;
using System.Native;

namespace System.Net.Bluetooth
{
    /// <summary>
    /// Represents a collection of <see cref="ServiceRecord"/>s for a Bluetooth device.
    /// </summary>
    /// <remarks>
    /// <para>The <see cref="ServiceRecordCollection"/> class can be used iterate over the service records listed by a remote Bluetooth devices.</para>
    /// </remarks>
    public class ServiceRecordCollection : IReadOnlyList<ServiceRecord>
    {
        #region Fields

        /// <summary>
        /// Parsing is deferred until the first read of Count, the indexer or an enumerator, and its
        /// result is then reused.
        /// </summary>
        private OnDemand<IList<ServiceRecord>> _InternalCollection;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the raw service record data received from the remote Bluetooth device.
        /// </summary>
        /// <value>An array containing the raw service record data as received from the remote Bluetooth device,
        /// or <see langword="null"/> if the raw data is no longer available due to it being replaced by a fully
        /// parsed collection of <see cref="ServiceRecord"/>s.</value>
        /// <remarks>
        /// <para>This collection property is used when retrieving remote service records from the Bluetooth device
        /// using one of the <see cref="BluetoothDeviceComponent.GetRemoteServiceRecords"/> methods.</para>
        /// </remarks>
        public byte[] RawValue { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceRecordCollection"/> class.
        /// </summary>
        /// <param name="source">An array containing the raw service record data to parse into a collection of <see cref="ServiceRecord"/>s.</param>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> is <see langword="null"/>.</exception>
        public ServiceRecordCollection(byte[] source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            // Kept until parsing succeeds; it is cleared only after a full parse, so a failed
            // parse leaves the raw bytes available.
            RawValue = source;

            // The parse delegate reads RawValue, so it must run after RawValue is assigned.
            _InternalCollection = new OnDemand<IList<ServiceRecord>>(ParseServiceRecords);
        }

        #endregion

        #region Methods

        #region IEnumerator<> Members

        /// <summary>
        /// Gets an enumerator that iterates through the parsed collection of <see cref="ServiceRecord"/> objects.
        /// </summary>
        /// <returns>An enumerator that iterates through the parsed collection of <see cref="ServiceRecord"/> objects.</returns>
        public IEnumerator<ServiceRecord> GetEnumerator()
        {
            // The first enumeration triggers the parse; later calls reuse the same list.
            return _InternalCollection.Value.GetEnumerator();
        }

        #endregion

        #region IEnumerator Members

        /// <summary>
        /// Gets an enumerator that iterates through the parsed collection of <see cref="ServiceRecord"/> objects.
        /// </summary>
        /// <returns>An enumerator that iterates through the parsed collection of <see cref="ServiceRecord"/> objects.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region ICollection<ServiceRecord> Members

        /// <summary>
        /// Gets the number of elements contained in the parsed collection of <see cref="ServiceRecord"/> objects.
        /// </summary>
        /// <value>The number of items in the collection.</value>         
        public int Count { get { return _InternalCollection.Value.Count; } }

        #endregion

        #region IList<ServiceRecord> Members

        /// <summary>
        /// Returns the service records at the specified index in the collection.
        /// </summary>
        /// <value>The item to locate at the specified index.</value>
        public ServiceRecord this[int index] { get { return _InternalCollection.Value[index]; } }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Parses <see cref="RawValue"/> into a list of service records and discards the raw data.
        /// </summary>
        private IList<ServiceRecord> ParseServiceRecords()
        {
            var records = new List<ServiceRecord>();
            try
            {
                // Each top-level node under the root is expected to be one service record.
                var parseResult = SDP_TREE_ROOT_NODE.Parse(RawValue);
                // A root with no link yields an empty collection rather than an error.
                if (parseResult.RootNode.Link != null)
                {
                    foreach (var node in parseResult.RootNode.Link)
                    {
                        // A record must be a sequence or alternative node; anything else aborts
                        // the whole parse.
                        if (node.Type != SDP_TYPE.SEQUENCE && node.Type != SDP_TYPE.ALTERNATIVE)
                            throw new InvalidOperationException("Invalid service record node");

                        // Only the node's children are handed to the record, not the container
                        // node itself.
                        records.Add(new ServiceRecord(node.Link));
                    }
                }
                // Reached only when every record parsed, so RawValue becomes null exactly when the
                // list is complete.
                RawValue = null;
            }
            catch (Exception ex)
            {
                // Any parse failure is swallowed; the caller gets the records parsed so far,
                // possibly none, and RawValue stays set.
                Debug.WriteLine(ex.Message);
            }
            return records;
        }
        #endregion
        #endregion
    }
}
