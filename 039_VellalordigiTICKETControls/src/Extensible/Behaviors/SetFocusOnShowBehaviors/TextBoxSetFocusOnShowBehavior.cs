using System;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors.SetFocusOnShowBehaviors
{
    /// <summary>
    /// Provides extensions to a <see cref="TextBox"/> to allow for the simple addition, check and removal of
    /// a <see href="ISetFocusOnShowBehavior"/>.
    /// </summary>
    public static class TextBoxSetFocusOnShowBehavior
    {
        /// <summary>
        /// Adds a <see cref="ISetFocusOnShowBehavior"/> to the source.
        /// </summary>
        /// <param name="source">The <see cref="TextBox"/> to add the behavior to.</param>
        /// <exception cref="ArgumentNullException">Thrown when the <paramref name="source"/>
        /// is a null reference (Nothing in Visual Basic).</exception>
        /// <exception cref="InvalidOperationException">Thrown when the <paramref name="source"/>
        /// contains a similar, conflicting behavior.</exception>
        public static void AddSetFocusOnShowBehavior(this TextBox source)
        {
            // Checked here so the caller gets an ArgumentNullException naming this method's
            // parameter instead of a failure deeper in the call.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Setting focus on show is carried out by the invoke-on-initial-show behavior with
            // FocusManager.SetFocus as the action. It therefore runs once, on the first show, and
            // not on later shows.
            TextBoxInvokeOnInitialShowBehavior.AddInvokeOnInitialShowBehavior(source, FocusManager.SetFocus);
        }

        /// <summary>
        /// Determines if a <see cref="ISetFocusOnShowBehavior"/> has been added to the source.
        /// </summary>
        /// <param name="source">The <see cref="TextBox"/> to check.</param>
        /// <returns>True if the <paramref name="source"/> has a <see cref="ISetFocusOnShowBehavior"/>
        /// attached, otherwise false.</returns>
        /// <exception cref="ArgumentNullException">Thrown when the <paramref name="source"/>
        /// is a null reference (Nothing in Visual Basic).</exception>
        /// <exception cref="InvalidOperationException">Thrown when the <paramref name="source"/>
        /// contains a similar, conflicting behavior.</exception>
        public static Boolean ContainsSetFocusOnShowBehavior(this TextBox source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // The check and the removal below go to the invoke-on-initial-show behavior. They
            // report on any such behavior on the text box, whatever its action, and not only one
            // added by this class.
            return TextBoxInvokeOnInitialShowBehavior.ContainsInvokeOnInitialShowBehavior(source);
        }

        /// <summary>
        /// Removes a <see cref="ISetFocusOnShowBehavior"/> to the source.
        /// </summary>
        /// <param name="source">The <see cref="TextBox"/> to remove the behavior from.</param>
        /// <returns>True if a matching <see cref="ISetFocusOnShowBehavior"/> was removed,
        /// otherwise false.</returns>
        /// <exception cref="ArgumentNullException">Thrown when the <paramref name="source"/>
        /// is a null reference (Nothing in Visual Basic).</exception>
        /// <exception cref="InvalidOperationException">Thrown when the <paramref name="source"/>
        /// contains a similar, conflicting behavior.</exception>
        public static Boolean RemoveSetFocusOnShowBehavior(this TextBox source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Removes whichever invoke-on-initial-show behavior is attached, which can include one
            // that was added for some other purpose.
            return TextBoxInvokeOnInitialShowBehavior.RemoveInvokeOnInitialShowBehavior(source);
        }
    }
}
