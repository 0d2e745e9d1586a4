namespace System.Windows.Forms
{
    /// <summary>
    /// Provides data for the Form.FormClosed event.
    /// </summary>
    public class FormClosedEventArgs : EventArgs
    {
        /// <summary>
        /// The private setter means only the constructor assigns the reason, so handlers can read
        /// it but not change it.
        /// </summary>
        public CloseReason CloseReason { get; private set; }
        
        /// <summary>
        /// Intializes a new instance of the <see cref="FormClosedEventArgs" /> with
        /// the <paramref name="closeReason" /> for the event.
        /// </summary>
        /// <param name="closeReason">
        /// A <see cref="CloseReason" /> that indicates the reason for the closure.
        /// </param>
        public FormClosedEventArgs(CloseReason closeReason)
        {
            this.CloseReason = closeReason;
        }
    }
}
