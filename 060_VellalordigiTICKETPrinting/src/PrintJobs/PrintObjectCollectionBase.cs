using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
  /// <summary>
  /// Provides a base class for print object hiearchial collections.
  /// </summary>
  /// <typeparam name="TSelf">The type of the parent.</typeparam>
  /// <typeparam name="TChild">The type of the children.</typeparam>
  public abstract class PrintObjectCollectionBase<TSelf, TChild> :
    PrintObjectBase,
    IPrintObjectCollection<TChild>
    where TSelf : class, IPrintObject, IList<TChild>
    where TChild : IPrintObject, IChildOf<TSelf>
  {
    #region Private Fields

    private const string ITEMS = "Items";

    private IList<TChild> _InternalCollection;

    #endregion Private Fields


    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PrintObjectCollectionBase&lt;TSelf, TChild&gt;" /> class.
    /// </summary>
    protected PrintObjectCollectionBase() {
      // Children are attached to this instance as their parent; TSelf must be the concrete type of
      // this object or the cast fails.
      _InternalCollection = new ChildCollection<TSelf, TChild>((TSelf)(object)this);
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="PrintObjectCollectionBase&lt;TSelf, TChild&gt;" /> class.
    /// </summary>
    /// <param name="items">The items to add to the collection.</param>
    protected PrintObjectCollectionBase([NotNull] IEnumerable<TChild> items)
      : this() {
      if (items == null)
        throw new ArgumentNullException("items");


      // Added through Add so each item is attached to this collection as its parent.
      foreach (var item in items)
        Add(item);
    }

    #endregion Constructors

    public abstract IEnumerable<ISvgPage> CreateSvg(Stream dataObjectStream, RectangleF bounds);

    #region IPrintObjectCollection<TChild> Members

    #region ICollection<TChild> Members

    #region IEnumerable<TChild> Members

    /// <summary>
    /// Gets the number of items in the collection.
    /// </summary>
    /// <value>The number of items in the collection.</value>
    public int Count {
      get { return _InternalCollection.Count; }
    }


    /// <summary>
    /// Gets a value indicating whether the collection is read-only.
    /// </summary>
    /// <value><c>true</c> if the collection is read-only; otherwise, <c>false</c>.</value>
    public bool IsReadOnly {
      get { return _InternalCollection.IsReadOnly; }
    }


    /// <summary>
    /// Adds the specified item to the collection.
    /// </summary>
    /// <param name="item">The item to add.</param>
    public void Add(TChild item) {
      _InternalCollection.Add(item);
    }


    /// <summary>
    /// Clears the collection of all items.
    /// </summary>
    public void Clear() {
      _InternalCollection.Clear();
    }


    /// <summary>
    /// Indicates if the collection contains the specified item.
    /// </summary>
    /// <param name="item">The item to check for.</param>
    /// <returns>true if contained; otherwise false.</returns>
    public bool Contains(TChild item) {
      return _InternalCollection.Contains(item);
    }


    public void CopyTo(TChild[] array,
                                                          int arrayIndex) {
      _InternalCollection.CopyTo(array, arrayIndex);
    }


    /// <summary>
    /// Attempts to remove the item from the collection
    /// </summary>
    /// <param name="item">The item to remove.</param>
    /// <returns>true if successful; otherwise false.</returns>
    public bool Remove(TChild item) {
      return _InternalCollection.Remove(item);
    }


    System.Collections.IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }


    public IEnumerator<TChild> GetEnumerator() {
      return _InternalCollection.GetEnumerator();
    }

    #endregion IEnumerable<TChild> Members

    #endregion ICollection<TChild> Members

    public TChild this[int index] {
      get { return _InternalCollection[index]; }
      set { _InternalCollection[index] = value; }
    }


    public int IndexOf(TChild item) {
      return _InternalCollection.IndexOf(item);
    }


    public void Insert(int index,
                                                          TChild item) {
      _InternalCollection.Insert(index, item);
    }


    public void RemoveAt(int index) {
      _InternalCollection.RemoveAt(index);
    }

    #endregion IPrintObjectCollection<TChild> Members


    protected virtual void CopyToClone(TSelf value) {
      // Children are cloned deeply so the clone owns its own copies; shared children would be
      // attached to two parents.
      foreach (var child in this)
        value.Add((TChild)child.Clone());

      base.CopyToClone(value);
    }


    protected override void SetValueFromXml(XmlReader reader) {
      if (reader == null)
        throw new System.ArgumentNullException("reader");

      switch (reader.Name) {
        case ITEMS:
          // Clearing first makes the Items element replace the existing children instead of adding
          // to them.
          Clear();
          foreach (var item in reader.ReadElementContentAsEnumerable<TChild>())
            Add(item);
          break;

        default:
          base.SetValueFromXml(reader);
          break;
      }
    }


    protected override void WriteXml(XmlWriter writer) {
      if (writer == null)
        throw new System.ArgumentNullException("writer");


      base.WriteXml(writer);
      // The base members go first, then the children under the Items element.
      writer.AddItem<TChild>(ITEMS, this);
    }
  }
}
