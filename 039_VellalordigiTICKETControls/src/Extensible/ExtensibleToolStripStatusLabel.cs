/*
 * A ToolStripStatusLabel that carries extensions, records the synchronization context current at
 * construction, and stores a ClickThrough flag that defaults to true. Extensions are built on
 * first access with this label as owner. They are handed to ExtensionManager before the base item
 * is disposed, whatever the disposing argument.
 */
using System.ComponentModel;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
    public class ExtensibleToolStripStatusLabel : ToolStripStatusLabel, ISynchronizable, IExtensibleObject<ExtensibleToolStripStatusLabel>
    {
        private IExtensionCollection<ExtensibleToolStripStatusLabel> _Extensions;

        private bool _ClickThrough;

        private SynchronizationContext _Context;

        // Properties
        [DefaultValue(true)]
        public bool ClickThrough
        {
            get
            {
                return _ClickThrough;
            }
            set
            {
                _ClickThrough = value;
            }
        }

        public ExtensibleToolStripStatusLabel()
        {
            Context = SynchronizationContext.Current;
            // This is set here to agree with the DefaultValue(true) attribute, which designers use
            // to decide whether the value needs serializing.
            ClickThrough = true;
        }

        // Properties
        public IExtensionCollection<ExtensibleToolStripStatusLabel> Extensions
        {
            get
            {
                EnsureExtensions();
                return _Extensions;
            }
        }

        public SynchronizationContext Context
        {
            get
            {
                return _Context;
            }
            private set
            {
                _Context = value;
            }
        }

        // Methods
        private void EnsureExtensions()
        {
            // This is called on each read of Extensions, before the cached collection is returned.
            ControlExtends.EnsureNotDisposed(this);
            if (_Extensions == null)
            {
                _Extensions = new ExtensionCollection<ExtensibleToolStripStatusLabel>(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The ref argument lets the helper replace the field.
            Vellalor.digiTICKET.Utilities.Extensibility.ExtensionManager.DisposeExtensions(ref _Extensions);
            base.Dispose(disposing);
        }
    }
}
