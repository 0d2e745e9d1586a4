using System;
using System.Collections.Generic;

using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Collections.Trees
{
    /// <summary>
    /// Extension methods for manipulating <see cref="ITreeNode{T}"/> instances in generic space.
    /// </summary>
    public static class TreeNodeExtends
    {
        /// <summary>
        /// Gets all ancestors for the specified <see cref="ITreeNode{T}" />.
        /// </summary>
        /// <typeparam name="T">Node whatever.</typeparam>
        /// <param name="source">The source.</param>
        /// <returns>All ancestors of this node.</returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static IEnumerable<T> GetAncestors<T>([NotNull] this ITreeNode<T> source)
            where T : ITreeNode<T>
        {
            // The null check runs only when enumeration starts, because the method is an iterator;
            // calling it alone with null does not throw.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            T parent = source.Parent;

            // Recursion stops at the first parent equal to default(T); a cycle in Parent links
            // would never end.
            if (!Equals(parent, default(T)) == true)
            {
                yield return parent;

                // Each level nests another iterator, so walking n ancestors costs about n squared
                // steps; order is nearest parent first, root last.
                foreach (T ancestor in GetAncestors(parent))
                {
                    yield return ancestor;
                }
            }
        }

        /// <summary>
        /// Gets all ancestors for the specified <see cref="ITreeNode{T}" />.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>
        /// All ancestors of this node.
        /// </returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static IEnumerable<T> GetAncestors<T>([NotNull] this T source)
            where T : ITreeNode<T>
        {
            // Same walk as the ITreeNode overload; this one is picked when the static type is
            // already T, so no cast is needed.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            T parent = source.Parent;

            if (!Equals(parent, default(T)) == true)
            {
                yield return parent;

                foreach (T ancestor in GetAncestors(parent))
                {
                    yield return ancestor;
                }
            }
        }

        /// <summary>
        /// Gets all ancestors for the specified <see cref="ITreeNode{T}" />, including itself.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>All ancestors, including the source itself.</returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static IEnumerable<T> GetAncestorsAndSelf<T>([NotNull] this ITreeNode<T> source)
            where T : ITreeNode<T>
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // The cast assumes the node implementing ITreeNode<T> is itself a T; otherwise it
            // throws InvalidCastException.
            yield return (T)source;

            // The node comes first, then its ancestors up to the root.
            foreach (T ancestor in GetAncestors(source))
            {
                yield return ancestor;
            }
        }

        /// <summary>
        /// Gets all ancestors for the specified <see cref="ITreeNode{T}" />, including itself.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>All ancestors, including the source itself.</returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static IEnumerable<T> GetAncestorsAndSelf<T>([NotNull] this T source)
            where T : ITreeNode<T>
        {
            // As an iterator, a null source throws only when enumeration begins.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            yield return source;

            foreach (T ancestor in GetAncestors(source))
            {
                yield return ancestor;
            }
        }

        /// <summary>
        /// Gets the children.
        /// </summary>
        /// <param name="source">The collection.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public static IEnumerable<T> GetChildren<T>([NotNull] this ITreeNodeCollection<T> source)
            where T : ITreeNode<T>
        {
            // Unlike the iterators, this throws at call time because it returns directly; the same
            // collection is returned, not a copy.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return source;
        }

        /// <summary>
        /// Gets all descendants.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public static IEnumerable<T> GetDescendants<T>([NotNull] this ITreeNodeCollection<T> source)
            where T : ITreeNode<T>
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Pre-order, depth first: each node comes before its own subtree, and siblings keep
            // collection order.
            foreach (T node in source)
            {
                yield return node;

                // Each child is cast to ITreeNodeCollection<T>; a node that is not a collection
                // throws InvalidCastException.
                foreach (T descendant in GetDescendants((ITreeNodeCollection<T>)node))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// Gets all descendants and itself.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public static IEnumerable<T> GetDescendantsAndSelf<T>([NotNull] this ITreeNode<T> source)
            where T : ITreeNode<T>
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // The node comes first, then its descendants in pre-order; both casts need the source
            // to be a T and an ITreeNodeCollection<T>.
            yield return (T)source;

            foreach (T descendant in GetDescendants((ITreeNodeCollection<T>)source))
            {
                yield return descendant;
            }
        }
    }
}
