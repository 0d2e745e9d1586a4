using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
    public static class ViewContextExtends
    {
        #region GetAncestorAndSelfContexts Methods

        /// <summary>
        /// Gets the source and all of its ancestors control views.
        /// </summary>
        /// <param name="source">The event data source.</param>
        /// <returns>All ancestral ViewContext instances as well as the source instance.</returns>

        [NotNull, ItemNotNull]
        public static IEnumerable<ViewContext> GetAncestorAndSelfContexts([NotNull] this ViewContext source)
        {
            if (source == null) throw new System.ArgumentNullException("source");

            // The source is yielded first and then each ParentContext in turn, until one is null.
            for (var current = source; current != null; current = current.ParentContext)
            {
                yield return current;
            }
        }

        /// <summary>
        /// Gets the source's ancestors's control views.
        /// </summary>
        /// <param name="source">The event data source.</param>
        /// <returns>All ancestral ViewContext instances.</returns>

        [NotNull, ItemNotNull]
        public static IEnumerable<ViewContext> GetAncestorContexts([NotNull] this ViewContext source)
        {
            if (source == null) throw new System.ArgumentNullException("source");

            // The source itself is skipped; a context with no parent gives an empty sequence.
            for (var current = source.ParentContext; current != null; current = current.ParentContext)
            {
                yield return current;
            }
        }

        #endregion

        #region GetInvokeRequired Methods

        /// <summary>
        /// Gets a value indicating whether the code calling an instances members is in a different thread than the one it was created in.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>
        /// true if the control's Invoke method should be called; otherwise, false.
        /// </returns>

        public static bool GetInvokeRequired([NotNull] this ViewContext source)
        {
            if (source == null) throw new System.ArgumentNullException("source");

            // Uses the nearest context, starting with the source itself, that has an Owner
            // control; if no context in the chain has one, the decision falls back to UiThread.
            var control = source.GetAncestorAndSelfContexts().Select(x => x.Owner).FirstOrDefault(x => x != null);

            return control != null ? control.InvokeRequired : UiThread.InvokeRequired;
        }

        #endregion

        #region Invoke Methods

        /// <summary>
        /// Invokes the specified method.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="method">The method.</param>
        /// <returns>A delegate containing a method to be called in the control's thread context.</returns>

        public static object Invoke([NotNull] this ViewContext source, System.Delegate method)
        {
            if (source == null) throw new System.ArgumentNullException("source");

            var control = source.GetAncestorAndSelfContexts().Select(x => x.Owner).FirstOrDefault(x => x != null);

            // Without an owner control, UiThread.Invoke is given an empty argument array, matching
            // Control.Invoke with no arguments.
            return control != null ? control.Invoke(method) : UiThread.Invoke(method, new object[0]);
        }

        /// <summary>
        /// Invokes the specified method.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="method">The method.</param>
        /// <param name="args">The args.</param>
        /// <returns>A delegate containing a method to be called in the control's thread context.</returns>

        public static object Invoke([NotNull] this ViewContext source, System.Delegate method, object[] args)
        {
            if (source == null) throw new System.ArgumentNullException("source");

            var control = source.GetAncestorAndSelfContexts().Select(x => x.Owner).FirstOrDefault(x => x != null);

            // Uses the same nearest-owner lookup as GetInvokeRequired, so both always agree on
            // which thread is used.
            return control != null ? control.Invoke(method, args) : UiThread.Invoke(method, args);
        }

        #endregion
    }
}
