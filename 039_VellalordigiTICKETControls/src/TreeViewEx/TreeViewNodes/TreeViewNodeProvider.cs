/*
 * Abstract base whose subclasses build a TreeViewNode from any value, through
 * IControlItemProvider.
 */
using Vellalor.digiTICKET.Controls.ControlItemProviders;

namespace Vellalor.digiTICKET.Controls.TreeViewEx.TreeViewNodes
{
  public abstract class TreeViewNodeProvider :
    IControlItemProvider<TreeViewNode>
  {
    /// <summary>
    /// Each subclass defines the value-to-node mapping.
    /// </summary>
    public abstract TreeViewNode CreateItem(object value);
  }
}
