/*
 * ListViewCF that can carry extensions and keeps the synchronization context of the thread that
 * built it. The extension collection is made lazily for this control and disposed with it.
 */
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
  public class ExtensibleListView : ListViewCF, ISynchronizable, IExtensibleObject<ExtensibleListView>
  {
    #region Constructors
    public ExtensibleListView()
    {
      // Captured once at construction; it is null when the constructing thread has no context.
      Context = SynchronizationContext.Current;
    }
    #endregion
    #region Public Properties Members
    public IExtensionCollection<ExtensibleListView> Extensions
    {
      get
      {
        // Reading Extensions creates the collection if needed, after the disposed-state check.
        EnsureExtensions();
        return _Extensions;
      }
    }
    #endregion
    #region Public Properties Members
    public SynchronizationContext Context { get; private set; }
    #endregion
    #region Private Fields Members
    private IExtensionCollection<ExtensibleListView> _Extensions;
    #endregion
    #region Private Methods Members
    private void EnsureExtensions()
    {
      this.EnsureNotDisposed();

      if (_Extensions == null)
      {
        // The new collection takes this list view as its owner.
        _Extensions = new ExtensionCollection<ExtensibleListView>(this);
      }
    }
    #endregion
    #region Protected Override Members
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Only the disposing path releases extensions. Passing the field by reference lets the
        // manager change it in place.
        ExtensionManager.DisposeExtensions(ref _Extensions);
      }
      base.Dispose(disposing);
    }
    #endregion
  }
}
