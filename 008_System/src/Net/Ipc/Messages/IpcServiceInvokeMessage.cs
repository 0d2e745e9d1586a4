using System;

namespace System.Net.Ipc.Messages
{
    /// <summary>
    /// Represents a message, that invokes a method on an Ipc Service.
    /// </summary>
    [Serializable]
    public class IpcServiceInvokeMessage : IpcMessage
    {
        #region Fields

        private string _MethodName;
        private object[] _Parameters;
        private string _ServiceClassName;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name of the method to be invoked.
        /// </summary>
        public string MethodName
        {
            get { return this._MethodName; }
            set { this._MethodName = value; }
        }

        /// <summary>
        /// Gets or sets the parameters.
        /// </summary>
        public object[] Parameters
        {
            get { return this._Parameters; }
            set { this._Parameters = value; }
        }

        /// <summary>
        /// Gets or sets the name of the service class (containing the method to be invoked).
        /// </summary>        
        public string ServiceClassName
        {
            get { return this._ServiceClassName; }
            set { this._ServiceClassName = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the method to be invoked.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return String.Format("IpcRemoteInvokeMessage: {0}.{1}(...)", this.ServiceClassName, this.MethodName);
        }

        #endregion
    }
}
