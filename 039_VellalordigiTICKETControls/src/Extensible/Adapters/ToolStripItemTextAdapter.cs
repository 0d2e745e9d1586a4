using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    /// <summary>
    /// Static helpers that add, detect or remove a TextAdapter on a tool strip item that is both
    /// extensible and synchronizable, delegating each call to ExtensionHelper.
    /// </summary>
    public static class ToolStripItemTextAdapter
    {
        public static ITextAdapter Add<T>(IExtensibleObject<T> source)
            where T : ToolStripItem, IExtensibleObject<T>, ISynchronizable
        {
            // The new adapter is returned through its ITextAdapter interface.
            return ExtensionHelper<T>.Add<TextAdapter<T>>(source);
        }

        public static bool Contains<T>(IExtensibleObject<T> source)
            where T : ToolStripItem, IExtensibleObject<T>, ISynchronizable
        {
            return ExtensionHelper<T>.Contains<TextAdapter<T>>(source);
        }

        public static bool Remove<T>(IExtensibleObject<T> source)
            where T : ToolStripItem, IExtensibleObject<T>, ISynchronizable
        {
            return ExtensionHelper<T>.Remove<TextAdapter<T>>(source);
        }
    }
}
