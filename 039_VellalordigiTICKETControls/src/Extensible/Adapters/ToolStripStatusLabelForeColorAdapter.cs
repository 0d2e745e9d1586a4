/*
 * Extension methods that add, detect or remove a ForeColorAdapter on an
 * ExtensibleToolStripStatusLabel; each one delegates to ExtensionHelper with the component type
 * fixed to the label, so callers write no type arguments.
 */
using System.ServiceModel;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    public static class ToolStripStatusLabelForeColorAdapter
    {
        public static IForeColorAdapter AddForeColorAdapter(this IExtensibleObject<ExtensibleToolStripStatusLabel> source)
        {
            // The result is typed as IForeColorAdapter, so callers do not see the concrete generic
            // adapter.
            return ExtensionHelper<ExtensibleToolStripStatusLabel>.Add<ForeColorAdapter<ExtensibleToolStripStatusLabel>>(source);
        }
        public static bool ContainsForeColorAdapter(this IExtensibleObject<ExtensibleToolStripStatusLabel> source)
        {
            return ExtensionHelper<ExtensibleToolStripStatusLabel>.Contains<ForeColorAdapter<ExtensibleToolStripStatusLabel>>(source);
        }
        public static bool RemoveForeColorAdapter(this IExtensibleObject<ExtensibleToolStripStatusLabel> source)
        {
            return ExtensionHelper<ExtensibleToolStripStatusLabel>.Remove<ForeColorAdapter<ExtensibleToolStripStatusLabel>>(source);
        }
    }
}
