/*
 * Extension methods that add, test for and remove an Enter-moves-to-next behaviour on a TextBox
 * through ExtensibleProxyManager. Each one throws ArgumentNullException for a null TextBox before
 * it calls the manager.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors.KeyPressBehaviors
{
    public static class TextBoxEnterMovesToNextBehavior
    {
        public static void AddEnterMovesToNextBehavior(this TextBox source)
        {
            if (source == null) throw new ArgumentNullException("source");
            // Add passes a new behaviour instance, while Contains and Remove only name the
            // behaviour type, so the lookups are keyed by type and not by instance.
            ExtensibleProxyManager.Add(source, new EnterMovesToNextBehavior<TextBox>());
        }
        public static bool ContainsEnterMovesToNextBehavior(this TextBox source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return ExtensibleProxyManager.Contains<EnterMovesToNextBehavior<TextBox>>(source);
        }

        public static bool RemoveEnterMovesToNextBehavior(this TextBox source)
        {
            if (source == null) throw new ArgumentNullException("source");
            return ExtensibleProxyManager.Remove<EnterMovesToNextBehavior<TextBox>>(source);
        }
    }
}
