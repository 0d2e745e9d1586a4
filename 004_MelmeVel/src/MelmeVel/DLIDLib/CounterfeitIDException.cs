/*
 * Exception raised for a failed validation. It carries the identification that failed and the
 * reasons for the failure, both set once by the internal constructor and exposed read-only.
 */
using MelmeVel.DLIDLib.Validation;

namespace MelmeVel.DLIDLib
{

    /// <summary>
    /// An exception object representing a failed validation.
    /// </summary>

    public class CounterfeitIDException : DLIDLibException
    {

        #region Fields

        private IIdentification mvarID;
        private CounterfeitReasons mvarReasons;

        #endregion

        #region Constructors

        /// <summary>
        /// Being internal, it can only be raised inside this assembly; Message goes to
        /// DLIDLibException unchanged.
        /// </summary>
        internal CounterfeitIDException(string Message, IIdentification ID, CounterfeitReasons Reasons) : base(Message)
        {
            mvarID = ID;
            mvarReasons = Reasons;
        }

        #endregion

        #region Public Fields

        public IIdentification ID
        {
            get
            {
                var retVal = mvarID;
                return retVal;
            }
        }



        public CounterfeitReasons Reasons
        {
            get
            {
                var retVal = mvarReasons;
                return retVal;
            }
        }

        #endregion

    }

}
