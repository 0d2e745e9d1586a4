/*
 * A MainMenuCF that can carry extensions, records the constructing thread's SynchronizationContext
 * and tracks its own disposal through IsDisposed. Extensions is created lazily and throws
 * ObjectDisposedException once the menu is disposed. Dispose releases the extensions, then the
 * base menu, and sets the flag last.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
  [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
  public class ExtensibleMainMenu : MainMenuCF, ISynchronizable, IExtensibleObject<ExtensibleMainMenu>
  {
    IExtensionCollection<ExtensibleMainMenu> _Extensions;

    /// <summary>
    /// Set only at the end of Dispose, so the menu still counts as live while base.Dispose runs.
    /// </summary>
    protected bool IsDisposed { get; private set; }

    public ExtensibleMainMenu()
    {
      Context = System.Threading.SynchronizationContext.Current;
    }

    #region IExtensibleObject<ExtensibleMainMenu> Members

    public IExtensionCollection<ExtensibleMainMenu> Extensions
    {
      get
      {
        EnsureExtensions();
        return _Extensions;
      }
    }

    /// <summary>
    /// Null when the menu was built on a thread with no current SynchronizationContext.
    /// </summary>
    public System.Threading.SynchronizationContext Context { get; private set; }

    void EnsureExtensions()
    {
      EnsureNotDisposed();
      if (_Extensions == null) _Extensions = new ExtensionCollection<ExtensibleMainMenu>(this);
    }

    #endregion

    protected void EnsureNotDisposed()
    {
      // The message uses the runtime type, so a subclass reports its own name.
      if (IsDisposed) throw new ObjectDisposedException(GetType().FriendlyName());
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        ExtensionManager.DisposeExtensions(ref _Extensions);

      base.Dispose(disposing);
      // This line sits outside the disposing branch, so it runs on both the explicit and the
      // finalizer path.
      IsDisposed = true;
    }
  }
}
