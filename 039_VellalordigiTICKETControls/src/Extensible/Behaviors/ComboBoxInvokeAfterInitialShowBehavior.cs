/*
 * Adds, detects and removes a behavior on extensible combo boxes that runs an action after the box
 * is first shown, working through ExtensibleProxyManager. Both Add overloads build a
 * ControlInvokeAfterInitialShowBehavior with the given action and the same window message
 * constant. Contains and Remove look the behavior up by its type alone, so they cannot tell which
 * action it carries.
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
    public static class ComboBoxInvokeAfterInitialShowBehavior
    {
        /// <summary>
        /// Window message, erase background, passed to every behavior this class creates.
        /// </summary>
        internal const WM MESSSAGE = WM.ERASEBKGND;

        public static void AddInvokeAfterInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleComboBox> source, Action action)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            ExtensibleProxyManager.Add(source, new ControlInvokeAfterInitialShowBehavior<ExtensibleComboBox>(action, MESSSAGE));
        }

        /// <summary>
        /// Overload for actions that need the combo box they run for.
        /// </summary>
        public static void AddInvokeAfterInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleComboBox> source, Action<ExtensibleComboBox> action)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            ExtensibleProxyManager.Add(source, new ControlInvokeAfterInitialShowBehavior<ExtensibleComboBox>(action, MESSSAGE));
        }

        public static bool ContainsInvokeAfterInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleComboBox> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return ExtensibleProxyManager.Contains<ControlInvokeAfterInitialShowBehavior<ExtensibleComboBox>>(source);
        }

        /// <summary>
        /// Returns the proxy manager's result for removing a behavior of this type.
        /// </summary>
        public static bool RemoveInvokeAfterInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleComboBox> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return ExtensibleProxyManager.Remove<ControlInvokeAfterInitialShowBehavior<ExtensibleComboBox>>(source);
        }
    }
}
