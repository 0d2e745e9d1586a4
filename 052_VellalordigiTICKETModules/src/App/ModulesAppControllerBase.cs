/*
 * Abstract base for module app controllers that exposes an application updater, created on the
 * first read of the property and then kept for the controller's lifetime.
 */
using Vellalor.digiTICKET.Controls.Mvc.App.Controllers;

namespace Vellalor.digiTICKET.Modules.App {
    public abstract class ModulesAppControllerBase : AppBase {
        #region Constructors

        protected ModulesAppControllerBase() {
        }

        #endregion 

        #region Properties

        public IApplicationUpdater ApplicationUpdater {
            get {
                this.EnsureApplicationUpdater();
                return this._ApplicationUpdater;
            }
        }

        #endregion 

        #region Methods

        /// <summary>
        /// Runs on every property read, and the null check means only the first call creates an
        /// updater.
        /// </summary>
        private void EnsureApplicationUpdater() {
            if (this._ApplicationUpdater == null) {
                this._ApplicationUpdater = new ApplicationUpdater();
            }
        }

        #endregion 

        #region Fields

        private IApplicationUpdater _ApplicationUpdater;

        #endregion 
    }
}
