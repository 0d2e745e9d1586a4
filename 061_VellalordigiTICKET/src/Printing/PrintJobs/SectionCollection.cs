/*
 * Lays a list of child sections side by side or stacked inside a rectangle and renders them into a
 * single SVG page. GetTargetSectionBounds splits the rectangle along the layout axis using each
 * child's Length. CreateSvg renders every child into its slot, folds each Auto child into the
 * section before it, gives all pages one shared scale, aligns them and merges them through
 * MergePages. The list members delegate to an inner collection, while cloning, descendant listing
 * and XML reading and writing carry both the children and Layout.
 */
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Xml;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
    /// <summary>
    /// A section whose content is an ordered list of other sections, which can themselves be
    /// collections, so layouts can nest.
    /// </summary>
    public class SectionCollection : SectionBase, IList<SectionBase>, IChildOf<Page>
    {
        #region members

        private const string ITEMS = "Items";
        private const string LAYOUT = "Layout";

        /// <summary>
        /// Backing store that every list member below forwards to.
        /// </summary>
        private IList<SectionBase> _InternalCollection;
        /// <summary>
        /// Chooses the axis along which child lengths are measured and positions advance: X for
        /// Horizontal, Y for Vertical.
        /// </summary>
        private LayoutType _Layout;

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets a value indicating whether the sections children are to be laid out horizontally or vertically
        /// </summary>
        public LayoutType Layout
        {
            get { return this._Layout; }
            set { this._Layout = value; }
        }

        #endregion

        #region constructors

        public SectionCollection()
        {
            // The inner list is a ChildCollection built with this instance as its owner argument.
            this._InternalCollection = new ChildCollection<SectionCollection, SectionBase>(this);
        }

        #endregion

        #region methods

        void IChildOf<Page>.SetParent(Page parent)
        {
            // Forwards the Page-typed parent to the inherited SetParent.
            this.SetParent(parent);
        }

        #endregion

        #region ICollection<SectionBase> Members

        public void Add(SectionBase item)
        {
            this._InternalCollection.Add(item);
        }

        public void Clear()
        {
            this._InternalCollection.Clear();
        }

        public bool Contains(SectionBase item)
        {
            return this._InternalCollection.Contains(item);
        }

        public void CopyTo(SectionBase[] array, int arrayIndex)
        {
            this._InternalCollection.CopyTo(array, arrayIndex);
        }

        public bool Remove(SectionBase item)
        {
            return this._InternalCollection.Remove(item);
        }

        public int Count { get { return this._InternalCollection.Count; } }

        public bool IsReadOnly { get { return this._InternalCollection.IsReadOnly; } }

        #endregion

        #region IList<SectionBase> Members

        public int IndexOf(SectionBase item)
        {
            return this._InternalCollection.IndexOf(item);
        }

        public void Insert(int index, SectionBase item)
        {
            this._InternalCollection.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            this._InternalCollection.RemoveAt(index);
        }

        public SectionBase this[int index]
        {
            get
            {
                return this._InternalCollection[index];
            }
            set { this._InternalCollection[index] = value; }
        }

        #endregion

        #region IEnumerable<SectionBase> Members

        public IEnumerator<SectionBase> GetEnumerator()
        {
            return this._InternalCollection.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region PrintObjectBase Members

        public override PrintObjectBase Clone()
        {
            // A fresh collection is filled by CopyToClone, so the clone holds copies of the
            // children, not the same instances.
            SectionCollection newObj = new SectionCollection();
            this.CopyToClone(newObj);
            return newObj;
        }

        internal override ISvgPage CreateSvg(Stream dataObjectStream, RectangleF bounds)
        {
            // An empty list is rejected up front, since the later Min over scales would have no
            // elements and there would be no page to return.
            if (this.Count == 0)
                throw new InvalidOperationException("Collection is empty");

            RectangleF[] sectionBounds = this.GetTargetSectionBounds(bounds);

            IList<SubSection> svgSections = new List<SubSection>();
            for (int i = 0; i < this.Count; i++)
            {
                // Each child is rendered into its own computed rectangle. The child, its slot and
                // its page are kept together so the slot is still available when fitting and
                // aligning.
                svgSections.Add(new SubSection { Section = this[i], TargetBounds = sectionBounds[i], SvgSection = this[i].CreateSvg(dataObjectStream, sectionBounds[i]) });
            }
            // Runs from the end so that removing entry i leaves lower indexes unchanged and
            // this[i] still matches svgSections[i]. Index 0 is never visited because
            // GetTargetSectionBounds already rejects Auto in first position.
            for (int i = svgSections.Count - 1; i > 0; i--)
            {
                if (this[i].Length.Type == VariableLengthType.Auto)
                {
                    SubSection leftSection = svgSections[i];
                    svgSections.RemoveAt(i);
                    SubSection autoSection = svgSections[i - 1];

                    leftSection.SvgSection.Scale = autoSection.SvgSection.Scale;
                    // The Auto page is placed directly after the previous page's rendered content:
                    // to its right in Horizontal layout, below it in Vertical layout. It shares
                    // the previous page's slot rather than having one of its own.
                    leftSection.SvgSection.Location = this.Layout == LayoutType.Horizontal ? new PointF(autoSection.SvgSection.Location.X + autoSection.SvgSection.Size.Width, autoSection.SvgSection.Location.Y) : new PointF(autoSection.SvgSection.Location.X, autoSection.SvgSection.Location.Y + autoSection.SvgSection.Size.Height);
                    MergePages(autoSection.SvgSection, leftSection.SvgSection);

                    SizeF targetSize = autoSection.TargetBounds.GetSize();
                    // The merged content is rescaled only when it no longer fits the previous
                    // section's slot.
                    if (!targetSize.Contains(autoSection.SvgSection.Size))
                        ScalePage(autoSection.SvgSection, targetSize, this.ScaleMode);
                }
            }
            // Width and height scales are minimised independently across the pages. Every section
            // is then drawn at the smallest factor on each axis, so a section that had to shrink
            // does not end up out of proportion with its neighbours.
            SizeF newScale = new SizeF(svgSections.Min(x => x.SvgSection.Scale.Width), svgSections.Min(x => x.SvgSection.Scale.Height));
            foreach (SubSection section in svgSections)
            {
                section.SvgSection.Scale = newScale;
                AlignPage(section.SvgSection, section.TargetBounds, this.HorizontalAlignment, this.VerticalAlignment);
            }
            // Folds the pages from last to first into their predecessor until only the first page
            // remains and holds all content.
            for (int i = svgSections.Count - 1; i > 0; i--)
            {
                SubSection left = svgSections[i];
                svgSections.RemoveAt(i);
                SubSection main = svgSections[i - 1];
                MergePages(main.SvgSection, left.SvgSection);
            }
            if (svgSections.Count != 1)
                throw new InvalidOperationException();
            ISvgPage result = svgSections[0].SvgSection;
            // The combined page is adjusted against the whole collection's bounds, not any single
            // child's slot.
            this.AdjustSvg(result, bounds);
            return result;
        }

        /// <summary>
        /// Pairs a child section with its computed slot and its rendered page during CreateSvg.
        /// </summary>
        private class SubSection
        {
            public SectionBase Section { get; set; }
            public RectangleF TargetBounds { get; set; }
            public ISvgPage SvgSection { get; set; }

            public override string ToString()
            {
                return this.Section.ToString();
            }
        }

        /// <summary>
        /// Returns one rectangle per child, in list order. Each spans the full cross-axis extent
        /// and a computed length along the layout axis. Absolute and Percent children take fixed
        /// shares, AutoFill children split whatever remains equally, and Auto children reuse the
        /// previous child's rectangle.
        /// </summary>
        private RectangleF[] GetTargetSectionBounds(RectangleF targetBounds)
        {
            RectangleF[] results = new RectangleF[this.Count];
            float targetLength = this.Layout == LayoutType.Horizontal ? targetBounds.Width : targetBounds.Height;
            float[] lengths = new float[this.Count];
            List<int> autoIndexes = new List<int>();
            List<int> fullIndexes = new List<int>();
            float totalLengthPercent = 0;
            for (int i = 0; i < this.Count; i++)
            {
                SectionBase section = this[i];
                VariableLength length = this[i].Length;
                switch (length.Type)
                {
                    case VariableLengthType.Absolute:
                        if (length.Value < 0)
                            throw new InvalidOperationException("Length absolute value is less than 0");
                        if (length.Value == 0)
                            throw new InvalidOperationException("Length absolute value is 0");
                        if (length.Value > targetLength)
                            throw new InvalidOperationException("Length absolute value is greater than the target length");
                        // An Absolute value is turned into a fraction of the available length so
                        // it can be summed with percentages. For example, 50 on a target of 200
                        // gives 0.25 and a length of 50.
                        float lengthPercent = length.Value / targetLength;
                        totalLengthPercent += lengthPercent;
                        lengths[i] = targetLength * lengthPercent;
                        break;
                    case VariableLengthType.Auto:
                        if (i == 0)
                            throw new InvalidOperationException("First item on page cannot be set to auto size");
                        // Auto entries keep length 0 here, so the following sections start where
                        // they would without them. Their rectangle is filled in at the end.
                        fullIndexes.Add(i);
                        break;
                    case VariableLengthType.AutoFill:
                        autoIndexes.Add(i);
                        break;
                    case VariableLengthType.Percent:
                        if (length.Value < 0)
                            throw new InvalidOperationException("Length percent is less than 0");
                        if (length.Value == 0)
                            throw new InvalidOperationException("Length percent is 0");
                        if (length.Value > 100)
                            throw new InvalidOperationException("Length percent is greater than 100");

                        // A Percent value of 25 becomes 0.25, which is a quarter of the target
                        // length.
                        float decimalLength = section.Length.Value / 100;
                        totalLengthPercent += decimalLength;
                        lengths[i] = targetLength * decimalLength;

                        break;
                    default:
                        throw new InvalidOperationException();
                }
            }

            if (totalLengthPercent > 1)
                throw new InvalidOperationException("Total length is greater than 100%");

            if (autoIndexes.Count > 0)
            {
                // AutoFill entries need room left over. A total of exactly 100% would leave them
                // with length 0, so that case is rejected.
                if (totalLengthPercent == 1)
                    throw new InvalidOperationException("No space remaining for auto length objects");
                // Worked example: target 200, Absolute 50 (0.25) and Percent 25 (0.25) leave 0.5.
                // Two AutoFill entries each get 0.25, which is a length of 50. In Horizontal
                // layout the slots start at X, X+50, X+100 and X+150.
                float leftoverLengthPercent = (float)(1 - totalLengthPercent) / (float)autoIndexes.Count;
                float autoLength = targetLength * leftoverLengthPercent;
                foreach (int index in autoIndexes)
                {
                    lengths[index] = autoLength;
                }
            }
            switch (this.Layout)
            {
                case LayoutType.Horizontal:
                    float pos = targetBounds.X;
                    for (int i = 0; i < lengths.Length; i++)
                    {
                        float length = lengths[i];
                        results[i] = new RectangleF(pos, targetBounds.Y, length, targetBounds.Height);
                        pos += length;
                    }
                    break;
                case LayoutType.Vertical:
                    float vPos = targetBounds.Y;
                    for (int i = 0; i < lengths.Length; i++)
                    {
                        float length = lengths[i];
                        results[i] = new RectangleF(targetBounds.X, vPos, targetBounds.Width, length);
                        vPos += length;
                    }
                    break;
                default:
                    throw new InvalidOperationException();
            }
            if (fullIndexes.Count > 0)
                foreach (int fullIndex in fullIndexes)
                {
                    // fullIndexes is in ascending order, so a run of consecutive Auto entries
                    // copies the same rectangle down the chain from the first non-Auto section
                    // before them.
                    results[fullIndex] = results[fullIndex - 1];
                }
            return results;
        }

        /// <summary>
        /// Adds a clone of each child, copies Layout, then lets the base class copy its own state.
        /// </summary>
        protected void CopyToClone([NotNull] SectionCollection sections)
        {
            if (sections == null)
                throw new ArgumentNullException("sections");
            foreach (SectionBase section in this._InternalCollection)
            {
                sections.Add((SectionBase)section.Clone());
            }
            sections.Layout = this.Layout;
            base.CopyToClone(sections);
        }

        /// <summary>
        /// Yields the tree depth-first in pre-order: each child comes before its own descendants.
        /// </summary>
        public override IEnumerable<PrintObjectBase> GetDescendants()
        {
            foreach (SectionBase section in this._InternalCollection)
            {
                yield return section;
                foreach (PrintObjectBase childObject in section.GetDescendants())
                    yield return childObject;
            }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException("writer");
            base.WriteXml(writer);
            // Base properties are written first, then Layout and the child sections, under the
            // same element names that SetValueFromXml recognises.
            writer.AddItem(LAYOUT, this.Layout, LayoutType.Horizontal);
            writer.AddItem(ITEMS, this);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");
            switch (reader.Name)
            {
                case ITEMS:
                    // The existing children are cleared first, so reading an Items element
                    // replaces the list instead of appending to it.
                    this.Clear();
                    foreach (SectionBase section in reader.ReadElementContentAsEnumerable<SectionBase>())
                        this.Add(section);
                    break;
                case LAYOUT:
                    this.Layout = reader.ReadElementContentAsEnum<LayoutType>();
                    break;
                default:
                    // Any element that is not Items or Layout is handed to the base class.
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Copies the main page's scale onto the sub page and grows the main page's bounds to cover
        /// both. It then moves the sub page's commands across.
        /// </summary>
        private static void MergePages(ISvgPage mainPage, ISvgPage subPage)
        {
            subPage.Scale = mainPage.Scale;
            mainPage.Bounds = mainPage.Bounds.Union(subPage.Bounds);
            foreach (ISvgCommand command in subPage)
            {
                // Each command's Location is saved before Add and written back after it, so the
                // command keeps the coordinates it had on the sub page.
                PointF subLocation = command.Location;
                mainPage.Add(command);
                command.Location = subLocation;
            }
        }
    }
}
