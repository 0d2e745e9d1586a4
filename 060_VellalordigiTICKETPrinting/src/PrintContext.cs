/*
 * Bundles the object being printed with the culture used to format it and an optional dictionary
 * of extra string values. The generic subclass adds only a typed view of the same object and
 * passes everything else to the base constructor.
 */
#region Usings

using System.Collections.Generic;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Xml;

#endregion

namespace Vellalor.digiTICKET.Printing
{
    public class PrintContext
    {
        #region Properties

        public IXmlConvertiblePrint DataObject { get; private set; }
        public CultureInfo Culture { get; private set; }

        /// <summary>
        /// Settable at any time and not set by either constructor, so it is null until a caller
        /// assigns it.
        /// </summary>
        public IDictionary<string, string> AdditionalData { get; set; }

        #endregion
        #region Constructors

        public PrintContext(IXmlConvertiblePrint dataObject) : this(dataObject, null)
        {
        }

        public PrintContext(IXmlConvertiblePrint dataObject, CultureInfo cultureInfo)
        {
            this.DataObject = dataObject;
            this.Culture = cultureInfo ?? CultureInfo.CurrentCulture;
        }

        #endregion
    }

    public class PrintContext<T> : PrintContext where T : IXmlConvertiblePrint
    {
        #region Properties

        /// <summary>
        /// Hides the base property and casts the stored object to T on each read.
        /// </summary>
        public new T DataObject { get { return (T)base.DataObject; }}

        #endregion
        #region Constructors

        public PrintContext(IXmlConvertiblePrint dataObject) : base(dataObject, CultureInfo.CurrentCulture)
        {
        }

        public PrintContext(IXmlConvertiblePrint dataObject, CultureInfo cultureInfo) : base(dataObject, cultureInfo)
        {
        }

        #endregion
    }
}
