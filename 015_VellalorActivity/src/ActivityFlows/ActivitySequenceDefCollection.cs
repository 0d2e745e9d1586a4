/*
 * Keeps sequence definitions keyed by name in the inherited InternalDictionary. Each one added,
 * directly or through ReadXml, gets its SequenceDefs pointed back at this collection, so a step
 * can find its sibling steps. Lookup, removal and containment all go by the item's Name.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.Activity.ActivityFlows
{
  public class ActivitySequenceDefCollection : ActivityItemCollection<IActivitySequenceDef>, ICollection<IActivitySequenceDef>, IXmlConvertible
  {
    public ActivitySequenceDefCollection()
    { }

    public ActivitySequenceDefCollection(IEnumerable<IActivitySequenceDef> collection)
      : base(collection)
    { }

    /// <summary>
    /// The back-reference is set before the item is stored under its name.
    /// </summary>
    public void Add(IActivitySequenceDef item)
    {
      item.SequenceDefs = this;
      InternalDictionary.Add(item.Name, item);
    }

    public void Clear()
    {
      InternalDictionary.Clear();
    }

    public bool Contains(IActivitySequenceDef item)
    {
      // Both the name and the stored instance must match. Because == on interface-typed values
      // compares references, a different object with the same Name returns false.
      return InternalDictionary.ContainsKey(item.Name) && InternalDictionary[item.Name] == item;
    }

    public void CopyTo(IActivitySequenceDef[] array, int arrayIndex)
    {
      InternalDictionary.Values.CopyTo(array, arrayIndex);
    }

    public bool IsReadOnly
    {
      get { return false; }
    }

    public bool Remove(IActivitySequenceDef item)
    {
      // Removal goes by name only, so passing another object with the same Name removes whichever
      // definition is stored under it.
      return InternalDictionary.Remove(item.Name);
    }

    public void WriteXml(XmlWriter writer)
    { }

    public void ReadXml(XmlReader reader)
    {
      foreach (var item in reader.ReadElementContentAsEnumerable<IActivitySequenceDef>())
        Add(item);
    }

    protected void SetValueFromXml(XmlReader reader)
    {

    }
  }
}
