/*
 * Holds Page objects on top of PrintObjectCollectionBase and turns them into SVG pages. CreateSvg
 * asks each page in turn to build its own ISvgPage from one shared data stream and page bounds.
 * Clone makes an empty collection and hands it to the base class's CopyToClone.
 */
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using Vellalor.digiTICKET.Printing.SvgCommands;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
    public class PageCollection : PrintObjectCollectionBase<PrintJob, PageCollection, Page>
    {
        public PageCollection()
            : base()
        {
        }

        public PageCollection(IEnumerable<Page> pages)
            : base(pages)
        {
        }

        internal override IEnumerable<ISvgPage> CreateSvg(Stream dataStream, RectangleF pageBounds)
        {
            // One ISvgPage per page, in enumeration order, so an empty collection yields an empty
            // list.
            IList<ISvgPage> svgPages = new List<ISvgPage>();
            foreach (Page page in this)
            {
                svgPages.Add(page.CreateSvg(dataStream, pageBounds));
            }
            return svgPages;
        }

        public override PrintObjectBase Clone()
        {
            PageCollection collection = new PageCollection();
            this.CopyToClone(collection);
            // any additional data outside of PrintObjectCollectionBase should be copied here.

            return collection;
        }
    }
}
