/*
 * Abstract tree node that is itself the collection of its children and knows its parent, which
 * gives sibling navigation. Previous and Next find this node's position through Index by searching
 * the parent's child list, then step one place. They return null at either end or when there is no
 * parent. The constructors only pass parent, capacity, comparer and initial children on to the
 * base collection.
 */
using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Collections.Trees
{
  public abstract class TreeNodeBase<T> : TreeNodeCollectionBase<T>, ITreeNode<T> where T : class, ITreeNode<T>
  {
    private int Index
    {
      // The cast through object is needed because this is statically TreeNodeBase<T>, not T. A
      // root node gives -1, and every read searches the parent's children again.
      get { return Equals(Parent, null) ? -1 : Parent.IndexOf((T)(object)this); }
    }

    protected TreeNodeBase()
    {
    }

    protected TreeNodeBase(T parent) :
      base(parent)
    {
    }

    protected TreeNodeBase(int capacity) :
      base(capacity)
    {
    }

    protected TreeNodeBase(T parent, int capacity) :
      base(parent, capacity)
    {
    }

    protected TreeNodeBase(int capacity, IEqualityComparer<T> comparer) :
      base(capacity, comparer)
    {
    }

    protected TreeNodeBase(T parent, int capacity, IEqualityComparer<T> comparer) :
      base(parent, capacity, comparer)
    {
    }

    protected TreeNodeBase(T parent, IEnumerable<T> collection) :
      base(parent, collection)
    {
    }

    protected TreeNodeBase(T parent, IEnumerable<T> collection, IEqualityComparer<T> comparer) :
      base(parent, collection, comparer)
    {
    }

    protected TreeNodeBase(IList<T> collection) :
      base(collection)
    {
    }

    protected TreeNodeBase(T parent, IList<T> collection) :
      base(parent, collection)
    {
    }

    protected TreeNodeBase(IList<T> collection, IEqualityComparer<T> comparer) :
      base(collection, comparer)
    {
    }

    protected TreeNodeBase(T parent, IList<T> collection, IEqualityComparer<T> comparer) :
      base(parent, collection, comparer)
    {
    }

    /// <summary>
    /// Explicit IChildOf&lt;T&gt; member that forwards to SetParent, so code holding the interface
    /// can attach this node to a parent.
    /// </summary>
    void IChildOf<T>.SetParent(T parent)
    {
      this.SetParent(parent);
    }

    public T Next
    {
      get
      {
        var i = Index;
        // Example: in a parent with 3 children, index 2 is the last and gives null, while index 1
        // gives the child at index 2.
        return ((i > -1) && (i < Parent.Count - 1)) ? Parent[i + 1] : null;
      }
    }

    public T Parent
    {
      get { return base.Parent; }
    }

    public T Previous
    {
      get
      {
        var i = Index;
        // The i > 0 test covers both a root (-1) and the first child (0).
        return (i > 0) ? Parent[i - 1] : null;
      }
    }
  }
}
