/*
 * Gives ExtensibleToolStripStatusLabel its Add, Contains and Remove enabled-adapter extension
 * methods by passing each call on to the shared ToolStripItemEnabledAdapter helpers.
 */
using System.ServiceModel;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{

  public static class ToolStripStatusLabelEnabledAdapter
  {
    /// <summary>
    /// The returned adapter and the true or false results come from ToolStripItemEnabledAdapter,
    /// not from this class.
    /// </summary>
    public static IEnabledAdapter AddEnabledAdapter(this IExtensibleObject<ExtensibleToolStripStatusLabel> source)
    { return ToolStripItemEnabledAdapter.Add(source); }

    public static bool ContainsEnabledAdapter(this IExtensibleObject<ExtensibleToolStripStatusLabel> source)
    { return ToolStripItemEnabledAdapter.Contains(source); }

    public static bool RemoveEnabledAdapter(this IExtensibleObject<ExtensibleToolStripStatusLabel> source)
    { return ToolStripItemEnabledAdapter.Remove(source); }
  }
}
