namespace MelmeVel.DLIDLib.Consular
{

    /// <summary>
    /// Implements the MelmeVel.DLIDLib.IIdentification interface for Mexican Consular ID (Matricola Consular).
    /// </summary>
    public sealed class ConsularID_MX : ConsularID
    {

        #region Constructors

        /// <summary>
        /// Instantiates a new instance of the <typeparamref name="ConsularID_MX"/> object.
        /// </summary>
        public ConsularID_MX() : base()
        {
        }

        #endregion

    }

}
