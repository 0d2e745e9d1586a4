/*
 * A MenuItemCF that can carry extensions, with its own disposal flag and the
 * SynchronizationContext that was current when it was built. The collection is made on first use
 * of Extensions, which refuses access after disposal. Dispose tears down the extensions, then the
 * base item, and only then marks the item disposed.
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
  public class ExtensibleMenuItem : MenuItemCF, ISynchronizable, IExtensibleObject<ExtensibleMenuItem>
  {
    IExtensionCollection<ExtensibleMenuItem> _Extensions;

    /// <summary>
    /// Flipped only after base.Dispose returns, so code running inside the base disposal still sees
    /// the item as not disposed.
    /// </summary>
    protected bool IsDisposed { get; private set; }

    public ExtensibleMenuItem()
    {
      Context = System.Threading.SynchronizationContext.Current;
    }

    #region IExtensibleObject<ExtensibleMenuItem> Members

    public IExtensionCollection<ExtensibleMenuItem> Extensions
    {
      get
      {
        EnsureExtensions();
        return _Extensions;
      }
    }

    /// <summary>
    /// Stays null if no SynchronizationContext existed on the constructing thread.
    /// </summary>
    public System.Threading.SynchronizationContext Context { get; private set; }

    void EnsureExtensions()
    {
      EnsureNotDisposed();
      if (_Extensions == null) _Extensions = new ExtensionCollection<ExtensibleMenuItem>(this);
    }

    #endregion

    protected void EnsureNotDisposed()
    {
      // Names the actual runtime type through FriendlyName, so derived items report their own
      // name.
      if (IsDisposed) throw new ObjectDisposedException(GetType().FriendlyName());
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        ExtensionManager.DisposeExtensions(ref _Extensions);

      base.Dispose(disposing);
      // Set whether disposing is true or false, because it is outside the if.
      IsDisposed = true;
    }
  }
}
