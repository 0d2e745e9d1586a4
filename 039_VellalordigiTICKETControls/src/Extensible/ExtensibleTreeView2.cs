/*
 * Turns TreeView2 into an extensible, synchronizable control. It records the creating thread's
 * SynchronizationContext and keeps a lazily built extension collection, which is disposed along
 * with the control.
 */
using System.ServiceModel;
using System.Threading;

using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
    /// <summary>
    /// Extensible <see cref="TreeView2.TreeView2"/>.
    /// </summary>
    public class ExtensibleTreeView2 : TreeView2.TreeView2, ISynchronizable, IExtensibleObject<ExtensibleTreeView2>
    {
        #region Fields

        IExtensionCollection<ExtensibleTreeView2> _Extensions;

        #endregion

        #region Initialization

        public ExtensibleTreeView2()
        {
            // The context is captured at construction time, so it belongs to the thread that
            // creates the control. It is null if that thread has no current context.
            this.Context = SynchronizationContext.Current;
        }

        #endregion

        #region Properties

        public IExtensionCollection<ExtensibleTreeView2> Extensions
        {
            get
            {
                // The collection is created on first access rather than in the constructor. Each
                // access first runs EnsureNotDisposed.
                this.EnsureExtensions();

                return _Extensions;
            }
        }

        SynchronizationContext _Context;
        public SynchronizationContext Context
        {
            get { return _Context; }
            private set { _Context = value; }
        }
        #endregion

        #region Methods

        void EnsureExtensions()
        {
            this.EnsureNotDisposed();

            if (_Extensions == null)
            {
                _Extensions = new ExtensionCollection<ExtensibleTreeView2>(this);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // The extensions are disposed before the base control, while the tree view is still
            // alive. The field is passed by ref, so the manager can replace it.
            ExtensionManager.DisposeExtensions(ref _Extensions);

            base.Dispose(disposing);
        }

    }
}
