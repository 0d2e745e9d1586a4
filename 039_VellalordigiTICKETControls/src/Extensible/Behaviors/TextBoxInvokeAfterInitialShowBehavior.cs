/*
 * Registers an after-initial-show behavior on an ExtensibleTextBox through ExtensibleProxyManager
 * instead of the Extensions collection, and can check for or remove it by type. Both add overloads
 * pass the same window-message constant, one with a parameterless action and one with an action
 * that receives the text box. Warning 612, use of a member marked obsolete, is silenced for this
 * file.
 */
#pragma warning disable 612

using System;
using System.ServiceModel;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
  public static class TextBoxInvokeAfterInitialShowBehavior
  {
    /// <summary>
    /// The one message value shared by both add overloads.
    /// </summary>
    internal const System.Native.WM MESSSAGE = System.Native.WM.ERASEBKGND;

    #region Static Public Methods Members
    public static void AddInvokeAfterInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleTextBox> source, Action action)
    {
      if (source == null) throw new ArgumentNullException("source");

      ExtensibleProxyManager.Add(source, new ControlInvokeAfterInitialShowBehavior<ExtensibleTextBox>(
          action,
          MESSSAGE)
        );
    }


    public static void AddInvokeAfterInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleTextBox> source, Action<ExtensibleTextBox> action)
    {
      if (source == null) throw new ArgumentNullException("source");

      ExtensibleProxyManager.Add(source, new ControlInvokeAfterInitialShowBehavior<ExtensibleTextBox>(
          action,
          MESSSAGE)
        );
    }


    public static bool ContainsInvokeAfterInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleTextBox> source)
    {
      if (source == null) throw new ArgumentNullException("source");

      // Matches by behavior type only, so it reports true for either overload's registration.
      return ExtensibleProxyManager.Contains<ControlInvokeAfterInitialShowBehavior<ExtensibleTextBox>>(source);
    }


    public static bool RemoveInvokeAfterInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleTextBox> source)
    {
      if (source == null) throw new ArgumentNullException("source");

      // Removal is also by type, so it does not tell apart behaviors added with different actions.
      return ExtensibleProxyManager.Remove<ControlInvokeAfterInitialShowBehavior<ExtensibleTextBox>>(source);
    }
    #endregion
  }
}
