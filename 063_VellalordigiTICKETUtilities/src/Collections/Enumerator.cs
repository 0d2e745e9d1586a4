/// <summary>
/// The Enumerator.
/// </summary>
namespace Vellalor.digiTICKET.Utilities.Collections
{
    #region Using Directives
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    #endregion

    /// <summary>
    /// Defines the <see cref="Enumerator" />.
    /// </summary>
    public static class Enumerator
    {
        #region Properties

        /// <summary>
        /// Gets an enumerator that has no items.
        /// </summary>
        public static IEnumerator Empty => Enumerable.Empty<object>().GetEnumerator();

        #endregion
    }

    /// <summary>
    /// Defines the <see cref="Enumerator{T}" />.
    /// </summary>
    /// <typeparam name="T">.</typeparam>
    public static class Enumerator<T>
    {
        #region Properties

        /// <summary>
        /// Gets an enumerator that has no items.
        /// </summary>
        public static IEnumerator<T> Empty => new List<T>()
            .GetEnumerator();

        #endregion
    }
}
