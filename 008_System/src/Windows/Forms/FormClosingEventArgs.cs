/*
 * Event data for a form about to close: it carries the reason, and through the inherited Cancel
 * flag it lets a handler stop the close.
 */
using System.ComponentModel;

namespace System.Windows.Forms
{
    public class FormClosingEventArgs : CancelEventArgs
    {
        #region Fields

        private CloseReason _CloseReason;

        #endregion

        #region Properties
        
        /// <summary>
        /// Gets the reason why the form is closing.
        /// </summary>
        public CloseReason CloseReason
        {
            get
            {
                return this._CloseReason;
            }
            // The private setter keeps the reason fixed after construction.
            private set
            {
                this._CloseReason = value;
            }
        }

        #endregion Properties


        #region Constructors

        /// <summary>
        /// cancel seeds the inherited Cancel value, which handlers may change.
        /// </summary>
        public FormClosingEventArgs(CloseReason closeReason, bool cancel)
            : base(cancel)
        {
            this.CloseReason = closeReason;
        }
        #endregion
    }
}
