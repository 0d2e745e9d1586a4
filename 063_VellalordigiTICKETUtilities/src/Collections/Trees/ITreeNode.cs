using System;

using Vellalor.digiTICKET.Utilities.Json.Converters;
using Vellalor.digiTICKET.Utilities.Json.Attributes;

namespace Vellalor.digiTICKET.Utilities.Collections.Trees
{
    /// <summary>
    /// Generic node interface.
    /// </summary>
    /// <typeparam name="T">The type of the node.</typeparam>
    /// <remarks>Used because we don't impose constraints on derivation definitions.</remarks>
    public interface ITreeNode<T>
        where T : ITreeNode<T>
    {
        #region Properties

        /// <summary>
        /// Extension methods treat a Parent equal to default(T) as the end of the ancestor chain.
        /// </summary>
        T Parent { get; }

        Int32 Level { get; }

        /// <summary>
        /// Count is the node's own child count, not the size of its subtree.
        /// </summary>
        Int32 Count { get; }

        #endregion
    }
}
