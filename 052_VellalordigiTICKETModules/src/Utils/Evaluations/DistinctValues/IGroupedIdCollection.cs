using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Utils.Evaluations.DistinctValues
{
    /// <summary>
    /// IGroupedIdCollection Interface for grouping distinct value keyed by display text to a set of ids.
    /// </summary>
    public interface IGroupedIdCollection
    {
        /// <summary>
        /// Gets the last modified.
        /// </summary>
        /// <value>
        /// The last modified.
        /// </value>
        DateTime LastModified { get; }

        /// <summary>
        /// Establishes a distinct value using the key within the grouped ids with a single id set using the specified modified date.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="id">The id.</param>
        /// <param name="modifiedDate">The modified date.</param>
        void Add(object key, int id, DateTime modifiedDate);

        /// <summary>
        /// Establishes a distinct value using the key within the grouped ids with a sequence of ids using the specified modified date.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="ids">The ids.</param>
        /// <param name="modifiedDate">The modified date.</param>
        void AddRange(object key, IEnumerable<int> ids, DateTime modifiedDate);

        /// <summary>
        /// Establishes a distinct value using the key within the grouped ids with a single id set.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="id">The id.</param>
        void Add(object key, int id);

        /// <summary>
        /// Establishes a distinct value using the key within the grouped ids with a sequence of ids.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="ids">The ids.</param>
        void AddRange(object key, IEnumerable<int> ids);

        /// <summary>
        /// Sets the last modified.
        /// </summary>
        /// <param name="value">The value.</param>
        void SetLastModified(DateTime value);
    }
}
