/*
 * Groups several print jobs from one module into a single print job, so a caller can handle them
 * as a list or render them together as one. The constructor takes a non-empty sequence, checks
 * that every job shares the module of the first, and copies the jobs into a private list. The
 * IList members pass straight through to that list. The rendering and descendant queries run over
 * the same list in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
    internal class PrintJobCollection : PrintJob, IList<PrintJob>
    {
        private IList<PrintJob> _InternalCollection;

        public PrintJobCollection(System.Collections.Generic.IEnumerable<PrintJob> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            // The sequence is read once through TryGetAny, and only the sequence it hands back is
            // used, so a lazily produced input is not enumerated twice.
            System.Collections.Generic.IEnumerable<PrintJob> printjobs;
            if (!collection.TryGetAny(out printjobs))
            {
                throw new ArgumentEmptyException("collection");
            }

            var printjobArray = printjobs.ToArray();
            
            // The first job sets the module every other job must match. For example, jobs with
            // modules A, A, B make the check fail and throw.
            var module = printjobArray[0].Module;
            if (printjobArray.Any(x => x.Module != module))
            {
                throw new ArgumentException("All print jobs must be from the same module", "collection");
            }

            // The collection takes the shared module as its own, so it can stand in for any single
            // job of that module.
            Module = module;
            // The list is built from the array, so later changes to the caller's sequence do not
            // change the collection, though the job objects themselves are shared.
            _InternalCollection = new System.Collections.Generic.List<PrintJob>(printjobArray);
        }

        #region IList<PrintJob> Members

        public void Add(PrintJob item)
        {
            _InternalCollection.Add(item);
        }

        int ICollection<PrintJob>.Count
        {
            get { return _InternalCollection.Count; }
        }

        void ICollection<PrintJob>.Clear()
        {
            _InternalCollection.Clear();
        }

        public bool Contains(PrintJob item)
        {
            return _InternalCollection.Contains(item);
        }

        public void CopyTo(PrintJob[] array, int arrayIndex)
        {
            _InternalCollection.CopyTo(array, arrayIndex);
        }

        public bool Remove(PrintJob item)
        {
            return _InternalCollection.Remove(item);
        }

        IEnumerator<PrintJob> System.Collections.Generic.IEnumerable<PrintJob>.GetEnumerator()
        {
            return _InternalCollection.GetEnumerator();
        }

        PrintJob IList<PrintJob>.this[int index]
        {
            get { return _InternalCollection[index]; }
            set { _InternalCollection[index] = value; }
        }

        public int IndexOf(PrintJob item)
        {
            return _InternalCollection.IndexOf(item);
        }

        public void Insert(int index, PrintJob item)
        {
            _InternalCollection.Insert(index, item);
        }

        #endregion

        #region PrintJob Members

        /// <summary>
        /// Each member's pages are appended in list order with the same page bounds. For example,
        /// members that yield 2 and 3 pages give 5 pages, with the first member's pages first.
        /// </summary>
        internal override System.Collections.Generic.IEnumerable<ISvgPage> CreateSvg(RectangleF pageBounds)
        {
            IList<ISvgPage> pages = new System.Collections.Generic.List<ISvgPage>();

            foreach (var printJob in _InternalCollection)
            {
                pages.AddRange(printJob.CreateSvg(pageBounds));
            }

            return pages;
        }

        /// <summary>
        /// A collection has no single data stream to render from, so this overload rejects every
        /// call.
        /// </summary>
        internal override IEnumerable<ISvgPage> CreateSvg(Stream dataObjectStream, RectangleF pageBounds)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This runs lazily over the live list, one member's descendants after another's. Changing
        /// the list while this is being enumerated makes the list enumerator throw.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<PrintObjectBase> GetDescendants()
        {
            foreach (var child in _InternalCollection)
            {
                foreach (var desc in child.GetDescendants())
                {
                    yield return desc;
                }
            }
        }

        #endregion
    }
}
