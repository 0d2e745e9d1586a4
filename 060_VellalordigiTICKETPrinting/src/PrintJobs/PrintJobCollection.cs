/*
 * Merges print jobs that share a module into one print job whose pages and SVG output are the
 * members' own, joined in member order. The constructor checks for null, empty and mixed-module
 * input, then keeps a private list that every list member forwards to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Drawing;
using System.Linq;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Transformers.Xsl;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
    internal class PrintJobCollection
        : PrintJob, IList<IPrintJob>
    {
        private IList<IPrintJob> _InternalCollection;

        public PrintJobCollection([NotNull] IEnumerable<IPrintJob> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            IEnumerable<IPrintJob> printJobs;
            // An empty sequence, as reported by TryGetAny, raises ArgumentEmptyException. The
            // sequence it hands back becomes one array, which is used for both the check and
            // storage.
            if (!collection.TryGetAny(out printJobs))
            {
                throw new ArgumentEmptyException("collection");
            }

            IPrintJob[] array = printJobs.ToArray();

            // Every member is compared with the first one's Module by ordinal, case-sensitive
            // string equality. A single mismatch rejects the whole collection with
            // ArgumentException.
            string module = array[0].Module;
            if (array.Any(x => x.Module != module))
            {
                throw new ArgumentException("All print jobs must be from the same module",
                    "collection");
            }

            Module = module;
            // Holding a copy keeps the collection independent of the caller's sequence.
            _InternalCollection = new List<IPrintJob>(array);
        }

        public void Add(IPrintJob item)
        { _InternalCollection.Add(item); }

        /// <summary>
        /// Count and Clear are explicit, so they can only be reached through an
        /// ICollection&lt;IPrintJob&gt; reference.
        /// </summary>
        int ICollection<IPrintJob>.Count
        {
            get { return _InternalCollection.Count; }
        }

        void ICollection<IPrintJob>.Clear()
        { _InternalCollection.Clear(); }

        public bool Contains(IPrintJob item)
        { return _InternalCollection.Contains(item); }

        public void CopyTo(IPrintJob[] array, int arrayIndex)
        { _InternalCollection.CopyTo(array, arrayIndex); }

        public bool Remove(IPrintJob item)
        { return _InternalCollection.Remove(item); }

        IEnumerator<IPrintJob> IEnumerable<IPrintJob>.GetEnumerator()
        { return _InternalCollection.GetEnumerator(); }

        IPrintJob IList<IPrintJob>.this[int index]
        {
            get { return _InternalCollection[index]; }
            set { _InternalCollection[index] = value; }
        }

        public int IndexOf(IPrintJob item)
        { return _InternalCollection.IndexOf(item); }

        public void Insert(int index, IPrintJob item)
        { _InternalCollection.Insert(index, item); }

        /// <summary>
        /// The pages are those of the members, in member order.
        /// </summary>
        internal override int GetPageCount()
        { return _InternalCollection.Cast<PrintJob>().Sum(x => x.GetPageCount()); }

        /// <summary>
        /// The Cast assumes every member derives from PrintJob. Pages are concatenated, so members
        /// with 2 and 3 pages yield a 5-element array.
        /// </summary>
        internal override IPage[] GetPages()
        { return _InternalCollection.Cast<PrintJob>().SelectMany(x => x.GetPages()).ToArray(); }

        /// <summary>
        /// Every member renders with the same bounds, and their results are concatenated.
        /// </summary>
        public override IEnumerable<ISvgPage> CreateSvg(RectangleF pageBounds)
        {
            IList<ISvgPage> pages = new List<ISvgPage>();
            foreach (var printJob in _InternalCollection)
            { pages.AddRange(printJob.CreateSvg(pageBounds)); }
            return pages;
        }

        /// <summary>
        /// Only the bounds-only overload is available on a group, and this one always throws
        /// NotSupportedException.
        /// </summary>
        public override IEnumerable<ISvgPage> CreateSvg(Stream dataObjectStream, RectangleF pageBounds)
        { throw new NotSupportedException(); }
    }
}
