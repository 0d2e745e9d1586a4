namespace Vellalor.digiTICKET.Printing.PrintJobs
{
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
    using Vellalor.digiTICKET.Utilities.Xml;
    using Vellalor.digiTICKET.Utilities.Xml.Serialization;

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;

    /// <summary>
    /// Base class for print objects.
    /// </summary>
    /// <since>1.0</since>
    public abstract class PrintObjectBase : IXmlConvertible, IChildOf<PrintObjectBase>
    {
        #region Constants and Readonly variables

        private const string COPY_KEY = "Copy";

        private const string DEPTH_KEY = "Depth";

        private const string INDEX_KEY = "Index";

        private const string PARAMETERS = "Parameters";

        private const string PATH_KEY = "Path";

        /// <summary>The print path {PATH} parameter.</summary>
        public const string SPECIAL_PARAMETER_PATH = "{PATH}";

        /// <summary>The current copy {COPY} parameter.</summary>
        public const string SPECIAL_PARAMETER_COPY = "{COPY}";

        /// <summary>The current depth {DEPTH} parameter.</summary>
        public const string SPECIAL_PARAMETER_DEPTH = "{DEPTH}";

        /// <summary>The current index {INDEX} parameter.</summary>
        public const string SPECIAL_PARAMETER_INDEX = "{INDEX}";

        #endregion

        #region Fields

        private PrintParameterDictionary _Parameters;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the name of the class. To display without the generic indicator replace IndexOf('`').
        /// </summary>
        /// <value>Gets the name of the class.</value>
        /// <since>1.0</since>
        public virtual string Name
        {
            get
            {
                return GetTypeNameXmlSafe();
            }
        }

        /// <summary>
        /// Gets the path of this print objecct.
        /// </summary>
        /// <value>The path.</value>
        /// <since>1.0</since>
        public string Path
        {
            get
            {
                // Each level adds "/Name.Copy". Example: a root named A with a second child of
                // type B gives "/A.1/B.2".
                return (ParentPrintObject == null
                            ? string.Empty
                            : ParentPrintObject.Path) +
                       string.Format(CultureInfo.InvariantCulture,
                                     "/{0}.{1}",
                                     Name,
                                     Copy);
            }
        }

        /// <summary>
        /// Gets the copy.
        /// </summary>
        /// <value>The copy.</value>
        /// <since>1.0</since>
        public int Copy
        {
            get
            {
                // The root is always 1. A child counts itself and the earlier siblings with the
                // same Name.
                return GetCopy(this);
            }
        }

        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <value>The index.</value>
        /// <since>1.0</since>
        public int Index
        {
            get
            {
                // The root's index is 0. Any other object counts its position among all its
                // siblings, starting at 1.
                return ParentPrintObject == null
                           ? 0
                           : GetIndex(this);
            }
        }

        /// <summary>
        /// Gets the depth.
        /// </summary>
        /// <value>The depth.</value>
        /// <since>1.0</since>
        public int Depth
        {
            get
            {
                // Depth starts at 1 for the root and grows by one per level.
                return ParentPrintObject == null
                           ? 1
                           : ParentPrintObject.Depth + 1;
            }
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <value>The parameters.</value>
        /// <since>1.0</since>
        public IDictionary<string, string> Parameters
        {
            get
            {
                return _Parameters;
            }
        }

        internal PrintObjectBase ParentPrintObject { get; private set; }

        internal IEnumerable<PrintObjectBase> Ancestors
        {
            get
            {
                return GetAncestors(this);
            }
        }

        /// <summary>
        /// Gets the root print job.
        /// </summary>
        /// <value>The root print job.</value>
        /// <since>1.0</since>
        protected PrintJob PrintJob
        {
            get
            {
                // Ancestors never include this object itself. First throws
                // InvalidOperationException when no ancestor is a PrintJob, including when this
                // object is the root.
                return Ancestors.OfType<PrintJob>().First();
            }
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintObjectBase" /> class.
        /// </summary>
        /// <since>1.0</since>
        protected PrintObjectBase()
        {
            // Parameter keys are case-insensitive. Values are passed through
            // GetReplacedParameterValue of this object.
            _Parameters = new PrintParameterDictionary(GetReplacedParameterValue, StringComparer.OrdinalIgnoreCase);

            // The stored values are placeholders rather than numbers. The same text then resolves
            // to each object's own Index, Depth, Copy and Path.
            Parameters[INDEX_KEY] = SPECIAL_PARAMETER_INDEX;

            Parameters[DEPTH_KEY] = SPECIAL_PARAMETER_DEPTH;

            Parameters[COPY_KEY] = SPECIAL_PARAMETER_COPY;

            Parameters[PATH_KEY] = SPECIAL_PARAMETER_PATH;
        }

        #endregion

        #region IPrintObject Members

        /// <summary>
        /// Gets the descendants of this instance.
        /// </summary>
        /// <returns>The descendants of this instance.</returns>
        /// <since>1.0</since>
        public abstract IEnumerable<PrintObjectBase> GetDescendants();

        #endregion

        #region IChildOf<PrintObjectBase> Members

        /// <summary>
        /// Sets the parent _printObjectCollection.
        /// </summary>
        /// <param name="parent">The parent _printObjectCollection.</param>
        /// <since>1.0</since>
        void IChildOf<PrintObjectBase>.SetParent(PrintObjectBase parent)
        {
            SetParent(parent);
        }

        #endregion

        #region IXmlConvertible Members

        void IXmlConvertible.WriteXml(XmlWriter writer)
        {
            WriteXml(writer);
        }

        void IXmlConvertible.ReadXml(XmlReader reader)
        {
            // Each child element of the serialized form is handed to SetValueFromXml.
            reader.ReadXml(SetValueFromXml);
        }

        #endregion

        #region Methods

        private string GetTypeNameXmlSafe()
        {
            var value = GetType().Name;

            // Generic type names carry a backtick and an arity, as in "Item`1". The backtick is
            // not allowed in XML names, so everything from it onward is cut.
            var index = value.IndexOf('`');

            if (index > -1)
            {
                value = value.Substring(0, index);
            }

            return value;
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        /// <since>1.0</since>
        public abstract PrintObjectBase Clone();

        /// <summary>
        /// Gets the parameters stream.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException">
        /// Key exists in the dictionary.
        /// -or- 
        /// The <b>source</b> has more than one element.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Key exists in the dictionary.
        /// -or- 
        /// The <b>source</b> has more than one element.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">Index is less than zero.
        /// -or- 
        /// Index is more than capacity.
        /// </exception>
        /// <exception cref="ArgumentNullException">Thrown stream or type converter is null.
        /// </exception>
        /// <exception cref="TypeInitializationException">
        /// Xml serializer couldn't be created.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// Value is not assignable to type.
        /// -or- 
        /// Null value is not assignable to type.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown when reader is a null reference.
        /// </exception>
        /// <exception cref="XmlException">
        /// Thrown when has default namespace exists in reader.
        /// -or- 
        /// Prefix matches xml.
        /// </exception>
        /// <since>1.0</since>
        protected Stream GetParametersStream()
        {
            return _Parameters.Serialize();
        }

        /// <summary>
        /// Writes the printing instruction to the current position of the specified <see cref="XmlWriter"/>.
        /// </summary>
        /// <param name="writer"><see cref="XmlWriter" /> that reads from the serialized form of the printing instruction.</param>
        /// <exception cref="InvalidOperationException">
        /// Key exists in the dictionary.
        /// -or- 
        /// The <b>source</b> has more than one element.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Key exists in the dictionary.
        /// -or- 
        /// The <b>source</b> has more than one element.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">Index is less than zero.
        /// -or- 
        /// Index is more than capacity.
        /// </exception>
        /// <exception cref="ArgumentNullException">Thrown writer or type converter is null.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// Value is not assignable to type.
        /// -or- 
        /// Null value is not assignable to type.
        /// </exception>
        /// <since>1.0</since>
        protected virtual void WriteXml([NotNull] XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // Only CurrentDictionary is written under the "Parameters" element.
            writer.AddItem(PARAMETERS, _Parameters.CurrentDictionary, DictionaryTypeConverter.Default);
        }

        /// <summary>
        /// Reads as attribute from xml.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException">
        /// Key exists in the dictionary.
        /// -or- 
        /// The source has more than one element.
        /// -or- 
        /// Unexpected xml node type, element does not exist.
        /// </exception>
        /// <exception cref="TypeInitializationException">
        /// Xml serializer couldn't be created.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Key exists in the dictionary.
        /// -or- 
        /// The source has more than one element.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">Index is less than zero.
        /// -or- 
        /// Index is more than capacity.
        /// </exception>
        /// <exception cref="ArgumentNullException">The reader is null.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// String is not a valid standard virtualFolder name.
        /// -or- 
        /// String is not assignable to type T.
        /// </exception>
        /// <since>1.0</since>
        protected virtual void SetValueFromXml([NotNull] XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            var name = reader.Name;

            switch (name)
            {
                case PARAMETERS:
                    // Replaces CurrentDictionary as a whole with the element content, including
                    // the default placeholder entries set by the constructor.
                    _Parameters.CurrentDictionary = reader.ReadElementContentAs<IDictionary<string, string>>(DictionaryTypeConverter.Default);

                    break;

                default:
                    // Any other element throws. Derived classes handle their own elements and pass
                    // the rest down here.
                    throw reader.CreateUnexpectedElementException();
            }
        }

        /// <summary>
        /// Sets the parent print objcet.
        /// </summary>
        /// <param name="parent">The parentPrintObjectCollection.</param>
        /// <since>1.0</since>
        protected void SetParent(PrintObjectBase parent)
        {
            ParentPrintObject = parent;

            // The parameters are linked to the parent's parameters. A null parent unlinks them.
            _Parameters.SetParent(parent == null ? null : parent.Parameters);
        }

        /// <summary>
        /// Returns a <see cref="String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="String" /> that represents this instance.</returns>
        /// <since>1.0</since>
        public override string ToString()
        {
            return Path;
        }

        /// <summary>
        /// Copies to clone.
        /// </summary>
        /// <param name="printObject">The print job.</param>
        /// <since>1.0</since>
        protected void CopyToClone([NotNull] PrintObjectBase printObject)
        {
            if (printObject == null)
            {
                throw new ArgumentNullException("printObject");
            }

            // The clone's dictionary is bound to the clone's callback, so placeholders resolve
            // against the clone's position in the tree, not the source's.
            printObject._Parameters = _Parameters.Clone(printObject.GetReplacedParameterValue);
        }

        /// <summary>
        /// Gets the value with variables replaced.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The replaced string value.</returns>
        /// <exception cref="ArgumentNullException">Value is null.</exception>
        /// <since>1.0</since>
        protected virtual string GetReplacedParameterValue([NotNull] string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Matching is case-insensitive, and only a value that is exactly a placeholder is
            // replaced. "{PATH}/x" is returned unchanged.
            switch (value.ToUpperInvariant())
            {
                case SPECIAL_PARAMETER_PATH:
                    return Path;
                case SPECIAL_PARAMETER_COPY:
                    return Copy.ToString();
                case SPECIAL_PARAMETER_DEPTH:
                    return Depth.ToString();
                case SPECIAL_PARAMETER_INDEX:
                    return Index.ToString();
                default:
                    return value;
            }
        }

        private static IEnumerable<PrintObjectBase> GetAncestors(PrintObjectBase item)
        {
            // Yields ancestors nearest first, not including the item itself. It ends at the root.
            while ((item = item.ParentPrintObject) != null)
            {
                yield return item;
            }
        }

        private static int GetCopy(PrintObjectBase value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            var result = 1;

            if (value.ParentPrintObject != null)
            {
                // Only siblings with the same Name are counted, so objects of different types are
                // numbered independently. Counting stops on reaching this object by reference.
                foreach (var sibling in GetSiblingsAndSelf(value).Where(x => x.Name == value.Name))
                {
                    if (ReferenceEquals(sibling, value))
                    {
                        break;
                    }

                    result++;
                }
            }

            return result;
        }

        private static int GetIndex(PrintObjectBase value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            var result = 1;

            if (value.ParentPrintObject != null)
            {
                foreach (var sibling in GetSiblingsAndSelf(value))
                {
                    if (ReferenceEquals(sibling, value))
                    {
                        break;
                    }

                    result++;
                }
            }

            return result;
        }

        private static IEnumerable<PrintObjectBase> GetSiblingsAndSelf(PrintObjectBase value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // A parent that does not enumerate its children yields only the object itself, so Copy
            // and Index then stay at 1.
            var parent = value.ParentPrintObject as IEnumerable<PrintObjectBase>;

            if (parent == null)
            {
                yield return value;
            }
            else
            {
                foreach (var item in parent)
                {
                    yield return item;
                }
            }
        }
        #endregion
    }
}
