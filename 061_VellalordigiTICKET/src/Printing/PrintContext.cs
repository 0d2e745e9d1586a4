namespace Vellalor.digiTICKET.Printing
{
    using System;
    using System.Globalization;
    using System.Collections.Generic;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Xml;

    /// <summary>
    ///   Represents a print context object, which includes a item to print, printing culture info, and additional string variables.
    /// </summary>
    public class PrintContext
    {
        #region Fields

        /// <summary>
        /// DataObject and Culture have private setters, so after construction only AdditionalData
        /// can change.
        /// </summary>
        private IXmlConvertiblePrint _dataObject;

        private CultureInfo _culture;

        /// <summary>
        /// The dictionary is not copied; contexts built from the same call share one instance.
        /// </summary>
        private System.Collections.Generic.IDictionary<String, String> _additionalData;

        #endregion

        #region Properties

        /// <summary>
        ///   Gets the data object to be printed.
        /// </summary>
        /// <value>The data object.</value>
        public IXmlConvertiblePrint DataObject { get { return _dataObject; } private set { _dataObject = value; } }

        /// <summary>
        ///   Gets the printing culture.
        /// </summary>
        /// <value>The culture.</value>
        public CultureInfo Culture { get { return _culture; } private set { _culture = value; } }

        /// <summary>
        ///   Gets or sets the additional data.
        /// </summary>
        /// <value>The additional data.</value>
        public System.Collections.Generic.IDictionary<string, string> AdditionalData { get { return _additionalData; } set { _additionalData = value; } }

        #endregion

        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="PrintContext" /> class.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        public PrintContext(IXmlConvertiblePrint dataObject)
            : this(dataObject, null) { }

        /// <summary>
        ///   Initializes a new instance of the <see cref="PrintContext" /> class.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        /// <param name="cultureInfo">The culture info.</param>
        public PrintContext(IXmlConvertiblePrint dataObject, CultureInfo cultureInfo)
        {
            DataObject = dataObject;
            // A null culture falls back to the current culture of the constructing thread, so
            // Culture is never null.
            Culture = cultureInfo ?? CultureInfo.CurrentCulture;
        }

        #endregion
    }

    /// <summary>
    ///   Represents a print context object, which includes a item to print, printing culture info, and additional string variables.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PrintContext<T> : PrintContext where T : IXmlConvertiblePrint
    {
        #region Properties

        /// <summary>
        ///   Gets the data object to be printed.
        /// </summary>
        /// <value>The data object.</value>
        [NotNull]
        public new T DataObject { get { return (T)base.DataObject; } }

        #endregion

        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="PrintContext{T}" /> class.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        public PrintContext(IXmlConvertiblePrint dataObject)
            : base(dataObject, CultureInfo.CurrentCulture) { }

        /// <summary>
        ///   Initializes a new instance of the <see cref="PrintContext{T}" /> class.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        /// <param name="cultureInfo">The culture info.</param>
        public PrintContext(IXmlConvertiblePrint dataObject, CultureInfo cultureInfo)
            : base(dataObject, cultureInfo) { }
        #endregion
    }
}
