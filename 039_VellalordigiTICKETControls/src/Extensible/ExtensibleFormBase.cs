using System.Threading;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Synchronization;
using Vellalor.digiTICKET.Utilities.Extensibility;
namespace Vellalor.digiTICKET.Controls.Extensible
{
    /// <summary>
    /// Ofrece una extensión extensible de <see cref="FormBase"/>.
    /// </summary>
    public class ExtensibleFormBase : FormBase, ISynchronizable, IExtensibleObject<ExtensibleFormBase>
    {
        #region Extensions ###########################################################################################

        /// <summary>
        /// This is created lazily on first access, so a form that never uses extensions never
        /// allocates the collection.
        /// </summary>
        private IExtensionCollection<ExtensibleFormBase> _Extensions;

        /// <summary>
        /// Devuelve las extensiones de esta <see cref="ExtensibleFormBase"/>.
        /// </summary>
        public IExtensionCollection<ExtensibleFormBase> Extensions
        {
            get
            {
                EnsureExtensions();
                return _Extensions;
            }
        }

        /// <summary>
        /// The disposal check runs before creation so that a disposed form does not get a fresh
        /// collection that nothing would dispose again.
        /// </summary>
        private void EnsureExtensions()
        {
            this.EnsureNotDisposed();
            if (_Extensions == null)
                _Extensions = new ExtensionCollection<ExtensibleFormBase>(this);
        }
        #endregion

        #region Context ##############################################################################################

        /// <summary>
        /// This keeps the context of the thread that ran the constructor, so work can be posted
        /// back to the UI thread from other threads.
        /// </summary>
        private SynchronizationContext _Context;

        /// <summary>
        /// Devuelve el contexto de esta <see cref="ExtensibleFormBase"/>..
        /// </summary>
        public SynchronizationContext Context
        {
            get { return _Context; }
            private set { _Context = value; }
        }
        #endregion
        #region Constructor ##########################################################################################

        /// <summary>
        /// Inicializa una <see cref="ExtensibleFormBase"/>.
        /// </summary>
        public ExtensibleFormBase()
        {
            // The value is null if the form is constructed on a thread with no current
            // SynchronizationContext. It is read only here and never replaced.
            this.Context = SynchronizationContext.Current;
        }
        #endregion
        #region Dispose ##############################################################################################

        /// <summary>
        /// Libera los recursos de esta <see cref="ExtensibleFormBase"/>.
        /// </summary>
        /// <remarks>El método <c>Dispose()</c> llama al método <c>Dispose(true)</c>.</remarks>
        /// <param name="disposing"><c>True</c> si el método runtime fué llamado desde el método <c>Dispose()</c>; 
        /// <c>false</c> si fué llamado desde el método finalizador.</param>
        protected override void Dispose(bool disposing)
        {
            // Extensions are disposed only on an explicit Dispose, not from the finalizer, because
            // they are managed objects that may already be finalized.
            if (disposing)
                ExtensionManager.DisposeExtensions<ExtensibleFormBase>(ref _Extensions);
            base.Dispose(disposing);
        }
        #endregion
    }
}
