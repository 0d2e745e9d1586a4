/*
 * Extension methods that register, detect and unregister a behavior on an ExtensibleUserControl
 * that runs a caller's action once the control has first been shown. Each behavior is created with
 * the window message WM.USER + 3 and handed to ExtensibleProxyManager. One Add overload takes a
 * plain action and the other an action that receives the user control. Contains and Remove match
 * on the behavior type, so registrations from both overloads are covered.
 */
using System;
using System.Native;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    public static class UserControlInvokeAfterInitialShowBehavior
    {
        #region Constants and Fields
        /// <summary>
        /// Differs from the WM.USER + 20 used by the list-view counterpart, so the two message ids
        /// do not coincide.
        /// </summary>
        internal const WM MESSSAGE = WM.USER + 3;
        #endregion

        #region Methods
        public static void AddInvokeAfterInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleUserControl> source, Action action)
        {
            // Checked explicitly because an extension method may be invoked on a null receiver
            // despite the NotNull annotation.
            if (source == null) throw new ArgumentNullException("source");

            ExtensibleProxyManager.Add(source, new ControlInvokeAfterInitialShowBehavior<ExtensibleUserControl>(action, MESSSAGE));
        }

        public static void AddInvokeAfterInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleUserControl> source, Action<ExtensibleUserControl> action)
        {
            if (source == null) throw new ArgumentNullException("source");

            ExtensibleProxyManager.Add(source, new ControlInvokeAfterInitialShowBehavior<ExtensibleUserControl>(action, MESSSAGE));
        }

        public static bool ContainsInvokeAfterInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleUserControl> source)
        {
            if (source == null) throw new ArgumentNullException("source");

            return ExtensibleProxyManager.Contains<ControlInvokeAfterInitialShowBehavior<ExtensibleUserControl>>(source);
        }

        public static bool RemoveInvokeAfterInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleUserControl> source)
        {
            if (source == null) throw new ArgumentNullException("source");

            return ExtensibleProxyManager.Remove<ControlInvokeAfterInitialShowBehavior<ExtensibleUserControl>>(source);
        }
        #endregion
    }
}
