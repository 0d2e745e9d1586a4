/*
 * Extension methods that run a caller's action when an extensible combo box is first shown. They
 * register a ControlInvokeOnInitialShowBehavior through ExtensibleProxyManager rather than through
 * the control's Extensions collection. Both Add overloads hand the behavior the same
 * window-message constant: one takes a parameterless action and the other an action typed to take
 * the combo box. Contains and Remove find the behavior by its closed generic type through the same
 * proxy manager. A null source throws ArgumentNullException in every method, but the action is not
 * checked here.
 */
using System;
using System.Native;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    public static class ComboBoxInvokeOnInitialShowBehavior
    {
        /// <summary>
        /// The erase-background message is given to every behavior created by this class, so
        /// changing it changes what both Add overloads pass.
        /// </summary>
        internal const WM MESSSAGE = WM.ERASEBKGND;

        public static void AddInvokeOnInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleComboBox> source,
                                                          Action action)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            ExtensibleProxyManager.Add(source, new ControlInvokeOnInitialShowBehavior<ExtensibleComboBox>(action, MESSSAGE));
        }

        /// <summary>
        /// Same as the overload above, but the action is typed to take an ExtensibleComboBox.
        /// </summary>
        public static void AddInvokeOnInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleComboBox> source,
                                                          Action<ExtensibleComboBox> action)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            ExtensibleProxyManager.Add(source, new ControlInvokeOnInitialShowBehavior<ExtensibleComboBox>(action, MESSSAGE));
        }

        public static bool ContainsInvokeOnInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleComboBox> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            return ExtensibleProxyManager.Contains<ControlInvokeOnInitialShowBehavior<ExtensibleComboBox>>(source);
        }

        public static bool RemoveInvokeOnInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleComboBox> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            return ExtensibleProxyManager.Remove<ControlInvokeOnInitialShowBehavior<ExtensibleComboBox>>(source);
        }
    }
}
