/*
 * Stores print parameters as a string dictionary in layers: local entries in Current, with an
 * optional Parent dictionary behind them. Lookups check Current first and then fall back to
 * Parent, while Add, Remove, Clear and the setter change only Current. Values read from Current
 * pass through the owning print object's replacement delegate, and parent values come from the
 * parent's own lookup or enumeration. Enumeration, Keys, Values and Count merge Current with
 * parent entries whose keys Current does not shadow. The static Copy methods copy each layer in
 * turn and create missing parent layers on the destination.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
  [XmlAlias("PrintParameters")]
  internal class PrintParameterDictionary :
    IPrintParameterDictionary<string, string>,
    IChildOf<IPrintParameterDictionary<string, string>>,
    IXmlConvertible
  {
    #region Private Fields

    private readonly IEqualityComparer<string> _Comparer;

    /// <summary>
    /// Applied to every value read from Current; when no print object was supplied it is null and
    /// raw values are returned.
    /// </summary>
    private readonly System.Func<string, string> _GetValueReplacementDelegate;
    private IDictionary<string, string> _Current;
    private IPrintParameterDictionary<string, string> _Parent;

    #endregion Private Fields

    #region Constructors

    private PrintParameterDictionary(IPrintObject printObject, [CanBeNull] IEqualityComparer<string> comparer) {
      if (printObject != null)
        _GetValueReplacementDelegate = printObject.GetReplacedParameterValue;

      // With no comparer the dictionary uses default string equality, which is case-sensitive.
      Current = comparer != null
                  ? new Dictionary<string, string>(comparer)
                  : new Dictionary<string, string>();

      _Comparer = comparer;
    }


    private PrintParameterDictionary([CanBeNull] System.Func<string, string> getValueReplacementDelegate,
                                     [CanBeNull] IEqualityComparer<string> comparer) {
      _GetValueReplacementDelegate = getValueReplacementDelegate;

      Current = comparer != null
                  ? new Dictionary<string, string>(comparer)
                  : new Dictionary<string, string>();

      _Comparer = comparer;
    }

    #endregion Constructors

    /// <summary>
    /// From this point, lookups that miss in Current fall through to this parent.
    /// </summary>
    public void SetParent(IPrintParameterDictionary<string, string> parent) {
      Parent = parent;
    }

    #region IPrintParameterDictionary<string,string> Members

    #region IDictionary<string,string> Members

    #region ICollection<KeyValuePair<string,string>> Members

    #region IEnumerable<KeyValuePair<string,string>> Members

    /// <summary>
    /// Current {A,B} with parent {B,C} gives 2 + 1 = 3, because the parent's B is hidden.
    /// </summary>
    public int Count {
      get { return Current.Count + GetParentDistinctKeyItems().Count(); }
    }

    bool ICollection<KeyValuePair<string, string>>.IsReadOnly {
      get { return Current.IsReadOnly; }
    }

    void ICollection<KeyValuePair<string, string>>.Add(KeyValuePair<string, string> item) {
      Add(item.Key, item.Value);
    }

    /// <summary>
    /// Only local entries are cleared, so parent entries remain visible afterwards.
    /// </summary>
    public void Clear() {
      Current.Clear();
    }

    bool ICollection<KeyValuePair<string, string>>.Contains(KeyValuePair<string, string> item) {
      return Current.Contains(item) ||
             (Parent != null && Parent.Contains(item));
    }

    /// <summary>
    /// Copies the merged view, with replaced values, not just Current.
    /// </summary>
    public void CopyTo(KeyValuePair<string, string>[] array,
                       int arrayIndex) {
      this.ToArray().CopyTo(array, arrayIndex);
    }

    bool ICollection<KeyValuePair<string, string>>.Remove(KeyValuePair<string, string> item) {
      return Remove(item);
    }

    #endregion IEnumerable<KeyValuePair<string,string>> Members

    #endregion ICollection<KeyValuePair<string,string>> Members

    /// <summary>
    /// Returns a read-only snapshot: local keys first, then parent keys that are not shadowed;
    /// later changes do not affect it.
    /// </summary>
    public ICollection<string> Keys {
      get {
        var result = new List<string>(Current.Keys);

        result.AddRange(GetParentDistinctKeyItems().Select(x => x.Key));

        return new ReadOnlyCollection<string>(result);
      }
    }


    /// <summary>
    /// Values follow the same order as Keys, with local values passed through the replacement
    /// delegate.
    /// </summary>
    public ICollection<string> Values {
      get {
        var values = _GetValueReplacementDelegate != null
                       ? Current.Values.Select(x => _GetValueReplacementDelegate(x))
                       : Current.Values;
        var result = values.Concat(GetParentDistinctKeyItems().Select(x => x.Value));

        return new ReadOnlyCollection<string>(result.ToArray());
      }
    }


    /// <summary>
    /// Reading a missing key throws InvalidOperationException when there is no parent; otherwise
    /// the parent's indexer decides. Writing always goes to Current, which shadows any parent
    /// value.
    /// </summary>
    public string this[string key] {
      get { return GetValue(key); }
      set { SetValue(key, value); }
    }


    /// <summary>
    /// Throws only if the key already exists in Current; a key that exists only in the parent can
    /// be added and then shadows it.
    /// </summary>
    public void Add(string key, string value) {
      Current.Add(key, value);
    }

    public bool ContainsKey(string key) {
      return Current.ContainsKey(key) ||
             (Parent != null && Parent.ContainsKey(key));
    }

    /// <summary>
    /// Removing a local key can reveal the parent's value again, so with parent {A:1} and local
    /// {A:2}, after Remove("A") this["A"] returns "1".
    /// </summary>
    public bool Remove(string key) {
      return Current.Remove(key);
    }


    /// <summary>
    /// If the local lookup fails, the out value is overwritten by the parent lookup, which sets
    /// null when there is no parent.
    /// </summary>
    public bool TryGetValue(string key, out string value) {
      return TryGetCurrentValue(key, out value) ||
             TryGetParentValue(key, out value);
    }

    #region IEnumerable<KeyValuePair<string,string>> Members

    System.Collections.IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }


    /// <summary>
    /// Lazy iterator: local entries come first with replaced values, then unshadowed parent
    /// entries.
    /// </summary>
    public IEnumerator<KeyValuePair<string, string>> GetEnumerator() {
      foreach (var item in Current) {
        yield return _GetValueReplacementDelegate == null
                       ? item
                       : new KeyValuePair<string, string>(item.Key, _GetValueReplacementDelegate(item.Value));
      }

      foreach (var item in GetParentDistinctKeyItems())
        yield return item;
    }

    #endregion IEnumerable<KeyValuePair<string,string>> Members

    #endregion IDictionary<string,string> Members

    public IDictionary<string, string> Current {
      get { return _Current; }
      private set { _Current = value; }
    }


    public IPrintParameterDictionary<string, string> Parent {
      get { return _Parent; }
      private set { _Parent = value; }
    }

    #endregion IPrintParameterDictionary<string,string> Members

    #region IXmlConvertible Members

    /// <summary>
    /// Each child element becomes an entry keyed by its element name; duplicate names throw because
    /// SetValueFromXml uses Add.
    /// </summary>
    void IXmlConvertible.ReadXml(XmlReader reader) {
      Clear();

      reader.ReadXml(SetValueFromXml);
    }


    /// <summary>
    /// Writes the merged view, so parent entries and replaced values are saved, and reading them
    /// back puts all of them into Current as one flat layer.
    /// </summary>
    void IXmlConvertible.WriteXml(XmlWriter writer) {
      foreach (var item in this)
        writer.AddItem(item.Key, item.Value);
    }

    #endregion IXmlConvertible Members

    /// <summary>
    /// Checks shadowing with Current's comparer, so under the ignore-case comparer a local "module"
    /// hides a parent "Module".
    /// </summary>
    private IEnumerable<KeyValuePair<string, string>> GetParentDistinctKeyItems() {
      return Parent == null
               ? Enumerable.Empty<KeyValuePair<string, string>>()
               : Parent.Where(x => !Current.ContainsKey(x.Key));
    }


    private string GetValue(string key) {
      string result;

      if (!TryGetCurrentValue(key, out result)) {
        if (Parent == null)
          throw new System.InvalidOperationException("Key does not exist");

        result = Parent[key];
      }

      return result;
    }


    private bool Remove(KeyValuePair<string, string> item) {
      return Current.Remove(item);
    }


    private void SetValue(string key, string value) {
      Current[key] = value;
    }


    private void SetValueFromXml(XmlReader reader) {
      Add(reader.Name, reader.ReadElementContentAsString());
    }


    /// <summary>
    /// The replacement runs only when the key is found, so a failed lookup returns the default
    /// value unchanged.
    /// </summary>
    private bool TryGetCurrentValue(string key, out string value) {
      var result = Current.TryGetValue(key, out value);
      if (result)
        value = _GetValueReplacementDelegate == null
                  ? value
                  : _GetValueReplacementDelegate(value);
      return result;
    }


    private bool TryGetParentValue(string key, out string value) {
      value = null;

      return Parent != null && Parent.TryGetValue(key, out value);
    }

    #region Static Methods

    public static void Copy([NotNull] IPrintObject source, IPrintObject dest) {
      if (source == null)
        throw new System.ArgumentNullException("source");

      if (dest == null)
        throw new System.ArgumentNullException("dest");

      Copy(source.Parameters, dest, dest.Parameters);
    }


    private static void Copy([NotNull] IPrintParameterDictionary<string, string> sourceParameters,
                             IPrintObject dest, IPrintParameterDictionary<string, string> destParameters) {
      if (sourceParameters == null)
        throw new System.ArgumentNullException("sourceParameters");

      if (dest == null)
        throw new System.ArgumentNullException("dest");

      // Uses Add, so a key already in the destination's local layer throws instead of being
      // overwritten.
      Copy(sourceParameters.Current, destParameters.Current);

      var sourceParameterParent = sourceParameters.Parent;
      if (sourceParameterParent != null) {
        var destParameterParent = destParameters.Parent;

        // The destination gets a new parent layer bound to dest's replacement delegate, and
        // recursion copies the next level; a three-level source chain produces three destination
        // levels.
        if (destParameterParent == null) {
          destParameterParent = Create(dest);

          destParameters.SetParent(destParameterParent);
        }

        Copy(sourceParameterParent, dest, destParameterParent);
      }
    }


    public static void Copy([NotNull] IPrintParameterDictionary<string, string> sourceParameters,
                            IPrintObject dest) {
      if (dest == null)
        throw new System.ArgumentNullException("dest");

      Copy(sourceParameters, dest, dest.Parameters);
    }


    public static void Copy([NotNull] IDictionary<string, string> source,
                            IDictionary<string, string> dest) {
      if (source == null)
        throw new System.ArgumentNullException("source");

      if (dest == null)
        throw new System.ArgumentNullException("dest");


      foreach (var item in source)
        dest.Add(item);
    }


    /// <summary>
    /// Keys compare ordinally and ignore case, so "Module" and "module" name the same entry.
    /// </summary>
    public static PrintParameterDictionary Create([NotNull] IPrintObject printObject) {
      if (printObject == null)
        throw new System.ArgumentNullException("printObject");

      return new PrintParameterDictionary(printObject, StringComparer.OrdinalIgnoreCase);
    }

    #endregion Static Methods
  }
}
