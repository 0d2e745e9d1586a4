/*
 * Extension methods for the visible adapter on an extensible status-bar label. Each forwards to
 * the matching generic method of ToolStripItemVisibleAdapter with ExtensibleToolStripStatusLabel
 * as the type argument, so the label reuses that class's add, contains and remove logic for tool
 * strip items.
 */
using System.ServiceModel;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    public static class ToolStripStatusLabelVisibleAdapter
    {
        // Methods
        public static IVisibleAdapter AddVisibleAdapter(this IExtensibleObject<ExtensibleToolStripStatusLabel> source)
        {
            return ToolStripItemVisibleAdapter.Add<ExtensibleToolStripStatusLabel>(source);
        }

        public static bool ContainsVisibleAdapter(this IExtensibleObject<ExtensibleToolStripStatusLabel> source)
        {
            return ToolStripItemVisibleAdapter.Contains<ExtensibleToolStripStatusLabel>(source);
        }

        public static bool RemoveVisibleAdapter(this IExtensibleObject<ExtensibleToolStripStatusLabel> source)
        {
            return ToolStripItemVisibleAdapter.Remove<ExtensibleToolStripStatusLabel>(source);
        }
    }
}
