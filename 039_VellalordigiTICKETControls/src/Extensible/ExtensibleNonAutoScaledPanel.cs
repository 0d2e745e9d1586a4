using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;

using Vellalor.digiTICKET.Controls.Layout;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
  /// <summary>
  /// Non-auto-scaled panel that accepts extensions and keeps the synchronization context of the
  /// thread that created it.
  /// </summary>
  public class ExtensibleNonAutoScaledPanel : NonAutoScaledPanel, ISynchronizable, IExtensibleObject<ExtensibleNonAutoScaledPanel>
  {
    /// <summary>
    /// The extensions collection holding the extensions associated with this object.
    /// </summary>
    private IExtensionCollection<ExtensibleNonAutoScaledPanel> _Extensions;

    /// <summary>
    /// Initializes a new instance of the <see cref="ExtensibleNonAutoScaledPanel"/> class.
    /// </summary>
    public ExtensibleNonAutoScaledPanel()
    {
      // Gets the synchronization context from the current thread in the case this extensible object requires it.
      Context = SynchronizationContext.Current;
    }

    #region IExtensibleObject implementation

    /// <summary>
    /// Gets the extensions for this object.
    /// </summary>
    public IExtensionCollection<ExtensibleNonAutoScaledPanel> Extensions
    {
      get
      {
        // Creates the collection lazily on first access and throws once the panel is disposed.
        EnsureExtensions();
        return _Extensions;
      }
    }

    #endregion

    #region ISynchronizable implementation

    /// <summary>
    /// Gets the context from the thread creating this object.
    /// </summary>
    public SynchronizationContext Context { get; private set; }

    #endregion

    /// <summary>
    /// Allocates the extensions collection.
    /// </summary>
    private void EnsureExtensions()
    {
      this.EnsureNotDisposed();

      if(_Extensions == null)
      {
        _Extensions = new ExtensionCollection<ExtensibleNonAutoScaledPanel>(this);
      }
    }

    /// <summary>
    /// Releases the unmanaged resources used by this object and, optionally, releases the managed resources.
    /// </summary>
    /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    // CAUTION: This control MUST be disposed in its proper order along with all its extensions.
    protected override void Dispose(bool disposing)
    {
      // Imitate the ExtensionCollection destruction pattern.
      ExtensionManager.DisposeExtensions(ref _Extensions);
      base.Dispose(disposing);
    }
  }
}
