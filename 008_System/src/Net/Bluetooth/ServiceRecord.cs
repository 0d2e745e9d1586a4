using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Native;

namespace System.Net.Bluetooth
{
    /// <summary>
    /// Represents a Bluetooth service record.
    /// </summary>
    public class ServiceRecord : IReadOnlyList<ServiceAttribute>
    {
        #region Fields
        /// <summary>
        /// The caller's list is kept by reference and is not copied. It holds attribute ids and
        /// values in alternating order.
        /// </summary>
        private readonly IReadOnlyList<SDP_NODE> _Nodes;

        private OnDemand<IList<ServiceAttribute>> _InternalList;

        /// <summary>
        /// The ids are projected from the attribute list, so they stay in the same order and count
        /// as the attributes.
        /// </summary>
        private OnDemand<IReadOnlyList<ServiceAttributeId>> _AttributeIds;
        #endregion

        #region Properties

        /// <summary>
        /// Gets the service attribute identifiers.
        /// </summary>
        /// <value>
        /// The attribute ids.
        /// </value>
        public IReadOnlyList<ServiceAttributeId> AttributeIds
        {
            get { return _AttributeIds.Value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceRecord" /> class.
        /// </summary>
        /// <param name="nodes">The nodes.</param>
        /// <exception cref="System.ArgumentNullException">nodes</exception>
        public ServiceRecord(IReadOnlyList<SDP_NODE> nodes)
        {
            if (nodes == null)
            {
                throw new ArgumentNullException("nodes");
            }

            // The list is kept unchanged here. Pairing into attributes happens in GetInternalList.
            _Nodes = nodes;

            _InternalList = new OnDemand<IList<ServiceAttribute>>(GetInternalList);
            _AttributeIds = new OnDemand<IReadOnlyList<ServiceAttributeId>>(() => new ReadOnlyCollectionCF<ServiceAttributeId>(_InternalList.Value.Select(x => x.Id).ToList()));
        }

        /// <summary>
        /// Parses one raw record, as the stack returns it: a sequence of attribute id and value
        /// pairs.
        /// </summary>
        public static ServiceRecord Parse(byte[] value)
        {
            return new ServiceRecord(SDP_TREE_ROOT_NODE.Parse(value).RootNode.Link);
        }

        #endregion

        #region IReadOnlyList<ServiceAttribute> Members

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1" /> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<ServiceAttribute> GetEnumerator()
        {
            return _InternalList.Value.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Gets the number of elements in the collection.
        /// </summary>
        /// <returns>
        /// The number of elements in the collection. 
        /// </returns>
        public int Count
        {
            get { return _InternalList.Value.Count; }
        }

        /// <summary>
        /// Gets the element at the specified index in the read-only list.
        /// </summary>
        /// <returns>
        /// The element at the specified index in the read-only list.
        /// </returns>
        /// <param name="index">The zero-based index of the element to get.</param>
        public ServiceAttribute this[int index]
        {
            get { return _InternalList.Value[index]; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Determines whether the service record contains the specified attribute id.
        /// </summary>
        /// <param name="value">The attribute id.</param>
        /// <returns>
        ///   <c>true</c> if the specified attribute id is contained; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsAttribute(ServiceAttributeId value)
        {
            // This is a linear scan over the id list.
            return _AttributeIds.Value.Contains(value);
        }

        /// <summary>
        /// Nodes are read as pairs: id at the even index, value at the next odd index. With 5 nodes
        /// this gives attributes from (0,1) and (2,3), and node 4 is skipped. Zero or one node
        /// gives an empty list.
        /// </summary>
        private IList<ServiceAttribute> GetInternalList()
        {
            IList<ServiceAttribute> list = new List<ServiceAttribute>();

            for (int i = 1; i < _Nodes.Count; i += 2)
            {
                list.Add(new ServiceAttribute(_Nodes[i - 1], _Nodes[i]));
            }

            return list;
        }

        /// <summary>
        /// Retrieves an attribute by the specified attribute id.
        /// </summary>
        /// <param name="id">The attribute id.</param>
        /// <returns></returns>
        public ServiceAttribute GetAttributeById(ServiceAttributeId id)
        {
            // When ids repeat, the first attribute in node order wins. When no id matches, the
            // default of ServiceAttribute is returned.
            return _InternalList.Value.FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// Recursion flattens nested links into nested object arrays. A leaf node yields its Value,
        /// and a linked node yields one array element per child, to any depth.
        /// </summary>
        private static object GetAttributeValue(IReadOnlyList<SDP_NODE> items, int index)
        {
            if (items[index].Link != null)
            {
                var childLinks = items[index].Link;
                var attributeValues = new object[childLinks.Count];

                for (int i = 0; i < childLinks.Count; i++)
                {
                    attributeValues[i] = GetAttributeValue(childLinks, i);
                }

                return attributeValues;
            }
            else
            {
                return items[index].Value;
            }
        }

        #endregion
    }
}
