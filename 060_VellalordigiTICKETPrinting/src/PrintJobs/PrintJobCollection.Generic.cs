/*
 * Groups several print jobs of one module into a single print job, so the group can be counted,
 * paged and rendered like one job. The constructor rejects null, empty and mixed-module input and
 * copies the members into its own list, and the list members only forward to that list. Page
 * counts, pages and SVG output are the members' own results joined in member order.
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
    internal class PrintJobCollection<T>
        : PrintJob<T>, IList<IPrintJob<T>>
        where T : IXmlConvertiblePrint
    {
        private IList<IPrintJob<T>> _InternalCollection;

        public PrintJobCollection([NotNull] IEnumerable<IPrintJob<T>> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            IEnumerable<IPrintJob<T>> printJobs;
            // When TryGetAny reports no items, ArgumentEmptyException is raised. Otherwise its
            // output is turned into one array, so the module check and the stored list see the
            // same items.
            if (!collection.TryGetAny(out printJobs))
            {
                throw new ArgumentEmptyException("collection");
            }

            IPrintJob<T>[] array = printJobs.ToArray();

            // The first member's Module is the reference. String inequality is ordinal and
            // case-sensitive, so "Sales" and "SALES" count as different modules.
            string module = array[0].Module;
            if (array.Any(x => x.Module != module))
            {
                throw new ArgumentException("All print jobs must be from the same module",
                    "collection");
            }

            Module = module;
            // The array is copied into a new list, so later changes to the caller's sequence do
            // not reach this collection.
            _InternalCollection = new List<IPrintJob<T>>(array);
        }

        public void Add(IPrintJob<T> item)
        { _InternalCollection.Add(item); }

        int ICollection<IPrintJob<T>>.Count
        {
            get { return _InternalCollection.Count; }
        }

        void ICollection<IPrintJob<T>>.Clear()
        { _InternalCollection.Clear(); }

        public bool Contains(IPrintJob<T> item)
        { return _InternalCollection.Contains(item); }

        public void CopyTo(IPrintJob<T>[] array, int arrayIndex)
        { _InternalCollection.CopyTo(array, arrayIndex); }

        public bool Remove(IPrintJob<T> item)
        { return _InternalCollection.Remove(item); }

        IEnumerator<IPrintJob<T>> IEnumerable<IPrintJob<T>>.GetEnumerator()
        { return _InternalCollection.GetEnumerator(); }

        IPrintJob<T> IList<IPrintJob<T>>.this[int index]
        {
            get { return _InternalCollection[index]; }
            set { _InternalCollection[index] = value; }
        }

        public int IndexOf(IPrintJob<T> item)
        { return _InternalCollection.IndexOf(item); }

        public void Insert(int index, IPrintJob<T> item)
        { _InternalCollection.Insert(index, item); }

        /// <summary>
        /// The pages are those of the members, in member order.
        /// </summary>
        internal override int GetPageCount()
        { return _InternalCollection.Cast<PrintJob>().Sum(x => x.GetPageCount()); }

        /// <summary>
        /// Each member must be a PrintJob. A member of any other IPrintJob&lt;T&gt; type makes the
        /// Cast throw InvalidCastException while the array is built.
        /// </summary>
        internal override IPage[] GetPages()
        { return _InternalCollection.Cast<PrintJob>().SelectMany(x => x.GetPages()).ToArray(); }

        /// <summary>
        /// Each member's output is appended in member order. For example, members rendering 2 pages
        /// and 1 page give 3 SVG pages.
        /// </summary>
        public override IEnumerable<ISvgPage> CreateSvg(RectangleF pageBounds)
        {
            IList<ISvgPage> pages = new List<ISvgPage>();
            foreach (var printJob in _InternalCollection)
            { pages.AddRange(printJob.CreateSvg(pageBounds)); }
            return pages;
        }

        /// <summary>
        /// The stream overload is not supported for a group, so callers must use the bounds-only
        /// overload.
        /// </summary>
        public override IEnumerable<ISvgPage> CreateSvg(Stream dataObjectStream, RectangleF pageBounds)
        { throw new NotSupportedException(); }
    }
}
