using System.Native.DeviceManagement.Hid.Headers;
using System.Collections.Generic;
using System.Linq;

namespace System.Native.DeviceManagement.Hid.HidCollections
{
    /// <summary>
    /// Represents one link collection node of a TopLevelCollection. Its usage page, usage and alias
    /// flag come straight from that node, and it serves as a read-only list of HidReport objects.
    /// The indexer, Count and enumeration all read the list through OnDemand, which is given
    /// GetInternalCollection to produce it. Building the list walks every HIDP_REPORT_TYPE value
    /// and asks the parent for button and value capabilities at this collection's index. It groups
    /// those capabilities by report ID and creates one HidReport per distinct ID within each report
    /// type.
    /// </summary>
    public class LinkCollection : HidCollection<HidReport>
    {
        private readonly HIDP_LINK_COLLECTION_NODE _Node;
        private readonly TopLevelCollection _Parent;
        private readonly UInt16 _LinkCollectionIndex;
        private OnDemand<IList<HidReport>> _InternalCollection;

        internal HIDP_COLLECTION_TYPE CollectionType { get { return _Node.CollectionType; } }

        public Usage UsagePage
        {
            get;
            private set;
        }

        public Usage Usage
        {
            get;
            private set;
        }

        public Boolean IsAlias
        {
            get
            {
                return _Node.IsAlias;
            }
        }

        public override HidReport this[int index]
        {
            get
            {
                return InternalCollection[index];
            }
        }

        public override int Count
        {
            get
            {
                return InternalCollection.Count;
            }
        }

        private System.Collections.Generic.IList<HidReport> InternalCollection
        {
            get
            {
                return _InternalCollection.Value;
            }
        }

        internal LinkCollection(TopLevelCollection parent, UInt16 linkCollectionIndex)
        {
            _Parent = parent;
            _LinkCollectionIndex = linkCollectionIndex;
            // The node is copied from the parent's array at this index, and every property below
            // reads from this copy.
            _Node = parent.LinkCollectionArray[linkCollectionIndex];

            _InternalCollection = new OnDemand<System.Collections.Generic.IList<HidReport>>(GetInternalCollection);

            // UsagePage wraps only the page, while Usage pairs the page with the link usage, so
            // ToString shows both levels.
            UsagePage = new Usage(_Node.LinkUsagePage);
            Usage = new Usage(_Node.LinkUsagePage, _Node.LinkUsage);
        }

        public override String ToString()
        {
            return String.Format("{0} : {1}", UsagePage, Usage);
        }

        public override IEnumerator<HidReport> GetEnumerator()
        {
            return InternalCollection.GetEnumerator();
        }

        private IList<HidReport> GetInternalCollection()
        {
            IList<HidReport> ret = new List<HidReport>();

            // Enum.GetValues yields every declared report type, so reports are grouped by type
            // first and by ascending report ID within each type.
            foreach (var reportType in (HIDP_REPORT_TYPE[]) Enum.GetValues(typeof(HIDP_REPORT_TYPE)))
            {
                Dictionary<Byte, HIDP_BUTTON_CAPS[]> buttonCapsDictionary;
                HIDP_BUTTON_CAPS[] buttonCapsArray;

                // When the parent has no button caps for this type, an empty dictionary stands in,
                // so the merge below sees no button-only report IDs.
                if (_Parent.TryGetButtonCaps(reportType, _LinkCollectionIndex, out buttonCapsArray))
                {
                    // Caps with report IDs 1, 1 and 2 become {1: [a, b], 2: [c]}, giving one entry
                    // per report.
                    buttonCapsDictionary = buttonCapsArray.
                        GroupBy(x => x.ReportID).
                        ToDictionary(x => x.Key, y => y.ToArray());
                }
                else
                {
                    buttonCapsDictionary = new Dictionary<Byte, HIDP_BUTTON_CAPS[]>();
                }

                Dictionary<Byte, HIDP_VALUE_CAPS[]> valueCapsDictionary;
                HIDP_VALUE_CAPS[] valueCapsArray;

                if (_Parent.TryGetValueCaps(reportType, _LinkCollectionIndex, out valueCapsArray))
                {
                    valueCapsDictionary = valueCapsArray.
                        GroupBy(x => x.ReportID).
                        ToDictionary(x => x.Key, y => y.ToArray());
                }
                else
                {
                    valueCapsDictionary = new Dictionary<Byte, HIDP_VALUE_CAPS[]>();
                }

                // If neither kind of capability exists, this report type adds no reports.
                if (buttonCapsDictionary.Count > 0 || valueCapsDictionary.Count > 0)
                {
                    // Merges the IDs from both dictionaries, drops duplicates and sorts them. For
                    // example, button IDs {2, 1} and value IDs {1, 3} give 1, 2, 3.
                    var reportIds = buttonCapsDictionary.Select(x => x.Key).Concat(valueCapsDictionary.Select(x => x.Key)).Distinct().OrderBy(x => x).
                        ToList();

                    foreach (var id in reportIds)
                    {
                        // The out variables are reused here. An ID found on only one side passes
                        // null for the other caps array to HidReport.
                        if (!buttonCapsDictionary.TryGetValue(id, out buttonCapsArray)) { buttonCapsArray = null; }
                        if (!valueCapsDictionary.TryGetValue(id, out valueCapsArray)) { valueCapsArray = null; }

                        ret.Add(new HidReport(this, id, reportType, buttonCapsArray, valueCapsArray));
                    }
                }
            }

            return ret;
        }
    }
}
