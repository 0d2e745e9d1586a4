/*
 * Extends the collection base with a parent type, so a collection can itself be the child of an
 * outer print object. The constraints keep the chain consistent: the collection must accept
 * TParent as its parent and hold children that accept the collection as theirs. For PageCollection
 * these are IPrintJob, IPageCollection and IPage.
 */
using System.Collections.Generic;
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
    public abstract class PrintObjectCollectionBase<TParent, TSelf, TChild> : PrintObjectCollectionBase<TSelf, TChild>, IChildOf<TParent>
        where TParent : IPrintObject
        where TSelf : class, IPrintObject, IChildOf<TParent>, IList<TChild>
        where TChild : IPrintObject, IChildOf<TSelf>
    {
        protected PrintObjectCollectionBase()
        { }

        protected PrintObjectCollectionBase(IEnumerable<TChild> items)
            : base(items)
        { }

        void IChildOf<TParent>.SetParent(TParent parent)
        { SetParent(parent); }
    }
}
