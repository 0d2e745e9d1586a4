/*
 * Lays out a list of child sections side by side or stacked, renders each child into its own share
 * of the target rectangle, and merges the results into one SVG page. GetTargetSectionBounds turns
 * each child's length (absolute, percent, stretch or unspecified, auto) into a rectangle along the
 * Layout axis. CreateSvg renders each child into its rectangle and folds each auto-sized child
 * onto the section before it. It then gives every child the smallest scale found, aligns them, and
 * merges them from last to first into the first page. The list round-trips through XML as Layout
 * and Items elements, and Clone copies each child through its own Clone.
 */
namespace Vellalor.digiTICKET.Printing.PrintJobs
{
   using System;
   using System.Collections.Generic;
   using System.Drawing;
   using System.IO;
   using  System.Linq;
   using  System.Xml;

   using SvgCommands;
   using Utilities;
   using Utilities.Annotations;
   using Utilities.Collections;
   using Utilities.Drawing;
   using Utilities.Xml;

   public class SectionCollection : SectionBase, ISectionCollection, IChildOf<IPage>
   {
      private const string ITEMS = "Items";
      private const string LAYOUT = "Layout";
      /// <summary>
      /// Backing store for the IList members below: a ChildCollection created with this instance as
      /// its owner argument.
      /// </summary>
      private IList<ISection> _InternalCollection;


      public SectionCollection()
      {
         this._InternalCollection = new ChildCollection<SectionCollection, ISection>(this);
      }

      /// <summary>
      /// Explicit implementation that forwards the page to the base SetParent, so a page can take
      /// this collection as its child.
      /// </summary>
      void IChildOf<IPage>.SetParent(IPage parent) => base.SetParent(parent);

      /// <summary>
      /// The collection interface expects several pages, but the children are merged into a single
      /// page, so that one result is wrapped in a one-element array.
      /// </summary>
      IEnumerable<ISvgPage> IPrintObjectCollection<ISection>.CreateSvg(Stream dataObjectStream, RectangleF bounds) => new[] { this.CreateSvg(dataObjectStream, bounds) };

      public override object Clone()
      {
         SectionCollection clone = new SectionCollection();
         this.CopyToClone(clone);
         return clone;
      }

      public int Count => this._InternalCollection.Count;

      public bool IsReadOnly => this._InternalCollection.IsReadOnly;

      public void Add(ISection item) => this._InternalCollection.Add(item);

      public void Clear() => this._InternalCollection.Clear();

      public bool Contains(ISection item) => this._InternalCollection.Contains(item);

      public void CopyTo(ISection[] array, int arrayIndex) => this._InternalCollection.CopyTo(array, arrayIndex);

      public bool Remove(ISection item) => this._InternalCollection.Remove(item);

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this.GetEnumerator();

      public IEnumerator<ISection> GetEnumerator() => this._InternalCollection.GetEnumerator();

      public ISection this[int index]
      {
         get { return this._InternalCollection[index]; }
         set { this._InternalCollection[index] = value; }
      }

      public int IndexOf(ISection item) => this._InternalCollection.IndexOf(item);

      public void Insert(int index, ISection item) => this._InternalCollection.Insert(index, item);

      public void RemoveAt(int index) => this._InternalCollection.RemoveAt(index);

      public override ISvgPage CreateSvg(Stream dataObjectStream, RectangleF bounds)
      {
         // An empty list has nothing to render or merge, so the call fails instead of returning a
         // page.
         if (this.Count == 0) { throw new InvalidOperationException("Collection is empty"); }

         // Holds one rectangle per child in collection order, so entry N belongs to this[N].
         RectangleF[] targetChildRectangles = this.GetTargetSectionBounds(bounds);
         IList<SubSection> sectionInfos = new List<SubSection>();
         for (int index = 0; index < this.Count; index++)
         {
            sectionInfos.Add(new SubSection
            {
               Section = this[index],
               TargetBounds = targetChildRectangles[index],
               SvgSection = this[index].CreateSvg(dataObjectStream, targetChildRectangles[index])
            });
         }
         // Walks backwards so that removing entry index never shifts the lower entries still to be
         // visited, and this[index] keeps matching sectionInfos[index]. Index 0 is never auto,
         // because GetTargetSectionBounds rejects that case.
         for (int index = sectionInfos.Count - 1; index > 0; index--)
         {
            if (this[index].Length.Type == VariableLengthType.Auto)
            {
               SubSection lastSection = sectionInfos[index];
               sectionInfos.RemoveAt(index);
               SubSection currentSection = sectionInfos[index - 1];
               // Position auto-sized page
               lastSection.SvgSection.Scale = currentSection.SvgSection.Scale;
               // The auto section starts where the previous section ends: to its right in
               // horizontal layout, below it in vertical layout. For example, a previous page at X
               // 10 with width 40 puts it at X 50.
               lastSection.SvgSection.Location = this.Layout == LayoutType.Horizontal ?
                  new PointF(currentSection.SvgSection.Location.X + currentSection.SvgSection.Size.Width, currentSection.SvgSection.Location.Y) :
                  new PointF(currentSection.SvgSection.Location.X, currentSection.SvgSection.Location.Y + currentSection.SvgSection.Size.Height);
               // Merge auto-sized page
               MergePages(currentSection.SvgSection, lastSection.SvgSection);
               // Correct scale of current page, if needed
               SizeF pageTargetBounds = currentSection.TargetBounds.GetSize();
               // The auto section shares the previous one's rectangle and claimed no length of its
               // own, so the merged page can outgrow that rectangle; it is then refitted under
               // ScaleMode.
               if (!pageTargetBounds.Contains(currentSection.SvgSection.Size))
               {
                  ScalePage(currentSection.SvgSection, pageTargetBounds, this.ScaleMode);
               }
            }
         }

         // Determine overall svg scale based on minimum page scale
         SizeF scale = new SizeF(
            sectionInfos.Min(x => x.SvgSection.Scale.Width),
            sectionInfos.Min(x => x.SvgSection.Scale.Height));

         // All pages must have identical scale
         foreach (SubSection sectionInfo in sectionInfos)
         {
            sectionInfo.SvgSection.Scale = scale;
            // Alignment runs after the shared scale is set, so each page is placed inside its own
            // target rectangle at that common scale. For example, width scales of 0.8 and 0.5 give
            // 0.5 for all pages.
            AlignPage(sectionInfo.SvgSection, sectionInfo.TargetBounds, this.HorizontalAlignment, this.VerticalAlignment);
         }

         // Merge pages
         for (int index = sectionInfos.Count - 1; index > 0; index--)
         {
            // Each pass merges the last entry into the one before it and drops it, until only
            // entry 0 remains with every section's commands.
            SubSection currentSection = sectionInfos[index];
            sectionInfos.RemoveAt(index);
            SubSection targetSection = sectionInfos[index - 1];

            MergePages(targetSection.SvgSection, currentSection.SvgSection);
         }

         // Verify merged page and adjust size, if needed
         if (sectionInfos.Count != 1) { throw new InvalidOperationException(); }
         ISvgPage resultPage = sectionInfos[0].SvgSection;
         // The merged page is adjusted against the collection's full bounds, not against any child
         // rectangle.
         this.AdjustSvg(resultPage, bounds);
         return resultPage;
      }

      public LayoutType Layout { get; set; }

      /// <summary>
      /// Children are copied through their own Clone so the target shares no section instances with
      /// this collection; Layout and the base properties follow.
      /// </summary>
      protected void CopyToClone([NotNull] ISectionCollection sections)
      {
         if (sections == null) { throw new ArgumentNullException("sections"); }

         foreach (ISection sectionBase in this._InternalCollection)
         {
            sections.Add((ISection)sectionBase.Clone());
         }
         sections.Layout = this.Layout;
         base.CopyToClone(sections);
      }

      /// <summary>
      /// Returns one rectangle per child along the Layout axis. Example, horizontal with width 200:
      /// Absolute 50 becomes 0.25 and 50 units, Percent 25 becomes 0.25 and 50. The remaining 0.5
      /// is split over two unspecified sections as 50 each, giving X offsets 0, 50, 100 and 150
      /// from targetBounds.X.
      /// </summary>
      private RectangleF[] GetTargetSectionBounds(RectangleF targetBounds)
      {
         RectangleF[] targetChildRectangles = new RectangleF[this.Count];

         // Determine current layout length
         float layoutLength = this.Layout == LayoutType.Horizontal ? targetBounds.Width : targetBounds.Height;
         // Create list of fixed and unspecified sections
         float[] sectionLengths = new float[this.Count];    // unspecified and to be determined lengths are 0f
         // Stretch and Unspecified are treated alike: both share whatever fraction the absolute
         // and percent sections leave.
         List<int> unspecifiedSectionIndexes = new List<int>();
         // Auto sections keep length 0 here, so they take no room in the offset walk and later
         // copy the rectangle of the section before them.
         List<int> autoSectionIndexes = new List<int>();
         // The fraction of the layout length claimed by absolute and percent sections; it may not
         // pass 1.
         float totalRelativeLength = 0f;
         for (int index = 0; index < this.Count; index++)
         {
            ISection section = this[index];
            VariableLength length = this[index].Length;
            switch (length.Type)
            {
               case VariableLengthType.Absolute:
               {
                  if (length.Value < 0f) { throw new InvalidOperationException("Length absolute value is less than 0"); }
                  if (length.Value == 0f) { throw new InvalidOperationException("Length absolute value is 0"); }
                  // An absolute length must be positive and no longer than the layout axis, so its
                  // fraction falls in (0, 1].
                  if (length.Value > layoutLength) { throw new InvalidOperationException("Length absolute value is greater than the target length"); }

                  float percentage = length.Value / layoutLength;
                  totalRelativeLength += percentage;
                  sectionLengths[index] = layoutLength * percentage;
                  break;
               }
               case VariableLengthType.Auto:
               {
                  // An auto section is placed after the section before it, so the first section
                  // has nothing to attach to.
                  if (index == 0) { throw new InvalidOperationException("First item on page cannot be set to auto size"); }

                  autoSectionIndexes.Add(index);
                  break;
               }
               case VariableLengthType.Stretch:
               case VariableLengthType.Unspecified:
               {
                  unspecifiedSectionIndexes.Add(index);
                  break;
               }
               case VariableLengthType.Percent:
               {
                  if (length.Value < 0f) { throw new InvalidOperationException("Length percent is less than 0"); }
                  if (length.Value == 0f) { throw new InvalidOperationException("Length percent is 0"); }
                  // Percent values are on a 0 to 100 scale and divided by 100, so 40 becomes 0.4
                  // of the layout length.
                  if (length.Value > 100f) { throw new InvalidOperationException("Length percent is greater than 100"); }
                  float percentage = section.Length.Value / 100f;
                  totalRelativeLength += percentage;
                  sectionLengths[index] = layoutLength * percentage;
                  break;
               }
               default:
               {
                  // Enum must be extended explicitly, therefore this code must be changed to count new addition
                  throw new InvalidOperationException();
               }
            }
         }
         // Check absolute and percent sizes and continue
         if (totalRelativeLength > 1f) { throw new InvalidOperationException("Total length is greater than 100%"); }
         // Determine length for unspecified sections
         if (unspecifiedSectionIndexes.Count > 0)
         {
            // If absolute and percent sections already fill the whole length, the unspecified
            // sections would get zero size, so this fails instead.
            if (totalRelativeLength == 1f) { throw new InvalidOperationException("No space remaining for auto length objects"); }
            // The leftover fraction is divided equally. For example, 0.4 left over for three
            // sections gives about 0.1333 each.
            float percentage = (1f - totalRelativeLength) / unspecifiedSectionIndexes.Count;
            float size = layoutLength * percentage;
            foreach (int unspecifiedIndex in unspecifiedSectionIndexes)
            {
               sectionLengths[unspecifiedIndex] = size;
            }
         }
         // Calculate bounds for children
         switch (this.Layout)
         {
            case LayoutType.Horizontal:
            {
               float offset = targetBounds.X;
               for (int index = 0; index < sectionLengths.Length; index++)
               {
                  float sectionSize = sectionLengths[index];
                  targetChildRectangles[index] = new RectangleF(offset, targetBounds.Y, sectionSize, targetBounds.Height);
                  // Offsets accumulate, so each rectangle starts where the previous one ends; auto
                  // sections, with length 0, do not move it.
                  offset += sectionSize;
               }
               break;
            }
            case LayoutType.Vertical:
            {
               float offset = targetBounds.Y;
               for (int index = 0; index < sectionLengths.Length; index++)
               {
                  float sectionSize = sectionLengths[index];
                  targetChildRectangles[index] = new RectangleF(targetBounds.X, offset, targetBounds.Width, sectionSize);
                  offset += sectionSize;
               }
               break;
            }
            default:
            {
               throw new InvalidOperationException();
            }
         }
         // Set bounds for auto-sized objects
         if (autoSectionIndexes.Count > 0)
         {
            foreach (int autoIndex in autoSectionIndexes)
            {
               // Indexes are ascending, so a run of consecutive auto sections all end up with the
               // rectangle of the last non-auto section before them.
               targetChildRectangles[autoIndex] = targetChildRectangles[autoIndex - 1];
            }
         }
         return targetChildRectangles;
      }

      protected override void SetValueFromXml(XmlReader reader)
      {
         if (reader == null) { throw new ArgumentNullException("reader"); }

         switch (reader.Name)
         {
            case SectionCollection.ITEMS:
            {
               // Reading Items replaces the existing children instead of appending to them.
               this.Clear();
               foreach (ISection item in reader.ReadElementContentAsEnumerable<ISection>())
               {
                  this.Add(item);
               }
               break;
            }
            case SectionCollection.LAYOUT:
            {
               this.Layout = reader.ReadElementContentAsEnum<LayoutType>();
               break;
            }
            default:
            {
               base.SetValueFromXml(reader);
               break;
            }
         }
      }

      protected override void WriteXml(XmlWriter writer)
      {
         if (writer == null) { throw new ArgumentNullException("writer"); }

         base.WriteXml(writer);
         // Base properties are written first, then Layout, then the children under Items. Reading
         // dispatches on element name, so SetValueFromXml does not depend on this order.
         writer.AddItem(SectionCollection.LAYOUT, this.Layout, LayoutType.Horizontal);
         writer.AddItem<ISection>(SectionCollection.ITEMS, this);
      }

      /// <summary>
      /// Moves every command of subPage into mainPage. The sub page takes the main page's scale,
      /// and the main bounds grow to the union of both bounds.
      /// </summary>
      private static void MergePages(ISvgPage mainPage, ISvgPage subPage)
      {
         subPage.Scale = mainPage.Scale;
         mainPage.Bounds = mainPage.Bounds.Union(subPage.Bounds);
         foreach (ISvgCommand command in subPage)
         {
            PointF location = command.Location;
            mainPage.Add(command);
            // Writes back the location captured before Add, so the command keeps its sub-page
            // position whatever Add does with it.
            command.Location = location;
         }
      }

      /// <summary>
      /// Working record for each child during CreateSvg: the section, its rendered page, and the
      /// rectangle it was given.
      /// </summary>
      private class SubSection
      {
         public ISection Section { get; set; }
         public ISvgPage SvgSection { get; set; }
         public RectangleF TargetBounds { get; set; }

         public override string ToString() => this.Section.ToString();
      }
   }
}
