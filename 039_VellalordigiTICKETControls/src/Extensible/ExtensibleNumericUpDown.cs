/*
 * Makes the numeric up-down extensible. It records the SynchronizationContext of the constructing
 * thread and keeps a lazily built extension collection that is disposed together with the control.
 */
using System.ServiceModel;
using System.Threading;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Extensible
{
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Extensibility.")]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:CA1063", Justification = "CF.")]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Extensibility.")]
    public class ExtensibleNumericUpDown : System.Windows.Forms.NumericUpDownCF, Utilities.Synchronization.ISynchronizable, IExtensibleObject<ExtensibleNumericUpDown>
    {
        private IExtensionCollection<ExtensibleNumericUpDown> _Extensions;
        private SynchronizationContext _Context;

        public ExtensibleNumericUpDown()
        {
            // Null when the constructing thread has no current SynchronizationContext.
            Context = SynchronizationContext.Current;
        }

        public IExtensionCollection<ExtensibleNumericUpDown> Extensions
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

        /// <summary>
        /// The disposal check comes first, so every read of Extensions goes through it, including
        /// reads after the collection already exists.
        /// </summary>
        private void EnsureExtensions()
        {
            this.EnsureNotDisposed();

	        if (_Extensions == null)
	        {
		        _Extensions = new ExtensionCollection<ExtensibleNumericUpDown>(this);
	        }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
				// Given by reference so the manager may assign the field; it runs only on managed
				// disposal and before the base class disposes.
				ExtensionManager.DisposeExtensions(ref _Extensions);
            }

	        base.Dispose(disposing);
        }
    }
}
