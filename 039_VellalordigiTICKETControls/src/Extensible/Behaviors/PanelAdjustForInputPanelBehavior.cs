/*
 * Extension methods that add, detect and remove an AdjustForInputPanelControlBehavior on an
 * ExtensiblePanel, working directly on its Extensions collection rather than through a helper.
 */
using System;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    public static class PanelAdjustForInputPanelBehavior
    {
        #region Methods

        public static void AddAdjustForInputPanelBehavior(this IExtensibleObject<ExtensiblePanel> source)
        {
            if (source == null) throw new ArgumentNullException("source");

            source.Extensions.Add(new AdjustForInputPanelControlBehavior<ExtensiblePanel>());
        }

        public static bool ContainsAdjustForInputPanelBehavior(this IExtensibleObject<ExtensiblePanel> source)
        {
            if (source == null) throw new ArgumentNullException("source");

            return source.Extensions.Find<AdjustForInputPanelControlBehavior<ExtensiblePanel>>() != null;
        }

        public static bool RemoveAdjustForInputPanelBehavior(this IExtensibleObject<ExtensiblePanel> source)
        {
            if (source == null) throw new ArgumentNullException("source");

            // Removes every matching behavior, not just the first, and returns true when at least
            // one was removed. Zero matches gives false.
            return source.Extensions.RemoveAll(x => x is AdjustForInputPanelControlBehavior<ExtensiblePanel>) > 0;
        }

        #endregion
    }
}
