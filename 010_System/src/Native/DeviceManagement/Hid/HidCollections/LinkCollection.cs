/*
 * Wraps one link-collection node of a parent TopLevelCollection and exposes its usage together
 * with a read-only list of report descriptors. The list is built on first use by Count, the
 * indexer or enumeration, under a lock. For each report type it takes the parent's button and
 * value caps for this collection index, groups them by report ID and makes one HidReportDescriptor
 * per distinct ID. The parent is held only weakly, so it must still be alive when the list is
 * first built.
 */
namespace System.Native.DeviceManagement.Hid.HidCollections
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Native.DeviceManagement.Hid.Headers;

    internal class LinkCollection
        : HidCollectionBase<IHidReportDescriptor>
    {
        private readonly ushort _LinkCollectionIndex;
        private readonly HIDP_LINK_COLLECTION_NODE _Node;

        private object _SyncRoot = new object();
        private IReadOnlyList<IHidReportDescriptor> _ReportDescriptors;
        private Usage _Usage;
        /// <summary>
        /// Weak, so this collection does not keep its parent alive; the parent is read again only
        /// while building the report descriptors.
        /// </summary>
        private WeakReference<TopLevelCollection> _WeakParent;

        internal HIDP_COLLECTION_TYPE CollectionType { get { return _Node.CollectionType; } }

        public override int Count
        {
            get
            {
                return ReportDescriptors.Count;
            }
        }

        public bool IsAlias { get { return _Node.IsAlias; } }

        private IReadOnlyList<IHidReportDescriptor> ReportDescriptors
        {
            get
            {
                EnsureReportDescriptors();
                return _ReportDescriptors;
            }
        }

        public override Usage Usage
        {
            get
            {
                return _Usage;
            }
        }

        public override IHidReportDescriptor this[int index]
        {
            get
            {
                return ReportDescriptors[index];
            }
        }

        internal LinkCollection(TopLevelCollection parent, ushort linkCollectionIndex)
        {
            _WeakParent = new WeakReference<TopLevelCollection>(parent);
            _LinkCollectionIndex = linkCollectionIndex;
            // The node is copied once here; linkCollectionIndex must be a valid index into the
            // parent's LinkCollectionArray or the array access throws.
            _Node = parent.LinkCollectionArray[linkCollectionIndex];

            _Usage = new Usage(_Node.LinkUsagePage, _Node.LinkUsage);
        }

        private void EnsureReportDescriptors()
        {
            // Double-checked locking: the outer check skips the lock once the list exists, and the
            // inner check stops a second waiting thread from building it again.
            if (_ReportDescriptors == null)
            {
                lock (_SyncRoot)
                {
                    if (_ReportDescriptors == null)
                    {
                        TopLevelCollection parent;
                        // If the parent has already been collected, the caps can no longer be
                        // read, so this throws ObjectDisposedException instead of caching an empty
                        // list.
                        if (!_WeakParent.TryGetTarget(out parent))
                        {
                            throw new ObjectDisposedException(typeof(TopLevelCollection).Name);
                        }

                        IList<IHidReportDescriptor> reportDescriptors = new List<IHidReportDescriptor>();

                        // Iterates every HIDP_REPORT_TYPE value, so the resulting list is ordered
                        // first by report type in enum order, then by report ID.
                        foreach (HIDP_REPORT_TYPE reportType in Enum.GetValues(typeof(HIDP_REPORT_TYPE)))
                        {
                            HIDP_BUTTON_CAPS[] buttonCaps;
                            // When the parent reports no caps for this type, an empty dictionary
                            // stands in, so this report type adds no descriptors.
                            var buttonCapsDictionary = parent.TryGetButtonCaps(reportType, _LinkCollectionIndex, out buttonCaps) ?
                                         buttonCaps
                                            .GroupBy(x => x.ReportID)
                                            .ToDictionary(x => x.Key, y => y.ToArray()) :
                                         new Dictionary<byte, HIDP_BUTTON_CAPS[]>();

                            HIDP_VALUE_CAPS[] valueCaps;
                            var valueCapsDictionary = parent.TryGetValueCaps(reportType, _LinkCollectionIndex, out valueCaps) ?
                                        valueCaps
                                            .GroupBy(x => x.ReportID)
                                            .ToDictionary(x => x.Key, y => y.ToArray()) :
                                        new Dictionary<byte, HIDP_VALUE_CAPS[]>();

                            if (buttonCapsDictionary.Count > 0 || valueCapsDictionary.Count > 0)
                            {
                                // Merges both key sets, for example button IDs {1, 3} and value
                                // IDs {3, 2} give [1, 2, 3]; report 3 gets both arrays, report 1
                                // gets null value caps and report 2 gets null button caps.
                                var reportIds = buttonCapsDictionary.Select(x => x.Key).Concat(
                                                valueCapsDictionary.Select(x => x.Key)).Distinct().OrderBy(x => x).ToList();

                                foreach (var reportId in reportIds)
                                {
                                    HIDP_BUTTON_CAPS[] reportButtonCaps = null;
                                    if (buttonCapsDictionary.TryGetValue(reportId, out HIDP_BUTTON_CAPS[] tempButtonCaps))
                                    {
                                        reportButtonCaps = tempButtonCaps;
                                    }

                                    HIDP_VALUE_CAPS[] reportValueCaps = null;
                                    if (valueCapsDictionary.TryGetValue(reportId, out HIDP_VALUE_CAPS[] tempValueCaps))
                                    {
                                        reportValueCaps = tempValueCaps;
                                    }

                                    reportDescriptors.Add(
                                            new HidReportDescriptor(
                                                reportId,
                                                reportType,
                                                this.Usage,
                                                reportButtonCaps,
                                                reportValueCaps
                                            )
                                        );
                                }
                            }
                        }

                        // Assigned only after the list is complete, so a reader passing the outer
                        // null check sees either null or the finished list.
                        _ReportDescriptors = reportDescriptors.AsReadOnlyList();
                    }
                }
            }
        }

        public override IEnumerator<IHidReportDescriptor> GetEnumerator()
        {
            return ReportDescriptors.GetEnumerator();
        }

        public override string ToString()
        {
            // Text comes from the usage alone, so collections sharing a usage print the same.
            return this.Usage.ToString();
        }
    }
}
