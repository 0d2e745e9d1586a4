using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Utils.Evaluations.DistinctValues
{
    /// <summary>
    /// A display text paired with the set of record ids whose value matches it; Filter is settable
    /// so callers can narrow which ids are considered, while MatchingIds is read-only.
    /// </summary>
    public interface IDistinctValue
    {
        /// <summary>
        /// Gets the display.
        /// </summary>
        /// <value>
        /// The display.
        /// </value>
        string Display { get; }

        /// <summary>
        /// Gets or sets the filter of ids.
        /// </summary>
        /// <value>
        /// The filter of ids.
        /// </value>
        IEnumerable<int> Filter { get; set; }

        /// <summary>
        /// Gets the ids.
        /// </summary>
        /// <value>
        /// The ids.
        /// </value>
        IEnumerable<int> MatchingIds { get; }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        object Value { get; }
    }
}
