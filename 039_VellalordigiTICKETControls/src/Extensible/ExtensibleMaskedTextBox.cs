using System.Native;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
    /// <summary>
    /// Masked text box that carries a lazily created extension collection and records the
    /// synchronization context of the thread that constructs it. CharacterCasing hides the base
    /// property and reads and writes the casing through native edit-control calls on the window
    /// handle. On dispose, extensions are disposed before the base control.
    /// </summary>
    [ExtensionWatermark]
    public class ExtensibleMaskedTextBox : MaskedTextBox, ISynchronizable, IExtensibleObject<ExtensibleMaskedTextBox>
    {
        public new CharacterCasing CharacterCasing
        {
            get
            {
                // Reading Handle creates the window handle if it does not exist yet, so using this
                // property forces handle creation.
                return Win32.Edit_GetCharacterCasing(Handle);
            }
            set
            {
                Win32.Edit_SetCharacterCasing(Handle, value);
            }
        }
        public ExtensibleMaskedTextBox()
        {
            // Captured once at construction; it is null when the control is created on a thread
            // with no synchronization context.
            Context = SynchronizationContext.Current;
        }

        #region IExtensionCollection

        private IExtensionCollection<ExtensibleMaskedTextBox> _Extensions;

        public IExtensionCollection<ExtensibleMaskedTextBox> Extensions
        {
            // The collection is created on first access, after a check that the control is not
            // disposed.
            get { EnsureExtensions(); return _Extensions; }
        }

        #endregion
        #region ISynchronizationController

        public SynchronizationContext Context { get; private set; }

        #endregion
        #region Private Methods

        private void EnsureExtensions()
        {
            this.EnsureNotDisposed();
            if (_Extensions == null)
            {
                _Extensions = new ExtensionCollection<ExtensibleMaskedTextBox>(this);
            }
        }

        #endregion
        #region Framework Methods

        protected override void Dispose(bool disposing)
        {
            // Passed by ref so the helper can update the field; this runs before the base dispose,
            // while the control is still intact.
            ExtensionManager.DisposeExtensions(ref _Extensions);
            
            // Base Class
            base.Dispose(disposing);
        }

        #endregion
    }
}
