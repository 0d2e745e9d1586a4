using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors.KeyPressBehaviors
{
    /// <summary>
    /// Proxy behavior that turns the Enter key into a move to the next selectable control while it
    /// is attached to a control.
    /// </summary>
    internal class EnterMovesToNextBehavior<TComponent> : ProxyBehavior<TComponent> where TComponent : Control
    {
	    #region Overrides of ProxyBehavior<TComponent>

        /// <summary>
        /// The handler is moved from the old control to the new one, so only the current component
        /// ever raises OnKeyPress here.
        /// </summary>
        protected override void OnComponentChanged(TComponent oldValue, TComponent newValue)
        {
            //
            //  Remove the handler.
            if (oldValue != null)
            {
                oldValue.KeyPress -= OnKeyPress;
            }

            //
            //  Attach the delegate to the new control.
            if (newValue != null)
            {
                newValue.KeyPress += OnKeyPress;
            }

            base.OnComponentChanged(oldValue, newValue);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Static, so the same delegate instance is unsubscribed on detach. Keys already handled
        /// elsewhere are left alone.
        /// </summary>
        private static void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            //
            //  If the key has been pressed and the input was [Enter], then move to the next control.
            if (e.Handled == false && e.KeyChar == '\r')
            {
                //
                //  Get the control that invoked this.
                Control source = (Control)sender;
                
                //
                //  Get the next control.
                Control next = FocusManager.GetNextSelectableControl(source, true);
                // With no next selectable control, Enter is left unhandled and goes on to the
                // source control.
                if (next != null)
                {
                    //
                    //  Attempt to focus the control.
                    if (next.Focus())
                    {
                        //
                        //  Mark the key handled.
                        e.Handled = true;
                        //
                        //  If the control is a button, perform the click since a KeyDown won't work because the
                        //  [Enter] key is trapped before it gets into the UI event mechanism.
                        if (next is Button)
                        {
                            ((Button)next).PerformClick();
                        }
                    }
                }
            }
        }
        #endregion
    }
}
