using System;
using System.Xml.Xsl;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Printing.PrintObjects;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
    /// <summary>
    /// Represents and prints a print job based on a specific type of data object that inherits from XmlConvertiblePrintBase.
    /// </summary>
    /// <typeparam name="T">Type of data being printed.</typeparam>
    public class PrintJob<T> : PrintJob, IChildOf<T> where T : IXmlConvertiblePrint
    {
        #region IChildOf<T> Members

        /// <summary>
        /// The explicit interface member forwards to the virtual overload so derived types can
        /// change how the parent is set.
        /// </summary>
        void IChildOf<T>.SetParent(T parent)
        {
            SetParent(parent);
        }

        #endregion

        /// <summary>
        /// Passes the parent on as the non-generic print data type through that interface's own
        /// SetParent.
        /// </summary>
        protected virtual void SetParent(T parent)
        {
            ((IChildOf<IXmlConvertiblePrint>)this).SetParent(parent);
        }
    }
}
