using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws.Controllers
{
    /// <summary>
    ///     A base class for leveraging the <see cref="IScofflawController" /> interface
    /// </summary>
    public abstract class ScofflawControllerBase : IScofflawController
    {
        /// <summary>
        ///     Gets the view caption
        /// </summary>
        /// <value>The view caption.</value>
        protected abstract string ViewCaption { get; }

        /// <summary>
        ///     Determines whether this instance can lookup the specified value
        /// </summary>
        /// <param name="value">The value to analyze.</param>
        /// <returns><c>true</c> if this instance can lookup the specified value; otherwise, <c>false</c>.</returns>
        protected abstract bool CanLookup(object value);

        /// <summary>
        ///     Displays the matches.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="additionalData">A set of data items related to this view.</param>
        protected abstract void DisplayMatches([NotNull] IEnumerable<IScofflawResult> value,
                                               IDictionary<string, object> additionalData);

        /// <summary>
        ///     Gets the view context.
        /// </summary>
        /// <returns>ViewContext.</returns>
        protected abstract ViewContext GetViewContext();

        /// <summary>
        ///     Tries to display matches directly
        /// </summary>
        /// <param name="value">The value to search for</param>
        /// <returns><c>true</c> if displayed correctly; otherwise, <c>false</c></returns>
        protected abstract bool TryDisplayMatches(object value);

        // <copydoc cref="IScofflawController.TryGetMatches(object, out IEnumerable<IScofflawResult>)" />
        protected abstract bool TryGetMatches(object value, IDictionary<string, object> additionalData,
                                              out IEnumerable<IScofflawResult> result);

        /// <summary>
        ///     Determines whether this instance can lookup the specified value
        /// </summary>
        /// <param name="value">The value to analyze.</param>
        /// <returns><c>true</c> if this instance can lookup the specified value; otherwise, <c>false</c>.</returns>
        bool IScofflawController.CanSearch(object value)
        {
            // The interface members are implemented explicitly, so they are reachable only through
            // an IScofflawController reference. Each one forwards to the protected abstract member
            // of the same purpose that derived classes override.
            return CanLookup(value);
        }

        /// <summary>
        ///     Displays the matches.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="additionalData">A set of data items related to this view.</param>
        void IScofflawController.DisplayMatches([NotNull] IEnumerable<IScofflawResult> value,
                                                IDictionary<string, object> additionalData)
        {
            DisplayMatches(value, additionalData);
        }

        /// <summary>
        ///     Tries to display matches directly
        /// </summary>
        /// <param name="value">The value to search for</param>
        /// <returns><c>true</c> if displayed correctly; otherwise, <c>false</c></returns>
        bool IScofflawController.TryDisplayMatches(object value)
        {
            return TryDisplayMatches(value);
        }

        // <copydoc cref="IScofflawController.TryGetMatches(object, out IEnumerable<IScofflawResult>)" />
        bool IScofflawController.TryGetMatches(object value, IDictionary<string, object> additionalData,
                                               out IEnumerable<IScofflawResult> result)
        {
            // Result is assigned by the override, which the out parameter requires.
            return TryGetMatches(value, additionalData, out result);
        }

        /// <summary>
        ///     Attempts to display a grid with the specified contents
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="error">The error.</param>
        /// <returns><c>true</c> if the function succeeded; otherwise <c>false</c>.</returns>
        protected bool TryDisplayGrid([CanBeNull] ScofflawGrid value, out Exception error)
        {
            // Stays false on the null path, so a failed call is signalled by the return value and
            // error together.
            bool result = false;
            // Receives the third output of TryInvoke, which this method does not pass on.
            object unused;

            // A null grid is reported through error rather than thrown, and the method returns
            // false. Both branches assign error, as the out parameter requires.
            if (value == null)
                error = new ArgumentNullException("value");
            else
            {
                // The controller is disposed as soon as TryInvoke returns, whether it succeeds or
                // not. The view context is fetched only here, so a null grid never asks for one.
                // Error gets whatever TryInvoke reports.
                using (var controller = new ScofflawLookupSummaryController(ViewCaption, value))
                    result = controller.TryInvoke(GetViewContext(), new object[0], out error, out unused);
            }

            return result;
        }
    }
}
