/*
 * Presents a WinForms TreeNodeCollection as a typed list of MetroTreeNode, exposing both the
 * generic IList<MetroTreeNode> and the non-generic IList surfaces. Most members forward to the
 * wrapped collection, which is read back from its WeakValue holder on each access. Items coming
 * out are cast to MetroTreeNode, so the wrapped collection is expected to hold only that node
 * type. Non-generic members convert their object argument and then reuse the typed members. The
 * Add and Insert overloads build a node and route it through the virtual Add(MetroTreeNode) or
 * Insert(int, MetroTreeNode), while removal goes through the node itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Annotations = Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    /// <summary>
    /// The editor is named by an assembly-qualified string, so its type is resolved only when a
    /// designer asks for it.
    /// </summary>
    [Editor("System.Windows.Forms.Design.MetroTreeNodeCollectionEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
    internal class MetroTreeNodeCollection : IList<MetroTreeNode>, System.Collections.IList
    {
        #region Поля

        /// <summary>
        /// Holds the wrapped collection; it is set once in the constructor and never reassigned.
        /// </summary>
        private WeakValue<TreeNodeCollection> _Owner;

        #endregion

        #region Свойства

        private TreeNodeCollection Owner
        {
            get { return _Owner.Value; }
        }

        /// <summary>
        /// Key lookup is delegated to TreeNodeCollection, which returns null when no node has the
        /// key, and the cast passes that null through.
        /// </summary>
        public virtual MetroTreeNode this[string key]
        {
            get
            {
                return (MetroTreeNode)Owner[key];
            }
        }

        #endregion

        #region Конструктор

        internal MetroTreeNodeCollection(TreeNodeCollection owner)
        {
            _Owner = new WeakValue<TreeNodeCollection>(owner);
        }

        #endregion

        #region Реализация IList

        #region System.Collections.ICollection

        bool System.Collections.ICollection.IsSynchronized
        {
            get { return ((System.Collections.ICollection)Owner).IsSynchronized; }
        }

        object System.Collections.ICollection.SyncRoot
        {
            get { return ((System.Collections.ICollection)Owner).SyncRoot; }
        }

        /// <summary>
        /// Copies the raw TreeNode items without casting, unlike the typed CopyTo below.
        /// </summary>
        public void CopyTo(Array dest, int index)
        {
            Owner.CopyTo(dest, index);
        }

        #endregion

        #region ICollection`1<MetroTreeNode>

        [Browsable(false)]
        public int Count
        {
            get { return Owner.Count; }
        }

        bool ICollection<MetroTreeNode>.IsReadOnly
        {
            get { return Owner.IsReadOnly; }
        }

        public virtual void Add(MetroTreeNode node)
        {
            #region Предусловия

            if (node is null)
                throw new System.ArgumentNullException("node");

            #endregion

            Owner.Add(node);
        }

        public virtual void Clear()
        {
            Owner.Clear();
        }

        public bool Contains(MetroTreeNode node)
        {
            // Relies on IndexOf returning -1 for a node the wrapped collection does not hold.
            return IndexOf(node) != -1;
        }

        public void CopyTo(MetroTreeNode[] array, int arrayIndex)
        {
            #region Предусловия

            if (array is null)
                throw new ArgumentNullException("array");

            #endregion

            // Writes from arrayIndex onward through the typed enumerator; a destination that is
            // too short raises IndexOutOfRangeException once it runs past the end, after the
            // earlier slots have been filled.
            foreach (var node in this)
                array[arrayIndex++] = node;
        }

        public bool Remove(MetroTreeNode node)
        {
            var result = false;
            // Membership is judged by the node's ParentNodes pointing at this collection, and
            // removal goes through node.Remove() instead of the wrapped collection; null, or a
            // node held elsewhere, returns false and changes nothing.
            if (node != null && node.ParentNodes == this)

            {
                node.Remove();
                result = true;
            }
            return result;
        }

        #endregion

        #region IEnumerable`1<MetroTreeNode>

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Returns the wrapped collection's own enumerator, so non-generic callers see the
            // items uncast.
            return Owner.GetEnumerator();
        }

        public IEnumerator<MetroTreeNode> GetEnumerator()
        {
            // Each item is cast as it is reached; a node that is not a MetroTreeNode makes the
            // cast throw InvalidCastException at that point.
            return Owner.Cast<MetroTreeNode>().GetEnumerator();
        }

        #endregion

        #region System.Collections.IList

        bool System.Collections.IList.IsFixedSize
        {
            get { return ((System.Collections.IList)Owner).IsFixedSize; }
        }

        bool System.Collections.IList.IsReadOnly
        {
            get { return Owner.IsReadOnly; }
        }

        object System.Collections.IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                // Only MetroTreeNode values are accepted; null or any other type raises
                // ArgumentException before the typed setter runs.
                var node = value as MetroTreeNode;
                if (node == null)
                    throw new ArgumentException("value");
                this[index] = node;
            }
        }

        int System.Collections.IList.Add(object node)
        {
            #region Предусловия

            if (node is null)
                throw new System.ArgumentNullException("node");

            #endregion

            // Any object that is not a node becomes a new MetroTreeNode whose text is its
            // ToString(); adding the string "Root", for example, appends a node titled "Root". The
            // return value is the index reported by the wrapped collection's IList.Add.
            var tn = node as MetroTreeNode ?? new MetroTreeNode(node.ToString());
            return ((System.Collections.IList)Owner).Add(tn);
        }

        bool System.Collections.IList.Contains(object node)
        {
            // Objects that are not MetroTreeNode answer false here, and -1 in IndexOf below,
            // without consulting the wrapped collection.
            var tn = node as MetroTreeNode;
            return tn != null && Contains(tn);
        }

        int System.Collections.IList.IndexOf(object node)
        {
            var tn = node as MetroTreeNode;
            return tn != null ? IndexOf(tn) : -1;
        }

        void System.Collections.IList.Insert(int index, object node)
        {
            // Unlike IList.Add, Insert does not wrap foreign objects; they raise
            // ArgumentException.
            var tn = node as MetroTreeNode;
            if (tn == null)
                throw new ArgumentException("node");
            Insert(index, tn);
        }

        void System.Collections.IList.Remove(object node)
        {
            // Objects that are not MetroTreeNode are ignored without an exception.
            var tn = node as MetroTreeNode;
            if (tn != null)
                Remove(tn);
        }

        #endregion

        #region IList`1<MetroTreeNode>

        public virtual MetroTreeNode this[int index]
        {
            get
            {
                return (MetroTreeNode)Owner[index];
            }
            set
            {
                // The setter has no null check of its own and hands the value straight to the
                // wrapped collection.
                Owner[index] = value;
            }
        }

        public int IndexOf(MetroTreeNode node)
        {
            return Owner.IndexOf(node);
        }

        public virtual void Insert(int index, MetroTreeNode node)
        {
            #region Предусловия

            if (node is null)
                throw new System.ArgumentNullException("node");

            #endregion

            Owner.Insert(index, node);
        }

        public virtual void RemoveAt(int index)
        {
            // The node at index is fetched through the typed indexer and then removes itself, so
            // an out-of-range index fails in the indexer before anything changes.
            this[index].Remove();
        }

        #endregion

        #endregion

        public virtual MetroTreeNode Add(string text)
        {
            // Each helper creates the node, passes it through the virtual Add(MetroTreeNode) so
            // any override also sees it, and returns it so the caller can keep configuring it.
            var result = new MetroTreeNode(text);
            Add(result);
            return result;
        }

        public virtual MetroTreeNode Add(string key, string text)
        {
            var result = new MetroTreeNode(key, text);
            Add(result);
            return result;
        }

        public virtual MetroTreeNode Add(string key, string text, int imageIndex)
        {
            var result = new MetroTreeNode(key, text, imageIndex);
            Add(result);
            return result;
        }

        public virtual MetroTreeNode Add(string key, string text, string imageKey)
        {
            var result = new MetroTreeNode(key, text, imageKey);
            Add(result);
            return result;
        }

        public virtual MetroTreeNode Add(string key, string text, int imageIndex, int selectedImageIndex)
        {
            var result = new MetroTreeNode(key, text, imageIndex, selectedImageIndex);
            Add(result);
            return result;
        }

        public virtual MetroTreeNode Add(string key, string text, string imageKey, string selectedImageKey)
        {
            var result = new MetroTreeNode(key, text, imageKey, selectedImageKey);
            Add(result);
            return result;
        }

        public virtual void AddRange(MetroTreeNode[] nodes)
        {
            #region Предусловия

            if (nodes is null)
                throw new ArgumentNullException("nodes");

            #endregion

            // An empty array returns without touching the wrapped collection. Otherwise the nodes
            // are converted to TreeNode[] for TreeNodeCollection.AddRange, which does not go
            // through the virtual Add, so overrides of Add are not called for these nodes.
            if (nodes.Length > 0)
            {
                Owner.AddRange(nodes.Cast<TreeNode>().ToArray());
            }
        }

        public virtual bool ContainsKey(string key)
        {
            return Owner.ContainsKey(key);
        }

        public MetroTreeNode[] Find(string key, bool searchAllChildren)
        {
            // Each match is cast to MetroTreeNode as the result array is built; searchAllChildren
            // is passed through unchanged.
            return Owner.Find(key, searchAllChildren).Cast<MetroTreeNode>().ToArray();
        }

        public virtual int IndexOfKey(string key)
        {
            return Owner.IndexOfKey(key);
        }

        public virtual MetroTreeNode Insert(int index, string text)
        {
            // Same pattern as the Add helpers, routed through the virtual Insert(int,
            // MetroTreeNode).
            var result = new MetroTreeNode(text);
            Insert(index, result);
            return result;
        }

        public virtual MetroTreeNode Insert(int index, string key, string text)
        {
            var result = new MetroTreeNode(key, text);
            Insert(index, result);
            return result;
        }

        public virtual MetroTreeNode Insert(int index, string key, string text, int imageIndex)
        {
            var result = new MetroTreeNode(key, text, imageIndex);
            Insert(index, result);
            return result;
        }

        public virtual MetroTreeNode Insert(int index, string key, string text, string imageKey)
        {
            var result = new MetroTreeNode(key, text, imageKey);
            Insert(index, result);
            return result;
        }

        public virtual MetroTreeNode Insert(int index, string key, string text, int imageIndex, int selectedImageIndex)
        {
            var result = new MetroTreeNode(key, text, imageIndex, selectedImageIndex);
            Insert(index, result);
            return result;
        }

        public virtual MetroTreeNode Insert(int index, string key, string text, string imageKey, string selectedImageKey)
        {
            var result = new MetroTreeNode(key, text, imageKey, selectedImageKey);
            Insert(index, result);
            return result;
        }

        public virtual void RemoveByKey(string key)
        {
            // Removes through the wrapped collection by key, without the ParentNodes check that
            // Remove(MetroTreeNode) performs.
            Owner.RemoveByKey(key);
        }
    }
}
