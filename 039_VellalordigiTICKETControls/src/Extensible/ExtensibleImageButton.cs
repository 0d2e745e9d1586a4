/*
 * Makes the image button extensible. It captures the creating thread's SynchronizationContext and
 * owns an extension collection that is created on first use and torn down with the control.
 */
using System.ServiceModel;
using System.Threading;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Extensible
{
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Extensibility.")]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:CA1063", Justification = "CF.")]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Extensibility.")]
    public class ExtensibleImageButton : ImageButton, Utilities.Synchronization.ISynchronizable, IExtensibleObject<ExtensibleImageButton>
    {
        private IExtensionCollection<ExtensibleImageButton> _Extensions;
        private SynchronizationContext _Context;

        public ExtensibleImageButton()
        {
            // SynchronizationContext.Current is null on threads that have none, so Context can be
            // null.
            Context = SynchronizationContext.Current;
        }

        public IExtensionCollection<ExtensibleImageButton> Extensions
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
        /// The disposal check runs before the null check, so it applies on every read of
        /// Extensions, not only the first one.
        /// </summary>
        private void EnsureExtensions()
        {
            this.EnsureNotDisposed();

	        if (_Extensions == null)
	        {
		        _Extensions = new ExtensionCollection<ExtensibleImageButton>(this);
	        }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
				// Passed by reference so the manager can assign the field; it runs only when
				// disposing managed resources, and before base disposal.
				ExtensionManager.DisposeExtensions(ref _Extensions);
            }

	        base.Dispose(disposing);
        }
    }
}
