/*
 * Extension methods that register, detect and unregister a behavior on an ExtensibleListView that
 * runs a caller's action after the control is first shown. Registration goes through
 * ExtensibleProxyManager, and every behavior created here carries the window message WM.USER + 20.
 * The two Add overloads differ only in whether the action receives the list view. Contains and
 * Remove match on the behavior type alone, so they cover instances from either overload.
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
    public static class ListViewInvokeAfterInitialShowBehavior
    {
        #region Constants and Fields
        /// <summary>
        /// Offset 20 keeps this id apart from the WM.USER + 3 used for user controls.
        /// </summary>
        internal const WM MESSSAGE = WM.USER + 20;
        #endregion

        #region Methods
        public static void AddInvokeAfterInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleListView> source, Action action)
        {
            // An extension method can be called on a null reference, so the NotNull annotation
            // alone does not stop null from arriving.
            if (source == null) throw new ArgumentNullException("source");

            ExtensibleProxyManager.Add(source, new ControlInvokeAfterInitialShowBehavior<ExtensibleListView>(action, MESSSAGE));
        }

        public static void AddInvokeAfterInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleListView> source, Action<ExtensibleListView> action)
        {
            if (source == null) throw new ArgumentNullException("source");

            ExtensibleProxyManager.Add(source, new ControlInvokeAfterInitialShowBehavior<ExtensibleListView>(action, MESSSAGE));
        }

        public static bool ContainsInvokeAfterInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleListView> source)
        {
            if (source == null) throw new ArgumentNullException("source");

            return ExtensibleProxyManager.Contains<ControlInvokeAfterInitialShowBehavior<ExtensibleListView>>(source);
        }

        public static bool RemoveInvokeAfterInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleListView> source)
        {
            if (source == null) throw new ArgumentNullException("source");

            return ExtensibleProxyManager.Remove<ControlInvokeAfterInitialShowBehavior<ExtensibleListView>>(source);
        }
        #endregion
    }
}
