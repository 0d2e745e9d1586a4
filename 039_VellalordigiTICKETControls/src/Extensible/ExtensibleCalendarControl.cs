/*
 * A CalendarControl that can carry extensions and records the SynchronizationContext of the thread
 * that built it. The extension collection is created on first access and disposed together with
 * the control.
 */
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
  public class ExtensibleCalendarControl : CalendarControl, ISynchronizable, IExtensibleObject<ExtensibleCalendarControl>
  {
    IExtensionCollection<ExtensibleCalendarControl> _Extensions;

    public ExtensibleCalendarControl()
    {
      // Captured once at construction. It is null when the control is built on a thread with no
      // current context.
      Context = System.Threading.SynchronizationContext.Current;
    }

    #region IExtensibleObject<ExtensibleCalendarControl> Members

    public IExtensionCollection<ExtensibleCalendarControl> Extensions
    {
      get
      {
        EnsureExtensions();
        return _Extensions;
      }
    }

    public System.Threading.SynchronizationContext Context { get; private set; }

    void EnsureExtensions()
    {
      // The disposal check runs before the lazy creation, so a disposed control does not get a
      // fresh collection.
      this.EnsureNotDisposed();
      if (_Extensions == null) _Extensions = new ExtensionCollection<ExtensibleCalendarControl>(this);
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
      // Extensions are released only on explicit disposal, not from a finalizer. Passing the field
      // by ref lets ExtensionManager change it.
      if (disposing)
        ExtensionManager.DisposeExtensions(ref _Extensions);

      base.Dispose(disposing);
    }
  }
}
