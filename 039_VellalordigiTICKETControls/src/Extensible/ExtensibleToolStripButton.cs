/*
 * Extends ToolStripButton with an extension collection and the SynchronizationContext that was
 * current when it was constructed. The collection is created lazily on first read of Extensions,
 * after a not-disposed check, and is disposed before the base button is. ClickThrough is only
 * stored here; nothing in this class reads it.
 */
using System.ComponentModel;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;


namespace Vellalor.digiTICKET.Controls.Extensible
{


  /// <summary>
  /// This is an extensible version of ToolStripButton.
  /// 
  /// Enhancements:
  /// Is extensible (i.e. Decorator in Decorational Pattern).
  /// </summary>
  public class ExtensibleToolStripButton : ToolStripButton, ISynchronizable, IExtensibleObject<ExtensibleToolStripButton>
  {

    /// <summary>
    /// Stays null until Extensions is first read, so a button that never uses extensions never
    /// allocates the collection.
    /// </summary>
    private IExtensionCollection<ExtensibleToolStripButton> _Extensions;
    private bool _ClickThrough;
    private SynchronizationContext _Context;


    /// <summary>
    /// This behavior allows the button to pass through clicks from the parent.
    /// </summary>
    [DefaultValue(true)]
    public bool ClickThrough
    {
      get { return _ClickThrough; }
      set { _ClickThrough = value; }
    }


    public ExtensibleToolStripButton()
    {
      // Captures the constructing thread's context. On a thread with no context installed,
      // SynchronizationContext.Current is null, and so is Context.
      Context = SynchronizationContext.Current;
      // Matches the DefaultValue(true) attribute, so the designer treats a fresh button as
      // unchanged.
      ClickThrough = true;
    }


    #region IExtensibleObject(ExtensibleToolStripButton) - Properties

    public IExtensionCollection<ExtensibleToolStripButton> Extensions
    {
      get
      {
        EnsureExtensions();
        return _Extensions;
      }
    }

    #endregion IExtensibleObject(ExtensibleToolStripButton) - Properties

    #region ISynchronizable - Properties

    public SynchronizationContext Context
    {
      get { return _Context; }
      private set { _Context = value; }
    }

    #endregion ISynchronizable - Properties

    #region Support - Methods

    private void EnsureExtensions()
    {
      // The check comes before the lazy creation, so a disposed button does not build a new
      // collection.
      this.EnsureNotDisposed();

      if (_Extensions == null)
      {
        // Initialize collection of extensions
        _Extensions = new ExtensionCollection<ExtensibleToolStripButton>(this);
      }
    }

    #endregion Support - Methods

    #region Overrides - Methods

    protected override void Dispose(bool disposing)
    {
      // Runs whether disposing is true or false, and before base.Dispose, so extensions are torn
      // down while the button is still intact.
      ExtensionManager.DisposeExtensions(ref _Extensions);

      base.Dispose(disposing);
    }

    #endregion Overrides - Methods

  }
}
