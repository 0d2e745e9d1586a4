namespace System.Windows.Forms
{
    /// <summary>
    /// Provides data for the ControlAdded event.
    /// </summary>
    public class ControlEventArgs : EventArgs
    {
        /// <summary>
        /// This is assigned once in the constructor. A null control is stored as given.
        /// </summary>
        public Control Control { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlEventArgs" /> class.
        /// </summary>
        /// <param name="control">The <see cref="Control" /> to store in this event.</param>
        public ControlEventArgs(Control control)
        {
            this.Control = control;
        }
    }
}
