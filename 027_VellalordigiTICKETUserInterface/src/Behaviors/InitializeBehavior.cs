/*
 * Base for XML-configured behaviors that take part in the ISupportInitialize protocol of their
 * associated object. BeginInit forwards to OnBeginInit, and EndInit forwards to OnEndInit and then
 * marks the behavior initialized, after which both calls are ignored. Only EndInit sets the flag,
 * so each of several BeginInit calls made before it reaches OnBeginInit.
 */
using System.ComponentModel;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Behaviors;

namespace Vellalor.digiTICKET.UserInterface.Behaviors
{
    public abstract class InitializeBehavior<T> : XmlBehavior<T>, ISupportInitialize where T : IExtensibleObject<T>
    {
        #region Public Properties ,,,,,,,,,,,,,,,,,,,,,,,,,,,

        protected bool IsInitialized { get; private set; }

        #endregion
        #region Explicit Methods .............................

        void ISupportInitialize.BeginInit()
        {
            if (!IsInitialized)
            {
                OnBeginInit(AssociatedObject);
            }
        }

        void ISupportInitialize.EndInit()
        {
            if (!IsInitialized)
            {
                OnEndInit(AssociatedObject);
                OnInitialized();
            }
        }

        #endregion
        #region Private Methods .................................

        private void OnInitialized()
        {
            IsInitialized = true;
        }

        protected abstract void OnBeginInit(T associatedObject);
        protected abstract void OnEndInit(T associatedObject);
        #endregion
    }

}
