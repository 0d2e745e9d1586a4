using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
  /// <summary>
  /// Represents an abstract base-class for <see cref="IPrintObject"/> instances
  /// </summary>
  /// <seealso cref="Vellalor.digiTICKET.Printing.PrintJobs.IPrintObject" />
  public abstract class PrintObjectBase : IPrintObject, IChildOf<IPrintObject>
  {
    private const string COPY_KEY       = "Copy";
    private const string DEPTH_KEY      = "Depth";
    private const string INDEX_KEY      = "Index";
    private const string PARAMETERS     = "Parameters";
    private const string PATH_KEY       = "Path";

    /// <summary>
    /// Identifies the <see cref="Copy"/> special parameter
    /// </summary>
    public const string SPECIAL_PARAMETER_COPY  = "{COPY}";

    /// <summary>
    /// Identifies the <see cref="Depth"/> special parameter
    /// </summary>
    public const string SPECIAL_PARAMETER_DEPTH = "{DEPTH}";

    /// <summary>
    /// Identifies the <see cref="Index"/> special parameter
    /// </summary>
    public const string SPECIAL_PARAMETER_INDEX = "{INDEX}";

    /// <summary>
    /// Identifies the <see cref="Path"/> special parameter
    /// </summary>
    public const string SPECIAL_PARAMETER_PATH  = "{PATH}";

    #region Fields/automatic properties

    /// <summary>
    /// Added to allow for getting values for a specified key
    /// </summary>
    private IPrintParameterDictionary<string, string> _Parameters;

    /// <summary>
    /// Added to allow for navigating the hierarchy
    /// </summary>
    private IPrintObject _Parent;

    #endregion

    /// <summary>
    /// Protected constructor
    /// </summary>
    protected PrintObjectBase() : base()
    {
      Parameters = PrintParameterDictionary.Create(this);

      // The four built-in keys hold tokens, not numbers, because Index, Depth, Copy and Path
      // depend on Parent, which is only set later. GetReplacedParameterValue turns a token into
      // the current value.
      Parameters[INDEX_KEY] = SPECIAL_PARAMETER_INDEX;
      Parameters[DEPTH_KEY] = SPECIAL_PARAMETER_DEPTH;
      Parameters[COPY_KEY]  = SPECIAL_PARAMETER_COPY;
      Parameters[PATH_KEY]  = SPECIAL_PARAMETER_PATH;
    }
    #region IChildOf<IPrintObject> Members

    /// <summary>
    /// Sets the <see cref="Utilities.IChildOf{T}.Parent" /> property
    /// </summary>
    /// <param name="parent">The object to set as this instances <see cref="Vellalor.digiTICKET.Utilities.IChildOf{T}.Parent" />
    /// property value.</param>
    void IChildOf<IPrintObject>.SetParent(IPrintObject parent)
    {
      // Goes through the protected SetParent so the parameter dictionary is relinked along with
      // Parent.
      SetParent(parent);
    }

    #endregion
    
    #region IPrintObject Members

    /// <summary>
    /// Method prototype for cloning current instance
    /// </summary>
    /// <returns> A new instance that has the exact same values for all properties</returns>
    public abstract Object Clone();

    /// <summary>
    /// Gets the copy position
    /// </summary>
    public int Copy
    {
      // 1-based position among siblings that share this Name. A root, or a child whose parent is
      // not a collection of PrintObjectBase, is always 1.
      get { return GetCopy(this); }
    }

    /// <summary>
    /// Gets the value identifying and relation depth of this instance
    /// </summary>
    public int Depth
    {
      // A root is depth 1, its children 2, their children 3.
      get { return Parent == null
        ? 1
        : Parent.Depth + 1;
      }
    }

    /// <summary>
    /// Gets the index of this instance
    /// </summary>
    public int Index
    {
      // A root gives 0. With a parent the value comes from GetIndex and is 1-based, so a child
      // never reports 0.
      get { return Parent == null
        ? 0
        : GetIndex(this);
      }
    }

    /// <summary>
    /// Gets the value for representing any extra text on a implementing value
    /// </summary>
    public virtual string Name
    {
      // Derived from the runtime type, so every subclass has its own Name unless it overrides
      // this.
      get { return GetTypeNameXmlSafe(); }
    }

    /// <summary>
    /// Gets a key/value pair that contain added information added to the current instance
    /// </summary>
    public IPrintParameterDictionary<string, string> Parameters
    {
      get { return _Parameters; }
      private set { _Parameters = value; }
    }

    /// <summary>
    /// Gets the parent of this instance
    /// </summary>
    public IPrintObject Parent
    {
      get { return _Parent; }
      private set { _Parent = value; }
    }

    /// <summary>
    /// Gets the RDF path to the implementing instance.
    /// </summary>
    /// <value>
    /// Using the <see cref="Parent"/> instance and along with the <see cref="Name"/> of
    /// each instance, the full path to the implementing instance is created.
    /// <para>
    /// If this instance does not have a <see cref="Parent"/> then the <see cref="Name"/>
    /// of the implementing instance is returned.
    /// </para>
    /// </value>
    public string Path
    {
      // Built from the root down: a root of type A holding a second B gives "/A.1/B.2". Each read
      // walks to the root and scans siblings at every level.
      get { return (Parent == null ? String.Empty : Parent.Path)  + String.Format(CultureInfo.InvariantCulture, "/{0}.{1}", Name, Copy); }
    }

    /// <summary>
    /// Method for getting the value of a given parameter
    /// </summary>
    /// <param name="value">The key of the incoming item value to get the counterpart value for</param>
    /// <returns>If a matching value exists for the key value otherwise the original
    /// value passed to this method.</returns>
    /// <exception cref="ArgumentNullException">
    ///   <paramref name="value"/> is null.
    /// </exception>
    public virtual string GetReplacedParameterValue(string value)
    {
      if (value == null)
      {
        throw new ArgumentNullException("value");
      }

      // Tokens match case-insensitively, so "{path}" also resolves. Any other value comes back
      // unchanged and keeps its original case.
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
      }

      return value;
    }
    #endregion

    #region IXmlConvertable Members

    void IXmlConvertible.ReadXml(System.Xml.XmlReader reader)
    {
      // Each child element is handed to SetValueFromXml, which throws on names it does not know.
      reader.ReadXml(SetValueFromXml);
    }

    void IXmlConvertible.WriteXml(System.Xml.XmlWriter writer)
    {
      WriteXml(writer);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Copies the <see cref="Parameters"/> of the current instance to the
    /// given <paramref name="printObject"/>.
    /// </summary>
    /// <param name="printObject">The <see cref="IPrintObject"/> whose
    /// <see cref="Parameters"/> property will be assigned the current instance property
    /// values</param>
    protected void CopyToClone([NotNull] IPrintObject printObject)
    {
      if (printObject == null)
      {
        throw new ArgumentNullException("printObject");
      }

      PrintParameterDictionary.Copy(Parameters, printObject);
    }

    /// <summary>
    /// Method for getting the current <see cref="Parameters"/> as a <see cref="System.IO.Stream"/>
    /// </summary>
    /// <returns>The <see cref="Parameters"/> in a <see cref="System.IO.Stream"/> instance
    /// </returns>
    protected System.IO.Stream GetParametersStream()
    {
      return Serialization.Serialize(Parameters);
    }

    /// <summary>
    /// Method for fixing issues with the <see cref="Name"/> if it is Xml safe
    /// </summary>
    /// <returns></returns>
    private string GetTypeNameXmlSafe()
    {
      var result = GetType().Name;

      // A backtick marks generic arity in CLR type names, as in "Foo`1", and is not allowed in an
      // XML name. Everything from it onward is dropped, giving "Foo".
      var hyphenIndex = result.IndexOf('`');

      if (hyphenIndex > -1)
      {
        result = result.Substring(0, hyphenIndex);
      }

      return result;
    }

    /// <summary>
    /// Sets the <see cref="Parent" /> of the implementing instance without performing any
    /// additional operation.
    /// </summary>
    /// <param name="parent">The object to set as this instances <see cref="Parent" /> property value.</param>
    protected void SetParent(IPrintObject parent)
    {
      Parent = parent;
      // Parent and the dictionary's parent are set together so the parameter chain follows the
      // object hierarchy. A null parent unlinks the dictionary.
      Parameters.SetParent(parent == null
        ? null
        : parent.Parameters
        );
    }

    #region ReadXml

    /// <summary>
    /// Enables implementors to decorate <see cref="Xml" /> for shared
    /// deserialization processing.
    /// </summary>
    /// <param name="reader">The <see cref="System.Xml.XmlReader" /> that contains serialized data.</param>
    /// <exception cref="XmlDeserializeException">
    ///   <paramref name="reader"/> does not contain a
    ///   supported element; current element identified by
    ///   <paramref name="reader"/>.<see
    ///   cref="System.Xml.XmlReader.LocalName"/> and <paramref
    ///   name="reader"/>.<see
    ///   cref="System.Xml.XmlReader.NamespaceURI"/>).
    /// </exception>
    protected virtual void SetValueFromXml([NotNull] System.Xml.XmlReader reader)
    {
      if (reader == null)
      {
        throw new ArgumentNullException("reader");
      }

      // Derived classes handle their own element names. Any name other than Parameters that
      // reaches here throws.
      switch (reader.Name)
      {
        case PARAMETERS:
          IDictionary<string, string> parameters = reader.ReadElementContentAs<IDictionary<string, string>>(DictionaryTypeConverter.Default);
          // Loaded into Current, the level WriteXml saves, so a write followed by a read
          // round-trips the same entries.
          PrintParameterDictionary.Copy(parameters, Parameters.Current);
          break;

        default:
          throw reader.CreateUnexpectedElementException();
      }
    }

    #endregion

    /// <summary>
    /// Returns the RDF <see cref="Path" /> value of this instance.
    /// </summary>
    /// <returns>The <see cref="Path" /> associated with this instance
    /// </returns>
    public override String ToString()
    {
      return Path;
    }

    #region WriteXml

    /// <summary>
    /// Writes the clone to a provided writer
    /// </summary>
    /// <param name="writer">The <see cref="System.Xml.XmlWriter" /> that contains
    /// serializable data.</param>
    /// <exception cref="ArgumentNullException">
    ///   <paramref name="writer"/> is null.
    /// </exception>
    protected virtual void WriteXml([NotNull] System.Xml.XmlWriter writer)
    {
      if (writer == null)
      {
        throw new ArgumentNullException("writer");
      }

      // Only Current is written, matching what SetValueFromXml reads back.
      writer.AddItem(PARAMETERS, Parameters.Current, DictionaryTypeConverter.Default);
    }

    #endregion

    #endregion

    internal IEnumerable<IPrintObject> Ancestors
    {
      get
      {
        return GetAncestors(this);
      }
    }

    protected IPrintJob PrintJob
    {
      // Returns the nearest ancestor that is an IPrintJob, and the instance itself is never
      // considered. First throws InvalidOperationException when no such ancestor exists, such as
      // on a detached object.
      get { return Ancestors.OfType<IPrintJob>().First(); }
    }

    #region Static Methods
    
    /// <summary>
    /// Gets the ancestors of the given <paramref name="item" />.
    /// </summary>
    /// <param name="item">The <see cref="PrintObjectBase"/> whose <paramref name="item" />
    /// will be returned.</param>
    /// <returns>The ancestors of the <paramref name="item" />.</returns>
    private static IEnumerable<IPrintObject> GetAncestors(PrintObjectBase item)
    {
      // Starts at the parent, so the item itself is excluded. Yields the nearest ancestor first
      // and is evaluated lazily.
      var parent = item.Parent;

      while (parent != null)
      {
        yield return parent;

        parent = parent.Parent;
      }
    }

    /// <summary>
    /// Gets the copy unit of the given <paramref name="value" />.
    /// </summary>
    /// <param name="value">The <see cref="PrintObjectBase" /> whose <see cref="Copy" />
    /// value is returned.</param>
    /// <returns>The value of the current copy.</returns>
    /// <exception cref="ArgumentNullException">
    ///   <paramref name="value"/> is null.
    /// </exception>
    private static int GetCopy(PrintObjectBase value)
    {
      if (value == null)
      {
        throw new ArgumentNullException("value");
      }

      var result = 1;

      if (value.Parent != null)
      {
        IEnumerable<PrintObjectBase> siblings = GetSiblingsAndSelf(value);
        // Counts earlier siblings with the same Name by ordinal string equality. For siblings A,
        // B, A the second A gets 2.
        foreach (PrintObjectBase sibling in siblings.Where(x => x.Name == value.Name))
        {
          // Matched by reference, so an equal clone in the same parent is counted as a separate
          // sibling.
          if (ReferenceEquals(sibling, value))
          {
            break;
          }

          result++;
        }
      }

      return result;
    }

    /// <summary>
    /// Gets the index of the given <paramref name="value" />
    /// </summary>
    /// <param name="value">The <see cref="PrintObjectBase" /> whose <see cref="Index" />
    /// value is returned.</param>
    /// <returns>The index of the value</returns>
    /// <exception cref="ArgumentNullException">
    ///   <paramref name="value"/> is null.
    /// </exception>
    private static int GetIndex(PrintObjectBase value)
    {
      if (value == null)
      {
        throw new ArgumentNullException("value");
      }

      var result = 1;

      if (value.Parent != null)
      {
        IEnumerable<PrintObjectBase> siblings = GetSiblingsAndSelf(value);
        // Counts all earlier siblings regardless of Name, plus one.
        foreach (PrintObjectBase sibling in siblings)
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

    /// <summary>
    /// Gets the siblings and self of the given <paramref name="value" />
    /// </summary>
    /// <param name="value">The <see cref="PrintObjectBase" /> whose
    /// <see cref="IEnumerable{T}" /> containing the
    /// siblings and <paramref name="value" />
    /// will be returned.</param>
    /// <returns>The siblings and self of the <paramref name="value"/></returns>
    /// <exception cref="ArgumentNullException">
    ///   <paramref name="value"/> is null.
    /// </exception>
    private static IEnumerable<PrintObjectBase> GetSiblingsAndSelf(PrintObjectBase value)
    {
      // Because this is an iterator, the null check runs when enumeration starts, not at the call.
      if (value == null)
      {
        throw new ArgumentNullException("value");
      }

      // IEnumerable<T> is covariant only toward base types. A parent that is enumerable only as
      // IEnumerable<IPrintObject> fails this cast and is treated as having no siblings.
      var collection = value.Parent as IEnumerable<PrintObjectBase>;

      // If the parent is not a collection then only the value itself is returned
      if (collection == null)
      {
        yield return value;
        yield break;
      }

      // The parent collection contains the value along with its siblings
      foreach (PrintObjectBase item in collection)
      {
        yield return item;
      }
    }

    #endregion
  }
}
