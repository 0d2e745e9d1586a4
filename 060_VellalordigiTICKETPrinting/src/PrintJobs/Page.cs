/*
 * A page holds an ordered list of sections and forwards its list operations, layout properties and
 * SVG rendering to one inner SectionCollection, so the page keeps no layout state of its own. The
 * constructor links that collection back to the page and seeds two parameters with special tokens.
 * GetReplacedParameterValue later turns those tokens into the page's position, either across the
 * whole print job or within its parent collection. The explicit conversion hands out the inner
 * collection itself, so changes made through it show on the page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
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
    public class Page
         : PrintObjectBase, IPage
    {
        private const string COLLATION_PAGE_KEY = "CollationPage";
        /// <summary>Collection</summary>
        private SectionCollection _InternalCollection;
        private const string PAGE_KEY = "Page";
        public const string SPECIAL_PARAMETER_COLLATION_PAGE = "{COLLATION PAGE}";
        public const string SPECIAL_PARAMETER_PAGE = "{PAGE}";

        public Page()
        {
            _InternalCollection = new SectionCollection();
            ((IChildOf<Page>)_InternalCollection).SetParent(this);

            // These are the same tokens GetReplacedParameterValue recognises, so passing them back
            // to it yields page numbers instead of literal text.
            Parameters[PAGE_KEY] = SPECIAL_PARAMETER_PAGE;
            Parameters[COLLATION_PAGE_KEY] = SPECIAL_PARAMETER_COLLATION_PAGE;
        }

        /// <summary>
        /// Both explicit parent setters forward to the one base SetParent. The runtime type of
        /// Parent later decides which index the collation token uses.
        /// </summary>
        void IChildOf<IPageCollection>.SetParent(IPageCollection parent)
        { SetParent(parent); }

        void IChildOf<ISectionCollection>.SetParent(ISectionCollection parent)
        { SetParent(parent); }

        public override Object Clone()
        {
            // A fresh Page starts with its own empty section collection and seeded parameters
            // before the base CopyToClone is applied to it.
            Page page = new Page();
            CopyToClone(page);

            return page;
        }

        #region ICollection<ISection> Members

        public int Count
        { get { return _InternalCollection.Count; } }

        public bool IsReadOnly
        { get { return _InternalCollection.IsReadOnly; } }

        public void Add(ISection item)
        { _InternalCollection.Add(item); }

        public void Clear()
        { _InternalCollection.Clear(); }

        public bool Contains(ISection item)
        { return _InternalCollection.Contains(item); }

        public void CopyTo(ISection[] array, int arrayIndex)
        { _InternalCollection.CopyTo(array, arrayIndex); }

        public bool Remove(ISection item)
        { return _InternalCollection.Remove(item); }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        { return GetEnumerator(); }

        public IEnumerator<ISection> GetEnumerator()
                    { return _InternalCollection.GetEnumerator(); }
        #endregion

        #region IList<ISection> Members

        public ISection this[int index]
        {
            get { return _InternalCollection[index]; }
            set { _InternalCollection[index] = value; }
        }

        public int IndexOf(ISection item)
        { return _InternalCollection.IndexOf(item); }

        public void Insert(int index, ISection item)
        { _InternalCollection.Insert(index, item); }

        public void RemoveAt(int index)
        { _InternalCollection.RemoveAt(index); }
        #endregion

        public override string GetReplacedParameterValue(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            string retVal;
            // Matching is on the upper-cased input, so "{page}" and "{PAGE}" both hit the first
            // case. Any other string goes to the base implementation.
            switch (value.ToUpperInvariant())
            {
                case SPECIAL_PARAMETER_PAGE:
                    // Flattens the print job's children into one ordered page array, and the
                    // result is this page's 1-based position in it. Example: children of 2 and 3
                    // pages put the second page of the second child at index 3, giving "4". If the
                    // page is absent, IndexOf gives -1 and the result is "0".
                    var pages = PrintJob.SelectMany(x => x).ToArray();
                    retVal = (Array.IndexOf(pages, this) + 1).ToString();
                    break;
                case SPECIAL_PARAMETER_COLLATION_PAGE:
                    // The collation number is the 1-based index within the direct parent, so the
                    // first page of each collection yields "1". A parent of any other type raises
                    // NotSupportedException.
                    if (Parent is IPageCollection)
                    {
                        retVal = (((IPageCollection)Parent).IndexOf(this) + 1).ToString();
                    }
                    else if (Parent is ISectionCollection)
                    {
                        retVal = (((ISectionCollection)Parent).IndexOf(this) + 1).ToString();
                    }
                    else
                    {
                        throw new NotSupportedException(
                            string.Format("Cannot use Collation on type {0}", Parent.GetType()));
                    }
                    break;
                default:
                    retVal = base.GetReplacedParameterValue(value);
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Like the layout properties below it, this only reads and writes the inner section
        /// collection.
        /// </summary>
        public Color BorderColor
        {
            get { return _InternalCollection.BorderColor; }
            set { _InternalCollection.BorderColor = value; }
        }

        public PaddingF BorderThickness
        {
            get { return _InternalCollection.BorderThickness; }
            set { _InternalCollection.BorderThickness = value; }
        }

        public StringAlignment HorizontalAlignment
        {
            get { return _InternalCollection.HorizontalAlignment; }
            set { _InternalCollection.HorizontalAlignment = value; }
        }

        public VariableLength Length
        {
            get { return _InternalCollection.Length; }
            set { _InternalCollection.Length = value; }
        }

        public PaddingF Margin
        {
            get { return _InternalCollection.Margin; }
            set { _InternalCollection.Margin = value; }
        }

        public Rotation Rotation
        {
            get { return _InternalCollection.Rotation; }
            set { _InternalCollection.Rotation = value; }
        }

        public ScaleMode ScaleMode
        {
            get { return _InternalCollection.ScaleMode; }
            set { _InternalCollection.ScaleMode = value; }
        }

        public StringAlignment VerticalAlignment
        {
            get { return _InternalCollection.VerticalAlignment; }
            set { _InternalCollection.VerticalAlignment = value; }
        }

        /// <summary>
        /// Rendering is done entirely by the section collection, with the stream and bounds passed
        /// through unchanged.
        /// </summary>
        public ISvgPage CreateSvg(Stream dataObjectStream, RectangleF bounds)
        {
            return _InternalCollection.CreateSvg(dataObjectStream, bounds);
        }

        /// <summary>
        /// Returns the inner collection instance, not a copy. A null page throws
        /// ArgumentNullException.
        /// </summary>
        public static explicit operator SectionCollection([NotNull] Page page)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            return page._InternalCollection;
        }

        public LayoutType Layout
        {
            get { return _InternalCollection.Layout; }
            set { _InternalCollection.Layout = value; }
        }
    }
}
