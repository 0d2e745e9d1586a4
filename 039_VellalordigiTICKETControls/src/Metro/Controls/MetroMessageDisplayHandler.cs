namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    using System;
    using System.Native;
    using System.Threading;
    using System.Windows.Forms;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Synchronization;
    using Vellalor.digiTICKET.Utilities.Threading;

    /// <summary> 
    /// Represents a class that listens to and issues message box requests from Utilities based 
    /// applications. 
    /// </summary> 
    public class MetroMessageDisplayHandler : IMessageDisplayHandler
    {
        #region Properties

        /// <summary> 
        /// Gets the window that will be the parent of this message dialog. 
        /// </summary> 
        /// <value>The window that will be the parent of this message dialog.</value> 
        private static IWin32Window ParentWindow => GetActiveFormRetry( 2 );

        /// <summary>
        /// Null when no UI thread context has been captured, in which case Display shows the box on
        /// the calling thread.
        /// </summary>
        private static SynchronizationContext SynchronizationContext => UiThread.SynchronizationContext;

        #endregion

        #region IMessageDisplayHandler Interface

        /// <summary> 
        /// Displays the specified message to the user. 
        /// </summary> 
        /// <param name="message">The text to display to the user.</param> 
        /// <param name="title">The text to display in the title bar of the message box.</param> 
        /// <param name="buttons">One of the <see cref="T:MessageBoxButtons"/> values that specifies which buttons to display in the 
        /// message box.</param> 
        /// <param name="icon">One of the <see cref="T:MessageBoxIcon"/> values that specifies which icon to display in the message 
        /// box.</param> 
        /// <param name="defaultButton">One of the <see cref="T:MessageBoxDefaultButton"/> values that specifies the default button 
        /// for the message box.</param> 
        /// <returns>One of the <see cref="T:DialogResult"/> values Display the result of a message box returning what was clicked on from 
        /// the message box.</returns> 
        public DialogResult Display( string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton )
        {
            // With a UI context the call is marshalled synchronously so the dialog is created on
            // the UI thread and the caller blocks until the user answers; without one the box is
            // shown directly on the current thread.
            return SynchronizationContext is null
                ? DisplayImpl( message, title, buttons, icon, defaultButton )
                : (DialogResult)SynchronizationContext.InvokeSync( new Func<string, string, MessageBoxButtons, MessageBoxIcon, MessageBoxDefaultButton, DialogResult>( DisplayImpl ), message, title, buttons, icon, defaultButton );
        }

        /// <summary>
        /// Runs on the UI thread when a context exists, so the parent window lookup and the dialog
        /// share that thread.
        /// </summary>
        private DialogResult DisplayImpl( string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton )
        {
            return MetroMessageBox.Show( ParentWindow, message, title, buttons, icon, defaultButton );
        }

        /// <summary>
        /// Returns the active form if it is not being disposed; a disposing form gets up to
        /// retryCount extra tries, each after pumping messages. With 2 this means at most three
        /// lookups; null means the box is shown without an owner.
        /// </summary>
        private static Form GetActiveFormRetry(int retryCount)
        {
            if (Win32.TryGetActiveForm(out Form formGrabbed))
            {
                if (!formGrabbed.Disposing && !formGrabbed.IsDisposed)
                {
                    return formGrabbed;
                }

                // Retry only when the active form is mid-dispose; if no form is active at all the
                // method returns null at once.
                if (retryCount > 0)
                {
                    // Pumping pending messages lets the closing form finish so another form can
                    // become active before the next try. This can re-enter other UI handlers.
                    Application.DoEvents();
                    return GetActiveFormRetry(retryCount - 1);
                }
            }

            return null;
        }

        #endregion
    }
}
