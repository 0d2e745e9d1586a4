/*
 * Text adapter add, test and remove calls for an extensible status label; unlike the menu-item
 * adapters, these go through ToolStripItemTextAdapter's generic methods, closed over
 * ExtensibleToolStripStatusLabel, rather than ExtensionHelper.
 */
using System.ServiceModel;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
  public static class ToolStripStatusLabelTextAdapter
  {
    /// <summary>
    /// Returns whatever the shared generic Add returns, as ITextAdapter.
    /// </summary>
    public static ITextAdapter AddTextAdapter(this IExtensibleObject<ExtensibleToolStripStatusLabel> source)
    {
      return ToolStripItemTextAdapter.Add<ExtensibleToolStripStatusLabel>(source);
    }

    public static bool ContainsTextAdapter(this IExtensibleObject<ExtensibleToolStripStatusLabel> source)
    {
      return ToolStripItemTextAdapter.Contains<ExtensibleToolStripStatusLabel>(source);
    }

    public static bool RemoveTextAdapter(this IExtensibleObject<ExtensibleToolStripStatusLabel> source)
    {
      return ToolStripItemTextAdapter.Remove<ExtensibleToolStripStatusLabel>(source);
    }
  }
}
