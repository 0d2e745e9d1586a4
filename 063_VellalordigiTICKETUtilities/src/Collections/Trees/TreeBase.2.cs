/*
 * Abstract tree type that joins the node collection base to the tree interface and adds only a
 * protected constructor.
 */
#region Using Directives

using System.Collections;
using System.Collections.Generic;

#endregion

namespace Vellalor.digiTICKET.Utilities.Collections.Trees
{
    /// <summary>
    /// Node type T must be a class that is a tree node, a child of T, and a list of T.
    /// </summary>
    public abstract class TreeBase<T> : TreeNodeCollectionBase<T>, ITree<T> where T : class, ITreeNode<T>, IChildOf<T>, IList<T>
    {
        #region Constructors

        protected TreeBase()
        {
        }

        #endregion
    }
}
