/*
 * Keeps only an open/closed flag for a connection, which subclasses may also set through the
 * protected IsOpen setter.
 */
namespace Vellalor.digiTICKET.Utilities.Connections
{
    public abstract class Connection : IConnection
    {
        #region Fields

        private bool isOpen;

        #endregion
        #region Properties

        public bool IsOpen
        {
            get { return isOpen; }
            protected set { isOpen = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// An override that skips the base call leaves IsOpen false unless it sets the flag itself.
        /// </summary>
        public virtual void Open()
        {
            IsOpen = true;
        }

        public void Close()
        {
            IsOpen = false;
        }

        #endregion
    }
}
