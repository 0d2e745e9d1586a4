using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Utils.Evaluations.DistinctValues
{
    /// <summary>
    /// Defines the interface for a distinct value that uses a pair value as fallback.
    /// </summary>
    public interface IFallbackDistinctValue : IDistinctValue, IFallbackValue
    {
        /// <summary>
        /// Occurs when the matching ids has been changed.
        /// </summary>
        event EventHandler MatchingIdsChanged;

        /// <summary>
        /// Sets the matching ids
        /// </summary>
        /// <param name="value">The value.</param>
        void SetMatchingIds(IEnumerable<int> value);
    }
}
