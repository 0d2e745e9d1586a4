using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
  /// <summary>
  /// Allows to to bind the <see cref="ToolStripItem.Click"/> event of the <see cref="ToolStripItem"/> to the <see cref="System.Windows.Input.ICommand"/> object.
  /// </summary>
  /// <typeparam name="TComponent">The ToolStripItem type.</typeparam>
  internal class ToolStripItemCommandingAdapter<TComponent> : CommandingAdapterBase<TComponent>
    where TComponent : ToolStripItem
  {
    /// <summary>
    /// Must be set before a component is attached. Attach and detach read it at call time, and both
    /// must pick the same event.
    /// </summary>
    public bool InvokeOnDoubleClick { get; set; }

    /// <summary>
    /// Adds the specified command handler event.
    /// </summary>
    /// <param name="component">The component.</param>
    /// <param name="handler">The handler.</param>
    protected override void CommandHandlerAdd(TComponent component, System.EventHandler handler)
    {
      if (InvokeOnDoubleClick)
      {
        // ToolStripItem raises DoubleClick only when its DoubleClickEnabled is true, and this
        // class never sets that property.
        component.DoubleClick += handler;
      }
      else
      {
        // Single clicks drive the command when InvokeOnDoubleClick is false.
        component.Click += handler;
      }
    }

    /// <summary>
    /// Removes the specified command handler event.
    /// </summary>
    /// <param name="component">The component.</param>
    /// <param name="handler">The handler.</param>
    protected override void CommandHandlerRemove(TComponent component, System.EventHandler handler)
    {
      if (InvokeOnDoubleClick)
      {
        component.DoubleClick -= handler;
      }
      else
      {
        component.Click -= handler;
      }
    }

    /// <summary>
    /// Adds the specified enabled changed handler event.
    /// </summary>
    /// <param name="component">The component.</param>
    /// <param name="handler">The handler.</param>
    protected override void EnabledChangedHandlerAdd(TComponent component, System.EventHandler handler)
    {
      // Feeds the base class check that forces the item back to disabled while the command cannot
      // execute.
      component.EnabledChanged += handler;
    }

    /// <summary>
    /// Removes the specified enabled changed handler event.
    /// </summary>
    /// <param name="component">The component.</param>
    /// <param name="handler">The handler.</param>
    protected override void EnabledChangedHandlerRemove(TComponent component, System.EventHandler handler)
    {
      component.EnabledChanged -= handler;
    }

    /// <summary>
    /// Gets whether the specified <paramref name="component"/> is enabled.
    /// </summary>
    /// <param name="component">The component.</param>
    /// <returns><c>true</c> if <paramref name="component"/> is enabled, <c>false</c> otherwise.</returns>
    protected override bool EnabledGet(TComponent component)
    {
      return component.Enabled;
    }

    /// <summary>
    /// Sets enabled state for the specified component.
    /// </summary>
    /// <param name="component">The component.</param>
    /// <param name="value">The value to set.</param>
    protected override void EnabledSet(TComponent component, bool value)
    {
      // Setting Enabled to a different value raises EnabledChanged, which re-enters the base
      // handler.
      component.Enabled = value;
    }

    /// <summary>
    /// Gets the text for the specified component.
    /// </summary>
    /// <param name="component">The <see cref="ToolStripItem" />.</param>
    /// <returns>The text.</returns>
    protected override string GetText(TComponent component)
    {
      return component.Text;
    }
  }
}
