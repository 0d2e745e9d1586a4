/*
 * Abstract keyed container in the Metro theme object tree: a MetroObject that answers key lookups
 * with MetroObject results. Explicit lookups (ContainsExplicitKey, TryGetExplicitValue) are kept
 * apart from general ones (ContainsKey, TryGetValue), and subclasses define the difference between
 * them. The class also exposes an ExplicitValue of its own. Because it derives from MetroObject,
 * the sealing rules and lazy path caching defined there apply to every dictionary.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Themes
{
    [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Guaranteed by framework")]
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Guaranteed by framework")]
    internal abstract class MetroDictionaryBase
        : MetroObject
    {
        /// <summary>
        /// Static, so a single Stopwatch is shared by all dictionary instances and subclasses.
        /// </summary>
        internal static readonly Stopwatch CreateInternalDictionaryStopwatch = new Stopwatch();

        #region Constructors (1)

        [DebuggerStepThrough]
        protected MetroDictionaryBase()
        {
        }

        #endregion Constructors

        #region Properties (1)
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Contract needs to be guaranteed")]
        internal abstract object ExplicitValue
        {
            get;
        }

        #endregion Properties

        #region Methods (4)

        // Internal Methods (4) 

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Guaranteed by framework")]
        internal abstract bool ContainsExplicitKey([NotNull] object key);

        /// <summary>
        /// Every lookup takes a key marked NotNull; subclasses define what a general lookup covers
        /// beyond the explicit one.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Guaranteed by framework")]
        internal abstract bool ContainsKey([NotNull] object key);

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Guaranteed by framework")]
        internal abstract bool TryGetExplicitValue([NotNull] object key, out MetroObject value);

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Guaranteed by framework")]
        internal abstract bool TryGetValue([NotNull] object key, out MetroObject value);

        #endregion Methods

    }
}
