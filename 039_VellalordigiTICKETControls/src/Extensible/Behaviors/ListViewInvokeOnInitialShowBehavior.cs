/*
 * Adds, detects and removes a behavior on extensible list views that runs an action on the view's
 * initial show, working through ExtensibleProxyManager. Both Add overloads build a
 * ControlInvokeOnInitialShowBehavior from the action and one shared window message. Contains and
 * Remove select the behavior by type alone. It mirrors the combo box variant but uses the on-show
 * behavior class instead of the after-show one.
 */
using System;
using System.Native;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Parameter.")]
    public static class ListViewInvokeOnInitialShowBehavior
    {
        /// <summary>
        /// Erase-background message handed to each behavior created here.
        /// </summary>
        internal const WM MESSSAGE = WM.ERASEBKGND;

        public static void AddInvokeOnInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleListView> source, Action action)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            ExtensibleProxyManager.Add(source, new ControlInvokeOnInitialShowBehavior<ExtensibleListView>(action, MESSSAGE));
        }

        /// <summary>
        /// Overload for actions that take the list view as an argument.
        /// </summary>
        public static void AddInvokeOnInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleListView> source, Action<ExtensibleListView> action)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            ExtensibleProxyManager.Add(source, new ControlInvokeOnInitialShowBehavior<ExtensibleListView>(action, MESSSAGE));
        }

        public static bool ContainsInvokeOnInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleListView> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return ExtensibleProxyManager.Contains<ControlInvokeOnInitialShowBehavior<ExtensibleListView>>(source);
        }

        public static bool RemoveInvokeOnInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleListView> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return ExtensibleProxyManager.Remove<ControlInvokeOnInitialShowBehavior<ExtensibleListView>>(source);
        }
    }
}
