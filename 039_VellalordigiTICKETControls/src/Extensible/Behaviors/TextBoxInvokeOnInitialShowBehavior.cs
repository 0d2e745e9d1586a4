/*
 * Extension methods that register, detect and remove a ControlInvokeOnInitialShowBehavior on a
 * TextBox through ExtensibleProxyManager. Both Add overloads build the behavior from the supplied
 * action, one parameterless and one that receives the TextBox, together with the window message
 * held in MESSSAGE. Contains and Remove match on the closed generic behavior type, so a
 * registration made by either overload is found.
 */
using System;
using System.Native;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    public static class TextBoxInvokeOnInitialShowBehavior
    {
        /// <summary>
        /// Window message passed to every behavior created here; it is internal, so code elsewhere
        /// in this assembly can read the same value.
        /// </summary>
        internal const WM MESSSAGE = WM.ERASEBKGND;

        public static void AddInvokeOnInitialShowBehavior([NotNull] this TextBox source, Action action)
        {
            // NotNull is only an annotation and enforces nothing at run time, so this explicit
            // check is what actually stops a null TextBox.
            if (source == null) throw new ArgumentNullException("source");
            ExtensibleProxyManager.Add(source, new ControlInvokeOnInitialShowBehavior<TextBox>(action, MESSSAGE));
        }

        public static void AddInvokeOnInitialShowBehavior([NotNull] this TextBox source, Action<TextBox> action)
        {
            if (source == null) throw new ArgumentNullException("source");
            ExtensibleProxyManager.Add(source, new ControlInvokeOnInitialShowBehavior<TextBox>(action, MESSSAGE));
        }

        public static bool ContainsInvokeOnInitialShowBehavior([NotNull] this TextBox source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return ExtensibleProxyManager.Contains<ControlInvokeOnInitialShowBehavior<TextBox>>(source);
        }

        public static bool RemoveInvokeOnInitialShowBehavior([NotNull] this TextBox source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return ExtensibleProxyManager.Remove<ControlInvokeOnInitialShowBehavior<TextBox>>(source);
        }
    }
}
