/*
 * Models a print-job page as an ordered list of sections. Every list operation and layout property
 * (layout, length, margin, alignments, scale, rotation, border) is forwarded to one private
 * SectionCollection, which the page creates and parents to itself. The page is in turn a child of
 * a PageCollection. At construction it registers two placeholder parameters, and when parameters
 * are replaced it turns them into its 1-based position in the whole print job or in its parent
 * collection. SVG rendering is handed to the inner collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Drawing;

namespace Vellalor.digiTICKET.Printing.PrintJobs {
    public class Page : PrintObjectBase, IList<SectionBase>, IChildOf<PageCollection> {
        private const string COLLATION_PAGE_KEY = "CollationPage";
        private const string PAGE_KEY = "Page";
        public const string SPECIAL_PARAMETER_PAGE = "{PAGE}";
        public const string SPECIAL_PARAMETER_COLLATION_PAGE = "{COLLATION PAGE}";
        /// <summary>
        /// Created in the constructor and not reassigned here; the explicit cast below returns this
        /// same object, so changes made through the cast change this page.
        /// </summary>
        private SectionCollection _InternalCollection;
        /// <summary>
        /// A plain cast: a null parent yields null, and a parent of another type throws
        /// InvalidCastException.
        /// </summary>
        public new PageCollection Parent {
            get { return (PageCollection) ParentPrintObject; }
        }
        public LayoutType Layout {
            get { return _InternalCollection.Layout; }
            set { _InternalCollection.Layout = value; }
        }
        public VariableLength Length {
            get { return _InternalCollection.Length; }
            set { _InternalCollection.Length = value; }
        }
        public PaddingF Margin {
            get { return _InternalCollection.Margin; }
            set { _InternalCollection.Margin = value; }
        }
        public StringAlignment HorizontalAlignment {
            get { return _InternalCollection.HorizontalAlignment; }
            set { _InternalCollection.HorizontalAlignment = value; }
        }
        public StringAlignment VerticalAlignment {
            get { return _InternalCollection.VerticalAlignment; }
            set { _InternalCollection.VerticalAlignment = value; }
        }
        public ScaleMode ScaleMode {
            get { return _InternalCollection.ScaleMode; }
            set { _InternalCollection.ScaleMode = value; }
        }
        public Rotation Rotation {
            get { return _InternalCollection.Rotation; }
            set { _InternalCollection.Rotation = value; }
        }
        public Color BorderColor {
            get { return _InternalCollection.BorderColor; }
            set { _InternalCollection.BorderColor = value; }
        }
        public PaddingF BorderThickness {
            get { return _InternalCollection.BorderThickness; }
            set { _InternalCollection.BorderThickness = value; }
        }
        public Page() {
            _InternalCollection = new SectionCollection();
            ((IChildOf<Page>)_InternalCollection).SetParent(this);
            // Stores the placeholder text under fixed keys; GetReplacedParameterValue later swaps
            // that text for page numbers.
            Parameters[PAGE_KEY] = SPECIAL_PARAMETER_PAGE;
            Parameters[COLLATION_PAGE_KEY] = SPECIAL_PARAMETER_COLLATION_PAGE;
        }
        /// <summary>
        /// Explicit implementation, so a PageCollection can attach the page through the interface
        /// while the base SetParent does the work.
        /// </summary>
        void IChildOf<PageCollection>.SetParent(PageCollection parent) {
            SetParent(parent);
        }

        #region IList<SectionBase> Members

        public void Add(SectionBase item) {
            _InternalCollection.Add(item);
        }

        public void Clear() {
            _InternalCollection.Clear();
        }

        public bool Contains(SectionBase item) {
            return _InternalCollection.Contains(item);
        }

        public void CopyTo(SectionBase[] array, int arrayIndex) {
            _InternalCollection.CopyTo(array, arrayIndex);
        }

        public bool Remove(SectionBase item) {
            return _InternalCollection.Remove(item);
        }

        public int Count {
            get { return _InternalCollection.Count; }
        }

        public bool IsReadOnly {
            get { return _InternalCollection.IsReadOnly; }
        }

        public int IndexOf(SectionBase item) {
            return _InternalCollection.IndexOf(item);
        }

        public void Insert(int index, SectionBase item) {
            _InternalCollection.Insert(index, item);
        }

        public void RemoveAt(int index) {
            _InternalCollection.RemoveAt(index);
        }

        public SectionBase this[int index] {
            get { return _InternalCollection[index]; }
            set { _InternalCollection[index] = value; }
        }

        public IEnumerator<SectionBase> GetEnumerator() {
            return _InternalCollection.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        #endregion
        /// <summary>
        /// Adds another page's own inner collection, taken through the explicit cast, as one item
        /// of this page; a null page throws ArgumentNullException from that cast.
        /// </summary>
        public void Add(Page item) {
            _InternalCollection.Add((SectionCollection) item);
        }


        /// <summary>
        /// Bounds are passed through unchanged; the inner collection applies margin, alignment and
        /// rotation.
        /// </summary>
        internal ISvgPage CreateSvg(Stream dataObjectStream, RectangleF bounds) {
            return _InternalCollection.CreateSvg(dataObjectStream, bounds);
        }

        protected override string GetReplacedParameterValue(string value) {
            if(value == null) {
                throw new ArgumentNullException("value");
            }
            // The constants are all upper case, so matching ignores case: "{page}" is treated like
            // "{PAGE}".
            switch(value.ToUpperInvariant()) {
                case SPECIAL_PARAMETER_PAGE:
                    // Example: as the third page of PrintJob.GetPages() this returns "3"; if the
                    // page is not in that array, IndexOf gives -1 and the result is "0".
                    return (Array.IndexOf(PrintJob.GetPages(), this) + 1).ToString();
                case SPECIAL_PARAMETER_COLLATION_PAGE:
                    // Counts only within the parent collection, so the first page of a second
                    // collation copy yields "1".
                    return (Parent.IndexOf(this) + 1).ToString();
            }
            // Values other than the two placeholders fall back to the base replacement.
            return base.GetReplacedParameterValue(value);
        }


        public override IEnumerable<PrintObjectBase> GetDescendants() {
            return _InternalCollection.GetDescendants();
        }

        /// <summary>
        /// A fresh Page already holds its own inner collection and default placeholders before
        /// CopyToClone fills in the rest.
        /// </summary>
        public override PrintObjectBase Clone() {
            Page clone = new Page();
            CopyToClone(clone);
            return clone;
        }

        /// <summary>
        /// Exposes the live inner collection rather than a copy of it.
        /// </summary>
        public static explicit operator SectionCollection([NotNull] Page page) {
            if(page == null) {
                throw new ArgumentNullException("page");
            }
            return page._InternalCollection;
        }
    }
}
