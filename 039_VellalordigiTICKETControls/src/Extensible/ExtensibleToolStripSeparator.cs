/*
 * A ToolStripSeparator that carries a lazily created WCF-style extension collection and records
 * the SynchronizationContext current at construction. Extensions is built on first access, after
 * ControlExtends confirms the separator is still usable. On dispose the field is passed by
 * reference to ExtensionManager before the base dispose runs. ClickThrough is only stored here and
 * defaults to true.
 */
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible {
    public class ExtensibleToolStripSeparator : ToolStripSeparator, ISynchronizable, System.ServiceModel.IExtensibleObject<ExtensibleToolStripSeparator> {
        private System.ServiceModel.IExtensionCollection<ExtensibleToolStripSeparator> _Extensions;
        private bool _ClickThrough;
        private SynchronizationContext _Context;

        /// <summary>
        /// The attribute matches the constructor's assignment, so the designer writes no value
        /// while it stays true.
        /// </summary>
        [DefaultValue(true)]
        public bool ClickThrough { get { return _ClickThrough; } set { _ClickThrough = value; } }
        public ExtensibleToolStripSeparator() {
            Context = SynchronizationContext.Current;
            ClickThrough = true;
        }

        public System.ServiceModel.IExtensionCollection<ExtensibleToolStripSeparator> Extensions {
            get {
                EnsureExtensions();
                return _Extensions;
            }
        }

        public SynchronizationContext Context { get { return _Context; } private set { _Context = value; } }

        private void EnsureExtensions() {
            // Checked before creation so a disposed separator cannot rebuild its collection.
            ControlExtends.EnsureNotDisposed(this);
            if (_Extensions == null) {
                _Extensions = new System.ServiceModel.ExtensionCollection<ExtensibleToolStripSeparator>(this);
            }
        }

        protected override void Dispose(bool disposing) {
			// Passed by reference so ExtensionManager can act on the field itself, not on a copy
			// of the reference.
			ExtensionManager.DisposeExtensions(ref _Extensions);
            base.Dispose(disposing);
        }
    }
}
