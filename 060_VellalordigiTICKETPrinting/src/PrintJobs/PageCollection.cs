/*
 * A list of pages that can be cloned and rendered. Rendering turns each page, in list order, into
 * one SVG page, and every page gets the same data stream and bounds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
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
    public class PageCollection
        : PrintObjectCollectionBase<IPrintJob, IPageCollection, IPage>, IPageCollection
    {
        public PageCollection()
        { }

        public PageCollection(IEnumerable<IPage> pages)
            : base(pages)
        { }

        public override Object Clone()
        {
            // A new empty collection receives the base state through CopyToClone.
            PageCollection page = new PageCollection();
            CopyToClone(page);

            return page;
        }

        public override IEnumerable<ISvgPage> CreateSvg(Stream dataStream, RectangleF pageBounds)
        {
            // The list is filled eagerly, so every page is rendered before the method returns. An
            // empty collection returns an empty list.
            IList<ISvgPage> svgPages = new List<ISvgPage>();
            foreach (var page in this)
            { svgPages.Add(page.CreateSvg(dataStream, pageBounds)); }

            return svgPages;
        }
    }
}
