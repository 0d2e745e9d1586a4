/*
 * Extension methods that attach, detect and detach a delegate-driven character filter on
 * NumericUpDown and ComboBox controls. Each Add wraps the given predicate in a
 * DelegateCharacterFilterBehavior closed over the control type and registers it with
 * ExtensibleProxyManager. Contains and Remove look the behavior up by that same closed generic
 * type, so a NumericUpDown registration and a ComboBox registration never match each other. Every
 * method rejects a null control with ArgumentNullException before the manager is reached.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    public static class NumericUpDownCharacterFilterBehavior
    {
        public static void AddCharacterFilterBehavior(this NumericUpDown source, Func<char, bool> allowedCharactersDelegate)
        {
            if (source == null) throw new ArgumentNullException("source");
            ExtensibleProxyManager.Add(source, new DelegateCharacterFilterBehavior<NumericUpDown>(allowedCharactersDelegate));
        }

        public static bool ContainsCharacterFilterBehavior(this NumericUpDown source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return ExtensibleProxyManager.Contains<DelegateCharacterFilterBehavior<NumericUpDown>>(source);
        }

        public static bool RemoveCharacterFilterBehavior(this NumericUpDown source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return ExtensibleProxyManager.Remove<DelegateCharacterFilterBehavior<NumericUpDown>>(source);
        }
    }

    public static class ComboBoxCharacterFilterBehavior
    {
        public static void AddCharacterFilterBehavior(this ComboBox source, Func<char, bool> allowedCharactersDelegate)
        {
            if (source == null) throw new ArgumentNullException("source");
            ExtensibleProxyManager.Add(source, new DelegateCharacterFilterBehavior<ComboBox>(allowedCharactersDelegate));
        }

        /// <summary>
        /// Looks up the same DelegateCharacterFilterBehavior&lt;ComboBox&gt; type that
        /// AddCharacterFilterBehavior registers above.
        /// </summary>
        public static bool ContainsCharacterCasingBehavior(this ComboBox source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return ExtensibleProxyManager.Contains<DelegateCharacterFilterBehavior<ComboBox>>(source);
        }

        /// <summary>
        /// Removes by the same DelegateCharacterFilterBehavior&lt;ComboBox&gt; type that
        /// AddCharacterFilterBehavior registers, and returns the manager's result.
        /// </summary>
        public static bool RemoveCharacterCasingBehavior(this ComboBox source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return ExtensibleProxyManager.Remove<DelegateCharacterFilterBehavior<ComboBox>>(source);
        }
    }
}
