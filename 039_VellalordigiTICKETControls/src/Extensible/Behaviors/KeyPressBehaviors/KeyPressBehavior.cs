/*
 * Extension methods on Control that attach, query and detach a KeyPressBehavior<Control> through
 * the proxy helpers, rejecting a null control or handler with ArgumentNullException. Contains and
 * Remove take only the behavior type, so they do not depend on which handler the behavior wraps.
 */
namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors.KeyPressBehaviors
{
  using System;
  using System.Windows.Forms;
  using Vellalor.digiTICKET.Utilities.Annotations;
  using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

  public static class KeyPressBehavior
  {
    public static void AddKeyPressBehavior(this Control source, [NotNull]KeyPressEventHandler eventHandler)
    {
      if (source == null)
        throw new ArgumentNullException("source");
      if (eventHandler == null)
        throw new ArgumentNullException("eventHandler");

      source.Add(new KeyPressBehavior<Control>(eventHandler));
    }
    public static Boolean ContainsKeyPressBehavior(this Control source)
    {
      if (source == null)
        throw new ArgumentNullException("source");

      return source.Contains<KeyPressBehavior<Control>>();
    }
    public static Boolean RemoveKeyPressBehavior(this Control source)
    {
      if (source == null)
        throw new ArgumentNullException("source");

      return source.Remove<KeyPressBehavior<Control>>();
    }
  }
}
