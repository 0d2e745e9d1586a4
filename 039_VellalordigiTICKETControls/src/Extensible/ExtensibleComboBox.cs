/*
 * A ComboBoxCF that can carry extensions and records the constructing thread's
 * SynchronizationContext. It also exposes CharacterCasing, which is read from and written to the
 * native combo box through Win32 calls. The extension collection is created lazily behind a
 * disposal check and is disposed before the base control.
 */
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
  [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
  public class ExtensibleComboBox : ComboBoxCF, ISynchronizable, IExtensibleObject<ExtensibleComboBox>
  {
    IExtensionCollection<ExtensibleComboBox> _Extensions;

    /// <summary>
    /// No managed field backs this value. Every get or set goes through Handle, so the value lives
    /// in the native control.
    /// </summary>
    public CharacterCasing CharacterCasing
    {
      get => System.Native.Win32.ComboBox_GetCharacterCasing(Handle);
      set => System.Native.Win32.ComboBox_SetCharacterCasing(Handle, value);
    }

    public ExtensibleComboBox()
    {
      Context = System.Threading.SynchronizationContext.Current;
    }

    #region IExtensibleObject<ExtensibleComboBox> Members

    public IExtensionCollection<ExtensibleComboBox> Extensions
    {
      get
      {
        EnsureExtensions();
        return _Extensions;
      }
    }

    /// <summary>
    /// Set once in the constructor. It is null when no context was current on the creating thread.
    /// </summary>
    public System.Threading.SynchronizationContext Context { get; private set; }

    void EnsureExtensions()
    {
      this.EnsureNotDisposed();
      if (_Extensions == null) _Extensions = new ExtensionCollection<ExtensibleComboBox>(this);
    }

    #endregion

    /// <summary>
    /// The extensions are disposed first, while the base combo box is still intact, and only when
    /// disposing is true.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
        ExtensionManager.DisposeExtensions(ref _Extensions);

      base.Dispose(disposing);
    }
  }
}
